/*
 * Fills a details panel from one ActivityItemData plus three strings the caller prepares, and
 * reports its close button to whoever holds DPSelectedItem. Awake must run before SetUI, because
 * the Text fields are only looked up there.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The details panel of the activity schedule: an activity's name, description, reward, times,
/// activity points and hours. Closing sends ID 0 to the owner through DPSelectedItem.
/// </summary>
public class ActivityScheduleDesc : MonoBehaviour
{
    public DPSelectedItemEventHandler DPSelectedItem;

    private Text txtName, txtInfo, txtReward, txtTimes, txtHuoyue, txtTime, txtLevel;

    void Awake()
    {
        // Each Find expects a child with exactly this name; if a child is missing, GetComponent is
        // called on null and throws, so renamed prefab children must be renamed here too.
        txtName = transform.Find("txt_name").GetComponent<Text>();
        txtInfo = transform.Find("txt_info").GetComponent<Text>();
        txtReward = transform.Find("txt_reward").GetComponent<Text>();
        txtTimes = transform.Find("txt_times").GetComponent<Text>();
        txtHuoyue = transform.Find("txt_huoyue").GetComponent<Text>();
        txtTime = transform.Find("txt_time").GetComponent<Text>();
        txtLevel = transform.Find("txt_level").GetComponent<Text>();
        transform.Find("btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            // The owner receives ID 0 for a close; DPSelectedItem is invoked without a null check,
            // so it must be assigned before the button can be clicked.
            DPSelectedItem(this, new DPSelectedItemEventArgs() { ID = 0 });
        });
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    public void SetUI(ActivityItemData data, string remainTimesInfo, string huoyueInfo, string timeRange)
    {
        txtName.text = GameGlobal.GetLang(data.Name);
        txtInfo.text = GameGlobal.GetLang(data.Info);
        txtReward.text = GameGlobal.GetLang(data.Reward);
        txtTimes.text = remainTimesInfo;
        txtHuoyue.text = huoyueInfo;
        // A null or empty huoyueInfo hides the line instead of showing a blank label.
        txtHuoyue.gameObject.SetActive(!string.IsNullOrEmpty(huoyueInfo));
        txtTime.text = GameGlobal.GetLang("时间") + "：" + timeRange;
        // For a Minlevel of 30 the line reads the localized label, a full-width colon, then 30.
        txtLevel.text = GameGlobal.GetLang("等级") + "：" + data.Minlevel;
    }
}
