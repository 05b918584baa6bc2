using System;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One goods cell (bag, warehouse, body, costs, rewards). Setting GoodInfo shows the goods: icon,
/// quality frame, count, name, worn and corner badges, the level mask and the better-equipment
/// arrow; null empties the cell. A click goes to ClickItem (a second click within
/// DoubleClickSeconds to DoubleClickItem), or, with IsClickToGetItem, closes CloseTopHintView and
/// opens the ways to get the goods. Cost cells show "have/need" through SetSmithyCount and keep it
/// current as the goods change.
/// </summary>
public class PackItem : MonoBehaviour, IPointerClickHandler
{
    private const float DoubleClickSeconds = 0.3f;

    /// <summary>Quality frame sprites in the "pack" atlas, by quality.</summary>
    public static readonly string[] RolespriteNames = { "Nbag_pinzhi0", "Nbag_pinzhi1", "Nbag_pinzhi2", "Nbag_pinzhi3", "Nbag_pinzhi4", "Nbag_pinzhi5", "Nbag_pinzhi6" };
    /// <summary>Round quality frame sprites in the "pack" atlas, by quality.</summary>
    public static readonly string[] RolespriteNames2 = { "Nbag_yuan0", "Nbag_yuan1", "Nbag_yuan2", "Nbag_yuan3", "Nbag_yuan4", "Nbag_yuan5", "Nbag_yuan6" };

    public PackItemType _packItemType;
    public TipsSender tipsSender;
    /// <summary>The cell's slot in its grid.</summary>
    public int index;
    public bool IsClickToGetItem;
    public UnityAction CloseTopHintView;
    /// <summary>How many the owner needs, handed to the ways-to-get window.</summary>
    public int m_NeedNum;
    /// <summary>Seconds of cool-down left.</summary>
    public float CountTime;
    public ClickPackItemEventHandler ClickItem;
    public ClickPackItemEventHandler DoubleClickItem;
    public Image _qualityLine;
    public Image _equipeIcon;
    public Image _bindingIcon;
    public Image _outLine;
    public Image _maskImage;

    private Image icon;
    private Image quality;
    private Image coolDown;
    private Text count;
    private Text goodName;
    private GameObject sec;
    private GameObject secBox;
    private GameObject secMask;
    private GameObject lockMark;
    private GameObject upArrow;
    private GoodsData goodInfo;
    private CheckedInPackItem secBoxState;
    private CheckedInPackItem secMaskState;
    private PackItemUnlockState unLockState;
    private bool clickClosed;
    private float lastClickTime = -1f;
    private float coolDownTotal;
    private int smithyNeed = -1;
    private Action<int> smithyCountChanged;

    public GoodsData GoodInfo
    {
        get { return goodInfo; }
        set
        {
            goodInfo = value;
            SetItemInfos();
        }
    }

