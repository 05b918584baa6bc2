/*
 * Runs a seconds countdown on the Text it is attached to. SetBuffCD replaces any running DOTween
 * tween with a new one lasting leftTime seconds. Each update formats a separately tracked
 * remaining time through LeftTime. On completion it shows a red zero, requests a double-experience
 * data refresh and hides the object. SetPause only kills the tween and leaves the shown text as it
 * is.
 */
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;


public class DoubleExpDownTime : MonoBehaviour
{
    private Text txt_times;
    private Tweener tw;
    void Awake()
    {
        txt_times = this.transform.GetComponent<Text>();
        LanguagesManager.Instance.SetTextsInChildren(transform);

    }
    private string _leftTime;

    public void SetCountDountTime(int leftTime)
    {
        SetBuffCD(leftTime);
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

    public void SetPause()
    {
        if (tw != null)
        {
            tw.Pause();
            tw.Kill();
        }
    }
    public void SetBuffCD(int leftTime)
    {

        // The old tween is killed first so two countdowns never write to the same text.
        if (tw != null)
        {
            tw.Pause();
            tw.Kill();
        }
        float count_down = leftTime;
        float last_time = leftTime;
        // The tweened value is not used for display; it only gives the tween a duration of
        // leftTime seconds.
        tw = DOTween.To(() =>
        {
            return count_down;
        }, (x) =>
                {
                    count_down = x;
                }, 0f, count_down);
        tw.OnComplete(() =>
        {
            if (txt_times != null)
            {
                txt_times.text = "<color=#ed4343>00:00:00</color>";
            }
            GameNetworkManager.SpriteRefreshDoubleData();
            gameObject.SetActive(false);
        });
        tw.OnUpdate(() =>
        {
            if (txt_times == null)
            {
                return;
            }

            // Shown values are rounded up by one second. For example, last_time 59.3 shows 60
            // seconds as 00：01：00, and 3725.4 shows 01：02：06.
            if (last_time < 0)
            {
                txt_times.text = string.Empty;
            }
            else if ((int)last_time + 1 < 60)
            {
                LeftTime = string.Format(GameGlobal.GetLang("<color=#1df26d>00：00：{0:D2}</color>"), ((int)last_time + 1) % 60);
            }
            else if ((int)last_time + 1 < 60 * 60 && (int)last_time + 1 >= 60)
            {

                LeftTime = string.Format(GameGlobal.GetLang("<color=#1df26d>00：{0:D2}：{1:D2}</color>"), ((int)last_time + 1) / 60, ((int)last_time + 1) % 60);
            }
            else if ((int)last_time + 1 >= 60 * 60)
            {
                double seconds = ((int)last_time + 1) % (60 * 60);
                LeftTime = string.Format(GameGlobal.GetLang("<color=#1df26d>{0:D2}：{1:D2}：{2:D2}</color>"), ((int)last_time + 1) / (60 * 60), (int)(seconds / 60), (int)(seconds % 60));
            }

            // Decremented after formatting, so the first frame shows the full leftTime rounded up.
            last_time -= Time.deltaTime;
        });
        // Shown again here because completion hides this object.
        gameObject.SetActive(true);
    }
}
