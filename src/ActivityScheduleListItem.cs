using System;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One activity row of the schedule list: name, today's hours, times done and activity points.
/// A click on the row selects it (OnClick); its go button asks the owner to lead the player to the
/// activity (DPSelectedItem with the activity's GotoId). The state mark shows when the activity
/// cannot be joined now (not started, over, or used up).
/// </summary>
public class ActivityScheduleListItem : MonoBehaviour
{
    public int m_index;
    public ActivityItemData ActivityXml;
    public Action<ActivityScheduleListItem> OnClick;
    public DPSelectedItemEventHandler DPSelectedItem;
    /// <summary>The state mark, shown while the activity is not available.</summary>
    public Image m_spState;
    /// <summary>The server's data for today, null for an activity not open to the player yet.</summary>
    public TodayCandoData todayCandoData;
    public int LeftCount, MaxCount, actValue, total;
    /// <summary>Today's hours, "start;end" windows separated by '|'.</summary>
    public string StrTimes = string.Empty;

    // Serialized, so a copy of an awoken row has its own texts before its Awake runs (a hidden copy).
    [SerializeField] private Text txtName, txtTime, txtTimes, txtHuoyue, txtState;

    public ActivityItemData itemData { get { return ActivityXml; } }
    public int[] Type2 { get { return ActivityXml.Type2; } }

    void Awake()
    {
        txtName = transform.Find("txt_name").GetComponent<Text>();
        txtTime = transform.Find("txt_time").GetComponent<Text>();
        txtTimes = transform.Find("txt_times").GetComponent<Text>();
        txtHuoyue = transform.Find("txt_huoyue").GetComponent<Text>();
        m_spState = transform.Find("img_state").GetComponent<Image>();
        txtState = transform.Find("img_state/Text").GetComponent<Text>();
        transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (OnClick != null)
            {
                OnClick(this);
            }
        });
        transform.Find("btn_go").GetComponent<Button>().onClick.AddListener(() =>
        {
            int id;
            if (DPSelectedItem != null && int.TryParse(ActivityXml.GotoId, out id))
            {
                DPSelectedItem(this, new DPSelectedItemEventArgs() { IDType = (int)DPMsg.GuideMsgType.GuideMsgType_Normal, ID = id, Index = m_index });
            }
        });
    }

    /// <summary>Shows the activity with the server's counts for today.</summary>
    public void RefreshByID(TodayCandoData data)
    {
        todayCandoData = data;
        LeftCount = data.LeftCount;
        MaxCount = data.MaxCount;
        // LeftCount counts the times done; each pays PerHuoyue points, up to HuoyueTimes times.
        total = ActivityXml.PerHuoyue * ActivityXml.HuoyueTimes;
        actValue = ActivityXml.PerHuoyue * Math.Min(LeftCount, ActivityXml.HuoyueTimes);
        Show();
        txtTimes.text = LeftCount + "/" + MaxCount;
        UpdateState();
    }

    /// <summary>Shows an activity the player cannot join yet, with its level requirement.</summary>
    public void RefreshUnOpen()
    {
        todayCandoData = null;
        LeftCount = actValue = 0;
        MaxCount = ActivityXml.Times1;
        total = ActivityXml.PerHuoyue * ActivityXml.HuoyueTimes;
        Show();
        txtTimes.text = "0/" + MaxCount;
        m_spState.gameObject.SetActive(true);
        txtState.text = string.Format(GameGlobal.GetLang("{0}级开启"), ActivityXml.Minlevel);
    }

    /// <summary>Re-reads the activity's state for the current time (the list calls this every second).</summary>
    public void UpdateState()
    {
        ActivityScheduleListPage page = GetComponentInParent<ActivityScheduleListPage>();
        if (todayCandoData == null || page == null)
        {
            return;
        }
        int state = page.GetActivityItemState(todayCandoData);
        m_spState.gameObject.SetActive(state != (int)ActivityState.Available);
        txtState.text = state == (int)ActivityState.Finished ? GameGlobal.GetLang("已完成") : state == (int)ActivityState.Unstart ? GameGlobal.GetLang("未开始") : GameGlobal.GetLang("已结束");
    }

    private void Show()
    {
        string[] days = { ActivityXml.Sun, ActivityXml.Mon, ActivityXml.Tue, ActivityXml.Wed, ActivityXml.Thu, ActivityXml.Fri, ActivityXml.Sat };
        StrTimes = days[(int)TimeManager.GetCorrectDateTime().DayOfWeek] ?? string.Empty;
        txtName.text = GameGlobal.GetLang(ActivityXml.Name);
        txtTime.text = StrTimes.Replace(';', '-');
        txtHuoyue.text = total > 0 ? actValue + "/" + total : string.Empty;
    }
}
