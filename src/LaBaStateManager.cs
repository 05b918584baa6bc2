/*
 * Client-side manager for the slot-machine ("laba") feature. It keeps one lazily created instance
 * that holds the open type, the current trigger and the last roll values, plus static state shared
 * by its network handlers. AddServerMsg registers a payload type and a listener for each server
 * code. Each Request* method sends the role ID under one of those codes, and the matching Res_*
 * handler parses the reply's string fields, publishes logic events or pushes UI. An incoming
 * trigger either waits for ShowLaBaForPK, opens LabaContext at once, or goes through the popup
 * queue and its drama-end callback to LaBaPopContext.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common;
using TeldeRia.Common.Resource;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Common;

//老虎机逻辑处理管理器
public class LaBaStateManager
{
    /// <summary>
    /// Backing field for Instance, filled on the first read of Instance and kept for the rest of
    /// the run.
    /// </summary>
    private static LaBaStateManager _instance;

    /// <summary>
    /// Lazy singleton with no locking, so it should be read from a single thread such as the main
    /// thread.
    /// </summary>
    public static LaBaStateManager Instance 
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LaBaStateManager();
            }

            return _instance;
        }
    }
    /// <summary>
    /// Private copy of m_ScrollMaterialObj made in LoadingLaba_Models; GetScrollMaterial returns
    /// it, so it stays null until that coroutine has finished loading.
    /// </summary>
    public Material m_ScrollMaterial;
    public Material m_ScrollMaterialObj;
    private UnityEngine.Object reelsObj;
    private GameObject labaObj;
    private UnityEngine.Object cameraObj;
    private GameObject labaWorldObj;
    public LaBaMachine labaMachine;
    private LaBaCameraAnimator cameraAnimator;
    private Camera mainCamera;
    public Camera m_LaBaCamera;
    private Coroutine m_loadingCamera;
    private Coroutine m_loadingReels;
    private Coroutine m_OpenSystem;
    private Coroutine m_WaitCloseSystem;
    private Coroutine m_ShowMessageBoxCor;
    private Coroutine m_PreLoadingLaba_ModelsCor;

    /// <summary>
    /// Picks the reel prefab path in GetReelModelResName and is the default target type for
    /// PublicNotice.
    /// </summary>
    public LaBaType m_currentOpenType = LaBaType.Normal;

    /// <summary>
    /// Loading-progress flags; LoadingLaba_Models clears isPreLoadingLaba_Models at its very end.
    /// </summary>
    private  bool isPreStartLoadingCamera = true;
    private  bool isPreLoadingLaba_Models = true;
    private  AssetBundle m_Laba_Models_AssetBundle;
    private  bool m_isOpenSystem;
    private bool showRoot = true;
    public bool m_isReOpenSystem = false;
    /// <summary>
    /// m_changeNum and m_HuanType are overwritten from fields 6 and 5 of a successful LaBaResult
    /// reply; ResetData puts them back to 0 and 1.
    /// </summary>
    public int m_changeNum = 0;
    public int m_HuanType = 1;
    /// <summary>
    /// Trigger shown by the pop view and by LabaContext after a pre-start reply; set by the
    /// drama-end callback or by ShowLaBaForPK.
    /// </summary>
    public LaPaTrigger m_labaTrigger;
    public Constants.LaPaBuff m_selectBuff = null;
    public int m_LaBaBigGifteQuallyNum;

    public bool GetOpenSystem()
    {
        return m_isOpenSystem;
    }

	/// <summary>
	/// Only the Normal type clears the state, so resetting for BigGift keeps the last buff, counts
	/// and reopen flag.
	/// </summary>
	public void ResetData(LaBaType openType)
	{
		if(openType == LaBaType.Normal)
		{
			m_isReOpenSystem = false;
            m_changeNum = 0;
            m_HuanType = 1;
            m_selectBuff = null;
		}
	}

    public void LateUpdate()
    {
        
    }
        
    public void ShowMessageBox()
	{
        WaitShowMessageBox();
	}

    private void WaitShowMessageBox()
    {
        // Reads the trigger through Instance rather than this, which refers to the same object
        // because the singleton is the only instance created here.
        LaBaPopContext c = new LaBaPopContext(Instance.m_labaTrigger);
        UISystem.Push(c, false);
    }
    
    /// <summary>
    /// Compares the short side to the long side so orientation does not matter. A 1024x768 screen
    /// gives 0.75, above 0.62, so it returns true; a 1920x1080 screen gives 0.5625 and returns
    /// false. A zero or negative size returns false before any division.
    /// </summary>
    public bool DeviceIsPad()
    {
        if (Screen.width <= 0 || Screen.height <= 0)
        {
            return false;
        }
        float value = 0f;
        if (Screen.width >= Screen.height)
        {
            value = Screen.height * 1.0f / Screen.width;
        }
        else
        {
            value = Screen.width * 1.0f / Screen.height;
        }
        if (value > 0.62f)
        {
            return true;
        }
        return false;
    }

    #region scrollMaterial

    public Material GetScrollMaterial()
    {
        return m_ScrollMaterial;
    }



    #endregion

    #region AssetBundle
    /// <summary>
    /// Waits frame by frame until OnLevelCallback reports the bundle, then loads the scroll
    /// material once. Because it is an iterator it only runs when a MonoBehaviour drives it as a
    /// coroutine.
    /// </summary>
    IEnumerator LoadingLaba_Models()
    {
        // Cleared before registering so a true value left by an earlier load cannot end the wait
        // early.
        SceneABLoadDone = false;
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("Equip/laba_model.unity3d", OnLevelCallback, false);
        while(!SceneABLoadDone)
        {
            yield return null;
        }

        // The material is loaded and copied only the first time; later runs reuse the existing
        // copy.
        if (m_ScrollMaterial == null)
        {
            ResourceRequest req = Resources.LoadAsync("Laba/Prefabs/meshes/Materials/laba_word_mohu_D");
            yield return req;
            m_ScrollMaterialObj = req.asset as Material;
            if (m_ScrollMaterialObj != null)
            {
                // Instantiate gives a separate Material, so changes made through m_ScrollMaterial
                // do not alter the loaded asset.
                m_ScrollMaterial = UnityEngine.Object.Instantiate(m_ScrollMaterialObj);
            }
        }
        yield return null;
        isPreLoadingLaba_Models = false;
    }

    /// <summary>
    /// Written by OnLevelCallback and polled by LoadingLaba_Models; the bundle is stored in the
    /// same callback before the loop sees the flag.
    /// </summary>
    bool SceneABLoadDone = false;
    void OnLevelCallback(NKAssetBundleLoadRequest req)
    {
        SceneABLoadDone = true;
        m_Laba_Models_AssetBundle = req.m_assetbundle;
    }

    public AssetBundle GetReelsAssetBundle()
    {
        return m_Laba_Models_AssetBundle;
    }

    public void ReleaseAssetBundle()
    {
    }

    void OnDestroy()
    {
        NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic("Equip/laba_model.unity3d");
    }

    string GetAssetBundleUrl()
    {
        return GameGlobal.WebPath("Equip/laba_model.unity3d");
    }
    #endregion 

    /// <summary>
    /// BigGift maps to the big-gift prefab; every other type, None included, falls back to the
    /// normal prefab.
    /// </summary>
    string GetReelModelResName()
    {
        if(m_currentOpenType == LaBaType.BigGift)
        {
            return "LaBa/Prefabs/LaBaBigGift";
        }
        return "LaBa/Prefabs/LaBaNormal";
    }

    /// <summary>
    /// Opens the share view only if it is not already open, while the hint is shown every time,
    /// even when msg is left at its null default.
    /// </summary>
    public void ShowShareView(string msg = null)
    {
        NetworkEventArgs a = new NetworkEventArgs();
        a.fields = new string[2] { "99", "999" };
        if(!UISystem.IsUIOpen(UIFramework.UIType.Share, true))
        {
            ShareContext c = new ShareContext(a);
            UISystem.Push(c, false);
        }

        HintMsgView.Hint(msg);
    }


    #region 事件处理

    /// <summary>
    /// 一臂神通界面
    /// </summary>
    /// <param name="state">是否可用</param>
    public void PublicNotice(int state, LaBaType openType = LaBaType.None)
    {
        // None stands for whatever type is currently open. Types other than Normal and BigGift
        // publish nothing, so their start button state is not changed here.
        if(openType == LaBaType.None)
        {
            openType = m_currentOpenType;
        }
        if (openType == LaBaType.Normal)
        {
            LogicEvnetSystem.Publish("OneArmBandit_SetStartGamebtn", LogicEventName.GROUP_UI, state);
        }
        else if(openType == LaBaType.BigGift)
        {
            LogicEvnetSystem.Publish(LogicEventName.LabaBigGiftView_SetStartGamebtn, LogicEventName.GROUP_UI, state);
        }
    }
    #endregion

    #region 提示图标

    /// <summary>
    /// 从UI上获得数据
    /// </summary>
    private static ActivityTipItem GetTipData()
    {
        return GameActivityTipsManager.GetActivityTipItem((int)TipType.Game_1Armbandit);
    }

    private static int spendCount;
    public static bool firstOpened;
    /// <summary>
    /// Sets the tip badge to spendCount when the player's Money3 can cover it, otherwise to 0. For
    /// example, with spendCount 50 the badge shows 0 at Money3 30 and 50 at Money3 80. It does
    /// nothing once firstOpened is set.
    /// </summary>
    public static void RefreshTipAlive()
    {
        if (firstOpened)
            return;
        ActivityTipItem tipitem = GameActivityTipsManager.GetActivityTipItem((int)TipType.Game_1Armbandit);
        if (tipitem != null)
        {
            if (PlayerInfo.GetInt(PlayerInfo.Type.Money3) < spendCount)
            {
                GameActivityTipsManager.OnChangeItemCountValue(tipitem, 0);
            }
            else
            {
                GameActivityTipsManager.OnChangeItemCountValue(tipitem, spendCount);
            }
        }
    }

    /// <summary>
    /// Forces the badge to 0 without checking firstOpened.
    /// </summary>
    public static void UnAliveTip()
    {
        ActivityTipItem tipitem = GameActivityTipsManager.GetActivityTipItem((int)TipType.Game_1Armbandit);
        if (tipitem != null)
        {
            GameActivityTipsManager.OnChangeItemCountValue(tipitem, 0);
        }
    }
    #endregion
    #region 网络登记
    /// <summary>
    /// Codes registered with a type get their payload decoded into e.protoObj; codes registered
    /// with null are read from e.fields. This must run before any request is sent, or replies have
    /// no listener.
    /// </summary>
    public static void AddServerMsg()
    {
        NetworkEventSystem.RegisterServerMsgType((int)ServerCode.LaBaFanPai, typeof(LaPaTrigger));
        NetworkEventSystem.RegisterServerMsgType((int)ServerCode.LaBaResult, null);
        NetworkEventSystem.RegisterServerMsgType((int)ServerCode.LaBaGetResult, null);
        NetworkEventSystem.RegisterServerMsgType((int)ServerCode.LaBaPreStart, null);
        NetworkEventSystem.RegisterServerMsgType((int)ServerCode.RewardInfo, null);
        NetworkEventSystem.RegisterServerMsgType((int)ServerCode.RewardGift, null);
        NetworkEventSystem.RegisterServerMsgType((int)ServerCode.RewardNotice, null);
        NetworkEventSystem.RegisterServerMsgType((int)ServerCode.RewardSpend, null);
        NetworkEventSystem.RegisterServerMsgType((int)ServerCode.RewardOthers, typeof(List<LaPaRewardOther>));
        NetworkEventSystem.RegisterServerMsgType((int)ServerCode.LaBaNpc, null);
        NetworkEventSystem.AddServerMsgListener((int)ServerCode.LaBaFanPai, Res_NotifyLaBa);
        NetworkEventSystem.AddServerMsgListener((int)ServerCode.LaBaResult, Res_LaBaResult);
        NetworkEventSystem.AddServerMsgListener((int)ServerCode.LaBaGetResult, Res_GetLaBaData);
        NetworkEventSystem.AddServerMsgListener((int)ServerCode.LaBaPreStart, Res_StartLaBaData);
        NetworkEventSystem.AddServerMsgListener((int)ServerCode.RewardInfo, Res_Reward_Info);
        NetworkEventSystem.AddServerMsgListener((int)ServerCode.RewardGift, Res_Reward_Gift);
        NetworkEventSystem.AddServerMsgListener((int)ServerCode.RewardNotice, Res_Notice_Reward_Gift);
        NetworkEventSystem.AddServerMsgListener((int)ServerCode.RewardSpend, Res_Reward_Spend);
        NetworkEventSystem.AddServerMsgListener((int)ServerCode.RewardOthers, Res_Reward_Others);
        NetworkEventSystem.AddServerMsgListener((int)ServerCode.LaBaNpc, Npc_Reward_laba);
    }

    /// <summary>
    /// Field 0 is the result. A result of 1 needs field 1, the value passed on with the crystal
    /// roll event. A result of -2 shows the not-enough-Money3 prompt, and -1 does nothing.
    /// </summary>
    public static void Res_Reward_Info(NetworkEventArgs e)
    {
        if (e.fields == null || e.fields.Length <= 0)
            return;
        int result = int.Parse(e.fields[0]);
        if (result == 1)
        {
            if (e.fields.Length < 2)
                return;

            int fivecrystal = int.Parse(e.fields[1]);
            LogicEvnetSystem.Publish(LogicEventType.EVE_CrystalLabaStartRoll, fivecrystal);
        }
        else
        {
            string noticeMsg = string.Empty;
            switch (result)
            {
                case -1:
                    break;
                case -2:
                    HintMsgView.ShowNotEnoughMoney(PlayerInfo.Type.Money3);
                    break;
            }

            if (!string.IsNullOrEmpty(noticeMsg))
            {
                HintMsgView.Hint(noticeMsg);
            }
        }
    }

    /// <summary>
    /// A result of 1 passes field 1, the remaining gift count, to the big-gift view's message box;
    /// any other result is ignored.
    /// </summary>
    public static void Res_Reward_Gift(NetworkEventArgs e)
    {
        int result = int.Parse(e.fields[0]);
        if (result == 1)
        {
            int leftGift = int.Parse(e.fields[1]);
            LogicEvnetSystem.Publish(LogicEventName.LabaBigGiftView_ShowMsgBox, LogicEventName.GROUP_UI, leftGift);
        }
    }

    /// <summary>
    /// Field 0 fills the {0} slot of the config text "Huodelabalibao", which is then shown in a
    /// one-button box whose callback does nothing.
    /// </summary>
    public static void Res_Notice_Reward_Gift(NetworkEventArgs e)
    {
        if (e.fields == null || e.fields.Length <= 0)
            return;
        int han_cnt = int.Parse(e.fields[0]);
        string noticeStr = DataTableManager.Get<ConfigOneArmBandit>().GetParamValueByName("Huodelabalibao");
        string[] strs = new string[1] {
                    GameGlobal.GetLang("确定")
                };
        string ss = string.Format(noticeStr, han_cnt);
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), ss, strs, ret => { });
    }

    /// <summary>
    /// If field 0 is not an integer, nothing is stored or published, but the tip is still
    /// refreshed. A spend value of -1 hides the big-gift button and clears ShowCrystalLabaBtn,
    /// while any other value, such as 20, shows the button and becomes the new spendCount.
    /// </summary>
    public static void Res_Reward_Spend(NetworkEventArgs e)
    {
        if (e.fields == null || e.fields.Length <= 0)
            return;
        int spendNum = 0;
        if (int.TryParse(e.fields[0], out spendNum))
        {
            int leftGift = int.Parse(e.fields[1]);
            spendCount = spendNum;
            LogicEvnetSystem.Publish(LogicEventType.EVE_RefrshCrystalLabaData, spendNum, leftGift);
            LogicEvnetSystem.Publish("ShowBigGiftBtn", "mainui", spendNum != -1 ? true : false);
            ShowCrystalLabaBtn = spendNum != -1 ? true : false;
        }
        RefreshTipAlive();
    }

    /// <summary>
    /// Field 1, not field 0, holds the count that RequestNpcLaba compares with its daily maximum.
    /// </summary>
    public static void Npc_Reward_laba(NetworkEventArgs e)
    {
        if (GameGlobal.Data != null && GameGlobal.Data.roleData != null)
        {
            GameGlobal.Data.roleData.NPCLabaCount = int.Parse(e.fields[1]);
        }
    }

    /// <summary>
    /// The payload arrives already decoded as the list type registered for this code and is
    /// forwarded unchanged.
    /// </summary>
    public static void Res_Reward_Others(NetworkEventArgs e)
    {
        List<LaPaRewardOther> othersList = e.protoObj as List<LaPaRewardOther>;
        LogicEvnetSystem.Publish(LogicEventName.LabaBigGiftView_StartScrollView, LogicEventName.GROUP_UI, othersList);
    }

    /// <summary>
    /// Runs when the popup queue finishes its drama wait. A missing trigger marks the popup
    /// finished so the queue can move on; otherwise the trigger is stored and the pop view opened.
    /// </summary>
    public static void Res_NotifyLaBa_DramaEndCallBack(EventArgs args)
    {
        NetworkEventArgs e = (NetworkEventArgs)args;

        LaPaTrigger t = e.protoObj as LaPaTrigger;
        if (null == t)
        {
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.LabaPopView);
            return;
        }
        Instance.m_labaTrigger = t;
        Instance.ShowMessageBox();

    }

    /// <summary>
    /// Replays a trigger held back by Res_NotifyLaBa and needs both statics set. PK_labaTrigger is
    /// replaced by every trigger message, while LaBa_e is set only for type 15, so the queued
    /// branch passes the last type-15 event.
    /// </summary>
    public void ShowLaBaForPK()
    {
        if (PK_labaTrigger == null || LaBa_e == null) { return; }
        if (PK_labaTrigger.TriggerType == 18)
        {
            Instance.m_labaTrigger = PK_labaTrigger;
            UISystem.Push(new LabaContext(PK_labaTrigger), false);
        }
        else
        {
            UIPopupQueueManager.UIPopupQueue queue = new UIPopupQueueManager.UIPopupQueue(PopupUIType.LabaPopView
            , UIPopupQueueManager.UIPopupStateEnum.WaitDrama, LaBa_e, Res_NotifyLaBa_DramaEndCallBack);
            UIPopupQueueManager.Instance.AddPopup(queue, false, true);
        }
    }

    public static bool ShowCrystalLabaBtn = false;
    public static NetworkEventArgs LaBa_e = null;
    public static  LaPaTrigger PK_labaTrigger = null;
    /// <summary>
    /// Type 15 is only stored for ShowLaBaForPK; type 18 opens LabaContext at once; every other
    /// type is queued behind a drama wait.
    /// </summary>
    public static void Res_NotifyLaBa(NetworkEventArgs e)
    {

        PK_labaTrigger = e.protoObj as LaPaTrigger;
        if(PK_labaTrigger.TriggerType == 15)
        {
            LaBa_e = e;
            return;
        }
        if (PK_labaTrigger.TriggerType == 18)
        {
            UISystem.Push(new LabaContext(PK_labaTrigger), false);
        }else
        {
            UIPopupQueueManager.UIPopupQueue queue = new UIPopupQueueManager.UIPopupQueue(PopupUIType.LabaPopView
            , UIPopupQueueManager.UIPopupStateEnum.WaitDrama, e, Res_NotifyLaBa_DramaEndCallBack);
            UIPopupQueueManager.Instance.AddPopup(queue, false, true);
        }
    }

    /// <summary>
    /// Field layout on success: 0 result, 1 to 4 buff ID, time, multiple and num, 5 HuanType, 6
    /// changeNum. Fewer than 7 fields returns silently after the waiting overlay is hidden.
    /// </summary>
    public static void Res_LaBaResult(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        int result = int.Parse(e.fields[0]);
        if (result == 1)
        {
            if (e.fields.Length < 7)
                return;
            Constants.LaPaBuff lapaBuff = new Constants.LaPaBuff();
            lapaBuff.ID = int.Parse(e.fields[1]);
            lapaBuff.time = int.Parse(e.fields[2]);
            lapaBuff.multiple = int.Parse(e.fields[3]);
            lapaBuff.num = int.Parse(e.fields[4]);
            Instance.m_HuanType = int.Parse(e.fields[5]);
            Instance.m_changeNum = int.Parse(e.fields[6]);

            LogicEvnetSystem.Publish(LogicEventType.EVE_LabaStartRoll, lapaBuff);
        }
        else
        {
            string noticeMsg = string.Empty;
            switch (result)
            {
                case -1:
                    noticeMsg = GameGlobal.GetLang("没有触发天机符令玩法");
                    break;

                // Results -2 and -3 lead to the same share prompt.
                case -2:
                    Instance.ShowShareView(GameGlobal.GetLang("分享游戏即可获得棒棒糖道具，赶快分享吧！"));
                    break;

                case -3:
                    Instance.ShowShareView(GameGlobal.GetLang("分享游戏即可获得棒棒糖道具，赶快分享吧！"));
                    break;
            }
            if (!string.IsNullOrEmpty(noticeMsg))
            {
                HintMsgView.Hint(GameGlobal.GetLang(noticeMsg));
            }
        }
    }

    /// <summary>
    /// Field 1 is the reward ID, looked up first as LaBaData and then as a resource by its BuffID.
    /// If any lookup fails, the handler shows a data-error hint and returns before the LabaView
    /// close below.
    /// </summary>
    public static void Res_GetLaBaData(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        int result = int.Parse(e.fields[0]);
        if (result == 1)
        {
            if (e.fields.Length < 2)
            {
                HintMsgView.Hint(GameGlobal.GetLang("数据异常"));
                return;
            }
            int lapaid = int.Parse(e.fields[1]);
            LaBaData item = DataTableManager.Get<ConfigOneArmBandit>().GetLaBaDataByID(lapaid);
            if (item == null)
            {
                HintMsgView.Hint(GameGlobal.GetLang("数据异常"));
                return;
            }
            LaBaResource resitem = DataTableManager.Get<ConfigOneArmBandit>().GetLaBaResource(1, item.BuffID, -1);
            if (resitem == null)
            {
                HintMsgView.Hint(GameGlobal.GetLang("数据异常"));
                return;
            }
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("领取 {0} 成功"), GameGlobal.GetLang(resitem.Name)));
            LogicEvnetSystem.Publish("viewUpdateLaBaBuff", "Team", null);
            // BuffID 8000072 never opens the tips view, and the view also needs a third field,
            // which is passed to it as text.
            if (item.BuffID != 8000072 && e.fields.Length > 2) {
                LabaTipsContext context = new LabaTipsContext(new LabaTipsViewData(item.BuffID, e.fields[2]));
                UISystem.Push(context, false);
            }
            
        }else
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有触发天机符令玩法"));
        }
        // Reached after both a success and a plain failure result, so the slot view closes in
        // either case.
        if (UISystem.IsUIOpen(UIFramework.UIType.LabaView, true))
        {
            UISystem.Pop(UIFramework.UIType.LabaView, true);
        }
    }


    /// <summary>
    /// A result of -1 shows a timeout hint and releases the popup queue; 1 opens LabaContext with
    /// the stored trigger. Any result closes the pop view afterwards.
    /// </summary>
    public static void Res_StartLaBaData(NetworkEventArgs e)
    {
        int result = int.Parse(e.fields[0]);
        if (result == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("时间超时"));
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.LabaPopView);
        }
        else if (result == 1)
        {
            UISystem.Push(new LabaContext(Instance.m_labaTrigger), false);
        }
        UISystem.CloseView(UIFramework.UIType.LabaPopView);
    }

    /// <summary>
    /// The payload is only the role ID as a decimal string. The 29-second waiting overlay is hidden
    /// again by Res_LaBaResult.
    /// </summary>
    public static void RequestStartLaba()
    {
        HintMsgView.ShowNetWaiting(29.0f,1);
        string sendmsg = string.Empty;
        sendmsg = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, sendmsg, (int)ServerCode.LaBaResult));
    }

    /// <summary>
    /// Same payload as RequestStartLaba; its overlay is hidden by Res_GetLaBaData.
    /// </summary>
    public static void RequestGetLaba()
    {
        HintMsgView.ShowNetWaiting(29.0f, 1);
        string sendmsg = string.Empty;
        sendmsg = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, sendmsg, (int)ServerCode.LaBaGetResult));
    }

    /// <summary>
    /// The requests from here on show no waiting overlay; each reply reaches the handler that
    /// AddServerMsg registered under the same code.
    /// </summary>
    public static void RequestPreStartLaba()
    {
        string sendmsg = string.Empty;
        sendmsg = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, sendmsg, (int)ServerCode.LaBaPreStart));
    }

    public static void RequestGetReward()
    {
        string sendmsg = string.Empty;
        sendmsg = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool,sendmsg,(int)ServerCode.RewardGift));
    }

    public static void RequestRewardSpend()
    {
        string sendmsg = string.Empty;
        sendmsg = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, sendmsg, (int)ServerCode.RewardSpend));
    }

    public static void RequestRewardInfo()
    {
        string sendmsg = string.Empty;
        sendmsg = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, sendmsg, (int)ServerCode.RewardInfo));
    }

    public static void RequestGetOthersReward()
    {
        string sendmsg = string.Empty;
        sendmsg = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, sendmsg, (int)ServerCode.RewardOthers));
    }

    /// <summary>
    /// The daily maximum is the first '|'-separated part of NPCLabaConfig, defaulting to 1 when the
    /// key is absent. With a value of "3|..." and a count of 3, the player gets the already-claimed
    /// hint and nothing is sent.
    /// </summary>
    public static void RequestNpcLaba()
    {
        int maxcount = 1;
        if (DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("NPCLabaConfig"))
        {
            maxcount = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["NPCLabaConfig"].Value.Split('|')[0]);
        }

        if (GameGlobal.Data.roleData.NPCLabaCount >= maxcount)
        {
            HintMsgView.Hint(GameGlobal.GetLang("今天已经领取过了，明天再来吧"));

            return;
        }

        string sendmsg = string.Empty;
        sendmsg = string.Format("{0}", GameGlobal.Data.CurrentSession.RoleID);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, sendmsg, (int)ServerCode.LaBaNpc));
    }

    #endregion

    #region 事件处理

    private bool _autoFindRoadPause = false;
    #endregion
}
