/*
 * Shows the player's red packet history: totals for packets grabbed and sent, then a row for each
 * entry in redList with name, time and amount, newest first. The static data must be assigned
 * before the view is entered. Each entry destroys the previous rows and rebuilds them from that
 * data.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class RedPacketRecordContext : BaseContext
{
    public RedPacketRecordContext() : base(UIType.RedPacketRecord)
    {
    }
}
public class RedPacketRecord : BaseView
{
    /// <summary>
    /// History to display; assigned before the view is entered and read in full on every refresh.
    /// </summary>
    public static RedPacketHistory data;
    private Text lab_get_count;
    private Text lab_get_cost;
    private Text lab_send_count;
    private Text lab_send_cost;

    private GameObject layout_item;
    private GameObject Content;
    /// <summary>
    /// Rows created by the last refresh, destroyed at the start of the next one.
    /// </summary>
    List<GameObject> All_obj = new List<GameObject>();

    private void Awake()
    {
        transform.Find("bg/btn_close").GetComponent<Button>().onClick.AddListener
            (() =>
            {
                UISystem.Pop();
            });

        EventTriggerListener.Get(transform.Find("bg/btn_close").gameObject).onDown = o =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };

        lab_get_count = transform.Find("group_1/get_panel/lab_get_count").GetComponent<Text>();
        lab_get_cost = transform.Find("group_1/get_panel/lab_get_cost").GetComponent<Text>();
        lab_send_count = transform.Find("group_1/send_panel/lab_send_count").GetComponent<Text>();
        lab_send_cost = transform.Find("group_1/send_panel/lab_send_cost").GetComponent<Text>();

        // Hidden template row cloned for each history entry.
        layout_item = transform.Find("layout_item").gameObject;
        Content = transform.Find("ScrollView/Viewport/Content").gameObject;
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        RefreshRedPacketHistoryData();
    }

    /// <summary>
    /// 刷新红包记录数据
    /// </summary>
    private void RefreshRedPacketHistoryData()
    {
        lab_get_count.text = string.Format(GameGlobal.GetLang("已抢到红包:{0}个"), data.robNum);
        lab_get_cost.text = data.robSum.ToString();
        lab_send_count.text = string.Format(GameGlobal.GetLang("已发送红包:{0}个"), data.sendNum);
        lab_send_cost.text = data.sendSum.ToString();

        for (int i = 0; i < All_obj.Count; i++)
        {
            GameObject.Destroy(All_obj[i]);
        }
        All_obj.Clear();
        // rob_data is the same list as data.redList, so the loop below reads the sorted order.
        List<RedPacketMinRole> rob_data = data.redList;
        // The comparator returns 1 when x.sec is not greater, which puts larger sec values first:
        // times 100, 300, 200 are listed as 300, 200, 100.
        rob_data.Sort((RedPacketMinRole x, RedPacketMinRole y) => { return x.sec <= y.sec ? 1 : -1; });
        for (int i = 0; i < data.redList.Count; i++)
        {
            GameObject ob = GameObject.Instantiate(layout_item);
            ob.transform.SetParent(Content.transform);
            ob.transform.localScale = Vector3.one;
            ob.transform.localPosition = Vector3.zero;
            ob.gameObject.SetActive(true);
            ob.transform.Find("lab_name").GetComponent<Text>().text = data.redList[i].name;
            Text timeLabel = ob.transform.Find("lab_time").GetComponent<Text>();
            // sec is taken as seconds since the Unix epoch (UTC) and shown in local time.
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(data.redList[i].sec).ToLocalTime();
            timeLabel.text = dt.ToString("yyyy-MM-dd HH:mm:ss");
            ob.transform.Find("lab_cost").GetComponent<Text>().text = data.redList[i].num.ToString();
            All_obj.Add(ob);
        }
    }
}
