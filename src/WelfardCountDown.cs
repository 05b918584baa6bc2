/*
 * Shows a mm:ss countdown to the end of the current online-award period and, when it runs out,
 * publishes RefreshOnlineAward to WelfareView. OnEnable derives the remaining seconds from role
 * data and starts the coroutine. OnDisable stops it, so each enable restarts the count from fresh
 * times.
 */
using System.Collections;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UnityEngine;
using UnityEngine.UI;

public class WelfardCountDown : MonoBehaviour
{
    private Button btn_GetAward;

    private Text txt_time;

    private bool askTime = false;
    public static int Onlintime;

    private Coroutine countDownRoutine;

    public long totalMin { private get; set; }

    private void Awake()
    {
        txt_time = this.transform.GetComponent<Text>();
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    private void OnEnable()
    {
        long localTick = TeldeRia.Util.TimeManager.GetCorrectLocalTimeTick();
        //线上服务器本次起始时间 + 已过时间。
        long m = GameGlobal.Data.roleData.OnlineTime.StartTime + GameGlobal.Data.roleData.OnlineTime.SurpTime;
        // End time minus corrected local time, divided by 1000 into whole seconds: 125000 ahead
        // gives 125, shown as 02:05. Convert.ToInt32 throws OverflowException outside int range.
        int times = System.Convert.ToInt32(((m - localTick) / 1000));

        countDownRoutine = StartCoroutine(MainUiCountTime(times));
    }

    /// <summary>
    /// 按秒倒计时
    /// </summary>
    /// <returns></returns>
    IEnumerator MainUiCountTime(int times)
    {
        WaitForSeconds waitSec1 = new WaitForSeconds(1f);
        // An expired period still publishes the refresh after 0.1 s, but the object stays active.
        if (times <= 0)
        {
            yield return new WaitForSeconds(0.1f);
            LogicEvnetSystem.Publish("RefreshOnlineAward", "WelfareView");
        }
        else
        {
            do
            {
                Onlintime = times;
                // Minutes are not wrapped into hours, so 3700 shows 61:40; the last value shown is
                // 00:01.
                int min = times / 60;
                int sec = times % 60;
                txt_time.text = string.Format("{0:D2}:{1:D2}", min, sec);
                --times;
                yield return waitSec1;
            } while (times > 0);
            yield return new WaitForSeconds(0.1f);
            LogicEvnetSystem.Publish("RefreshOnlineAward", "WelfareView");
            // Deactivating itself fires OnDisable, which stops this coroutine.
            this.gameObject.SetActive(false);
        }
    }
    private void OnDisable()
    {
        if (countDownRoutine != null)
        {
            StopCoroutine(countDownRoutine);
            countDownRoutine = null;
        }
    }
}
