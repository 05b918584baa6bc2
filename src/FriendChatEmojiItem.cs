/*
 * Shows one chat emoji as a button. Holding it for half a second reveals an animated preview. A
 * click publishes the emoji's id on the logic event system, unless the preview appeared during
 * that press. SetContent finds the child images, loads the sprites and adds the frame animation.
 */
using System.Collections;
using TeldeRia;
using TeldeRia.Common.EvnetSystem;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FriendChatEmojiItem : MonoBehaviour, IPointerDownHandler,IPointerUpHandler 
{
    int emojiId = 0;
    private GameObject obj_anim;
    private Image img;
    private Image img_anim;
    
    public void OnPointerDown(PointerEventData eventData)
    {
        StartCoroutine(ShowAnim());
    }

    /// <summary>
    /// ShowAnim sets this once the preview is shown, and emojiChosed clears it, so a long press
    /// that revealed the preview does not also select the emoji.
    /// </summary>
    bool bAnimShown;
    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing before 0.5 s cancels the pending ShowAnim, so a quick tap never shows the
        // preview and the click goes through.
        StopAllCoroutines();
        obj_anim.SetActive(false);
    }

    void emojiChosed()
    {
        if (bAnimShown)
        {
            bAnimShown = false;
            return;
        }

        LogicEvnetSystem.Publish("FriendEmojiChosed","chat",emojiId);
    }

    IEnumerator ShowAnim()
    {
        yield return new WaitForSeconds(0.5f);
        
        obj_anim.SetActive(true);
        
        bAnimShown = true;
        
        yield break;
    }
    /// <summary>
    /// Sets the content.
    /// </summary>
    public IEnumerator SetContent(ChatSymbol cs)
    {
        EventTriggerListener.Get(gameObject).onClick = (go) =>
        {
            emojiChosed();
        };

        gameObject.SetActive(false);
        obj_anim = transform.Find("obj_anim").gameObject;
     
        img = transform.Find("img").GetComponent<Image>();

        img_anim = transform.Find("obj_anim/img_anim").GetComponent<Image>();
        
     
        yield return null;
        
        if (null != img)
        {
            // Both images start on the sprite named by ImageName with "1" appended; the animation
            // on img_anim gets the base name and a count of 5.
            img.LoadSprite("emoji", cs.ImageName+"1");
            img_anim.LoadSprite("emoji", cs.ImageName+"1");

            emojiId = cs.Id;

            FrameAnimation animation= img_anim.gameObject.AddComponent<FrameAnimation>();
            animation.SetAnim("emoji", cs.ImageName, 5);
            
            gameObject.SetActive(true);
        }
    }

    
}
