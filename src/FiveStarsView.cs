/*
 * Runs the rating prompt. OnEnter reads the trigger type and an optional goods ID from
 * FiveStarsContext, shows the matching description, notifies the server that the prompt was
 * triggered, and records an analytics hit. The refuse and rate buttons each send their own
 * analytics hit before closing; the close button only closes. Rating also opens the store review,
 * marks the role's channel-comment flag, and tells the server the comment is finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

using UIFramework;

using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;

using TeldeRia.Util;
using TeldeRia.Common.EvnetSystem;

public class FiveStarsView : BaseView
{
    Button BtnClose;
    Text TxtDescribe;
    Button BtnRefuse;
    Button BtnStars;
    Transform PanelReward;
    Transform PanelItem;

    ///标记是几星评论
    private int channelType;
    /// <summary>
    ///  通过物品打开评论界面的物品ID，ID为0的，是通过首充，70级，神装打开评论界面
    /// </summary>
    private int goodsID = 0;
    private string FiveStarsType = "首充奖励";
    private string markTime = "0";


    void Awake()
    {
        BtnClose = transform.Find("BtnClose").GetComponent<Button>();
        TxtDescribe = transform.Find("TxtDescribe").GetComponent<Text>();
        BtnRefuse = transform.Find("BtnRefuse").GetComponent<Button>();
        BtnStars = transform.Find("BtnStars").GetComponent<Button>();

        PanelReward = transform.Find("PanelReward");
        PanelReward.gameObject.SetActive(false);

        PanelItem = transform.Find("PanelItem");
        PanelItem.gameObject.SetActive(false);
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        FiveStarsContext newContext = context as FiveStarsContext;
        // The type is 1-based, set by FiveStarsContext: 1 first top-up, 2 level 70, 3 divine gear.
        channelType = (int)context.ViewType.Data;
        goodsID = newContext.goodsId;

        string strFiveStarsText = GameGlobal.GetLang(DataTableManager.Get<ConfigSystemParams>().GetValueByName("FiveStarsText"));
        string[] strArray = strFiveStarsText.Split('|');
        // For example, with "a|b|c" and type 2, the text becomes "b".
        if (channelType <= strArray.Length)
        {
            TxtDescribe.text = strArray[channelType - 1];
        }

        GameNetworkManager.SendTiggerChannelcom(channelType);

        // Joins the role ID and the current corrected tick into one string, which tags this
        // opening in the rate-button analytics.
        markTime = GameGlobal.Data.roleData.RoleID.ToString() + TimeManager._GetCorrectLocalTimeTick().ToString();
        
        // Any other type keeps the label the field already holds.
        switch (channelType)
        {
            ///1 首充
            case 1: FiveStarsType = "首充"; break;
            ///2 70级
            case 2: FiveStarsType = "等级70"; break;
            ///3 神装
            case 3: FiveStarsType = "获得神装"; break;
        }

        // A goods ID of 0 selects the message without a goods ID; otherwise the ID is added to the
        // message.
        if (goodsID == 0)
        {
            NKBaseSDK.StartHitPoint("FiveStars", string.Format("OpenFiveStarsType{0}", channelType), string.Format("评论界面弹出--触发条件={0}", FiveStarsType));
        }
        else
        {
            NKBaseSDK.StartHitPoint("FiveStars", string.Format("OpenFiveStarsType{0}", channelType), string.Format("评论界面弹出--触发条件={0}物品###ID={1}", FiveStarsType, goodsID));
        }
    }

    /// <summary>
    /// Button listeners are added here rather than in Awake.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        BtnClose.onClick.AddListener(OnBtnCloseHandle);
        BtnRefuse.onClick.AddListener(OnBtnRefuseHandle);
        
        BtnStars.onClick.AddListener(OnBtnStarsHandle);

    }

    private void OnBtnRefuseHandle()
    {
        if (goodsID == 0)
        {
            NKBaseSDK.StartHitPoint("FiveStars", string.Format("ClickRefuseType{0}", channelType), string.Format("点击拒绝评论--触发条件={0}", FiveStarsType));
        }
        else
        {
            NKBaseSDK.StartHitPoint("FiveStars", string.Format("ClickRefuseType{0}", channelType), string.Format("点击拒绝评论--触发条件={0}物品###ID={1}", FiveStarsType, goodsID));
        }

        UISystem.CloseView(UIType.FiveStarsView);
    }

    private void OnBtnCloseHandle()
    {
        UISystem.CloseView(UIType.FiveStarsView);
    }

    private void OnBtnStarsHandle()
    {
        if (goodsID == 0)
        {
            NKBaseSDK.StartHitPoint("FiveStars", string.Format("ClickCommentType{0}", channelType), string.Format("点击评论按钮--触发条件={0}###MarkTime{1}", FiveStarsType, markTime));
        }
        else
        {
            NKBaseSDK.StartHitPoint("FiveStars", string.Format("ClickCommentType{0}", channelType), string.Format("点击评论按钮--触发条件={0}物品###ID={1}###MarkTime={2}", FiveStarsType, goodsID, markTime));
        }

        SDKManager.GoToFiveStars();
        // ChannelComInfo is created if missing, so the flag can be set locally before the server
        // is told the comment is finished.
        if (GameGlobal.Data.roleData.ChannelComInfo == null)
        {
            GameGlobal.Data.roleData.ChannelComInfo = new ChannelComData();
        }
        GameGlobal.Data.roleData.ChannelComInfo.Flag = 1;
        GameNetworkManager.SendFinishChannelcom();
        UISystem.CloseView(UIType.FiveStarsView);
    }
}
