/*
 * Builds the remind settings panel with one row per ActivityScheduleSetNode config entry: its
 * name, cycle, time and person texts, its minimum level and a remind checkbox. Awake wires the
 * close button, sets the header texts and creates all rows once. OnEnable, which Unity runs after
 * Awake, then shows only the rows the role's level reaches. The close button raises DPSelectedItem
 * with this panel as sender and ID 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class ActivityScheduleSet : MonoBehaviour
{
    public Transform m_Items;                  //列表容器

    public Button m_CloseBtn;

    List<ActivityScheduleSetItem> m_SetInfo = new List<ActivityScheduleSetItem>();

    public DPSelectedItemEventHandler DPSelectedItem;

    //是否需要重新布局
    private bool m_neddRepos;

    void Awake()
    {
        m_neddRepos = true;
        m_CloseBtn.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            DPSelectedItem(this, new DPSelectedItemEventArgs()
            {
                ID = 0
            });
        });

        initialText();

        InitData();
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    /// <summary>
    /// 按钮文本初始化
    /// </summary>
    private void initialText()
    {
        transform.Find("title").GetComponent<Text>().text = GameGlobal.GetLang("设置");
        RectTransform _rect = transform.Find("biaoti").GetComponent<RectTransform>();
        _rect.transform.Find("hd").GetComponent<Text>().text = GameGlobal.GetLang("活动");
        _rect.transform.Find("zq").GetComponent<Text>().text = GameGlobal.GetLang("周期");
        _rect.transform.Find("sj").GetComponent<Text>().text = GameGlobal.GetLang("时间");
        _rect.transform.Find("rs").GetComponent<Text>().text = GameGlobal.GetLang("人数");
    }

    /// <summary>
    /// 设置初始化
    /// </summary>
    private void InitData()
    {
        List<ActivityScheduleSetNode> data = DataTableManager.Get<ConfigActivityScheduleSet>().list;
        if (null != data && data.Count > 0)
        {
            for (int i = 0; i < data.Count; i++)
            {
                ActivityScheduleSetNode basicData = data[i];
                ActivityScheduleSetItem item = GlobalMethod.NEW<ActivityScheduleSetItem>(null);
                GameUtility.AddChild(m_Items.gameObject, item.gameObject, false);
                item.NO = basicData.NO;
                item.m_lbName.text = basicData.Name;
                item.m_lbCycle.text = basicData.Cycle;
                item.m_lbTime.text = basicData.Time;
                item.m_lbPerson.text = basicData.Person;

                item.m_minLevel = basicData.Minlevel;
                int tmp = 0;
                // ActivityScheduleSetItem writes to this same key when its checkbox changes. The
                // first time a row is seen, the config's Remind value is saved as the default;
                // after that the stored value is used, and only 1 means on.
                string keyName = "ActivityScheduleSet_" + item.NO;
                if (!PlayerPrefs.HasKey(keyName))
                {
                    tmp = basicData.Remind;
                    PlayerPrefs.SetInt(keyName, tmp);
                }
                else
                {
                    tmp = PlayerPrefs.GetInt(keyName, tmp);
                }
                item.m_cbRemind.isOn = tmp == 1;

                m_SetInfo.Add(item);
            }
        }
    }

    /// <summary>
    /// This runs each time the panel is shown, so the visible rows follow the role's current level.
    /// </summary>
    private void OnEnable()
    {
        SetCheck();
    }

    /// <summary>
    /// 按角色等级显示设置项
    /// </summary>
    private void SetCheck()
    {
        // The effective level adds 100 per ChangeLifeCount: level 50 with a count of 2 gives 250,
        // so a row with Minlevel 200 is shown.
        int lv = GameGlobal.Data.roleData.Level + GameGlobal.Data.roleData.ChangeLifeCount * 100;
        foreach (var item in m_SetInfo)
        {
            item.gameObject.SetActive(item.m_minLevel <= lv);
        }
    }
}
