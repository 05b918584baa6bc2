/*
 * Runs the dialog for sending a red packet. Awake wires every control and hands several old-layout
 * objects to the SendRedPacketNew child. OnEnter reads a SendRedPacketContext and picks an
 * ordinary packet or an item packet. The mode and currency toggles write redPackMode and
 * redPackModeMoneyType into the shared ConfigRedPacket table and then call InitSendPanelData. The
 * amount (cur_diamond_value) and the count (packet_count) come from number keyboards and +/-
 * buttons and pass through RefreshUI, which pulls them back inside the configured bounds, greys
 * out buttons at the limits and writes the labels. OnSendRedPacketOnClick builds packet_date from
 * those fields and the config flags, then sends it at once for item packets or after a confirm box
 * otherwise.
 */
using System;
using System.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Set in OnEnter: PackOpen when the context carries a goods item, otherwise NormolOpen; None is
/// only the field's value before the first OnEnter.
/// </summary>
public enum OpenSendRedPack//开启红包类型 普通红包，单品红包
{
    None = 0,
    NormolOpen = 1, // 普通红包
    PackOpen = 2  // 道具红包
}

/// <summary>
/// A BaseView driven by Awake for one-time wiring, OnEnter for each opening and OnExit for closing.
/// </summary>
public class SendRedPacket : BaseView
{
    /// <summary>
    /// Public table of result text, with "None" at index 0 and the success text at index 1.
    /// </summary>
    public static string[] status = { "None", "成功", "今日发红包次数已用完", "钻石不足", "发送的钻石小于或者大于钻石数量", "红包发送数量小于或者大于发送红包数量", "红包发送金币币数量不对", "未加入公会不能发送公会红包 ", "扣除钻石失败", "加入公会时间太短，不能发红包", "公会人数太少不能发送公会红包", "错误的红包类型", "红包内容超了", "没有该物品", "传过来的参数不对", "金币不足", "数量范围不符合" };
    private Toggle toggle_world;
    private Toggle toggle_club;

    private Text lab_rule;
    private Text lab_consume_value;
    private Text lab_red_value;
    private Text lab_red_count;

    private Button btn_consume_subtract;
    private Button btn_consume_add;
    private Button btn_count_subtract;
    private Button btn_count_add;

    private Text lab_residue;
    private Text lab_diamone;
    private Image image_moneyIcon;
    private Button btn_diamone_add;


    /// <summary>
    /// Amount the player spends, sent as sycee; in normal mode RefreshUI pulls it back into
    /// OperationsSum_MinSum..OperationsSum_MaxSum.
    /// </summary>
    public int cur_diamond_value;
    /// <summary>
    /// Number of packets, sent as sendNum; RefreshUI pulls it back into
    /// OperationsSend_MinSum..OperationsSend_MaxSum, or pins it to the minimum when min equals max.
    /// </summary>
    public int packet_count;

    /// <summary>
    /// Hex RGB values turned into label colours by GlobalMethod.HexToColorEx for the selected and
    /// unselected mode toggles.
    /// </summary>
    private uint SelectColor = 0x103845;
    private uint UnSelectColor = 0xFFFFFF;

    private GameObject obj_speMask;
    private GameObject group_1;
    private GameObject group_2;

    private Button btn_send_red;
    private Button btn_send_red2;
    private Vector3 sendRedPos;

    /// <summary>
    /// One request object is reused for every send, so a field not assigned on a path keeps its
    /// value from an earlier send; for example, useGold is set only on the non-item path.
    /// </summary>
    private RedPacketSend packet_date = new RedPacketSend();

    OpenSendRedPack OpenType = OpenSendRedPack.None;//开启红包类型

    /// <summary>
    /// Child panel whose ShowOld shows or hides the objects this class adds to its NewRedPackObjs.
    /// </summary>
    SendRedPacketNew srpn;

    /// <summary>
    /// Channel from the context: 1 selects the world toggle, any other value selects the club
    /// toggle (normal mode only).
    /// </summary>
    int tglType = 1;

    //新红包的变黑的地方
    private Toggle toggle_normalRedpack;
    private Toggle toggle_passwordRedpack;

    private Text text_toggle_normalRedpack;
    private Text text_toggle_passwordRedpack;

    Toggle toggle_diamonds;
    Toggle toggle_glod;

    InputField normalInput;
    InputField passwordInput;

