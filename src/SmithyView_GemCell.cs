/*
 * One gem socket cell in the smithy UI. Setting CellState picks which child to show: the
 * punch-hole button, the inlay button, or the inlaid icon. For icon states it also sets up a
 * PackItem icon, created on first use. Each enabled cell joins the static
 * SmithyView_InlayGem.InlayGemCellClick delegate, so one click tells every cell whether to show
 * its Sec highlight. The punch button asks the player to confirm the material cost before sending
 * the open-hole request. The inlay button publishes a "SetInlayGemView" event carrying the hole
 * and item.
 */
using UnityEngine;
using TeldeRia;
using System.Security.Cryptography;
using System.Timers;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UnityEngine.UI;
using TeldeRia.Common.Manager;

public class SmithyView_GemCell : MonoBehaviour {

    public int StoneId;
    public int GoodId;
    // 一个宝石的位置
    public int holeId=-1;

    // 生成孔按钮
    private Button btn_CreatHole;
    // 镶嵌宝石按钮
    private Button btn_InlayGem;
    // 已镶嵌的对象
    private Transform obj_Inlayed;
    // 图标 Sec
    private GameObject obj_Sec;

    private GameObject obj_Mask;

    private Text txt_Level;

    public PackItem packItem;

    // 打孔或者镶嵌的物品信息
    private GoodsData goodInfo;

    private bool juageHaveGem;

    public GoodsData GoodInfo
    {
        get
        {
            return this.goodInfo;
        }
        set
        {
            goodInfo = value;
        }
    }

    /// <summary>
    /// The setter keeps the Mask object's visibility equal to this flag; the null check covers
    /// values set before Awake has found Mask.
    /// </summary>
    public bool JuageHaveGem
    {
        get
        {
            return this.juageHaveGem;
        }
        set
        {
            juageHaveGem = value;

            if (obj_Mask != null)
            {
                obj_Mask.gameObject.SetActive(juageHaveGem);
            }
        }
    }

    private StoneSmurfsItem clickStone;

    public StoneSmurfsItem ClickStone
    {
        get
        {
            return this.clickStone;
        }
        set
        {
            clickStone = value;
        }
    }

    private GemCellState cellState;
    /// <summary>
    /// Order inside the setter: clear the mask, hide Sec, reset icon and level text to defaults,
    /// then apply the per-state layout. obj_Sec is used without a null check, so Awake must have
    /// run before this is set.
    /// </summary>
    public GemCellState CellState
    {
        get
        {
            return cellState;
        }
        set
        {
            cellState = value;
            // Only StoneSmurfs keeps the mask flag; every other state forces it off, which also
            // hides Mask.
            if (cellState != GemCellState.StoneSmurfs)
            {
                JuageHaveGem = false;
            }

            //根据不同类型重新加载值
            obj_Sec.gameObject.SetActive(false);
            if (packItem != null)
            {
                // Defaults only; the SetPackItemFor methods overwrite them in icon states. In
                // CreateHole and InlayGem the icon keeps these values while its Inlayed parent is
                // hidden.
                packItem.tipsSender = TipsSender.ShouChong;
                packItem._packItemType = PackItemType.SmithyEquip;
            }
            if (txt_Level != null)
            {
                txt_Level.text = string.Empty;
            }
            switch (cellState)
            {
                case GemCellState.CreateHole:
                    SetCreateHole();
                    break;
                case GemCellState.InlayGem:
                    SetInlayGem();
                    break;
                case GemCellState.Inlayed:
                    {
                        SetInlayed();
                        SetPackItemForInlayed();
                        break;
                    }
                case GemCellState.StoneSmurfs:
                    {
                        SetInlayed();
                        SetPackItemForStoneSmurfs();
                        break;
                    }
                case GemCellState.StoneSmurGemUp:
                    {
                        SetInlayed();
                        SetPackItemForStoneSmurGemUp();
                        break;
                    }
            }
        }
    }

    public enum GemCellState
    {
        // 生成孔
        CreateHole,
        // 镶嵌
        InlayGem,
        // 镶嵌后
        Inlayed,
        // 投放器
        StoneSmurfs,
        // 投放器宝石升级
        StoneSmurGemUp
    }

    #region 自定义功能区域

    /// <summary>
    /// Children are found by fixed names, so a renamed or missing child throws here.
    /// </summary>
    private void Awake()
    {
        btn_CreatHole = transform.Find("CreateHole").GetComponent<Button>();
        btn_InlayGem = transform.Find("InlayGem").GetComponent<Button>();
        obj_Inlayed = transform.Find("Inlayed");
        obj_Sec = transform.Find("Sec").gameObject;
        obj_Mask = transform.Find("Mask").gameObject;
        txt_Level = transform.Find("Inlayed/Level").GetComponent<Text>();

        // The CreateHole object carries a Text besides its Button; its font shrinks to 15 only
        // after translation and only for English.
        var text=transform.Find("CreateHole").GetComponent<Text>();
        //翻译
        LanguagesManager.Instance.SetTextsInChildren(transform);

        if (GameGlobal.currentLanguage == "English")
            text.fontSize = 15;
    }

