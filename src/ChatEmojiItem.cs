/// <summary>
/// One emoji cell in a chat picker. SetContent binds a ChatSymbol to the cell: it loads the still
/// sprite (ImageName + "1") and attaches a FrameAnimation to the preview image. Holding the pointer
/// down for 0.5 seconds shows the animated preview, and releasing hides it. A plain tap publishes
/// EmojiChosed with the emoji id on the "chat" channel and moves the selection marker. Because
/// lastSelect is static, only one cell across all instances shows its marker at a time.
/// </summary>
public class ChatEmojiItem : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler, UnityEngine.EventSystems.IEventSystemHandler {
    private int emojiId;

    private UnityEngine.GameObject obj_anim;

    private UnityEngine.UI.Image img;

    private UnityEngine.UI.Image img_anim;

    public static UnityEngine.GameObject lastSelect;

    private bool bAnimShown;

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {
        StartCoroutine(ShowAnim());
    }

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData) {
        // Stopping the coroutine cancels a pending preview when the press lasts under 0.5 seconds.
        StopAllCoroutines();
        obj_anim.SetActive(false);
    }

    /// <summary>
    /// A click that ends a long press which showed the preview is swallowed once, and the flag is
    /// cleared so the next tap selects normally.
    /// </summary>
    private void emojiChosed() {
        if (bAnimShown) {
            bAnimShown = false;
            return;
        }
        TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish("EmojiChosed", "chat", new object[] { emojiId });
        if (lastSelect != null) {
            lastSelect.gameObject.SetActive(false);
        }
        lastSelect = transform.Find("obj_select").gameObject;
        lastSelect.SetActive(true);
    }

    private System.Collections.IEnumerator ShowAnim() {
        yield return new UnityEngine.WaitForSeconds(0.5f);
        obj_anim.SetActive(true);
        bAnimShown = true;
    }

    public void SetContent(JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatSymbol cs) {
        EventTriggerListener.Get(gameObject, null).onClick = (UnityEngine.GameObject o) => {
            emojiChosed();
        };
        gameObject.SetActive(false);
        obj_anim = transform.Find("obj_anim").gameObject;
        img = transform.Find("img").GetComponent<UnityEngine.UI.Image>();
        img_anim = transform.Find("obj_anim/img_anim").GetComponent<UnityEngine.UI.Image>();
        emojiId = cs.Id;
        spriteLoaderExt.LoadSprite(img, "emoji", cs.ImageName + "1", true, null, true);
        FrameAnimation frameAnimation = img_anim.gameObject.AddComponent<FrameAnimation>();
        frameAnimation.SetAnim("emoji", cs.ImageName, 5);
        gameObject.SetActive(true);
    }
}
