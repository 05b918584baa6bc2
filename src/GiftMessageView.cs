/*
 * Lets the player attach a message to a gift (a GoodsData) before sending it to the gift's owner,
 * named by beglongLeaderName. Preset messages come from ConfigSoloAward system option 1, and
 * OnPreEnter rebuilds them as toggle cells. The "0" entry becomes a cell flagged IsConsume that
 * carries ConsumeContent. The chosen text is held in m_GiftMessage, and SetGigtMessage and
 * ShowConsumeInputView are the public ways to set it and to toggle the custom-input panel. Confirm
 * on either panel goes through SendGiftToCaptain. That sends the gift when the owner is a friend
 * and otherwise offers to send a friend request.
 */
using UIFramework;
using System;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia;
using UnityEngine.EventSystems;
/// <summary>
/// 赠送礼物留言界面
/// </summary>
public class GiftMessageContext : UIFramework.BaseContext
{
    /// <summary>
    /// The gift is stored in ViewType.Data, and OnEnter reads it back as GoodsData.
    /// </summary>
    public GiftMessageContext(GoodsData data) : base(UIFramework.UIType.GiftMessageView)
    {
        ViewType.Data = data;
    }
}
public class GiftMessageView : UIFramework.BaseView
{
    private Button ButtonCancel;                            // 取消赠送
    private Button ButtonConfirm;                           // 确认赠送
    private Button ButtonClos;                              // 关闭界面
    private GoodsData m_GoodsData;                          // 礼物数据
    private GameObject m_FixedMessageCell;                  // 固定信息单元
    private Text TextContent;                               // 关于留言
    private ToggleGroup togGroup;                           // 固定留言列表组
    private Transform m_TransMessageOptionsRoot;            // 信息留言列表
    private Transform m_InputRoot;                          // 输入内容根
    /// <summary>
    /// Public and assigned outside this class; here it is used only to switch its toggle off when
    /// the custom-input panel hides.
    /// </summary>
    public FixedGiftMessageCell m_FixedGiftMessageCellCustom;       // 自定义留言内容
    /// <summary>
    /// Empty means no message has been chosen, and SendGiftToCaptain refuses to send in that state.
    /// </summary>
    private string m_GiftMessage = string.Empty;            // 留言内容
    private Button ButtonClose;                             // 取消赠送
    private Button ButtonBack;                              // 取消赠送
    private Button ButtonConfirmOk;                         // 确认赠送
    private InputField inputConsume;                        // 消费金额

    void Awake()
    {
        FindWidget();
        AwakeConsume();

        this.transform.Find("FixedMessageRoot/txt_title").GetComponent<Text>().text = GameGlobal.GetLang("礼物赠言");
    }
   
    private void FindWidget()
    {
        m_FixedMessageCell = this.transform.Find("FixedMessageRoot/FixedMessageCell").gameObject;
        ButtonCancel = this.transform.Find("FixedMessageRoot/ButtonCancel").GetComponent<Button>();
        ButtonCancel.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("取消");
        ButtonConfirm = this.transform.Find("FixedMessageRoot/ButtonConfirm").GetComponent<Button>();
        ButtonConfirm.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("发送");
        ButtonClos = this.transform.Find("FixedMessageRoot/ButtonClose").GetComponent<Button>();
        m_TransMessageOptionsRoot = this.transform.Find("FixedMessageRoot/FixedMessageRoot");
        togGroup = m_TransMessageOptionsRoot.GetComponent<ToggleGroup>();
        m_InputRoot = this.transform.Find("CustomMessageRoot");

        TextContent = transform.Find("FixedMessageRoot/TextContent").GetComponent<Text>();
    }
    public override void OnEnter(UIFramework.BaseContext context)
    {
        //先找服务端好友关系是否一致
        GameNetworkManager.S_GetFriendsGroups();
        
        base.OnEnter(context);

        // Toggles and the message are reset on every entry so a previous gift's choice never
        // carries over.
        togGroup.SetAllTogglesOff();

        m_GiftMessage = string.Empty;

        m_GoodsData = context.ViewType.Data as GoodsData;
        // With owner name "Ann", this reads the localized "您想对", " Ann ", the localized "说", then
        // ":".
        TextContent.text = GameGlobal.GetLang("您想对") + " " + m_GoodsData.beglongLeaderName + " " + GameGlobal.GetLang("说") + ":";

        OnEnterConsume();
    }
    public override void OnPreEnter(UIFramework.BaseContext context)
    {
        base.OnPreEnter(context);
        // Options are rebuilt from config each time the view is about to enter.
        InitMessageOptions();
    }

    public override void StartEx()
    {
        RegisterGameLogicEvent();
        RegisterClickCallBack();

        StartExConsume();
    }

   
    /// <summary>
    /// 初始化消息选项
    /// </summary>
    private void InitMessageOptions()
    {
        // The template sits at FixedMessageRoot/FixedMessageCell, outside this
        // FixedMessageRoot/FixedMessageRoot container, so clearing the container keeps it.
        UIUtility.DestroyAllChild(m_TransMessageOptionsRoot);
        //1:礼物赠言
       SoloAwardSystemOptionsNode  optionNodes = DataTableManager.Get<ConfigSoloAward>().GetSystemOption(1);

        // A missing node, a null option list or an empty list leaves the option area empty.
        if (optionNodes == null || null == optionNodes.Options || optionNodes.Options.Count <= 0)
        {
            return;
        }
        foreach (var content in optionNodes.Options)
        {
            FixedGiftMessageCell cell = UIUtility.AddCell<FixedGiftMessageCell>(m_FixedMessageCell, m_TransMessageOptionsRoot);
            cell.Parent = this;
            // The string "0" marks the custom entry. For options ["Thanks", "0"], the first cell
            // shows "Thanks" with IsConsume false, and the second shows ConsumeContent with
            // IsConsume true.
            if ("0" != content)
            {
                cell.Content = content;
                cell.IsConsume = false;
            }
            else
            {
                cell.Content = DataTableManager.Get<ConfigSoloAward>().ConsumeContent;
                cell.IsConsume = true;
            }

        }


    }