    void Start()
    {
        btn_InlayGem.onClick.AddListener(this.SetClickInlayGem);
        btn_CreatHole.onClick.AddListener(this.SetClickCreatHole);
    }

    /// <summary>
    /// Every enabled cell adds ClickForItem1, so one invocation reaches all active cells. An icon
    /// that already exists also gets ClickForItem2.
    /// </summary>
    void OnEnable()
    {
        if (SmithyView_InlayGem.InlayGemCellClick == null)
        {
            SmithyView_InlayGem.InlayGemCellClick = this.ClickForItem1;
        }
        else
        {
            SmithyView_InlayGem.InlayGemCellClick += this.ClickForItem1;
        }


        if (packItem != null)
        {
            packItem.ClickItem += this.ClickForItem2;
        }
    }

    /// <summary>
    /// Both handlers are removed, and Sec is hidden so a re-enabled cell starts unselected.
    /// </summary>
    void OnDisable()
    {
        if (SmithyView_InlayGem.InlayGemCellClick != null)
        {
            SmithyView_InlayGem.InlayGemCellClick -= this.ClickForItem1;
        }
        if (packItem != null && packItem.ClickItem != null)
        {
            packItem.ClickItem -= this.ClickForItem2;
        }
        obj_Sec.gameObject.SetActive(false);

    }

    /// <summary>
    /// Runs on every subscribed cell with the clicked cell as e. Example: with three cells,
    /// clicking the second means the second plays the sound, becomes selectGemCell and shows Sec,
    /// while the first and third hide Sec.
    /// </summary>
    private void ClickForItem1(SmithyView_GemCell e)
    {
        if (e == this)
        {
            GlobalMethod.PlayUISound("ui_6", "ui");
            SmithyView_InlayGem.selectGemCell = e;
        }
        obj_Sec.SetActive(e == this);
    }

    /// <summary>
    /// The PackItem argument is ignored; the click is rebroadcast as a selection of this cell. The
    /// delegate is invoked without a null check.
    /// </summary>
    private void ClickForItem2(PackItem p)
    {
        // 重置所有图标的选中状态
        SmithyView_InlayGem.InlayGemCellClick(this);
    }

    /// <summary>
    /// 创建镶嵌宝石按钮点击事件
    /// </summary>
    private void SetClickInlayGem()
    {
        // Selection is broadcast first, so highlights are updated before the event passes the
        // hole, the item and the cell's world position.
        SmithyView_InlayGem.InlayGemCellClick(this);
        LogicEvnetSystem.Publish("SetInlayGemView", "Smithy", holeId, this.GoodInfo, gameObject.transform.position);

    }
    
    private void ReSetAction(int i)
    {
        switch (i)
        {
            case 1:
                break;
            case 2:
                GameNetworkManager.Sprite_EquipOpenHole(this.GoodInfo.Id);
                break;
        }
    }

