/*
 * A smithy panel that takes one equipment item into its slot, shows its current and next
 * append-property text, level progress, material cost and silver cost, and sends the append
 * request to the server. Choosing an item runs addEquip, which fills the slot; addCailiao then
 * works out the material id and shortage and picks the goods or money panel, and UpdateInfo
 * redraws the texts and costs. While the money panel is visible, Update polls the material price
 * and priceGot turns it into a total. The server's reply reaches OnZhuijiaResult, which reloads
 * the item through addEquip.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;

public class SmithyView_StrengthenZBFM : MonoBehaviour
{
    // 控件
    private PackItem packItem;                      // 右侧放入装备的容器

    private Slider sld_percent;                     // 进度条
    private Text txt_percent;                       // 显示附魔级别【已经附魔的次数/最大附魔次数】
    private Text txt_current;                       // 当前附魔属性
    private Text txt_next;                          // 追附魔属性

    private GameObject obj_useGoods;                // 不使用金币购买原材料时，才会显示的objectUI
    private PackItem packItem_cost;                 // 追加一次附魔所需的原材料
    
    private GameObject obj_useMoney;                // 使用金币进行附魔时，才会显示的objectUI
    private CurrencyInfo cryif_needMoney;           // 需要购买原材料多少金币
    private CurrencyInfo cryif_haveMoney;           // 现拥有多少金币（含绑定金币）
    private CurrencyInfo cryif_need;                // 追加附魔需要的银两
    private CurrencyInfo cryif_have;                // 拥有的银两

    private Toggle tgl_useMoney;                    // 使用金币

    private Button btn_addMagic;                    // 点击后，开始追附魔操作

    private Spine.Unity.SkeletonGraphic skeleGraphic;

    private long ForgeDbID = 0;                     // 将要进行操作的装备dbid             
    private int matGoodsId = 0;                     // 原材料的物品ID
    private int matLackNum = 0;                     // 制作需要的物品数量 - 背包中拥有的物品数量

    private int canUseMoney = 0;                    // 1表示可以使用金币来代替物品，0表示不可以

    /// <summary>
    /// Starts just under 15 so that the first Update with the money panel visible asks for the
    /// price almost at once, not 15 seconds later; UpdateUseObjs resets it to the same value for
    /// the same reason.
    /// </summary>
    private float priceUpdateTimePassed = 14.9f;    // 每隔15s，查询一次服务器，该原材料的物品售价

    void Awake()
    {
        // Every control is found by its child path under this object; Transform.Find returns null
        // for a missing child, so renaming a child in the prefab makes the following GetComponent
        // or gameObject access throw.
        packItem = PackItem.CreateSmithyIcon(this.transform.Find("packItem"), PackItemType.SmithyCostL);

        sld_percent = this.transform.Find("sld_percent").GetComponent<Slider>();
        txt_percent = this.transform.Find("txt_percent").GetComponent<Text>();
        txt_current = this.transform.Find("txt_current").GetComponent<Text>();
        txt_next = this.transform.Find("txt_next").GetComponent<Text>();
        // For Korean, both property texts and their two labels are shrunk to size 10.
        if (GameGlobal.currentLanguage ==  "Korean")
        {
            txt_current.fontSize = 10;
            txt_next.fontSize = 10;
            this.transform.Find("current").GetComponent<Text>().fontSize = 10;
            this.transform.Find("next").GetComponent<Text>().fontSize = 10;
        }
        obj_useGoods = this.transform.Find("obj_useGoods").gameObject;
        packItem_cost = PackItem.CreateSmithyIcon(this.transform.Find("obj_useGoods/packItem_cost"), PackItemType.SmithyCostS);

        obj_useMoney = this.transform.Find("obj_useMoney").gameObject;
        cryif_needMoney = this.transform.Find("obj_useMoney/cryif_need").GetComponent<CurrencyInfo>();
        cryif_haveMoney = this.transform.Find("obj_useMoney/cryif_have").GetComponent<CurrencyInfo>();
        cryif_need = this.transform.Find("cryif_need").GetComponent<CurrencyInfo>();
        cryif_have = this.transform.Find("cryif_have").GetComponent<CurrencyInfo>();

        tgl_useMoney = this.transform.Find("tgl_useMoney").GetComponent<Toggle>();

        btn_addMagic = this.transform.Find("btn_addMagic").GetComponent<Button>();
        skeleGraphic = this.transform.Find("spine_zbqh").GetComponent<Spine.Unity.SkeletonGraphic>();
    }

    void Start()
    {
        // A toggle change only replays a sound and re-picks the visible cost panel; matLackNum is
        // not recalculated here, so the value from the last addCailiao or ReCalcCost is used.
        this.tgl_useMoney.onValueChanged.AddListener((bool b) => {
            GlobalMethod.PlayUISound("ui_10", "ui");
            this.UpdateUseObjs();
        });


        this.btn_addMagic.onClick.AddListener(this.btnAddMagicCallback);

        // All subscriptions are tied to this gameObject. The item event is shared with other
        // smithy views, so SmithyItemChosed filters by page.
        MonoEventManager.Subscribe<int, int, SmithyItem>(this.gameObject, "AddRightIcon", "Smithy", this.SmithyItemChosed);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_SmithyRefreshRightIcon, this.ClearRightIcon);

        MonoEventManager.Subscribe<int, long, int>(this.gameObject, "OnZhuijiaResult", "Smithy", this.OnZhuijiaResult);

        MonoEventManager.Subscribe<int, int, int>(this.gameObject, "priceGot", "RequireServerPrice", this.priceGot);
    }

    private void ClearRightIcon(LogicEventType e, params object[] t)
    {
        // An empty slot returns at once, so repeated clear events do nothing. The clear leaves
        // matGoodsId, matLackNum and the visible cost panel as they were.
        if (this.packItem.GoodInfo == null) return;
        this.packItem.GoodInfo = null;
        this.packItem.IsClickToGetItem = false;

        this.packItem_cost.GoodInfo = null;
        this.packItem_cost.IsClickToGetItem = false;

        this.txt_next.text = string.Empty;
        this.txt_current.text = string.Empty;

        this.cryif_haveMoney.txt_count.text = "0";
    }


    private void SmithyItemChosed(int paget1, int paget2, SmithyItem smitem)
    {
        // Acts only when both page ids point at the strengthen-location page; the same event with
        // PS_filigree is handled by SmithyView_StrengthenZBQH instead.
        if (paget1 != (int)MainUIPageType.PageType.PT_Smithy || paget2 != (int)MainUIPageType.PageSmithy.PS_strengthenLocation)
        {
            return;
        }
        SpineExt.Play(skeleGraphic, true);
        this.addEquip(smitem.ItemGoodsData);
        // Re-publishes the item as "SmithyItemOneChosed" only after the slot and costs are
        // updated.
        LogicEvnetSystem.Publish("SmithyItemOneChosed", "Smithy", smitem);
    }



    private void addEquip(GoodsData gd)
    {
        // Must come first, because addCailiao and UpdateInfo both read packItem.GoodInfo.
        this.packItem.GoodInfo = gd;
        this.addCailiao();
        this.UpdateInfo();
        
    }



    /// <summary>
    /// Expects packItem.GoodInfo to be set; it is called only from addEquip.
    /// </summary>
    private void UpdateInfo()
    {
        // 当前附魔属性
        GoodsData gd = this.packItem.GoodInfo;
        this.txt_current.text = EquipScoreMgr.Share.GetAddMagicStr(gd);

        // 进度条UI 变化
        int maxlevel = GameGlobal.GetMaxZhuijiaLevelByGoodsData(gd);
        // The next level is capped at the maximum: with level 3 of 10 the next text is for level
        // 4, while at level 10 of 10 the next text repeats level 10.
        int nextlevel = Math.Min(gd.AppendPropLev + 1, maxlevel);

        // 下次附魔属性 变化
        this.txt_next.text = EquipScoreMgr.Share.GetAddMagicStr(gd, nextlevel);

        // 进度条UI 变化
        this.sld_percent.value = gd.AppendPropLev * 1.0f / maxlevel;
        this.txt_percent.text = string.Format("{0}/{1}", gd.AppendPropLev, maxlevel);

        // 本次追附魔需要的银两
        int needmoney = GameGlobal.GetZhuijiaForgeLevelNeedMoney(gd);
        // The base cost passes through RecalcNeedYinLiang; btnAddMagicCallback repeats the same
        // two steps, so the shown cost and the checked cost match.
        needmoney = GameGlobal.RecalcNeedYinLiang(needmoney);
        this.cryif_need.SetCount(needmoney);
        // Refreshing the owned silver lets Update compare it with the new cost on the next frame.
        this.cryif_have.Refresh();
    }

    private void addCailiao()
    {
        // 所需原材料     
        this.matGoodsId = GameGlobal.GetZhuiJiaGoodsID(this.packItem.GoodInfo);
        int needcount = GameGlobal.GetZhuiJiaGoodsIDNums(this.packItem.GoodInfo);

        GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(this.matGoodsId);
        // The cost slot is filled only when the goods table has a node for the material id;
        // ReCalcCost is handed over as the callback that receives a new required count.
        if (gn != null)
        {
            this.packItem_cost.GoodInfo = GameGlobal.GetDummyGoodsData(this.matGoodsId);
            this.packItem_cost.SetSmithyCount(needcount, this.ReCalcCost);
        }

        // 计算缺少的原材料数量
        int matownnum = GameGlobal.GetTotalGoodsCountByID(this.matGoodsId);
        // Shortage is need minus owned, floored at zero: need 5 and own 3 gives 2; own 8 gives -3,
        // clamped to 0.
        this.matLackNum = needcount - matownnum;
        if (this.matLackNum < 0) this.matLackNum = 0;

        UpdateUseObjs();
    }

    /// <summary>
    /// Same shortage calculation as addCailiao, but with the required count supplied through the
    /// cost slot's callback, followed by the same panel choice.
    /// </summary>
    private void ReCalcCost(int need)
    {
        int matownnum = GameGlobal.GetTotalGoodsCountByID(this.matGoodsId);
        this.matLackNum = need - matownnum;
        if (this.matLackNum < 0) this.matLackNum = 0;

        UpdateUseObjs();

    }



    /// <summary>
    /// Checks run in order: an item is chosen, material shortage only when the toggle is off, level
    /// below maximum, enough silver. Only when all pass does it show the network wait and send the
    /// command.
    /// </summary>
    private void btnAddMagicCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");

        // 没有选中任何装备，无法进行附魔
        if (this.packItem.GoodInfo == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有选中装备"));
            return;
        }

        // 不足以支付材料差值
        if (this.tgl_useMoney.isOn == false && this.matLackNum > 0)
        {
            GoodNode matNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(this.matGoodsId);
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}数量不足，可勾选右侧自动商城购买"), GameGlobal.GetLang(matNode.Title)));
            return;
        }

        // 用于判断，生成的物品是否绑定
        int otherbinging = 0;     
        int binging = 0;


        if (this.packItem.GoodInfo == null)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("请放入要追加的装备")));
            return;
        }

        GoodsData gd = this.packItem.GoodInfo;
        // The db id is kept in ForgeDbID and sent as the first argument of the command.
        ForgeDbID = gd.Id;
        if (gd == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("装备不在身上或背包中"));
            return;
        }

        binging = gd.Binding;

        string gn = GameGlobal.GetGoodsNameByID(gd.GoodsID);

        // 是否已经到了最高追附魔级别
        int maxAppendLevel = GameGlobal.GetMaxZhuijiaLevelByGoodsData(gd);
        // Equal to the maximum already counts as maxed, so level 10 of 10 is refused.
        if (gd.AppendPropLev >= maxAppendLevel)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("【{0}】已经到了最高级别"), GameGlobal.GetLang(gn)));
            return;
        }

        // 银两验证
        int needmoney = GameGlobal.GetZhuijiaForgeLevelNeedMoney(gd);
        needmoney = GameGlobal.RecalcNeedYinLiang(needmoney);
        // Compared against the role's YinLiang using the same recalculated cost that UpdateInfo
        // displays.
        if (GameGlobal.Data.roleData.YinLiang < needmoney)
        {
            HintMsgView.Hint(GameGlobal.GetLang("金币数量不足"));
            return ;
        }
        HintMsgView.ShowNetWaiting(30f);

        // The last argument is the toggle state sent as 1 or 0.
        GameNetworkManager.SpriteEquipAppendPropCmd(this.ForgeDbID, -1, 1, this.tgl_useMoney.isOn?1:0);

    }

    void Update()
    {
        // 当正在显示【购买原材料】的界面时，每隔15s，向服务器查询一次该原材料的价格
        if (this.obj_useMoney.activeSelf)
        {
            // The timer grows only in frames that do not send a request; once it reaches 15 a
            // request goes out and the timer restarts from 0.
            if (this.priceUpdateTimePassed >= 15)
            {
                GameNetworkManager.RequireForgeMatPrice(1, this.matGoodsId);
                this.priceUpdateTimePassed = 0;
            }
            else
            {
                this.priceUpdateTimePassed += Time.deltaTime;
            }

            // 手上的金币数量，小于购买原材料的价格
            if (this.cryif_needMoney.count > this.cryif_haveMoney.count)
            {
                string s = this.cryif_haveMoney.txt_count.text;
                if (!string.IsNullOrEmpty(s))
                {
                    if (!s.Contains("ff4e4e"))
                    {
                        this.cryif_haveMoney.txt_count.text = GlobalMethod.ChangeStrColor(this.cryif_haveMoney.count.ToString(), "ff4e4e");
                    }
                }
            }
            else
            {
                string s = this.cryif_haveMoney.txt_count.text;
                if (!string.IsNullOrEmpty(s))
                {
                    if (!s.Contains("ffffff"))
                    {
                        this.cryif_haveMoney.txt_count.text = GlobalMethod.ChangeStrColor(this.cryif_haveMoney.count.ToString(), "ffffff");
                    }
                }

            }
        }

        // 手上银两不足
        if (this.cryif_need.count > this.cryif_have.count)
        {
            string s = this.cryif_have.txt_count.text;
            if (!string.IsNullOrEmpty(s))
            {
                if (!s.Contains("ff4e4e"))
                {
                    this.cryif_have.txt_count.text = GlobalMethod.ChangeNumColor(this.cryif_have.count);
                }
            }
        }
        else
        {
            string s = this.cryif_have.txt_count.text;
            if (!string.IsNullOrEmpty(this.cryif_have.txt_count.text))
            {
                if (s.Contains("ff4e4e"))
                {
                    this.cryif_have.txt_count.text = GlobalMethod.ChangeNumColor(this.cryif_have.count);
                }
            }
        }

    }

    public void priceGot(int goodsid, int price, int markettype)
    {
        // Only replies for the current material with market type 1 count, matching the 1 sent in
        // RequireForgeMatPrice; replies for an earlier material are ignored.
        if (goodsid == this.matGoodsId && markettype == 1)
        {
            // 计算购买原材料的总价格
            this.cryif_needMoney.SetCount(this.matLackNum * price);

            // 手上还有的银两
            this.cryif_have.Refresh();
        }
    }



    /// <summary>
    /// The money panel shows only when the toggle is on and a shortage exists; toggle on with no
    /// shortage, or toggle off, shows the goods panel.
    /// </summary>
    private void UpdateUseObjs()
    {
        bool b = this.tgl_useMoney.isOn;


        this.canUseMoney = (b) ? 1 : 0;


        // 勾选了自动购买材料，且材料数量缺少
        if (b && this.matLackNum>0)
        {
            this.obj_useGoods.SetActive(false);
            this.obj_useMoney.SetActive(true);

            // Resetting here makes Update request the price within about 0.1 second of the money
            // panel appearing.
            this.priceUpdateTimePassed = 14.9f;

        }
        else
        {
            // 原材料充足 或者 没有勾选自动购买材料（那么即使原材料不足，后续也会提示【原材料不足，无法进行操作】）
            this.obj_useGoods.SetActive(true);
            this.obj_useMoney.SetActive(false);
        }

    }

    /// <summary>
    /// Looks up the item again by db id and shows a hint by result code: 1 or above is success, 0
    /// shows nothing, and codes without their own message show the number. In every case addEquip
    /// reloads the item, so the level, costs and shortage follow the state after the operation.
    /// </summary>
    public void OnZhuijiaResult(int result, long dbID, int forgeLevel)
    {
        GoodsData gd = GameGlobal.GetGoodsDataByDbID(dbID, null, -1);
        string gn = GameGlobal.GetGoodsNameByID(gd.GoodsID);

        if (result < 1)
        {
            if (result == 0)
            {
            }
            else if (result == -9998)
            {
                HintMsgView.Hint(GameGlobal.GetLang("装备不在身上或背包中"));
            }
            else if (result == -7)
            {
                HintMsgView.ShowNotEnoughMoney(PlayerInfo.Type.Money4);
            }
            else if (result == -100)
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("追加【{0}】时发生错误"), gn));
            }
            else
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("追加【{0}】时发生错误:{1}"), gn, result));
            }

        }
        else
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("附魔成功，附魔属性增加")));
        }
        this.addEquip(gd);

    }


}
