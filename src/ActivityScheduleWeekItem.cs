/*
 * Holds one activity entry of the weekly calendar: ActivityScheduleWeek fills its name, time and
 * activity data, and its child Button forwards clicks through OnClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
public class ActivityScheduleWeekItem : MonoBehaviour
{

    public int m_index;

    public Text m_lbName;
    public Text m_lbTime;

    public GameObject m_hengtiao;

    /// <summary>
    /// Full time string; m_lbTime shows only its first five characters.
    /// </summary>
    [HideInInspector]
    public string m_strTime;
    public ActivityItemData ActivityXml;
    public Action<ActivityScheduleWeekItem> OnClick;
    void Awake()
    {
        var btnDiscuss = transform.Find("Button").GetComponent<Button>();
        btnDiscuss.onClick.AddListener(delegate()
        {
            if (OnClick != null)
            {
                OnClick(this);
            }
        });
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }
}
