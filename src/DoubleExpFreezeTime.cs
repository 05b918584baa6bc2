/*
 * Runs the freeze cooldown on a Text inside the freeze button. Awake wires the parent button to
 * send request code 1 and then hide itself. SetBuffCD switches the button to its cooldown sprite
 * and label position and counts down with a DOTween tween. On completion it makes the button
 * clickable again, hides the countdown and shows the freeze label.
 */
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

public class DoubleExpFreezeTime : MonoBehaviour
{
    private Button btn_Freeze;
    private Text txt_times;
    private Text txt_freeze;
    private Image img;
    private Tweener tw;
    void Awake()
    {
        txt_times = transform.GetComponent<Text>();
        Transform theParent = transform.parent;
        btn_Freeze = theParent.GetComponent<Button>();
        img = btn_Freeze.gameObject.GetComponent<Image>();
        txt_freeze = theParent.Find("Freeze").GetComponent<Text>();
        btn_Freeze.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            GameNetworkManager.SpriteRefreshDoubleExp(1);
            // Hiding the parent button right after the request leaves nothing to click until
            // SetStart shows it again.
            theParent.gameObject.SetActive(false);
        }
        );
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }



    private string _leftTime;

    public void SetCountDountTime(int Times)
    {
        SetBuffCD(Times);
    }

    public string LeftTime
    {
        get
        {
            return _leftTime;
        }
        set
        {
            _leftTime = value;
            if (txt_times != null)
                txt_times.text = value;
        }
    }
    public void SetBuffCD(int leftTime)
    {

        // Killing the previous tween keeps two cooldowns from writing to the same text.
        if (tw != null)
        {
            tw.Pause();
            tw.Kill();
        }
        float count_down = leftTime;
        float last_time = leftTime;
        tw = DOTween.To(() =>
        {
            return count_down;
        }, (x) =>
        {
            count_down = x;
        }, 0f, count_down);


        tw.OnComplete(() =>
        {
            // Unlike DoubleExpDownTime, completion requests nothing from the server. It only
            // restores the clickable look that SetStart also uses for a finished cooldown.
            btn_Freeze.interactable = true;
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img, "dailyActivities", "N_daojishi");

            gameObject.SetActive(false);
            txt_freeze.gameObject.SetActive(true);
            txt_freeze.text = GameGlobal.GetLang("冻结");
            txt_freeze.rectTransform.localPosition = new Vector3(25.5f, 0f);
        });
        tw.OnUpdate(() =>
        {
            if (last_time < 0)
            {
                LeftTime = string.Empty;
            }
            else
            {
                // Shows minutes and seconds rounded up, with no hour field. For example, 125.6
                // seconds left shows (02:06), and 3700.5 shows (61:41).
                LeftTime = string.Format(GameGlobal.GetLang("({0:D2}:{1:D2})"), ((int)last_time + 1) / 60, ((int)last_time + 1) % 60);
            }

            last_time -= Time.deltaTime;
        });

        gameObject.SetActive(true);
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img, "dailyActivities", "NFuli_btn_dj_d");
        // This sprite and label position match SetStart's layout for a cooldown that is still
        // running.
        txt_freeze.rectTransform.localPosition = new Vector3(28.8f, 10.5f);
    }

}
