/*
 * Drives one diamond-pack goods cell. Awake looks up the child widgets by fixed names and hides
 * the task and sold-out overlays. Callers then fill the cell through SetItem for the name, price
 * and change percentage, and through SetSellOut and SetXiangou for the stock and purchase-limit
 * marks. The public fields hold the cell's data index, goods id, limit and the count passed to
 * SetSellOut, for whoever handles the icon button.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;

/// <summary>
/// 钻石礼包购买UI.
/// </summary>
public class DiamondItem : MonoBehaviour {
    private Image Bak;
    private Image SelectBak;
    private Text ItemName;
    private Image m_Quality;
    private Image _qualityLine;//品质底图
    private Text Price;
    private Text Up;
    private Image UpSp;
    private Image limitBuy;
    private Image SellOut; // 售空
    private Text limitLabel;
    private Image EquipIcon;
    private GameObject TaskUI;
    [HideInInspector]
    public Button GoodsIconBtn;
    [HideInInspector]
    public int DataIndex; //数据源索引位置
    [HideInInspector]
    public int goodsId; // 物品ID
    [HideInInspector]
    public int xianGouNum; // 限购数量
    [HideInInspector]
    public int SellOutNum; // 已经购买的数量

    void Awake()
    {
        // Each Find uses a fixed child name. If a child is missing, GetComponent fails with a
        // NullReferenceException, so the prefab hierarchy must keep these names.
        SelectBak = transform.Find("seclect").GetComponent<Image>();
        UpSp = transform.Find("UPDown").GetComponent<Image>();
        limitBuy = transform.Find("xiangou").GetComponent<Image>();
        SellOut = transform.Find("shouwan").GetComponent<Image>();
        EquipIcon = transform.Find("goodsIcon").GetComponent<Image>();
        GoodsIconBtn = transform.Find("goodsIcon").GetComponent<Button>();
        ItemName = transform.Find("name").GetComponent<Text>();
        Price = transform.Find("price").GetComponent<Text>();
        Up = transform.Find("label").GetComponent<Text>();
        limitLabel = transform.Find("xiangoulabel").GetComponent<Text>();
        _qualityLine = transform.Find("QualityLine").GetComponent<Image>();
        m_Quality = transform.Find("Quality").GetComponent<Image>();
        TaskUI = transform.Find("TaskUI").gameObject;
        TaskUI.SetActive(false);
        SellOut.gameObject.SetActive(false);
        transform.Find("TaskUI/Text").GetComponent<Text>().text = GameGlobal.GetLang("需求");
        LanguagesManager.Instance.SetTextsInChildren(transform);
        LanguagesManager.Instance.OnLoadSprite(SellOut, "common", "Nshop_saled", false, false);
    }

    void Start()
    {

    }

    /// <summary>
    /// Selection is read back from the highlight image's own active flag, so there is no separate
    /// field to keep in sync.
    /// </summary>
    public bool SelectStat
    {
        set
        {
            SelectBak.gameObject.SetActive(value);
        }
        get
        {
            return SelectBak.gameObject.activeSelf;
        }
    }

    public bool TaskUIStat
    {
        set
        {
            TaskUI.SetActive(value);
        }
    }

    /// <summary>
    /// Selection, the task overlay and the sold-out mark are reset first, so a reused cell shows no
    /// state left over from its previous goods. upOrdown must parse as a float, or float.Parse
    /// throws.
    /// </summary>
    public void SetItem(GoodNode gn, string price, string upOrdown, string upOrdownbol)
    {
        SelectStat = false;
        TaskUIStat = false;
        SellOut.gameObject.SetActive(false);
        ItemName.text = "<color=#" + gn.GoodsColor + ">" + GameGlobal.GetLang(gn.Title) + "</color>";
        // The ratio is scaled to a percentage and printed with two decimals. For example, "0.125"
        // gives 12.5 and the text "12.50%".
        float midupdown = float.Parse(upOrdown) * 100;
        Price.text = price;
        string uodre = string.Format("{0:F}", midupdown) + "%";

        // A change of zero or more is coloured E81818, and a negative change is coloured 18DA61.
        Up.text = float.Parse(upOrdown) >= 0 ? GlobalMethod.ChangeStrColor(uodre, "E81818") : GlobalMethod.ChangeStrColor(uodre, "18DA61");

        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(UpSp, "common", upOrdownbol, false, false);
        // Only the exact string "0" hides the change text and arrow. The parsed value is not used
        // for this test.
        Up.gameObject.SetActive(upOrdown != "0");
        UpSp.gameObject.SetActive(upOrdown != "0");
    }

    public void SetGoodsId(int gid)
    {
        goodsId = gid;
    }

    // 设置售空
    public void SetSellOut(int num)
    {
        // A count of zero or below shows the sold-out mark, and any positive count hides it.
        SellOutNum = num;
        if (SellOutNum <= 0)
        {
            //售罄
            SellOut.gameObject.SetActive(true);
        }
        else
        {
            //未售罄
            SellOut.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置限购
    /// </summary>
    /// <param name="IsXianGou">是否限购</param>
    /// <param name="Num">要设置的值(默认为0)</param>
    public void SetXiangou(bool IsXianGou, string Num = "0")
    {
        // Both limit widgets follow the flag. When the flag is false, xianGouNum and the label
        // text keep their previous values.
        limitLabel.gameObject.SetActive(IsXianGou);
        limitBuy.gameObject.SetActive(IsXianGou);

        if (IsXianGou)
        {
            limitLabel.text = string.Format("{0}:{1}", GameGlobal.GetLang("限购"), Num);
            // Num must be an integer string, or int.Parse throws after the label text has already
            // been set.
            xianGouNum = int.Parse(Num);
        }
    }

    public void SetIndex(int value)
    {
        DataIndex = value;
    }

    public Image Equipicon
    {
        get { return EquipIcon; }
    }
}