    /// <summary>
    /// 设置自定义信息的显示藏
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowConsumeInputView(bool isShow = true)
    {
        // The message is cleared whenever the panel is shown or hidden, so a preset picked earlier
        // cannot be sent along with it.
        m_InputRoot.gameObject.SetActive(isShow);
        m_GiftMessage = string.Empty;
        if (false == isShow)
        {
            // On hide, the custom cell's toggle is switched off so no option stays selected for
            // the now-empty message.
            if (null != m_FixedGiftMessageCellCustom)
            {
                m_FixedGiftMessageCellCustom.GetComponent<Toggle>().isOn = false;
            }
        }
    }

    /// <summary>
    /// Overwrites any earlier choice; the empty check in SendGiftToCaptain is the only validation.
    /// </summary>
    public void SetGigtMessage(string content)
    {
        m_GiftMessage = content;
    }

    /// <summary>
    /// 注册游戏逻辑事件回调
    /// </summary>
    void RegisterGameLogicEvent()
    {

    }

    /// <summary>
    /// 注册事件
    /// </summary>
    void RegisterClickCallBack()
    {
		// Cancel and the close button both just close; nothing is sent.
		ButtonCancel.onClick.AddListener(() => {
             CloseView();
        });
		ButtonClos.onClick.AddListener(() => {
             CloseView();
        });
        ButtonConfirm.onClick.AddListener(OnClickBtnConfirm);
    }

    private void OnClickBtnConfirm()
    {
        SendGiftToCaptain();
    }

    private void SendGiftToCaptain()
    {
        // 检查数据
        // 礼物是否存在
        if (null == m_GoodsData)
        {
            HintMsgView.Hint(GameGlobal.GetLang("请选择一个礼物赠送给队长！"));
            return;
        }


        // 留言内容是否为空
        if (string.IsNullOrEmpty(m_GiftMessage))
        {
            HintMsgView.Hint(GameGlobal.GetLang("请输入内容"));
            return;
        }
        //判断与玩家关系是否是好友

        if (PlayerInfo.GetIsMyGoodFriend(m_GoodsData.beglongLeaderRoleId))
        {
            // The view closes only after a successful send; the non-friend path leaves it open.
            GameNetworkManager.SendSoloLeaderGift(m_GoodsData.Id, m_GiftMessage);

            CloseView();
        }
        else
        {
            ShowMakeFriendConfirm();
        }
    }

    /// <summary>
    /// 弹出添加好友确认弹框
    /// </summary>
    private void ShowMakeFriendConfirm()
    {
        if (null==m_GoodsData)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有礼物，请先选择礼物"));
            return;
        }
        string[] btnNames = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认")};
        string body = GameGlobal.GetLang("只能向好友送礼物，是否立即添加") + m_GoodsData.beglongLeaderName + GameGlobal.GetLang("为好友");
       
       HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), body, btnNames, (i) =>
        {
            // Index 1 does nothing. Index 2 sends a friend request, but the gift itself is not
            // sent, so the player has to confirm again.
            switch (i)
            {
                case 1:
                    break;
                case 2:
                    GlobalMethod.PlayUISound("ui_5", "ui");
                    GameNetworkManager.MakeFriend(m_GoodsData.beglongLeaderRoleId, m_GoodsData.beglongLeaderName);
                    break;
            }
        });
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    private void CloseView()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop(UIType.GiftMessageView, true);
    }

    public override void OnExit(UIFramework.BaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnPause(UIFramework.BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(UIFramework.BaseContext context)
    {
        base.OnResume(context);
    }



    #region 一次性消费
    private void AwakeConsume()
    {
        ButtonClose = this.transform.Find("CustomMessageRoot/ButtonClose").GetComponent<Button>();
        ButtonBack = this.transform.Find("CustomMessageRoot/ButtonCancel").GetComponent<Button>();
        ButtonConfirmOk = this.transform.Find("CustomMessageRoot/ButtonConfirm").GetComponent<Button>();
        inputConsume = this.transform.Find("CustomMessageRoot/InputFieldConsume").GetComponent<InputField>();
        // Custom messages are capped at 15 characters.
        inputConsume.characterLimit = 15;


    }

    private void OnEnterConsume()
    {
        // Clears the custom text on every entry.
        inputConsume.text = string.Empty;
    }

    private void StartExConsume()
    {
        RegisterOnClick();
    }

    private void RegisterOnClick()
    {
        ButtonClose.onClick.AddListener(() =>
        {
            CloseInputView();
        });

        ButtonBack.onClick.AddListener(() =>
        {
            CloseInputView();
        });

        ButtonConfirmOk.onClick.AddListener(OnClickButttonOkCallBack);
    }

    private void OnClickButttonOkCallBack()
    {
        // Text that fails isLegalString is dropped silently here, with no hint.
        if (!GlobalMethod.isLegalString(inputConsume.text))
        {
            return;
        }
        // Typed text replaces any preset choice and then follows the same send path, empty check
        // included.
        m_GiftMessage = inputConsume.text;
        SendGiftToCaptain();
    }

    private void CloseInputView()
    {
        // Hiding through ShowConsumeInputView also clears m_GiftMessage and the custom toggle.
        ShowConsumeInputView(false);
    }
    #endregion
}
