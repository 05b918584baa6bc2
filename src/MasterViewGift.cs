/*
 * Shows two gift offers the player can send, each cell filled from ConfigTeacherGifts, and runs a
 * send cooldown. OnEnter fills cell 1 with gift 1 and cell 2 with the gift id from UItype.Data. A
 * cell's button checks the balance, sends Request_SendGiftType, locks both buttons and hides the
 * close button, then ticks StartCoolDown once a second. The cooldown ends at zero or when the
 * reply handled by Response_FromMasterInvite arrives; both paths restore the buttons and pop the
 * view.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using UnityEngine;
using UnityEngine.UI;

public class MasterViewGift : UIFramework.BaseView
{
    private Transform Cell1;
    private Transform Cell2;

    private Button btn1;
    private Button btn2;
    private Button btnClose;

    private Text text1;
    private Text text2;

    /// <summary>
    /// Seconds left in the send cooldown, shared by both cells; text is the label of whichever cell
    /// was clicked and is rewritten on each tick.
    /// </summary>
    private int coolCount;
    private Text text;

    private void Awake()
    {
        base.transform.Find("Text").GetComponent<Text>().text  = GameGlobal.GetLang("赠送礼物");
        base.transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UISystem.Pop(UIFramework.UIType.MasterViewGift);
        });

        Cell1 = base.transform.Find("Grid/Cell (1)").transform;
        Cell2 = base.transform.Find("Grid/Cell (2)").transform;

        btn1 = base.transform.Find("Grid/Cell (1)/Button").GetComponent<Button>();
        btn2 = base.transform.Find("Grid/Cell (2)/Button").GetComponent<Button>();
        btnClose = base.transform.Find("Btn_Close").GetComponent<Button>();

        text1 = base.transform.Find("Grid/Cell (1)/Button/Text").GetComponent<Text>();
        text2 = base.transform.Find("Grid/Cell (2)/Button/Text").GetComponent<Text>();

        // Registered in Awake, so the handler is added once per view instance rather than on every
        // OnEnter.
        NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSECMD_SPR_M_PDISMISS, Response_FromMasterInvite);
    }

    private void Response_FromMasterInvite(NetworkEventArgs obj)
    {
        // fields[0] must parse as an integer or int.Parse throws.
        int resultCode = int.Parse(obj.fields[0]);
        // Codes 13 and 1 end the cooldown early and close the view, the same way a finished
        // countdown does.
        if (resultCode == 13 || resultCode == 1)
        {
            // btn1 tests equal to null if Awake has not cached it or its Unity object has been
            // destroyed, and the handler then changes nothing.
            if (null == btn1)
            {
                return;
            }

            btn1.interactable = true;
            btn2.interactable = true;
            btnClose.gameObject.SetActive(true);
            // Stops the countdown so StartCoolDown does not keep ticking after this reset.
            this.CancelInvoke("StartCoolDown");
            text1.text = GameGlobal.GetLang("赠送");
            text2.text = GameGlobal.GetLang("赠送");
            UISystem.Pop(UIFramework.UIType.MasterViewGift);
        }
    }

    public override void OnEnter( UIFramework.BaseContext context)
    {
        RefreshCell(1, Cell1);
        RefreshCell( (int) UItype.Data, Cell2);
    }

    private void RefreshCell(int index, Transform parent)
    {
        TeacherGiftsNode teacherGifts = null;
        int id = 0;
        string txt = string.Empty;
        int IconId = 0;
        string Describe = string.Empty;
        int costType = 0;
        int costValue = 0;
        // A missing id logs and returns early, leaving whatever the cell showed before.
        if (DataTableManager.Get<ConfigTeacherGifts>().SystemTasksListXmlDic.TryGetValue(index, out teacherGifts))
        {
            id = teacherGifts.ID;
            txt = GameGlobal.GetLang(teacherGifts.Name);
            IconId = teacherGifts.Picture;
            Describe = GameGlobal.GetLang(teacherGifts.Describe);
            costType = teacherGifts.ConsumptionType;
            costValue = teacherGifts.ConsumptionQuantity;
        }
        else
        {
            NKDebugTool.Log("配置读取错误");
            return;
        }

        parent.Find("Title").GetComponent<Text>().text  = txt;
        parent.Find("Desc").GetComponent<Text>().text  = Describe;

        string typeCost = string.Empty;
        // Only cost types 107 and 191 get a label prefix; any other type shows the colored amount
        // alone.
        if (costType == 107)
        {
            typeCost = GameGlobal.GetLang("消耗金币") + ": ";
        }
        else if (costType == 191)
        {
            typeCost = GameGlobal.GetLang("消耗钻石") + ": ";
        }

        string costValueString = GlobalMethod.ChangeStrColor(costValue, "E8DF91FF");
        parent.Find("Cost").GetComponent<Text>().text  = typeCost + costValueString;

        Transform iconPos = parent.Find("IconPos").transform;
        UIUtility.DestroyAllChild(iconPos);

        PackItem item = UIUtility.AddGoodsIcon(iconPos, IconId, TipsSender.SysGifts, false, 1);
        // Leaves the main gift icon with no click callback.
        item.ClickItem = null;

        Transform grid = parent.Find("Grid").transform;

        string str = teacherGifts.ItemID;
        string[] items = str.Split('|');
        UIUtility.DestroyAllChild(grid);
        foreach (string giftItem in items)
        {
            string[] subItem = giftItem.Split(',');
            UIUtility.AddGoodsIcon(grid, TipsSender.SysGifts, null, giftItem);
        }

        parent.Find("Button/Text").GetComponent<Text>().text  = GameGlobal.GetLang("赠送");
        // Removing old listeners first stops repeated OnEnter calls from stacking several send
        // handlers on the same button.
        parent.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        parent.Find("Button").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            {
                string costTxt = string.Empty;
                long costTxtValue = 0;
                if (costType == 107)
                {
                    costTxt = GameGlobal.GetLang("金币");
                    costTxtValue = PlayerInfo.GetLong(PlayerInfo.Type.Money2);
                }
                else if (costType == 191)
                {
                    costTxt = GameGlobal.GetLang("钻石");
                    costTxtValue = PlayerInfo.GetLong(PlayerInfo.Type.Money4);
                }

                // For a cost type other than 107 or 191 the balance stays 0, so any positive cost
                // is refused; e.g. type 107, cost 500 and Money2 300 shows the shortfall hint and
                // sends nothing.
                if (costTxtValue < costValue)
                {
                    HintMsgView.Hint(string.Format("{0}{1}", costTxt, GameGlobal.GetLang("不足")));
                    return;
                }
            }

            GameNetworkManager.Request_SendGiftType(1, id);
            {
                btn1.interactable = false;
                btn2.interactable = false;
                btnClose.gameObject.SetActive(false);
                // With InvokeRepeating at delay 0 and period 1, the first tick runs at once and
                // shows 59, so the view pops on the 60th tick, about 59 seconds later.
                coolCount = 60;

                // The lambda captured this cell's parent, so the countdown label matches the
                // button that was clicked.
                if (parent == Cell1)
                {
                    text = text1;
                }
                if (parent == Cell2)
                {
                    text = text2;
                }
                this.InvokeRepeating("StartCoolDown", 0, 1);
            }
        });
    }

    private void StartCoolDown()
    {
        coolCount--;
        // Same reset as Response_FromMasterInvite: unlock both buttons, restore both labels, show
        // close and pop.
        if (coolCount <= 0)
        {
            this.CancelInvoke("StartCoolDown");
            btn1.interactable = true;
            btn2.interactable = true;
            btnClose.gameObject.SetActive(true);
            text1.text = GameGlobal.GetLang("赠送");
            text2.text = GameGlobal.GetLang("赠送");
            UISystem.Pop(UIFramework.UIType.MasterViewGift);
        }
        else
        {
            text.text  = GameGlobal.GetLang("赠送") + "<color=#ff0000>(" + coolCount + ")</color>";
        }
    }
}