    /// <summary>
    /// 创建创建孔按钮点击事件
    /// </summary>
    private void SetClickCreatHole()
    {
        // With no node, no message box appears, but the cell is still selected at the end.
        OpenholeNode node = TipsManager.GetSuitOpenholeNodeById(GoodInfo, holeId);

        if(node != null)
        {
            // Material[0] becomes the goods item shown in the box, and Material[1] is passed
            // beside it. The method returns early if that goods id has no config node.
            GoodsData material1 = GlobalMethod.GetDummyGoodsDataMu(node.Material[0]);
            GoodNode goodxmlnode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(material1.GoodsID);
            if (goodxmlnode == null)
            {
                return;
            }
            string prompt = string.Format(GameGlobal.GetLang("此装备打孔需要消耗{0}"), GameGlobal.GetLang(goodxmlnode.Title));

            string[] strs = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("打孔") };
            HintMsgView.ShowNeedItemMessageBox(material1, node.Material[1],
                GameGlobal.GetLang("宝石镶嵌"), prompt, strs, (i) =>
                {
                    // Button indices follow strs: 1 is cancel and does nothing, 2 punches.
                    switch (i)
                    {
                        case 1:
                            break;
                        case 2:
                            if (GoodInfo != null && GoodInfo.newBaseProperty != null && GoodInfo.newBaseProperty.baseProperty != null)
                            {
                                // A value above 0 for special property 54 blocks the request and
                                // shows a hint instead. If the base property data is missing, the
                                // check is skipped and the request is sent.
                                if (GlobalMethod.JuabeSpecialPro(GoodInfo, 54) > 0)
                                {
                                    HintMsgView.Hint(GameGlobal.GetLang("受词条限制，该装备无法打孔(通过苍炎陨石可将无钻属性转为神赐属性，就可以打孔哦!)"));
                                    return;
                                }
                            }
                            GameNetworkManager.Sprite_EquipOpenHole(this.GoodInfo.Id);
                            break;
                    }
                });
        }
        SmithyView_InlayGem.InlayGemCellClick(this);

    }

    /// <summary>
    /// 设置已镶嵌宝石数据
    /// </summary>
    private void SetPackItemForInlayed()
    {
        // The icon is created on first use under Inlayed and moved to first sibling, so later
        // siblings such as Level draw over it. ClickItem is set with =, which replaces other
        // handlers. The handler shows tips, then selects this cell.
        if (packItem == null)
        {
            packItem = PackItem.CreateSmithyIcon(obj_Inlayed, PackItemType.SmithyEquip);
            packItem.gameObject.transform.SetAsFirstSibling();

            packItem.ClickItem = (e) =>
            {
                packItem.ShowTips();
                ClickForItem2(e);
            };
        }

        packItem._packItemType = PackItemType.SmithyEquip;
        packItem.tipsSender = TipsSender.GemValue;
        packItem.GoodInfo = GoodInfo;
        // Reads the goodInfo field. A config level of 3 gives "LV.3"; no config node gives an
        // empty label.
        GemattributeNode gemNode = DataTableManager.Get<ConfigGemattribute>().GetNode(goodInfo.GoodsID);
        txt_Level.text = gemNode != null ? string.Format("LV.{0}", gemNode.Level) : string.Empty;
    }

    /// <summary>
    /// 设置已镶嵌宝石数据
    /// </summary>
    private void SetPackItemForStoneSmurfs()
    {
        // A click here also passes clickStone to SmithyView_StoneSmurfs.c_AllClick when that
        // delegate is set. No level text is written, so the label stays empty from the setter.
        if (packItem == null)
        {
            packItem = PackItem.CreateSmithyIcon(obj_Inlayed, PackItemType.SmithyStoneSmurfs);
            packItem.gameObject.transform.SetAsFirstSibling();

            packItem.ClickItem = (e) =>
            {
                packItem.ShowTips();
                if (SmithyView_StoneSmurfs.c_AllClick != null)
                {
                    SmithyView_StoneSmurfs.c_AllClick(clickStone);
                }
                ClickForItem2(e);
            };
        }

        packItem._packItemType = PackItemType.SmithyStoneSmurfs;
        packItem.tipsSender = TipsSender.SmithyGemState;
        packItem.GoodInfo = GoodInfo;
        // Reapplies the flag, because the setter cleared nothing for this state and the mask must
        // match JuageHaveGem.
        if (obj_Mask != null)
        {
            obj_Mask.gameObject.SetActive(JuageHaveGem);
        }
    }

    /// <summary>
    /// 设置已镶嵌宝石数据
    /// </summary>
    private void SetPackItemForStoneSmurGemUp()
    {
        if (packItem == null)
        {
            packItem = PackItem.CreateSmithyIcon(this.obj_Inlayed, PackItemType.SmithyEquip);
            packItem.gameObject.transform.SetAsFirstSibling();

            // Handlers are added with +=: tips first, then ClickForItem2 as a separate handler. A
            // created icon keeps the handlers of whichever state created it; later states only
            // change its type, sender and item.
            packItem.ClickItem += (e) =>
            {
                packItem.ShowTips();
            };
            packItem.ClickItem += this.ClickForItem2;
        }

        packItem._packItemType = PackItemType.SmithyEquip;
        packItem.tipsSender = TipsSender.SmithyGemUp;
        packItem.GoodInfo = GoodInfo;
        GemattributeNode gemNode = DataTableManager.Get<ConfigGemattribute>().GetNode(goodInfo.GoodsID);
        txt_Level.text = gemNode != null ? string.Format("LV.{0}", gemNode.Level) : string.Empty;
    }

    /// <summary>
    /// 显示打孔按钮
    /// </summary>
    private void SetCreateHole()
    {
        // Punch-hole layout: only the punch button is visible.
        btn_CreatHole.gameObject.SetActive(true);
        btn_InlayGem.gameObject.SetActive(false);
        obj_Inlayed.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示镶嵌宝石按钮
    /// </summary>
    private void SetInlayGem()
    {
        // Inlay layout: only the inlay button is visible.
        btn_CreatHole.gameObject.SetActive(false);
        btn_InlayGem.gameObject.SetActive(true);
        obj_Inlayed.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示已镶嵌宝石
    /// </summary>
    private void SetInlayed()
    {
        // Shared by all three icon states; only the Inlayed child is visible.
        btn_CreatHole.gameObject.SetActive(false);
        btn_InlayGem.gameObject.SetActive(false);
        obj_Inlayed.gameObject.SetActive(true);
    }

    #endregion
}
