/*
 * Shows one red packet's details: its title, message, claimed count, total value, a row for each
 * claimant, and the largest and smallest claims. The static Red_id must be set before the view is
 * entered. OnEnter then looks the packet up in the world or society list, chosen by
 * RedPacketView.cur_type. Awake caches the labels and template rows that each refresh reads.
 */
using DG.Tweening;
using TeldeRia.Client;
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Enum;

/// <summary>
/// 红包详情
/// </summary>
public class RedPacketDetail : BaseView
{
    private Text lab_title;
    private Text lab_have_get;
    private Text lab_total_value;
    private Text lab_content;

    private Text lab_cost_first;
    private Text lab_cost_last;
    private Text lab_first_name;
    private Text lab_last_name;

    private GameObject layout_Player;
    private GameObject Content;
    /// <summary>
    /// Rows cloned from layout_Player on the last refresh, kept so the next refresh can destroy
    /// them first.
    /// </summary>
    List<GameObject> All_obj = new List<GameObject>();
    /// <summary>
    /// Id of the packet to display, matched against dbID; set by the caller before this view is
    /// entered.
    /// </summary>
    public static long Red_id;

    private void Awake()
    {
        // The close button plays a click sound on press and pops this view on click.
        transform.Find("bg/btn_close").GetComponent<Button>().onClick.AddListener
            (() =>
            {
                UISystem.Pop();
            });

        EventTriggerListener.Get(transform.Find("bg/btn_close").gameObject).onDown = o =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };

        lab_title = transform.Find("bg/lab_title").GetComponent<Text>();
        lab_have_get = transform.Find("group_1/lab_have_get").GetComponent<Text>();
        lab_total_value = transform.Find("group_1/img_value_bg/lab_total_value").GetComponent<Text>();
        lab_content = transform.Find("group_2/lab_content").GetComponent<Text>();

        lab_cost_first = transform.Find("group_2/first/lab_cost_first").GetComponent<Text>();
        lab_cost_last = transform.Find("group_2/last/lab_cost_last").GetComponent<Text>();
        lab_first_name = transform.Find("group_2/first/lab_first_name").GetComponent<Text>();
        lab_last_name = transform.Find("group_2/last/lab_last_name").GetComponent<Text>();

        // Hidden template row; each claimant gets an active clone parented under Content.
        layout_Player = transform.Find("layout_Player").gameObject;
        Content = transform.Find("ScrollView/Viewport/Content").gameObject;
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        RefreshDetailData();
    }

    private void RefreshDetailData()
    {
        List<RedPacketBase> All_Red = (RedPacketView.cur_type == RedPacketType.World ? GameGlobal.Data.RedWorld : GameGlobal.Data.RedSociety);
        int index = All_Red.FindIndex(s => s.dbID == Red_id);
        // When no packet matches Red_id, a default-constructed packet is shown instead.
        RedPacketBase Red = new RedPacketBase();
        if (index != -1)
        {
            Red = All_Red[index];
        }

        lab_title.text = string.Format(GameGlobal.GetLang("{0}的红包记录"), Red.roleName);
        lab_content.text = GameGlobal.GetLang(Red.content);
        lab_have_get.text = string.Format(GameGlobal.GetLang("已领取:{0}/{1}"), Red.robNum, Red.sendNum);
        lab_total_value.text = Red.sumNum.ToString();

        List<RedPacketMinRoleNoTime> player = Red.robList;
        // Clears rows left from an earlier entry so reopening the view does not stack duplicates.
        for (int i = 0; i < All_obj.Count; i++)
        {
            GameObject.Destroy(All_obj[i]);
        }
        All_obj.Clear();
        // Rows are built in robList's current order, which is before the sort below.
        for (int i = 0; i < player.Count; i++)
        {
            GameObject ob = GameObject.Instantiate(layout_Player);
            ob.transform.SetParent(Content.transform);
            ob.transform.localScale = Vector3.one;
            ob.transform.localPosition = Vector3.zero;
            ob.gameObject.SetActive(true);
            ob.transform.Find("lab_name").GetComponent<Text>().text = player[i].name;
            ob.transform.Find("lab_cost").GetComponent<Text>().text = player[i].num.ToString();
            All_obj.Add(ob);
        }

        if (Red.robNum > 1)
        {
            // Sorts robList in place by claimed amount, ascending, so the last entry is the
            // largest claim and the first is the smallest; e.g. amounts 5, 20, 8 become 5, 8, 20,
            // showing 20 as first and 5 as last. Because the list is sorted in place, the order
            // held in GameGlobal.Data changes too.
            player.Sort((RedPacketMinRoleNoTime x, RedPacketMinRoleNoTime y) => { return x.num.CompareTo(y.num); });

            if (player.Count > 0)
            {
                lab_first_name.text = player[player.Count - 1].name;
                lab_cost_first.text = player[player.Count - 1].num.ToString();

                lab_last_name.text = player[0].name;
                lab_cost_last.text = player[0].num.ToString();
            }
        }
        else
        {
            // With one claim or none there is no highest/lowest pair, so both slots are blanked.
            lab_first_name.text = string.Empty;
            lab_cost_first.text = string.Empty;
            lab_last_name.text = string.Empty;
            lab_cost_last.text = string.Empty;
        }
    }
}
