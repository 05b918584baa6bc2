/*
 * One cell in the treasure shop grid. Awake looks up its child widgets by name, localizes the
 * texts and loads the sold-out sprite. The shop view then fills the cell through the SetUp methods
 * and keeps the shop and goods nodes in the public fields. The count text and binding marker are
 * optional children, so their setters do nothing when those children are absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasureShopItem : MonoBehaviour
{
    private Image imgGoodIcon;
    private Text txtPrice;
    private Text txtName;
    private Text txtXiangou;
    private Text txtNum;

    private GameObject m_BindingGO;

    /// <summary>
    /// Taken from the cell's own Toggle in Awake; the shop view listens on it to select this cell.
    /// </summary>
    public Toggle togSelect;
    public NodeTreasureShop NodeTreasureShop;
    public NodeLolipop NodeLolipop;
    public GoodNode GoodsNode;
    private Image jinbiIcon;
    private Text txtLevel;
    private GameObject xiangouBg;
    public GameObject saleoutbg;

    /// <summary>
    /// Passing isActive as false hides both the text and its background. Passing true sets the text
    /// and shows the background.
    /// </summary>
    public void SetUpXianGou(string xianGouContent, bool isActive = true)
    {
        if (!isActive)
        {
            txtXiangou.gameObject.SetActive(false);
            xiangouBg.SetActive(false);
            return;
        }
        else
        {
            txtXiangou.text = xianGouContent;
            xiangouBg.SetActive(true);
        }
    }



    public void SetUpPrice(string priceContent)
    {
        txtPrice.text = priceContent;
    }

    public void SetUpName(string nameStr)
    {
        txtName.text = nameStr;
    }

    public void SetUpNum(string content)
    {
        if (null != txtNum)
        {
            txtNum.text = content;
        }
    }

    public void SetUpBinding(bool bShow)
    {
        if (null != m_BindingGO)
        {
            m_BindingGO.SetActive(bShow);
        }
    }
    /// <summary>
    /// The sprite loads asynchronously, so the icon can appear after this returns. The atlas
    /// defaults to "goods".
    /// </summary>
    public void SetUpIcon(string iconName, string atlasName = "goods")
    {
        GlobalMethod.AsynLoadSprite(this.imgGoodIcon, atlasName, iconName, false);
    }

    public void SetJinbiIcon(string iconName)
    {
        jinbiIcon.LoadSprite("common", iconName, true, null, false);
    }
    public void SetGoodLevel(string lvltext)
    {
        txtLevel.text = lvltext;
    }


    void Awake()
    {
        imgGoodIcon = transform.Find("GoodIcon").GetComponent<Image>();
        txtPrice = transform.Find("Price").GetComponent<Text>();
        txtName = transform.Find("Title").GetComponent<Text>();
        txtXiangou = transform.Find("XiangouText").GetComponent<Text>();
        togSelect = transform.GetComponent<Toggle>();
        txtLevel = transform.Find("LV").GetComponent<Text>();
        xiangouBg = transform.Find("xiangoubg").gameObject;
        saleoutbg = transform.Find("saleOutbg").gameObject;

        // These two children may be absent. Their fields then stay null, which SetUpNum and
        // SetUpBinding check before use.
        Transform trans = transform.Find("txtNum");
        Transform transBinding = transform.Find("ImageBinding");
        if (null != trans)
        {
            txtNum = trans.GetComponent<Text>();
        }
        if (null != transBinding)
        {
            m_BindingGO = transBinding.gameObject;
        }
        jinbiIcon = transform.Find("jinbi").GetComponent<Image>();

        LanguagesManager.Instance.SetTextsInChildren(this.transform);
        LanguagesManager.Instance.OnLoadSprite(saleoutbg.GetComponent<Image>(), "common", "Nshop_saled", false, false);
    }
}
