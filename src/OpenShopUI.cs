/*
 * Drives the panel for opening a player gold shop. It reads the opening terms from the
 * GoldShopParam resource XML, shows them, checks the shop name, confirms the cost and sends the
 * open request. Awake looks up the child widgets and the PlayerGoldTradeUI on the grandparent.
 * OnEnable then reloads the labels and costs from config each time the panel is shown, and Start
 * registers the server reply handler and the button and input listeners. Confirming in the message
 * box calls RequestOpenShop, which shows a network wait. ReceiveOpenData hides that wait and turns
 * the server's result code into a hint; on success it also refreshes the money and the shop list.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OpenShopUI : MonoBehaviour
{
    #region 控件

    private GameObject PlayerGoldTradeUIObj;     //PlayerGoldTradeUI

    [HideInInspector]
    public PlayerGoldTradeUI PGoldTradeUI;

    private Text levelLabel;               //等级显示

    private Text maintainLabel;            //运营费用

    private Text revenueLabel;             //收取明细

    private Text changeLabel;              //修改店铺名称

    private Text operationLabel;           //运营天数

    private InputField uiInput;

    private Button OpenButton;

    private Text priceLabel;             //费用显示

    private Text yunyinLabel;             //运营费用

    #endregion 控件

    #region 数据

    private String shopName = string.Empty; //创建的店铺名字

    /// <summary>
    /// Static, so the value read by the latest refresh is visible through the class. It is 0 before
    /// any refresh and -1 when the config attribute is missing.
    /// </summary>
    public static int needLevel;                      //需要的等级

    private int needMoney;                     //需要的金币

    private int needYunyinMoney;               //需要的运营金币

    private int needMaintain;                  //需要的维护费用

    private int needYunyinDays;                //需要的运营天数

    /// <summary>
    /// Holds the last name that passed the length check. OnChangeInPutValue puts it back when a new
    /// value is too long.
    /// </summary>
    String oldPutStr = string.Empty;

    #endregion 数据

    /// <summary>
    /// Unity runs Awake before the first OnEnable, so the labels are already found when this runs.
    /// Because it runs on each enable, the config is read again every time the panel is shown.
    /// </summary>
    void OnEnable()
    {
        Refresh();
    }

    void Awake()
    {
        // Assumes the panel sits two levels below the object that holds PlayerGoldTradeUI. A
        // different hierarchy gives a null or wrong component.
        Transform parentPlayerGoldTrade = transform.parent;
        PlayerGoldTradeUIObj = parentPlayerGoldTrade.parent.gameObject;
        PGoldTradeUI = PlayerGoldTradeUIObj.GetComponent<PlayerGoldTradeUI>();

        levelLabel = transform.Find("OpenShopNotice/Title01/Title02").GetComponent<Text>();

        maintainLabel = transform.Find("OpenShopNotice/Title02/Title02").GetComponent<Text>();

        revenueLabel = transform.Find("OpenShopNotice/Title03/Title02").GetComponent<Text>();

        changeLabel = transform.Find("OpenShopNotice/Title04/Title02").GetComponent<Text>();

        operationLabel = transform.Find("OpenShopNotice/Title05/Title02").GetComponent<Text>();

        uiInput = transform.Find("OpenShopPage/InputField").GetComponent<InputField>();

        priceLabel = transform.Find("OpenShopPage/expend2").GetComponent<Text>();

        yunyinLabel = transform.Find("OpenShopPage/expend2 (1)").GetComponent<Text>();

        OpenButton = transform.Find("OpenShopPage/OpenBtn").GetComponent<Button>();

        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    void Start()
    {
        // Replies to CMD_SPR_CREATEROLESTORE are routed to ReceiveOpenData. The listener is tied
        // to this game object.
        MonoEventManager.AddServerMsgListener(this.gameObject, (int)TCPServerCmds.CMD_SPR_CREATEROLESTORE, ReceiveOpenData);
        OpenButton.onClick.AddListener(() =>
        {
            // The flag is set before the name checks, so it is raised even when the click sends no
            // request.
            PlayerShopUI.isOnClickOpenButton = true;
            OnClickOpenButton(null);
        });

        // Every edit to the field goes through the length check.
        uiInput.onValueChanged.AddListener((string a) => { OnChangeInPutValue(uiInput.text); });

    }

    private void Refresh()
    {
        // The order matters. SetRightUI computes needMoney and needYunyinMoney, and SetLeftUI then
        // displays them. In the reverse order the left side would show the previous values, or 0
        // on the first show.
        SetRightUI();
        SetLeftUI();
    }

    private void SetLeftUI()
    {
        priceLabel.text = GlobalMethod.ChangeNumColor(needMoney);
        yunyinLabel.text = GlobalMethod.ChangeNumColor(needYunyinMoney);
    }

    private void SetRightUI()
    {
        // Each parameter row is found by its Name attribute. Its Text attribute is a language key
        // for a label, and its Value attribute holds the number.
        XElement proXml = GameGlobal.GetGameResXml("GoldShopParam");
        XElement titlePro = GameGlobal.GetXElement(proXml, "Param", "Name", "openshoptittle");
        XElement maintainPro = GameGlobal.GetXElement(proXml, "Param", "Name", "GoldMarketMaintenance");
        XElement revenuePro = GameGlobal.GetXElement(proXml, "Param", "Name", "GoldMarketTax");
        XElement revenuePro1 = GameGlobal.GetXElement(proXml, "Param", "Name", "GoldMarketShelf");
        XElement changePro = GameGlobal.GetXElement(proXml, "Param", "Name", "GoldMarketUpadteName");
        XElement operationPro = GameGlobal.GetXElement(proXml, "Param", "Name", "GoldMarketDays");
        XElement openshopPro = GameGlobal.GetXElement(proXml, "Param", "Name", "GoldMarketShopMoney");

        levelLabel.text = GameGlobal.GetLang(GameGlobal.GetXElementAttributeStr(titlePro, "Text", string.Empty) );      //openshoptittle
        maintainLabel.text = GameGlobal.GetLang( GameGlobal.GetXElementAttributeStr(maintainPro, "Text", string.Empty));  //GoldMarketMaintenance
        // A missing Value attribute falls back to -1.
        needMaintain = GameGlobal.GetXElementAttributeInt(maintainPro, "Value", -1);
        revenueLabel.text = GameGlobal.GetLang(GameGlobal.GetXElementAttributeStr(revenuePro, "Text", string.Empty))
            + "," + GameGlobal.GetLang(GameGlobal.GetXElementAttributeStr(revenuePro1, "Text", string.Empty));//GoldMarketTax
        changeLabel.text = GameGlobal.GetLang( GameGlobal.GetXElementAttributeStr(changePro, "Text", string.Empty));    //GoldMarketUpadteName
        operationLabel.text = GameGlobal.GetLang( GameGlobal.GetXElementAttributeStr(operationPro, "Text", string.Empty));//GoldMarketDays
        //开店需要的金币数
        needMoney = GameGlobal.GetXElementAttributeInt(openshopPro, "Value", -1);
        needYunyinDays = GameGlobal.GetXElementAttributeInt(operationPro, "Value", -1);
        needLevel = GameGlobal.GetXElementAttributeInt(titlePro, "Value", -1);
        // The operating funds are the maintenance cost times the number of days; for example 100 ×
        // 30 = 3000.
        needYunyinMoney = needMaintain * needYunyinDays;
    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// btn is not used; the click listener passes null.
    /// </summary>
    private void OnClickOpenButton(GameObject btn)
    {
        // A name that isLegalString rejects returns here without any message.
        if (GlobalMethod.isLegalString(uiInput.text) == false) return;

        if (string.IsNullOrEmpty(uiInput.text) == false)
        {
            string[] btn_arr = new string[2] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };

            string str = string.Format(  GameGlobal.GetLang("您确定花费{0}金币的价格并投入{1}运营资金开启店铺吗？"),needMoney, needYunyinMoney);

            string str_ID = string.Format(GameGlobal.GetIDLang("105021"), needMoney, needYunyinMoney);

            // Shows the ID-based text with needMoney and needYunyinMoney filled in. Callback value
            // 2 sends the request; values 1 and 3 do nothing.
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("天庭提示"), str_ID, btn_arr, (i) =>
            {
                switch (i)
                {
                    case 1: break;
                    case 2: RequestOpenShop(); break;
                    case 3: break;
                }
            });
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("请输入店铺名"));
        }
    }

    private void OnChangeInPutValue(string value)
    {
        // Length is measured by JudeNameLengthByBytes, not by character count.
        int strLength = LanguagesManager.JudeNameLengthByBytes(value); //大于10个英文符合或5个中文字符时，就不让输入了
        if (strLength > 10)
        {
            HintMsgView.Hint(GameGlobal.GetLang("只能输入10个字符"));
            // Restoring the last accepted text keeps the field within the limit.
            uiInput.text = oldPutStr;
        }
        else
        {
            oldPutStr = uiInput.text;
        }
    }

    private void RequestOpenShop()
    {
        // The wait indicator is hidden again when ReceiveOpenData handles the reply.
        HintMsgView.ShowNetWaiting(30, 1);

        // Sends the field text as the shop name. The result arrives through ReceiveOpenData.
        GameNetworkManager.OpenGoldShopRequest(uiInput.text);
    }

    public void ReceiveOpenData(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        // The first reply field is the result code, and int.Parse throws if it is not an integer.
        // Negative codes map to failure hints and 1 maps to success. Any other code leaves hitStr
        // empty, so no hint is shown.
        int _value = int.Parse(e.fields[0]);
        string hitStr = string.Empty;
        switch (_value)
        {
            case -1:
                hitStr = string.Format(GameGlobal.GetIDLang("105023"));//请输入店铺名
                break;
            case -2:
                // Hints that name an amount use the values read in the last refresh.
                hitStr = string.Format(GameGlobal.GetIDLang("105024"), needMoney);//开店金币不够
                break;
            case -3:
                hitStr = string.Format(GameGlobal.GetIDLang("105025"));//这个名字已经有人用了，请更换一个新的名字
                break;
            case -4:
                hitStr = string.Format(GameGlobal.GetIDLang("105026"));//输入的店铺名称中有非法字符，请重新设定
                break;
            case -5:
                hitStr = string.Format(GameGlobal.GetIDLang("105027"));//您的元宝不足，无法创建商铺
                break;
            case -6:
                hitStr = string.Format(GameGlobal.GetIDLang("105028"));//摆卖商品数已达上限，无法创建商铺
                break;
            case -7:
                hitStr = string.Format(GameGlobal.GetIDLang("105029"));//今天已经上架过了，每天只能上架一次
                break;
            case -8:
                hitStr = string.Format(GameGlobal.GetIDLang("105030"));//价格不正确
                break;
            case -9:
                hitStr = string.Format(GameGlobal.GetLang("您需要达到{0}级才能开店") ,needLevel);
                break;
              case -10:
                hitStr = string.Format(GameGlobal.GetIDLang("105032"), needYunyinMoney);
                break;
            case 1:
                // On success the money display is refreshed, and PShopUI sends a shop request with
                // 0 and an empty string.
                PGoldTradeUI.JiaoYiSuo.RefreshMoney();    
                hitStr = string.Format(GameGlobal.GetIDLang("105033"));//开店成功 
                PGoldTradeUI.PShopUI.PlayShopRequest(0, string.Empty);  
                break;
        }

        if (!string.IsNullOrEmpty(hitStr))
        {
            HintMsgView.Hint(hitStr);
        }
    }
}
