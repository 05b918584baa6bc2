/*
 * Runs one side of an item-giving deal with another role. OnEnter copies the DealContext, and
 * InitUI resets the lock state, the selected item and both icons. DealUIType "0" marks the side
 * that picks an item from its bag; any other value marks the side that only sees the counterpart's
 * item. Server events drive the rest: Give_RefreshDealItem records the item, Give_Lock advances
 * LockState, and Give_FinishDeal closes the view.
 */
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TeldeRia.Common.Data;

public class DealView : UIFramework.BaseView
{
    private string otherRoleID;
    private string otherRoleName;
    private string otherRoleLv;
    private string otherRoleOcc;
    private string DealUIType;
    private long GoodsDbid;
    private string LockState;
    Button Button_Close;
    Button Btn_Cancel;
    Button Btn_Lock;
    Transform me;
    Transform other;
    Transform InnerLock;
    Button Btn_Add;
    Image GoodIcon;
    Image BaseItem;
    Text Occ;
    Text LV;
    Text RoleName;
    GameObject ItemUI;
    Button Mask;
    Transform Content;

    /// <summary>
    /// Maps occupation codes "0" to "3" to labels that InitUI passes through GetLang; no other code
    /// has an entry.
    /// </summary>
    Dictionary<string, string> OccDes = new Dictionary<string, string>() {
        {"0","荒古圣体"},
        { "1","先天道体"},
        {"2","梵天战体"},
        {"3","太上仙体"}
    };
    void Awake()
    {
        MonoEventManager.Subscribe<GoodsData>(gameObject, "Give_RefreshDealItem", "Give_UI", Refresh_Item);
        MonoEventManager.Subscribe(gameObject, "Give_FinishDeal", "Give_UI", CancelCallBack);
        MonoEventManager.Subscribe<string>(gameObject, "Give_Lock", "Give_UI", RefreshLockState);
        initObj();
    }
    private void initObj()
    {
        Button_Close = transform.Find("Bg/Button_Close").GetComponent<Button>();
        Button_Close.onClick.AddListener(() =>
        {
            // Close and Cancel do not pop the view themselves; it leaves only when the server
            // answers with Give_FinishDeal, which runs CancelCallBack.
            GameNetworkManager.Request_FinishDeal();
        });
        Btn_Cancel = transform.Find("Btn_Cancel").GetComponent<Button>();
        Btn_Cancel.onClick.AddListener(() =>
        {
            GameNetworkManager.Request_FinishDeal();
        });
        Btn_Lock = transform.Find("Btn_Lock").GetComponent<Button>();
        Btn_Lock.onClick.AddListener(() =>
        {
            // GoodsDbid is above zero only after Refresh_Item has recorded an item, on either
            // side, because InitUI resets it to 0.
            if (GoodsDbid > 0)
                GameNetworkManager.Request_LockConfirm(otherRoleID, GoodsDbid, DealUIType);
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("尚未选择物体"));
            }
        });

        me = transform.Find("Bg/InnerBg/me").GetComponent<Transform>();
        other = transform.Find("Bg/InnerBg/Other").GetComponent<Transform>();
        InnerLock = transform.Find("Bg/InnerBg/Lock");
        Btn_Add = transform.Find("Bg/InnerBg/Btn_Add").GetComponent<Button>();
        Btn_Add.onClick.AddListener(AddItemUI);
        GoodIcon = Btn_Add.GetComponent<Image>();

        BaseItem = transform.Find("Bg/InnerBg/BaseItem").GetComponent<Image>();
        RoleName = transform.Find("Bg/InnerBg/Other/RoleName").GetComponent<Text>();
        LV = transform.Find("Bg/InnerBg/Other/LV").GetComponent<Text>();
        Occ = transform.Find("Bg/InnerBg/Other/Occ").GetComponent<Text>();

        ItemUI = transform.Find("ItemUI").gameObject;
        Mask = transform.Find("ItemUI/Mask").GetComponent<Button>();
        Mask.onClick.AddListener(CloseItemUI);
        Content = transform.Find("ItemUI/Scroll View/Viewport/Content").GetComponent<Transform>();

    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        DealContext dealContext = context as DealContext;
        otherRoleID = dealContext.OtherRoleID;
        otherRoleName = dealContext.otherRoleName;
        otherRoleLv = dealContext.otherRoleLv;
        otherRoleOcc = dealContext.otherRoleOcc;
        DealUIType = dealContext.DealUIType;
        InitUI();
    }

    void InitUI()
    {
        InnerLock.gameObject.SetActive(false);
        Btn_Lock.interactable = true;
        // "-1" means no lock yet; AddItemUI refuses only "0" and "1".
        LockState = "-1";
        GoodsDbid = 0;
        CloseItemUI();
        ItemUI.SetActive(false);
        // Destroy is deferred to the end of the frame, so the child count and indices stay valid
        // while this loop runs.
        for (int i = 0; i < BaseItem.transform.childCount; i++)
        {
            Destroy(BaseItem.transform.GetChild(i).gameObject);
        }
        BaseItem.LoadSprite("spineCommon", "N_beijing1");
        GoodIcon.LoadSprite("spineCommon", "Ncommon_plus");

        // Side "0" shows the Add button and puts the me row at y 79 and the other row at y 45; the
        // other side swaps those heights.
        if(DealUIType == "0")
        {
            me.localPosition = new Vector3(-77, 79, 0);
            other.localPosition = new Vector3(-163, 45);
            Btn_Add.gameObject.SetActive(true);
        }
        else
        {
            me.localPosition = new Vector3(-77, 45, 0);
            other.localPosition = new Vector3(-163, 79);
            Btn_Add.gameObject.SetActive(false);
        }
        RoleName.text = otherRoleName;
        LV.text = "LV." + otherRoleLv;
        // otherRoleOcc must be a key of OccDes; any other value makes the indexer throw
        // KeyNotFoundException.
        Occ.text = GameGlobal.GetLang(OccDes[otherRoleOcc]);
    }

    void AddItemUI()
    {
        // Once lock code "0" or "1" has been stored, item selection is refused with a hint.
        if (LockState == "0")
        {
            HintMsgView.Hint( GameGlobal.GetLang("已锁定，请取消交易从新选择"));
            return;
        }
        else if (LockState == "1")
        {
            HintMsgView.Hint( GameGlobal.GetLang("对方已锁定，请取消交易从新选择"));
            return;
        }

        // The list is rebuilt from the role's goods each time it opens, showing only entries whose
        // jail_goods_id is non-zero.
        UIUtility.DestroyAllChild(Content);
        for (int i = 0; i < TeldeRia.Common.Data.GameGlobal.Data.roleData.GoodsDataList.Count; i++)
        {
            if(TeldeRia.Common.Data.GameGlobal.Data.roleData.GoodsDataList[i].jail_goods_id != 0)
                UIUtility.AddGoodsIcon(Content, TeldeRia.Common.Data.GameGlobal.Data.roleData.GoodsDataList[i], TipsSender.DealSelect);
        }
        ItemUI.SetActive(true);
    }

    void CloseItemUI()
    {
        UIUtility.DestroyAllChild(Content);
        ItemUI.SetActive(false);
        // Also pops TipsView, closing it along with the list.
        UISystem.Pop(UIFramework.UIType.TipsView);
    }

    void Refresh_Item(GoodsData goodsData)
    {
        // Side "0" shows the item on the Add button, sets a quality frame on BaseItem and closes
        // the list; the other side adds the counterpart's item as an icon under BaseItem.
        if (DealUIType == "0")
        {
            GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);
            GlobalMethod.GetQualityLine(goodsData.Quality, BaseItem);
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(GoodIcon, "goods", node.IconCode);
            CloseItemUI();
        }
        else
        {
            UIUtility.AddGoodsIcon(BaseItem.transform, goodsData, TipsSender.BaseDes);
        }
        // Recorded on both sides, which lets Btn_Lock send its request.
        GoodsDbid = goodsData.Id;
    }

    void CancelCallBack()
    {
        if (DealUIType == "0")
        {
            HintMsgView.Hint(GameGlobal.GetLang("已取消交易"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("对方已取消交易"));
        }
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop(UIFramework.UIType.DealView);
    }

    void RefreshLockState(string LockNum)
    {
        // "0" disables Lock and "1" shows the InnerLock marker; any other code counts as a
        // finished give that shows a hint and pops the view. The code is stored afterwards so
        // AddItemUI can refuse changes.
        if(LockNum == "0")
        {
            Btn_Lock.interactable = false;
        }
        else if(LockNum == "1")
        {
            InnerLock.gameObject.SetActive(true);
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("赠送成功！"));
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIFramework.UIType.DealView);
        }
        LockState = LockNum;
    }
}
