/*
 * Drives one slot in a listing grid by toggling cached child objects. Awake looks up every child
 * by path once. SetItemState hides everything through SetAllFlase and then shows the set for the
 * chosen SJState. SetContent, SetSellNum, SetUnLock and SetItemIsOverDue fill in text and
 * visibility afterwards, so calling SetItemState after them hides what they showed. The public
 * fields are slot identity that other code reads and writes; DataIndex is the only one set here,
 * through SetIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;


public class ShangJiaItem : MonoBehaviour
{

    private Image LockBG;       //解锁背景
    private Image LockGoldIcon;//解锁按钮元宝icon
    private Image LockPriceBG;//解锁按钮背景
    private Text LockPrice;//解锁按钮价格
    private Text LockTitle;
    private Text EmptyLabel;//空文字
    private Image UnLockBG;//货币背景
    private Image UnLockPriceBG;

    private Image UnLockGoldIcon;//未解锁按钮元宝icon
    private Image HuobiBg;      //元宝背景

    private Text AfterDateLabel;//过期信息
    private Image UnLockAfterDateBG;//过期信息背景

    private Text SellPrice;//售卖价格

    private Text GoodsName;//物品名称

    private Text SellNum;

    private Image Seclected;//选中物品

    private GoodsData GoodsDatas;//选中物品信息

    private Image GoodsIcon;
    private Image GoodConcer;//捆绑标志
    private Image GoodsBg;
    /// <summary>
    /// Unlike the other image fields, this one is not looked up in Awake, so it has to be assigned
    /// from outside.
    /// </summary>
    public Image QualityLine;
    private Image iocnBg;
    private GameObject GoodsObject;
    private GameObject ItemNull;

    /// <summary>
    /// Hidden from the inspector but public, so other code sets these per slot; nothing in this
    /// class reads them.
    /// </summary>
    [HideInInspector]
    public SJState ShangJiaState;
    [HideInInspector]
    public int DataIndex;
    [HideInInspector]
    public int GoodsDBID;
    [HideInInspector]
    public int GoodsID;
    [HideInInspector]
    public int GoodsNum;

    private void Awake()
    {

        LockBG = transform.Find("BG2").GetComponent<Image>();
        LockGoldIcon = transform.Find("huobi2").GetComponent<Image>();
        LockPriceBG = transform.Find("BG3").GetComponent<Image>();
        // LockPrice and SellPrice both resolve to the same "price" child, so SetUnLock and
        // SetContent write to one Text.
        LockPrice = transform.Find("price").GetComponent<Text>();
        LockTitle = transform.Find("Shangjiadec2").GetComponent<Text>();
        HuobiBg = transform.Find("huobibg").GetComponent<Image>();
        EmptyLabel = transform.Find("Shangjiadec").GetComponent<Text>();
        UnLockBG = transform.Find("BG").GetComponent<Image>();
        UnLockGoldIcon = transform.Find("huobi").GetComponent<Image>();
        AfterDateLabel = transform.Find("passdue").GetComponent<Text>();
        UnLockAfterDateBG = transform.Find("passdueicon").GetComponent<Image>();
        SellPrice = transform.Find("price").GetComponent<Text>();
        GoodsName = transform.Find("name").GetComponent<Text>();
        SellNum = transform.Find("sellnum").GetComponent<Text>();
        Seclected = transform.Find("sec").GetComponent<Image>();
        GoodsIcon = transform.Find("GoodsIcon").GetComponent<Image>();
        GoodConcer = GoodsIcon.transform.Find("Binding").GetComponent<Image>();
        GoodsBg = transform.Find("goodsbg").GetComponent<Image>();
        iocnBg = transform.Find("iconbg").GetComponent<Image>();
        ItemNull = transform.Find("ItemNull").gameObject;

        // Starts in the expired look: the label is set and the background is grayed until
        // SetItemIsOverDue changes it.
        AfterDateLabel.text = GameGlobal.GetLang("已过期");
        SkillView.SetImageGray(UnLockAfterDateBG, true);
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
    /// <summary>
    /// 设置物品栏状态
    /// </summary>
    public void SetItemState(SJState state)
    {
        // States without a case (NONE, LOCK) leave everything hidden, but ItemNull and GoodsBg
        // keep whatever they showed before, because SetAllFlase does not touch them.
        SetAllFlase();
        switch (state)
        {
            case SJState.SHANGJIA:
                //设置价格
                SellPrice.gameObject.SetActive(true);
                //设置价格名称
                GoodsName.gameObject.SetActive(true);
                UnLockBG.gameObject.SetActive(true);
                HuobiBg.gameObject.SetActive(true);
                UnLockGoldIcon.gameObject.SetActive(true);
                GoodsBg.gameObject.SetActive(true);
                ItemNull.SetActive(false);
                break;
            case SJState.CAN_UNLOCK:
                LockBG.gameObject.SetActive(true);
                LockGoldIcon.gameObject.SetActive(true);
                LockPriceBG.gameObject.SetActive(true);
                LockPrice.gameObject.SetActive(true);
                GoodsBg.gameObject.SetActive(true);
                LockTitle.gameObject.SetActive(true);
                HuobiBg.gameObject.SetActive(true);
                ItemNull.SetActive(false);
                break;
            case SJState.EMPTY:
                EmptyLabel.gameObject.SetActive(true);
                GoodsBg.gameObject.SetActive(true);
                ItemNull.SetActive(true);
                // Passes the fixed quality 2 so an empty slot gets that background line whatever
                // item was shown before.
                GlobalMethod.GetQualityLine(2, GoodsBg);
                break;
        }
    }
    //设置选中物品
    public void SetSeclected(bool temp)
    {
        Seclected.gameObject.SetActive(temp);
    }


    /// <summary>
    /// 设置显示物品
    /// </summary>
    public void SetContent(long price, string name, GoodsData gd, string url, string iconcode = "")
    {
        // gd must be non-null and its Quality must be a valid index into SellItem.colorQualitys.
        // After wrapping in the color tag, the tagged string goes through GetLang a second time.
        name = "<color=#" + SellItem.colorQualitys[gd.Quality] + ">" + GameGlobal.GetLang(name) + "</color>";
        SellPrice.text = GlobalMethod.ChangeNumColor(price);
        GoodsName.text = GameGlobal.GetLang(name);
        // The icon loads asynchronously from iconcode, so it can appear after this method returns;
        // url is not read.
        GlobalMethod.AsynLoadSprite(GoodsIcon, "goods", iconcode, false);
        GlobalMethod.GetQualityLine(gd.Quality, GoodsBg);
        PackItem.SetPackItemSprite( gd, GoodConcer);
        SellPrice.gameObject.SetActive(true);
        GoodsName.gameObject.SetActive(true);
        GoodsIcon.gameObject.SetActive(true);
    }

    /// <summary>
    /// 售卖数为1则不显示 
    /// </summary>
    public void SetSellNum(int num)
    {
        SellNum.text = num.ToString();
        // For example, 1 hides the label, while 5 shows "5" and 0 shows "0".
        SellNum.gameObject.SetActive(!(num == 1));
    }

    public void SetUnLock(int UnLockPrice)
    {
        // Shares its Text with SellPrice, so whichever call runs last wins.
        LockPrice.text = GlobalMethod.ChangeNumColor(UnLockPrice);
    }
    //设置位置下标
    public void SetIndex(int index)
    {
        DataIndex = index;
    }

    /// <summary>
    /// 设置物品过期信息
    /// </summary>
    public void SetItemIsOverDue(int overDue)
    {

        //0无意义 1已上架 2公示期（已过）  -1未上架  已过期
        if (overDue == -1)
        {
            AfterDateLabel.text = GameGlobal.GetLang("已过期");
            AfterDateLabel.gameObject.SetActive(true);
            UnLockAfterDateBG.gameObject.SetActive(true);
            SkillView.SetImageGray(UnLockAfterDateBG, true);
        }
        else if (overDue == 1)
        {
            AfterDateLabel.text = GameGlobal.GetLang("已上架");
            AfterDateLabel.gameObject.SetActive(true);
            UnLockAfterDateBG.gameObject.SetActive(true);
            // The gray has to be turned off explicitly because Awake and the -1 branch leave this
            // same image grayed.
            SkillView.SetImageGray(UnLockAfterDateBG, false);
        }
        else if (overDue == 2)
        {
            AfterDateLabel.text = GameGlobal.GetLang("已公示");
            AfterDateLabel.gameObject.SetActive(true);
            UnLockAfterDateBG.gameObject.SetActive(true);
            SkillView.SetImageGray(UnLockAfterDateBG, false);
        }
        else
        {
            // Any other value, including 0, hides both the label and its background.
            AfterDateLabel.gameObject.SetActive(false);
            UnLockAfterDateBG.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Does not touch GoodsBg, ItemNull, QualityLine, iocnBg or GoodConcer, so each state has to
    /// set those itself.
    /// </summary>
    private void SetAllFlase()
    {
        LockBG.gameObject.SetActive(false);
        LockGoldIcon.gameObject.SetActive(false);
        LockPriceBG.gameObject.SetActive(false);
        LockPrice.gameObject.SetActive(false);
        HuobiBg.gameObject.SetActive(false);
        LockTitle.gameObject.SetActive(false);
        EmptyLabel.gameObject.SetActive(false);
        UnLockBG.gameObject.SetActive(false);
        UnLockGoldIcon.gameObject.SetActive(false);
        AfterDateLabel.gameObject.SetActive(false);
        UnLockAfterDateBG.gameObject.SetActive(false);
        SellPrice.gameObject.SetActive(false);
        GoodsName.gameObject.SetActive(false);
        Seclected.gameObject.SetActive(false);
        GoodsIcon.gameObject.SetActive(false);
        SellNum.gameObject.SetActive(false);
    }


    /// <summary>
    /// Admin has the same value as SHANGJIA, so it compares equal to SHANGJIA and is caught by the
    /// SHANGJIA case in SetItemState.
    /// </summary>
    public enum SJState
    {
        NONE = 0,
        SHANGJIA = 1,
        EMPTY = 2,
        CAN_UNLOCK = 3,
        LOCK = 4,
        Admin = SHANGJIA // another player's listed item, shown as listed
    }
}
