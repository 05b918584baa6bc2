/*
 * Shows a breakdown of experience gains. OnEnter takes the view's data, and initData fills each
 * row's texts and the totals, then starts the background Spine animation. When that animation
 * ends, the background switches to a looping animation and playItemList reveals the rows one at a
 * time, each row's completion callback starting the next, so rows appear in list order. The totals
 * are shown only after the last row's animation completes. Both close buttons call CloseView.
 */
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia;
using Spine.Unity;
using Spine;

/// <summary>
/// 拉霸显示经验值界面
/// </summary>
public class LabaShowExpView : UIFramework.BaseView
{

    private Button closeBtn;//关闭界面按钮
    private GameObject itemBg1, itemBg2, itemBg3;
    /// <summary>
    /// Rows in display order; initData and playItemList use the same position here as in the data
    /// list.
    /// </summary>
    private List<GameObject> expItem;
    private Text allExp;
    private Text buffTime;

    private TeldeRia.Common.Data.LaPaExpData m_LaPaExpData;

    private Button close2;
    /// <summary>
    /// Index of the row being animated; it stays -1 until initData sets it to 0, then each row's
    /// completion callback advances it.
    /// </summary>
    private int playItemIndex = -1;
    private Spine.Unity.SkeletonGraphic Bg;

    private void Awake()
    {
        Bg = transform.Find("Bg").GetComponent<SkeletonGraphic>();
        closeBtn = transform.Find("Bg/close").GetComponent<Button>();
        closeBtn.onClick.AddListener(CloseView);
        close2 = transform.Find("Bg/close2").GetComponent<Button>();
        close2.onClick.AddListener(CloseView);
        itemBg1 = transform.Find("Bg/itemBg1").gameObject;
        itemBg2 = transform.Find("Bg/itemBg2").gameObject;
        itemBg3 = transform.Find("Bg/itemBg3").gameObject;
        expItem = new List<GameObject>();
        expItem.Add(itemBg1);
        expItem.Add(itemBg2);
        expItem.Add(itemBg3);
        allExp = transform.Find("Bg/allExp").GetComponent<Text>();
        buffTime = transform.Find("Bg/buffTime").GetComponent<Text>();
    }

    /// <summary>
    /// 显示item
    /// </summary>
    private void playItemList()
    {
        var item = expItem[playItemIndex];
        item.SetActive(true);
        var itemPlay = item.GetComponent<SkeletonGraphic>();
        // The row's child texts stay hidden until this one-shot animation completes, so the
        // numbers appear only after the row has animated in.
        TrackEntry track = itemPlay.AnimationState.SetAnimation(0, "animation", false);
        track.Complete += delegate (TrackEntry trackEntry)
        {
            item.transform.Find("itemName").gameObject.SetActive(true);
            item.transform.Find("itemOldExp").gameObject.SetActive(true);
            item.transform.Find("itemBuff").gameObject.SetActive(true);
            item.transform.Find("itemNewExp").gameObject.SetActive(true);
            // Recursion stops at the last data entry; with two entries, index 0 then 1 play, and
            // the totals appear after index 1 finishes.
            if (playItemIndex < m_LaPaExpData.LaPaAddExpTypeList.Count - 1)
            {
                playItemIndex++;
                playItemList();
            } else
            {
                allExp.gameObject.SetActive(true);
                buffTime.gameObject.SetActive(true);
            }
        };
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void initData()
    {
        // With no list, nothing is filled or animated, so the rows and totals keep whatever state
        // they had.
        if (m_LaPaExpData.LaPaAddExpTypeList == null) return;
        playItemIndex = 0;
        // Row playback is chained to this animation's completion, so the texts set below are
        // already filled when the rows appear.
        TrackEntry track = Bg.AnimationState.SetAnimation(0, "animation", false);
        track.Complete += delegate (TrackEntry trackEntry)
        {
            Bg.AnimationState.SetAnimation(0, "animation2", true);
            playItemList();
        };
        long allExpNum = 0;
        // Ticks is treated as milliseconds and cut down by integer division: 90500 shows 90.
        buffTime.text = string.Format(GameGlobal.GetLang("BUFF时间：{0}秒"), m_LaPaExpData.Ticks / 1000);
        for (int i = 0; i < m_LaPaExpData.LaPaAddExpTypeList.Count; i++)
        {
            GameObject itemBg = expItem[i];
            Text itemName = itemBg.transform.Find("itemName").GetComponent<Text>();
            Text itemOldExp = itemBg.transform.Find("itemOldExp").GetComponent<Text>();
            Text itemBuff = itemBg.transform.Find("itemBuff").GetComponent<Text>();
            Text itemNewExp = itemBg.transform.Find("itemNewExp").GetComponent<Text>();
            itemOldExp.text = string.Format("{0}", m_LaPaExpData.LaPaAddExpTypeList[i].Experience);
            itemBuff.text = string.Format("X {0}", m_LaPaExpData.LaPaAddExpTypeList[i].Multiple);
            // Each row's value is its base times its multiplier, e.g. 200 × 3 = 600; the total
            // adds these products, not the base values.
            long newExp = m_LaPaExpData.LaPaAddExpTypeList[i].Experience * m_LaPaExpData.LaPaAddExpTypeList[i].Multiple;
            itemNewExp.text = string.Format("{0}", newExp);
            allExpNum += newExp;
            // Types 1 and 2 get their own labels; any other value gets the generic label.
            if (m_LaPaExpData.LaPaAddExpTypeList[i].ExpType == 1)
            {
                itemName.text = GameGlobal.GetLang("任务");
            }
            else if (m_LaPaExpData.LaPaAddExpTypeList[i].ExpType == 2)
            {
                itemName.text = GameGlobal.GetLang("杀怪");
            }
            else
            {
                itemName.text = GameGlobal.GetLang("其他");
            }
        }
        allExp.text = string.Format(GameGlobal.GetLang("总共获得经验：{0}"), allExpNum);

    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void CloseView()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.CloseView(UIType.LabaShowExpView, false);
    }

    protected override void OnDestroy()
    {
        expItem = null;
    }

    public override void OnEnter(BaseContext context)
    {
        // The data must be set before initData runs, because initData reads it straight away.
        m_LaPaExpData = (LaPaExpData)UItype.Data;
        initData();
    }
}
