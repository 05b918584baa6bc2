/*
 * Dialog for renaming either a sworn group's shared title or a member's personal title, chosen by
 * an integer index delivered through the context. OnEnter reads that index, then initData fills
 * the heading, the current names and the cost from the sworn config, showing one of two input
 * panels. The commit button validates the active panel's fields and sends the matching rename
 * request to the server. Server messages for Money1 and YinLiang changes update the shared role
 * data and redraw the displayed balance against a cost.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Network;
using TeldeRia.Network.EventSystem;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
public class SwornTitleView : BaseView
{
    private Button btnCommit;    
    private Text titleText;
    private static readonly string title1 = "修改结拜称号";
    private static readonly string title2 = "个人结拜称号";    

    private Text haveCoins;     
    private Text consumeCoins;  

    private InputField input1_before;
    private InputField input1_after;

    private InputField input2_after;
    private Text input2_before;

    private Text middleText;

    /// <summary>
    /// A value of 0 selects the shared prefix/suffix panel and 1 the personal suffix panel; it is
    /// set from the context in OnEnter before initData runs.
    /// </summary>
    private int showIndex;

    private Transform input1;
    private Transform input2;
    private void Awake()
    {
        base.transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(closeView);
        base.transform.Find("BtnCancel").GetComponent<Button>().onClick.AddListener(closeView);
        base.transform.Find("Content/Coin (2)/Button").GetComponent<Button>().onClick.AddListener(AddCoins);
        btnCommit = base.transform.Find("BtnOK").GetComponent<Button>();
        btnCommit.onClick.AddListener(ClickCommit);
        titleText = base.transform.Find("Title").GetComponent<Text>();
        input1 = transform.Find("Content/input1");
        input2 = transform.Find("Content/input2");
        input1_before = input1.Find("InputField_1").GetComponent<InputField>();
        input1_after = input1.Find("InputField_2").GetComponent<InputField>();
        middleText = input1.Find("middle").GetComponent<Text>();
        input2_after = input2.Find("InputField_2").GetComponent<InputField>();
        input2_before = input2.Find("Textbefore").GetComponent<Text>();
        haveCoins = base.transform.Find("Content/have").GetComponent<Text>();
        consumeCoins = base.transform.Find("Content/Consume").GetComponent<Text>();
        // Both handlers are registered against this gameObject; each writes the new amount into
        // the shared role data and then redraws the balance text.
        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_MONEYCHANGE, Respose_Money1Change);
        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_USERYINLIANGCHANGE, Respose_Money2Change);
    }

    private void closeView()
    {
        UISystem.Pop(UIFramework.UIType.SwornTitleView, true);
    }

    private void AddCoins()
    {
        UISystem.Push(new ShopRechargeContext(ShopTabType.crystal, 10026), false);
        GlobalMethod.PlayUISound("ui_3", "ui");
    }

    private void ClickCommit()
    {
        // Common title: both prefix and suffix must be non-empty and pass isLegalString before the
        // request is sent.
        if (showIndex == 0)
        {
            if (input1_before.text.Length <= 0)
            {
                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("请输入通用称号前缀"));
                return;
            }

            if (input1_after.text.Length <= 0)
            {
                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("请输入通用称号后缀"));
                return;
            }

            // An illegal string clears both fields without showing a hint, so the player must
            // re-enter the whole title.
            if (!GlobalMethod.isLegalString(input1_before.text))
            {
                input1_before.text = string.Empty;
                input1_after.text = string.Empty;
                
                return;
            }

            if (!GlobalMethod.isLegalString(input1_after.text))
            {
                input1_before.text = string.Empty;
                input1_after.text = string.Empty;
                
                return;
            }

            GameNetworkManager.Request_SwornChangeFixName(input1_before.text, input1_after.text);
        } else if (showIndex == 1)
        {
            // The personal title only needs the suffix; the part before it is display-only text
            // built in initData.
            if (input2_after.text.Length <= 0)
            {
                HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("请输入称号后缀"));
                return;
            }

            if (!GlobalMethod.isLegalString(input2_after.text))
            {
                input2_after.text = string.Empty;
                return;
            }

            GameNetworkManager.Request_SwornChangeName(input2_after.text);
        }
    }

    public override void StartEx()
    {
        base.StartEx();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Unboxes the context data as int; SwornTitleContext stores the index this way, and any
        // other boxed type would throw InvalidCastException here.
        showIndex = (int)context.ViewType.Data;
        initData();
    }

    public void initData()
    {
        SwornBrotherOnlineData currentSwornData = GameGlobal.Data.CurrentSwornData;
        // With no current sworn data nothing is filled, so the panels keep whatever they showed
        // last.
        if (currentSwornData == null)
            return;
        if (showIndex == 0)
        {            
            // The same cost drives both the balance colouring in SetCoins and the consumption text
            // set at the end of this branch.
            var comsume = DataTableManager.Get<ConfigSworn>().CommonComsume(); 
            SetCoins(comsume);
            titleText.text = GameGlobal.GetLang(title1);
            input1_before.text = currentSwornData.PerfixName;
            input1_after.text = currentSwornData.SuffixName;
            middleText.text = SwornManager.GetCountStr(currentSwornData.MemberCount);
            input1.gameObject.SetActive(true);
            input2.gameObject.SetActive(false);            
            consumeCoins.text = GlobalMethod.ChangeNumColor(comsume);
        }
        else
        {
            var comsume = DataTableManager.Get<ConfigSworn>().PersonalComsume();
            SetCoins(comsume);            
            titleText.text = GameGlobal.GetLang(title2);
            // The group name plus a localized joiner forms the fixed prefix shown before the
            // editable personal suffix.
            input2_before.text = SwornManager.GetSwornName(currentSwornData) + GameGlobal.GetLang("之");
            input2_after.text = currentSwornData.PersonalName;
            input1.gameObject.SetActive(false);
            input2.gameObject.SetActive(true);            
            consumeCoins.text = GlobalMethod.ChangeNumColor(comsume);
        }
    }

    /// <summary>
    /// 设置总铜币
    /// </summary>
    private void SetCoins(int comsume)
    {        
        RoleData roleData = TeldeRia.Common.Data.GameGlobal.Data.roleData;
        if (roleData == null)
            return;
        // Affordability uses the sum of both currencies: Money1 500 and YinLiang 300 give 800,
        // which against a cost of 1000 is shown in red, while a cost of 800 or less gets the
        // normal number colouring.
        long coins = roleData.Money1 + GameGlobal.Data.roleData.YinLiang;
        if (coins < comsume)
        {
            this.haveCoins.text = string.Format("<color=#ed4343>{0}</color>", coins);
        }
        else
        {
            this.haveCoins.text = GlobalMethod.ChangeNumColor(coins);
        }
    }

    public void Respose_Money1Change(NetworkEventArgs e)
    {
        // Field 0 carries a role ID, and messages for other roles are ignored; field 1 is the new
        // absolute amount, which replaces the stored value rather than being added to it.
        if (int.Parse(e.fields[0]) != TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID)
            return;
        long newMoney1 = long.Parse(e.fields[1]);
        TeldeRia.Common.Data.GameGlobal.Data.roleData.Money1 = newMoney1;
        // The redraw compares the new total against the common-title cost from the sworn config.
        var comsume = DataTableManager.Get<ConfigSworn>().CommonComsume();
        SetCoins(comsume);
    }

    public void Respose_Money2Change(NetworkEventArgs e)
    {
        // Same flow as Respose_Money1Change, but the new amount is written to YinLiang.
        if (int.Parse(e.fields[0]) != TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID)
            return;
        long newYinLiang = long.Parse(e.fields[1]);
        TeldeRia.Common.Data.GameGlobal.Data.roleData.YinLiang = newYinLiang;
        var comsume = DataTableManager.Get<ConfigSworn>().CommonComsume();
        SetCoins(comsume);
    }
}