    public GoodNode GoodCellNode
    {
        get { return goodInfo == null ? null : DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodInfo.GoodsID); }
    }

    public string GoodCount
    {
        set { count.text = value; }
    }

    public bool MaskImage
    {
        set { _maskImage.gameObject.SetActive(value); }
    }

    public bool OutlineImage
    {
        set { _outLine.gameObject.SetActive(value); }
    }

    public bool QualityImage
    {
        set { quality.gameObject.SetActive(value); }
    }

    public CheckedInPackItem SecBox
    {
        get { return secBoxState; }
        set
        {
            secBoxState = value;
            secBox.SetActive(value == CheckedInPackItem.Checked);
        }
    }

    public CheckedInPackItem SecMask
    {
        get { return secMaskState; }
        set
        {
            secMaskState = value;
            secMask.SetActive(value == CheckedInPackItem.Checked);
        }
    }

    public PackItemUnlockState UnLockState
    {
        get { return unLockState; }
        set
        {
            unLockState = value;
            lockMark.SetActive(value == PackItemUnlockState.Lock);
        }
    }

    /// <summary>Picked for recycling.</summary>
    public bool IsRecycle
    {
        get { return secBoxState == CheckedInPackItem.Checked; }
    }

    protected virtual void Awake()
    {
        icon = transform.Find("Icon").GetComponent<Image>();
        quality = transform.Find("Quality").GetComponent<Image>();
        coolDown = transform.Find("CD").GetComponent<Image>();
        count = transform.Find("Count").GetComponent<Text>();
        goodName = transform.Find("Name").GetComponent<Text>();
        _qualityLine = transform.Find("QualityLine").GetComponent<Image>();
        _equipeIcon = transform.Find("Equipe").GetComponent<Image>();
        _bindingIcon = transform.Find("Binding").GetComponent<Image>();
        _outLine = transform.Find("OutLine").GetComponent<Image>();
        _maskImage = transform.Find("Mask").GetComponent<Image>();
        sec = transform.Find("Sec").gameObject;
        secBox = transform.Find("SecBox").gameObject;
        secMask = transform.Find("SecMask").gameObject;
        lockMark = transform.Find("Lock").gameObject;
        upArrow = transform.Find("UpArrow").gameObject;
        MonoEventManager.Subscribe<int>(gameObject, "GoodsDataChanged", "GoodsData", OnGoodsDataChanged);
    }

    protected virtual void SetItemInfos()
    {
        GoodNode node = GoodCellNode;
        bool has = node != null;
        icon.gameObject.SetActive(has);
        quality.gameObject.SetActive(has);
        _qualityLine.gameObject.SetActive(has);
        _equipeIcon.gameObject.SetActive(has && goodInfo.Using > 0);
        _maskImage.gameObject.SetActive(has && goodInfo.IsHaveMask());
        count.text = has && goodInfo.GCount > 1 ? goodInfo.GCount.ToString() : string.Empty;
        goodName.text = has ? GameGlobal.GetLang(node.Title) : string.Empty;
        if (has)
        {
            int q = GlobalMethod.IsEquipGood(goodInfo.GoodsID, node) ? goodInfo.Quality : node.QualityID;
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(icon, "goods", node.IconCode, false, false);
            quality.LoadSprite("pack", RolespriteNames[Mathf.Clamp(q, 0, RolespriteNames.Length - 1)]);
            GlobalMethod.GetQualityLine(q, _qualityLine);
        }
        RefreshCorner();
        RefreshUpArrow();
        if (smithyNeed >= 0)
        {
            RefreshSmithyCount();
        }
    }

    public void ShowName(bool show)
    {
        goodName.gameObject.SetActive(show);
    }

    /// <summary>Shows the selected frame.</summary>
    public void SetSecState(bool selected)
    {
        sec.SetActive(selected);
    }

    /// <summary>The slot's empty-state picture, shown while the cell holds nothing.</summary>
    public void SetBackImg(string iconCode)
    {
        if (string.IsNullOrEmpty(iconCode) || goodInfo != null)
        {
            return;
        }
        icon.gameObject.SetActive(false);
        quality.gameObject.SetActive(true);
        quality.LoadSprite("pack", iconCode);
    }

    /// <summary>The arrow shows on equipment in the bag that beats what is worn in its place.</summary>
    public void RefreshUpArrow()
    {
        upArrow.SetActive(goodInfo != null && _packItemType == PackItemType.InPack
            && GlobalMethod.IsEquipGood(goodInfo.GoodsID) && GlobalMethod.CompareBodyWithPack(goodInfo));
    }

    public void RefreshCorner()
    {
        SetPackItemSprite(goodInfo, _bindingIcon);
    }

    public bool CanRecycle()
    {
        GoodNode node = GoodCellNode;
        return node != null && node.CanRecycle == 1;
    }

    /// <summary>Turns clicks on the cell off (true) or on.</summary>
    public void CloseClickEvent(bool close)
    {
        clickClosed = close;
    }

    public void ShowTips()
    {
        if (goodInfo != null)
        {
            UISystem.Push(new TipsContext(new TipsData(goodInfo, tipsSender)), false);
        }
    }

    /// <summary>Opens the ways to get the goods, with the number needed.</summary>
    public void ShowGetWindow()
    {
        if (goodInfo != null)
        {
            GonglueGuideUIViewContent content = new GonglueGuideUIViewContent(goodInfo.GoodsID);
            content.m_NeedNum = m_NeedNum;
            UISystem.Push(content, false);
        }
    }

    /// <summary>Shows "have/need" (have in red when short) and tells onCount the need now and each time the goods change.</summary>
    public void SetSmithyCount(int need, Action<int> onCount = null)
    {
        smithyNeed = need;
        smithyCountChanged = onCount;
        RefreshSmithyCount();
    }

    public void SetCountTime(float seconds)
    {
        CountTime = seconds;
        coolDownTotal = seconds;
        coolDown.gameObject.SetActive(true);
        coolDown.fillAmount = 1f;
    }

    public void StopCountTime()
    {
        CountTime = 0f;
        coolDown.gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (clickClosed)
        {
            return;
        }
        if (IsClickToGetItem)
        {
            if (CloseTopHintView != null)
            {
                CloseTopHintView();
            }
            ShowGetWindow();
            return;
        }
        if (DoubleClickItem != null && lastClickTime >= 0f && Time.realtimeSinceStartup - lastClickTime <= DoubleClickSeconds)
        {
            lastClickTime = -1f;
            DoubleClickItem(this);
            return;
        }
        lastClickTime = Time.realtimeSinceStartup;
        if (ClickItem != null)
        {
            ClickItem(this);
        }
    }

    private void Update()
    {
        if (CountTime > 0f)
        {
            CountTime -= Time.deltaTime;
            coolDown.fillAmount = coolDownTotal > 0f ? Mathf.Max(CountTime, 0f) / coolDownTotal : 0f;
        }
        else if (coolDown.gameObject.activeSelf)
        {
            StopCountTime();
        }
    }

    private void RefreshSmithyCount()
    {
        int have = goodInfo == null ? 0 : GameGlobal.GetTotalGoodsCountByID(goodInfo.GoodsID);
        string haveText = have < smithyNeed ? GlobalMethod.ChangeStrColor(have.ToString(), "ff3d3d") : have.ToString();
        count.text = haveText + "/" + smithyNeed;
        if (smithyCountChanged != null)
        {
            smithyCountChanged(smithyNeed);
        }
    }

    private void OnGoodsDataChanged(int goodsId)
    {
        if (smithyNeed >= 0 && goodInfo != null && goodInfo.GoodsID == goodsId)
        {
            RefreshSmithyCount();
        }
    }

    /// <summary>A cost or target cell of the smithy pages, placed at localPosition under parent.</summary>
    public static PackItem CreateSmithyIcon(Transform parent, PackItemType type, Vector3 localPosition = default(Vector3))
    {
        PackItem item = Create(parent, TipsSender.CommonNoBtn, type);
        item.transform.localPosition = localPosition;
        return item;
    }

    public static PackItem CreateFabaoIcon(Transform parent, TipsSender sender, PackItemType type)
    {
        return Create(parent, sender, type);
    }

    public static PackItem CreateWelfareIcon(Transform parent)
    {
        return Create(parent, TipsSender.ShowWelfare, PackItemType.None);
    }

    /// <summary>A new cell under parent whose click shows the goods' tips.</summary>
    private static PackItem Create(Transform parent, TipsSender sender, PackItemType type)
    {
        PackItem item = GlobalMethod.NEW<PackItem>(parent);
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        item.tipsSender = sender;
        item._packItemType = type;
        item.ClickItem = e => e.ShowTips();
        return item;
    }

    /// <summary>
    /// The corner badge of a goods: the learn mark on a skill book the role can learn, else the
    /// bound mark, else the valuable mark; none for others or no goods.
    /// </summary>
    public static void SetPackItemSprite(GoodsData good, Image corner, bool bSetNativeSize = true)
    {
        GoodNode node = good == null ? null : DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
        string badge = null;
        if (node != null && GlobalMethod.IsPetSkillBook(node.Categoriy))
        {
            if (GameGlobal.CalcOriginalOccupationID(GameGlobal.Data.roleData.Occupation) == GameGlobal.CalcOriginalOccupationID(node.ToOccupation) && CanUnderstandJudageSkillBook(node))
            {
                badge = "N_beibao_xue";
            }
        }
        else if (node != null && good.Binding == 1)
        {
            badge = "N_beibao_bang";
        }
        else if (node != null && GlobalMethod.IsValuable(good))
        {
            badge = "N_beibao_zhen";
        }
        corner.gameObject.SetActive(badge != null);
        if (badge != null)
        {
            LanguagesManager.Instance.OnLoadSprite(corner, "spineCommon", badge, bSetNativeSize, false);
        }
    }

    /// <summary>Whether the role meets the book's rebirth and level needs.</summary>
    public static bool CanUnderstandJudageSkillBook(GoodNode book)
    {
        RoleData role = GameGlobal.Data.roleData;
        return role.ChangeLifeCount > book.ToZhuanSheng || (role.ChangeLifeCount == book.ToZhuanSheng && role.Level >= book.ToLevel);
    }
}