    Button btn_change;
    GameObject btn_password1;
    GameObject btn_password2;
    /// <summary>
    /// Cursor into ReadyPasswords; OnClickChange advances it by two and wraps it to 0.
    /// </summary>
    int passwordIndex = 0;
    /// <summary>
    /// Password input limits applied by OnSetInputCharacterLimit: 25 characters for Chinese, 60 for
    /// Thai, English and Korean.
    /// </summary>
    const int maxValue = 300;
    const int chineseValue = 25;
    const int englishValue = 60;

    /// <summary>
    /// Goods item from the context; when it is not null the dialog is an item packet, and the count
    /// keyboard does not open.
    /// </summary>
    private TeldeRia.Common.Data.GoodsData redPackGoods = null;

    /// <summary>
    /// Config node for redPackGoods; its Rednum stands in for the amount in item mode.
    /// </summary>
    private GoodNode goodNode;

    /// <summary>
    /// The lambdas below read fields such as lab_consume_value and goodNode when they are clicked,
    /// not when they are created, so those fields may be assigned later in Awake or in OnEnter.
    /// </summary>
    void Awake()
    {
        obj_speMask = transform.Find("obj_speMask").gameObject;
        group_1 = transform.Find("group_vertical/group_1").gameObject;

        // The close button plays its sound on pointer down and closes the dialog on click.
        EventTriggerListener.Get(transform.Find("bg/btn_close").gameObject, null).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        transform.Find("bg/btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            UISystem.Pop(UIType.SendRedPacket, true);
        });
        toggle_world = transform.Find("toggle_world").GetComponent<Toggle>();
        toggle_world.onValueChanged.AddListener((ison) =>
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("ui_10", "ui");
            }
        });
        toggle_club = transform.Find("toggle_club").GetComponent<Toggle>();
        toggle_club.onValueChanged.AddListener((ison) =>
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("ui_10", "ui");
            }
        });
        normalInput = transform.Find("input_content").GetComponent<InputField>();
        lab_rule = transform.Find("group_vertical/lab_rule").GetComponent<Text>();
        // Opens a number keyboard bounded by OperationsSum_MinSum..OperationsSum_MaxSum; the
        // callback clamps the entry, so with 10..1000 an entry of 5 becomes 10 and 2000 becomes
        // 1000, then refreshes.
        transform.Find("group_vertical/group_1/img_text_bg").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            RedPacketInputData data = new RedPacketInputData();
            data.start_value = DataTableManager.Get<ConfigRedPacket>().OperationsSum_MinSum;
            data.curr_panel = 1;
            RedPacketInput.Data = data;
            var obj = UIUtility.AddNumberKeyboard(transform.Find("point_1"));
            obj.OpenKeyboardUI(DataTableManager.Get<ConfigRedPacket>().OperationsSum_MinSum,
                DataTableManager.Get<ConfigRedPacket>().OperationsSum_MaxSum,
                (i) =>
                {
                    if (i >= DataTableManager.Get<ConfigRedPacket>().OperationsSum_MaxSum)
                    {
                        cur_diamond_value = DataTableManager.Get<ConfigRedPacket>().OperationsSum_MaxSum;
                    }
                    else if (i <= DataTableManager.Get<ConfigRedPacket>().OperationsSum_MinSum)
                    {
                        cur_diamond_value = DataTableManager.Get<ConfigRedPacket>().OperationsSum_MinSum;
                    }
                    else
                    {
                        cur_diamond_value = i;
                    }
                    RefreshUI(cur_diamond_value, packet_count);
                }, lab_consume_value);
        });
        // Opens the count keyboard only when no goods item was passed in; the callback only caps
        // the count at OperationsSend_MaxSum and leaves the lower bound to RefreshUI.
        transform.Find("group_vertical/group_3/img_text_bg").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            RedPacketInputData data = new RedPacketInputData();
            data.start_value = DataTableManager.Get<ConfigRedPacket>().OperationsSend_MinSum;
            data.curr_panel = 2;
            RedPacketInput.Data = data;
            if (redPackGoods == null)
            {
                var obj = UIUtility.AddNumberKeyboard(transform.Find("point_2"));
                if (OpenType == OpenSendRedPack.PackOpen)//道具红包
                {
                    obj.OpenKeyboardUI(0,
                    DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum,
                    (i) =>
                    {
                        packet_count = (i < DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum) ? i : DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum;
                        RefreshUI(goodNode.Rednum, packet_count);
                    }, lab_red_count);
                }
                else if (OpenType == OpenSendRedPack.NormolOpen)//普通红包
                {
                    obj.OpenKeyboardUI(0,
                    DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum,
                    (i) =>
                    {
                        // With a maximum of 50, an entry of 80 becomes 50; an entry of 0 is kept
                        // here and raised to OperationsSend_MinSum by RefreshUI when min and max
                        // differ.
                        packet_count = (i < DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum) ? i : DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum;
                        RefreshUI(cur_diamond_value, packet_count);
                    }, lab_red_count);
                }
            }
        });
        lab_consume_value = transform.Find("group_vertical/group_1/img_text_bg/lab_consume_value").GetComponent<Text>();
        btn_consume_subtract = transform.Find("group_vertical/group_1/btn_consume_subtract").GetComponent<Button>();
        btn_consume_subtract.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // RefreshUI disables this button once the amount reaches OperationsSum_MinSum, and in
            // normal mode pulls an amount that overshoots back to the bound.
            cur_diamond_value -= DataTableManager.Get<ConfigRedPacket>().OperationsSum_AutoSum;
            RefreshUI(cur_diamond_value, packet_count);
        });
        btn_consume_add = transform.Find("group_vertical/group_1/btn_consume_add").GetComponent<Button>();
        btn_consume_add.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            cur_diamond_value += DataTableManager.Get<ConfigRedPacket>().OperationsSum_AutoSum;
            RefreshUI(cur_diamond_value, packet_count);
        });
        lab_red_value = transform.Find("group_vertical/group_2/img_text_bg/lab_red_value").GetComponent<Text>();
        lab_red_count = transform.Find("group_vertical/group_3/img_text_bg/lab_red_count").GetComponent<Text>();
        btn_count_subtract = transform.Find("group_vertical/group_3/btn_count_subtract").GetComponent<Button>();
        btn_count_subtract.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // In item mode the amount shown stays goodNode.Rednum; with no goodNode the count
            // changes but nothing is refreshed.
            packet_count -= DataTableManager.Get<ConfigRedPacket>().OperationsSend_AutoSum;
            if (OpenType == OpenSendRedPack.PackOpen)//道具红包
            {
                if (goodNode != null)
                {
                    RefreshUI(goodNode.Rednum, packet_count);
                }
            }
            else if (OpenType == OpenSendRedPack.NormolOpen)//普通红包
            {
                RefreshUI(cur_diamond_value, packet_count);
            }
        });
        btn_count_add = transform.Find("group_vertical/group_3/btn_count_add").GetComponent<Button>();
        btn_count_add.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            packet_count += DataTableManager.Get<ConfigRedPacket>().OperationsSend_AutoSum;
            if (OpenType == OpenSendRedPack.PackOpen)//道具红包
            {
                if (goodNode != null)
                {
                    RefreshUI(goodNode.Rednum, packet_count);
                }
            }
            else if (OpenType == OpenSendRedPack.NormolOpen)//普通红包
            {
                RefreshUI(cur_diamond_value, packet_count);
            }
        });

        lab_residue = transform.Find("newIcon/lab_residue").GetComponent<Text>();
        lab_diamone = transform.Find("group_4/img_text_bg/lab_diamone").GetComponent<Text>();
        image_moneyIcon = transform.Find("newIcon/Image (3)").GetComponent<Image>();
        btn_diamone_add = transform.Find("group_4/btn_diamone_add").GetComponent<Button>();
        // In diamond mode this button opens the first-recharge view or the recharge shop,
        // depending on ShouchongType. In gold mode it switches an open ShopRechargeView to the
        // diamond tab, or pushes a new one.
        btn_diamone_add.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_3", "ui");
            if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.diamone)
            {
                if (GlobalMethod.ShouchongType == FirstRechargeType.NoRecharge || GlobalMethod.ShouchongType == FirstRechargeType.NONE)
                {
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    UISystem.Push(new ShouChongFirstContent(FirstRechargeType.NoRecharge));
                }
                else
                {
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi, 0));
                }
            }
            else
            {
                if (UISystem.IsUIOpen(UIType.ShopRechargeView))
                {
                    UISystem.GetSingleUI(UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.diamond, 10002);
                }
                else
                {
                    UISystem.Push(new ShopRechargeContext(ShopTabType.diamond, 10002));
                }
            }
        });
        btn_send_red = transform.Find("btn_send_red").GetComponent<Button>();
        btn_send_red.onClick.AddListener(OnSendRedPacketOnClick);

        btn_send_red2 = transform.Find("NewRed/NewPacketPanel/btn_send_red").GetComponent<Button>();
        btn_send_red2.onClick.AddListener(OnSendRedPacketOnClick);

        sendRedPos = btn_send_red.GetComponent<RectTransform>().anchoredPosition3D;

        // The child is hidden and initialised before its object list is filled; ShowOld only acts
        // on objects already in the list.
        srpn = transform.Find("NewRed").GetComponent<SendRedPacketNew>();
        srpn.gameObject.SetActive(false);
        srpn.StartInit();

        // toggle_world must stay first: SendRedPacketNew.OnClickShow reads the active state of
        // entry 0 to decide which way to toggle.
        srpn.NewRedPackObjs.Add(toggle_world.gameObject);
        srpn.NewRedPackObjs.Add(toggle_club.gameObject);
        srpn.NewRedPackObjs.Add(group_1.gameObject);
        srpn.NewRedPackObjs.Add(lab_rule.gameObject);
        srpn.NewRedPackObjs.Add(btn_send_red.gameObject);
        srpn.NewRedPackObjs.Add(transform.Find("group_4").gameObject);
        srpn.NewRedPackObjs.Add(transform.Find("newIcon").gameObject);
        ////新红包的变黑
        toggle_normalRedpack = transform.Find("NormalRedpack").GetComponent<Toggle>();
        toggle_passwordRedpack = transform.Find("PasswordRedpack").GetComponent<Toggle>();
        toggle_normalRedpack.onValueChanged.AddListener(OnValueChangeNormal);
        toggle_passwordRedpack.onValueChanged.AddListener(OnValueChangePassword);
        text_toggle_normalRedpack = transform.Find("NormalRedpack/Text").GetComponent<Text>();
        text_toggle_passwordRedpack = transform.Find("PasswordRedpack/Text").GetComponent<Text>();

        //新红包
        toggle_diamonds = transform.Find("group_vertical/group_1/toggle_1").GetComponent<Toggle>();
        toggle_glod = transform.Find("group_vertical/group_1/toggle_2").GetComponent<Toggle>();
        toggle_diamonds.onValueChanged.AddListener(OnvalueDiamonds);
        toggle_glod.onValueChanged.AddListener(OnvalueGold);
        normalInput = transform.Find("input_content").GetComponent<InputField>();
        passwordInput = transform.Find("input_contentPassword").GetComponent<InputField>();
        btn_change = transform.Find("input_contentPassword/change").GetComponent<Button>();
        // English and Korean get different best-fit settings for these button labels.
        if (GameGlobal.currentLanguage == "English")
        {
            btn_change.transform.Find("Text").GetComponent<Text>().resizeTextForBestFit = true;
        }
        btn_password1 = transform.Find("input_contentPassword/password1").gameObject;
        btn_password2 = transform.Find("input_contentPassword/password2").gameObject;
        if (GameGlobal.currentLanguage == "Korean")
        {
            btn_password1.transform.Find("Text").GetComponent<Text>().resizeTextForBestFit = false;
            btn_password2.transform.Find("Text").GetComponent<Text>().resizeTextForBestFit = false;
        }

        // Each preset button copies its label into the password input.
        UIEventListener.Get(btn_password1).OnClick = OnclickPassword;
        UIEventListener.Get(btn_password2).OnClick = OnclickPassword;

        btn_change.onClick.AddListener(OnClickChange);

        // Fills both preset buttons once, so they show text before the first click on change.
        OnClickChange();
    }

    /// <summary>
    /// Shows the next two entries of ReadyPasswords on the two buttons and wraps the cursor. With 3
    /// entries and the cursor at 0, the buttons get [0] and [1] and the cursor ends at 2; the next
    /// call gives [2], then wraps to give [0], and the cursor ends at 1. With one entry, both
    /// buttons show it.
    /// </summary>
    void OnClickChange()
    {
        if (passwordIndex < DataTableManager.Get<ConfigRedPacket>().ReadyPasswords.Count)
        {
            btn_password1.GetComponentInChildren<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().ReadyPasswords[passwordIndex]);
            passwordIndex++;
        }
        else
        {
            passwordIndex = 0;
            btn_password1.GetComponentInChildren<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().ReadyPasswords[passwordIndex]);
            passwordIndex++;
        }

        if (passwordIndex < DataTableManager.Get<ConfigRedPacket>().ReadyPasswords.Count)
        {
            btn_password2.GetComponentInChildren<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().ReadyPasswords[passwordIndex]);
            passwordIndex++;
        }
        else
        {
            passwordIndex = 0;
            btn_password2.GetComponentInChildren<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().ReadyPasswords[passwordIndex]);
            passwordIndex++;
        }
    }

    /// <summary>
    /// The limit is raised before the text is set so that InputField does not shorten the preset
    /// while it is assigned; the language limit is applied again afterwards.
    /// </summary>
    void OnclickPassword(GameObject obj)
    {
        passwordInput.characterLimit = 300;
        passwordInput.text = obj.GetComponentInChildren<Text>().text;
        OnSetInputCharacterLimit();
    }

    /// <summary>
    /// Any language not listed keeps the limit of 16.
    /// </summary>
    void OnSetInputCharacterLimit()//口令字数
    {
        int value = 16;
        switch (GameGlobal.currentLanguage)
        {
            case "ChineseSimplified":
            case "ChineseTraditional":
                value = chineseValue;
                break;
            case "Thai":
            case "English":
            case "Korean":
                value = englishValue;
                break;
        }
        passwordInput.characterLimit = value;
    }

    /// <summary>
    /// Writes the mode into the shared ConfigRedPacket, which OnSendRedPacketOnClick reads later,
    /// and resets the amount and count. The normal input is visible only while this toggle is on.
    /// </summary>
    void OnValueChangeNormal(bool ison)
    {
        if (ison) //是普通红包
        {
            text_toggle_normalRedpack.color = GlobalMethod.HexToColorEx(SelectColor);
            DataTableManager.Get<ConfigRedPacket>().redPackMode = ConfigRedPacket.RedPackMode.normal;
            InitSendPanelData();
        }
        else
        {
            text_toggle_normalRedpack.color = GlobalMethod.HexToColorEx(UnSelectColor);
        }
        normalInput.gameObject.SetActive(ison);
    }

    /// <summary>
    /// Works like OnValueChangeNormal for the password mode and its input.
    /// </summary>
    void OnValueChangePassword(bool ison)
    {
        if (ison) //是口令红包
        {
            text_toggle_passwordRedpack.color = GlobalMethod.HexToColorEx(SelectColor);
            DataTableManager.Get<ConfigRedPacket>().redPackMode = ConfigRedPacket.RedPackMode.password;
            InitSendPanelData();
        }
        else
        {
            text_toggle_passwordRedpack.color = GlobalMethod.HexToColorEx(UnSelectColor);
        }
        passwordInput.gameObject.SetActive(ison);
    }

    /// <summary>
    /// Acts only when the toggle turns on. It stores the currency in the shared config, and
    /// InitSendPanelData then switches the balance, icon and label scaling.
    /// </summary>
    void OnvalueDiamonds(bool ison)
    {
        if (ison)
        {
            DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType = ConfigRedPacket.RedPackModeMoneyType.diamone;
            InitSendPanelData();
        }
    }

    void OnvalueGold(bool ison)
    {
        if (ison)
        {
            DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType = ConfigRedPacket.RedPackModeMoneyType.gold;
            InitSendPanelData();
        }
    }

    /// <summary>
    /// Sets the +/- buttons and clamps, then writes the labels. Callers pass the amount
    /// (cur_diamond_value, or goodNode.Rednum in item mode) and the count; the labels show the
    /// value argument and the clamped count.
    /// </summary>
    public void RefreshUI(int value, int count)
    {
        // When the count bounds are equal, both amount buttons are disabled, whatever the amount.
        if (DataTableManager.Get<ConfigRedPacket>().OperationsSend_MinSum == DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum)
        {
            btn_consume_subtract.image.color = Color.gray;
            btn_consume_subtract.enabled = false;
            btn_consume_add.image.color = Color.gray;
            btn_consume_add.enabled = false;
        }
        else if (value <= DataTableManager.Get<ConfigRedPacket>().OperationsSum_MinSum)
        {
            btn_consume_subtract.image.color = Color.gray;
            btn_consume_subtract.enabled = false;
            btn_consume_add.enabled = true;
            btn_consume_add.image.color = Color.white;
        }
        else if (value >= DataTableManager.Get<ConfigRedPacket>().OperationsSum_MaxSum)
        {
            btn_consume_add.image.color = Color.gray;
            btn_consume_add.enabled = false;
            btn_consume_subtract.enabled = true;
            btn_consume_subtract.image.color = Color.white;
        }
        else
        {
            btn_consume_subtract.enabled = true;
            btn_consume_subtract.image.color = Color.white;
            btn_consume_add.enabled = true;
            btn_consume_add.image.color = Color.white;
        }

        // When the count bounds are equal, the normal text input is disabled.
        if (DataTableManager.Get<ConfigRedPacket>().OperationsSend_MinSum == DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum)
        {
            normalInput.enabled = false;
        }
        else
        {
            normalInput.enabled = true;
        }

        // At or beyond a count bound, the button that would go further is disabled and the other
        // is enabled.
        if (DataTableManager.Get<ConfigRedPacket>().OperationsSend_MinSum == DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum)
        {
            btn_count_subtract.image.color = Color.gray;
            btn_count_subtract.enabled = false;
            btn_count_add.image.color = Color.gray;
            btn_count_add.enabled = false;
        }
        else if (count <= DataTableManager.Get<ConfigRedPacket>().OperationsSend_MinSum)
        {
            btn_count_subtract.image.color = Color.gray;
            btn_count_subtract.enabled = false;
            btn_count_add.enabled = true;
            btn_count_add.image.color = Color.white;
        }
        else if (count >= DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum)
        {
            btn_count_subtract.enabled = true;
            btn_count_subtract.image.color = Color.white;
            btn_count_add.image.color = Color.gray;
            btn_count_add.enabled = false;
        }
        else
        {
            btn_count_subtract.enabled = true;
            btn_count_subtract.image.color = Color.white;
            btn_count_add.enabled = true;
            btn_count_add.image.color = Color.white;
        }

        // Clamping with a hint happens only when the count range is not fixed. The amount is
        // clamped in normal mode only, by writing to the field; the count is clamped locally and
        // in packet_count. For example, with a count range of 1..20, a count of 25 becomes 20 and
        // shows the "greater than maximum" hint.
        if (DataTableManager.Get<ConfigRedPacket>().OperationsSend_MinSum != DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum)
        {
            if (OpenType == OpenSendRedPack.NormolOpen)//普通红包
            {
                if (value < DataTableManager.Get<ConfigRedPacket>().OperationsSum_MinSum)
                {
                    cur_diamond_value = DataTableManager.Get<ConfigRedPacket>().OperationsSum_MinSum;
                    HintMsgView.Hint(GameGlobal.GetLang("输入红包金额小于最小值"));
                }
                else if (value > DataTableManager.Get<ConfigRedPacket>().OperationsSum_MaxSum)
                {
                    cur_diamond_value = DataTableManager.Get<ConfigRedPacket>().OperationsSum_MaxSum;
                    HintMsgView.Hint(GameGlobal.GetLang("输入红包金额大于最大值"));
                }
            }

            if (count < DataTableManager.Get<ConfigRedPacket>().OperationsSend_MinSum)
            {
                count = DataTableManager.Get<ConfigRedPacket>().OperationsSend_MinSum;
                packet_count = count;

                HintMsgView.Hint(GameGlobal.GetLang("输入红包数量小于最小值"));
            }
            else if (count > DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum)
            {
                count = DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum;
                packet_count = count;
                HintMsgView.Hint(GameGlobal.GetLang("输入红包数量大于最大值"));
            }
        }
        else
        {
            // With a fixed count range, the count is forced to that single value with no hint.
            int i = DataTableManager.Get<ConfigRedPacket>().OperationsSend_MinSum;
            packet_count = i;
            count = i;
        }
        lab_consume_value.text = value.ToString();

        // In diamond mode the value label is the amount times YinbiPer; for example, 10 with a
        // YinbiPer of 100 shows 1000. Gold shows the amount as is.
        if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.diamone)
        {
            lab_red_value.text = (value * DataTableManager.Get<ConfigRedPacket>().YinbiPer).ToString();
        }
        else {
            lab_red_value.text = value.ToString();
        }

        lab_red_count.text = count.ToString();

    }

    /// <summary>
    /// Setting a toggle's isOn only fires onValueChanged when the value changes. The explicit
    /// InitSendPanelData below therefore covers an opening where the normal and currency toggles
    /// were already on.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        toggle_normalRedpack.isOn = true;

        if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.diamone)
        {
            toggle_diamonds.isOn = true;
        }
        else
        {
            toggle_glod.isOn = true;
        }

        text_toggle_normalRedpack.color = GlobalMethod.HexToColorEx(SelectColor);
        text_toggle_passwordRedpack.color = GlobalMethod.HexToColorEx(UnSelectColor);

        InitSendPanelData();

        // The context must be a SendRedPacketContext; "as" gives null for any other type, and the
        // next line dereferences it.
        SendRedPacketContext sendContext = context as SendRedPacketContext;

        redPackGoods = sendContext.redPackGoods;
        tglType = sendContext.toggleType;

        OpenType = OpenSendRedPack.NormolOpen;
        // Item mode: the mask is shown, the amount row is hidden, the count starts at
        // OperationsSend_MidSum, the amount comes from the goods node's Rednum, both text inputs
        // are hidden, and the new-layout objects are hidden through srpn.
        if (sendContext.redPackGoods != null)//红包道具不为空,表示物品红包打开
        {
            OpenType = OpenSendRedPack.PackOpen;
            toggle_world.isOn = true;
            goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(redPackGoods.GoodsID);
            obj_speMask.SetActive(true);
            group_1.SetActive(false);
            packet_count = DataTableManager.Get<ConfigRedPacket>().OperationsSend_MidSum;
            RefreshUI(goodNode.Rednum, packet_count);
            normalInput.gameObject.SetActive(false);

            passwordInput.gameObject.SetActive(false);
            srpn.ShowOld(false);
        }
        else
        {
            normalInput.gameObject.SetActive(true);

            passwordInput.gameObject.SetActive(false);
            srpn.ShowOld(true);
        }

        // Only normal mode picks the channel from tglType; item mode has already forced world.
        if (OpenType == OpenSendRedPack.NormolOpen)//普通红包
        {
            if (tglType == 1)
            {
                toggle_world.isOn = true;
            }
            else
            {
                toggle_club.isOn = true;
            }
        }

        // Both inputs are cleared after the placeholders were set, so the next send falls back to
        // the configured default text.
        normalInput.text = string.Empty;
        passwordInput.text = string.Empty;
    }

    /// <summary>
    /// Puts the shared mode back to normal so the next opening does not start in password mode.
    /// </summary>
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        DataTableManager.Get<ConfigRedPacket>().redPackMode = ConfigRedPacket.RedPackMode.normal;
    }

    /// <summary>
    /// Resets the amount and count to their configured minimums and refreshes every dependent
    /// label, button and balance display. Placeholders are replaced only while an input is empty.
    /// </summary>
    private void InitSendPanelData()
    {
        obj_speMask.SetActive(false);
        group_1.SetActive(true);
        cur_diamond_value = DataTableManager.Get<ConfigRedPacket>().OperationsSum_MinSum;
        packet_count = DataTableManager.Get<ConfigRedPacket>().OperationsSend_MinSum;

        if (string.IsNullOrEmpty(normalInput.text))
        {
            normalInput.placeholder.GetComponent<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().FirstShow);
        }
        normalInput.characterLimit = 40;

        if (string.IsNullOrEmpty(passwordInput.text))
        {
            passwordInput.placeholder.GetComponent<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().FirstShow_w);
        }
        OnSetInputCharacterLimit();

        // The configured rule text holds a literal backslash-r-backslash-n, which is turned into a
        // real line break before trimming.
        lab_rule.text = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().SendRule).Replace("\\r\\n", "\r\n").Trim();
        lab_consume_value.text = cur_diamond_value.ToString();

        if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.diamone)
        {
            lab_red_value.text = (cur_diamond_value * DataTableManager.Get<ConfigRedPacket>().YinbiPer).ToString();
        }
        else
        {
            lab_red_value.text = cur_diamond_value.ToString();
        }
        lab_red_count.text = packet_count.ToString();
        RefreshUI(cur_diamond_value, packet_count);

        // The remaining sends for today come from RoleCommonUseIntPamams[35].
        lab_residue.text = string.Format(GameGlobal.GetLang("今日还可发:{0}次"), GameGlobal.Data.roleData.RoleCommonUseIntPamams[35]);

        // The balance label and icon follow the currency: Money4 with the diamond icon, or Money2
        // with the gold icon.
        if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.diamone)
        {
            lab_diamone.text = PlayerInfo.GetStr(PlayerInfo.Type.Money4);
            image_moneyIcon.LoadSprite("common", "Icon_zuanshi");
        }
        else
        {
            lab_diamone.text = PlayerInfo.GetStr(PlayerInfo.Type.Money2);
            image_moneyIcon.LoadSprite("common", "Icon_jinbi");
        }
    }

    /// <summary>
    /// Builds packet_date from the toggles, inputs and shared config, then sends it either at once
    /// (item packet) or after confirmation.
    /// </summary>
    private void OnSendRedPacketOnClick()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // mainTypes is 1 for world and 2 for club; with neither channel on, the dialog just closes
        // without sending.
        if (toggle_world.isOn)
        {
            packet_date.mainTypes = 1;
        }
        else if (toggle_club.isOn)
        {
            packet_date.mainTypes = 2;
        }
        else
        {
            UISystem.Pop(UIType.SendRedPacket, true);
            return;
        }
        packet_date.roleID = GameGlobal.Data.roleData.RoleID;

        // An empty input sends the configured default text for the current mode, not an empty
        // string.
        if (DataTableManager.Get<ConfigRedPacket>().redPackMode == ConfigRedPacket.RedPackMode.password)
        {
            if (string.IsNullOrEmpty(passwordInput.text))
            {
                packet_date.content = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().FirstShow_w);//口令红包直接默认配置数据
            }
            else
            {
                packet_date.content = passwordInput.text;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(normalInput.text))
            {
                packet_date.content = GameGlobal.GetLang(DataTableManager.Get<ConfigRedPacket>().FirstShow);//红包直接默认配置数据
            }
            else
            {
                packet_date.content = normalInput.text;
            }
        }

        // In diamond mode sumNum is sycee times YinbiPer (10 diamonds with a YinbiPer of 100 gives
        // 1000); in gold mode it equals sycee.
        packet_date.sendNum = packet_count;
        packet_date.sycee = cur_diamond_value;
        if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.diamone)
        {
            packet_date.sumNum = packet_date.sycee * DataTableManager.Get<ConfigRedPacket>().YinbiPer;//钻石红包转换成银币红包
        }
        else
        {
            packet_date.sumNum = packet_date.sycee;
        }


        // Content rejected by isLegalString stops the send silently, with the dialog left open.
        if (!GlobalMethod.isLegalString(packet_date.content)) return;
        // Item packets go out at once, with no confirm box: secondType 1 and the item's Id as
        // itemDBID.
        if (redPackGoods != null)
        {
            packet_date.itemDBID = redPackGoods.Id;
            packet_date.secondType = 1;
            GameNetworkManager.SendRedPack(packet_date);
            UISystem.Pop();
        }
        else
        {
            // useGold is 2 for diamonds and 1 for gold.
            if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.diamone)
            {
                packet_date.useGold = 2;
            }
            if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.gold)
            {
                packet_date.useGold = 1;
            }

            // itemDBID -1 marks a packet without an item. secondType is 2 for password mode, and
            // the password is added to the prompt, or 0 for normal mode.
            packet_date.itemDBID = -1;
            string str = string.Empty;
            if (DataTableManager.Get<ConfigRedPacket>().redPackMode == ConfigRedPacket.RedPackMode.password)
            {
                packet_date.secondType = 2;

                if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.diamone)
                {
                    str = (string.Format(GameGlobal.GetLang("是否花费{0}钻石发口令红包？"), packet_date.sycee));
                }
                if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.gold)
                {
                    str = (string.Format(GameGlobal.GetLang("是否花费{0}金币发口令红包？"), packet_date.sycee));
                }

                str = str + "\n\n" + string.Format(GameGlobal.GetLang("口令：{0}"), packet_date.content);
            }
            if (DataTableManager.Get<ConfigRedPacket>().redPackMode == ConfigRedPacket.RedPackMode.normal)
            {
                packet_date.secondType = 0;

                if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.diamone)
                {
                    str = string.Format(GameGlobal.GetLang("是否花费{0}钻石发红包？"), packet_date.sycee);
                }
                if (DataTableManager.Get<ConfigRedPacket>().redPackModeMoneyType == ConfigRedPacket.RedPackModeMoneyType.gold)
                {
                    str = string.Format(GameGlobal.GetLang("是否花费{0}金币发红包？"), packet_date.sycee);
                }
            }


            // Buttons are listed as cancel, then confirm. The callback sends and closes only for
            // result 2; result 1 does nothing, and the dialog stays open.
            string[] buttontext = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            int fontSize = 15;
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), str, buttontext, (i) =>
            {
                switch (i)
                {
                    case 1:
                        break;
                    case 2:
                        GameNetworkManager.SendRedPack(packet_date);
                        UISystem.Pop();
                        break;
                }
            }, "default", false, fontSize);
        }
    }
}
