/*
 * Drives one buff icon with a countdown. SetBuffCD loads the sprite and starts a DOTween lasting
 * the remaining seconds. Each frame it updates lefttime and a counter that blinks during the last
 * three seconds. On completion the icon hides itself and may show a disappearance hint, while
 * ResetItemInfo kills the tween so that hint never appears.
 */
using DG.Tweening;
using TeldeRia;
using TeldeRia.Client.Skill;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;

public class DBBufferBoxItem :NKMonoBehaviour
{
    private Image img_buff;
    private Image img_mask;

    private Text txt_cd;

    /// <summary>
    /// Sits on the Mask child. Its alpha toggles during the blink and is set to 0 on hide.
    /// </summary>
    private CanvasGroup canvasGroup;

    public int buff_id { get; set; }
    [HideInInspector]
    public NodeBuff nodeBuff;

    /// <summary>
    /// Remaining whole seconds, which DBBufferBox reads when building tips rows; it becomes 0 once
    /// the buff expires.
    /// </summary>
    public int lefttime;

    [HideInInspector]
    public Buff buff;

    private Tweener tw;

    void Awake()
    {
        img_buff = transform.Find("Image").GetComponent<Image>();
        img_mask = transform.Find("Mask").GetComponent<Image>();
        txt_cd = transform.Find("Text").GetComponent<Text>();
        canvasGroup = transform.Find("Mask").GetComponent<CanvasGroup>();

    }

    /// <summary>
    /// A value of -1 in node.duration or bufferSecs marks a permanent buff: any running countdown
    /// is killed and no number is shown. Otherwise the old tween is killed first, so only one set
    /// of callbacks updates the icon.
    /// </summary>
    public void SetBuffCD(NodeBuff node ,float bufferSecs)
    {
        if (node != null)
        {
            nodeBuff = node;
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img_buff, "goods", node.IconName.ToString(), false, false);

            if (node.duration == -1 || bufferSecs == -1)
            {
                if (tw != null) {
                    tw.Pause();
                    tw.Kill(false);
                }
                txt_cd.text = string.Empty;
                gameObject.SetActive(true);
                return;
            }

            if (tw != null) {
                tw.Pause();
                tw.Kill(false);
            }

            float cd = bufferSecs;
            // The tween value cd only sets the timing. The display uses last_time, reduced by the
            // frame time in OnUpdate, and total_time, which drives the blink.
            float last_time = bufferSecs;
            float total_time = 0;

            tw = DOTween.To(() =>
            {
                return cd;
            }, x =>
            {
                cd = x;
            }, 0f, cd);

            tw.OnComplete(() =>
                {
                    txt_cd.text = string.Empty;
                    lefttime = 0;
                    canvasGroup.alpha = 0;
                    gameObject.SetActive(false);
                    // Takes the 21 bits of BufferVal starting at bit 42. If that value is
                    // positive, it is formatted into the localized Disappear text and shown as a
                    // hint.
                    if (node.Disappear != string.Empty) {
                        int BufferVal = 0;
                        BufferVal = (int) ((buff.bufferData.BufferVal >> 42) & 2097151);
                        if (BufferVal > 0) { 
                            string DisappearString = string.Format(GameGlobal.GetLang(node.Disappear), BufferVal);
                            HintMsgView.Hint(DisappearString);
                        }
                    }
                }
            );

            tw.OnUpdate(() =>
            {
                // lefttime is the truncated remaining time plus one, so 2.4 s becomes 3. Above 3 s
                // no text is shown. In the last 3 s the mask and digit show for the first half of
                // each one-second cycle and hide for the second half.
                lefttime = (int)last_time + 1;

                if (last_time < 0)
                {
                    txt_cd.text = string.Empty;
                    lefttime = 0;
                }
                else if (last_time > 3)
                {
                    txt_cd.text = string.Empty;
                    lefttime = (int)last_time + 1;
                }
                else
                {
                    lefttime = (int)last_time + 1;

                    total_time += Time.deltaTime;

                    if (total_time >= 0 && total_time <= 0.5)
                    {
                        canvasGroup.alpha = 1;
                        txt_cd.text = ((int)(last_time) + 1).ToString();
                    }
                    else if (total_time > 0.5 && total_time < 1)
                    {
                        canvasGroup.alpha = 0;
                        txt_cd.text = string.Empty;
                    }
                    else
                    {
                        total_time = 0;
                    }
                }

                last_time -= Time.deltaTime;

 
            });

            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Kill(false) stops the tween without running OnComplete, so a removed buff hides without the
    /// disappearance hint.
    /// </summary>
    public void ResetItemInfo()
    {
        if (tw != null)
        {
            tw.Pause();
            tw.Kill(false);
        }

        canvasGroup.alpha = 0;
        gameObject.SetActive(false);
    }
}
