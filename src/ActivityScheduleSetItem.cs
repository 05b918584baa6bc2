/*
 * A single row of the remind settings panel. When the remind toggle changes, the row plays a click
 * sound and stores 1 or 0 under ActivityScheduleSet_ plus NO, the same key ActivityScheduleSet
 * reads to set the toggle when it builds its rows.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class ActivityScheduleSetItem : MonoBehaviour
{
    public int NO;                             //活动配置表 NO
    public Text m_lbName;                      //活动名称
    public Text m_lbCycle;                     //活动周期
    public Text m_lbTime;                      //活动时间
    public Text m_lbPerson;                    //活动人数
    public Toggle m_cbRemind;                  //提醒召唤
    public Text m_txtRemind;                        //原来的按钮
    public int m_minLevel;
    public DPSelectedItemEventHandler DPSelectedItem;
    private static string PUSH_JAR_PATH = "com.valtetec.notification.LocalPushPlugin";

    void Awake()
    {
        if (null != m_cbRemind)
        {
            m_txtRemind.text = GameGlobal.GetLang("开启");
            m_cbRemind.onValueChanged.AddListener((sender) =>
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
                OnRemind();
            });
        }
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    void OnRemind()
    {
        bool ison = m_cbRemind.isOn;
        string keyName = "ActivityScheduleSet_" + this.NO;
        // The value is written through PlayerPrefs at once, and only 1 counts as on when the panel
        // reads it back.
        PlayerPrefs.SetInt(keyName, ison ? 1 : 0);
        AndroidJavaClass jo = new AndroidJavaClass(PUSH_JAR_PATH);
        if (null != jo)
        {
        }
    }
}
