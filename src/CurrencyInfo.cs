/*
 * A UI widget that shows one of four currencies (Money1–Money4) as an icon and a number: either
 * the player's current balance (have) or a cost (need). Awake finds its child Text, Image and
 * Button by path and subscribes to PlayerInfo.coinChange, so a have widget rewrites its number
 * when the matching coin changes; OnDestroy removes that subscription. OnEnable reapplies
 * currency, mode and stored count. Callers configure it with SetIntoType, SetCurrencyType and
 * SetCount, or with the combined string form SetTypeAndIfCost. Only have widgets show the add
 * button, which opens a shop screen chosen by currency.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
/// <summary>
/// 显示购买图片数量，拥有数量
/// </summary>
public class CurrencyInfo : MonoBehaviour
{
    /// <summary>
    /// 1显示：拥有，需要数量
    /// </summary>
    public enum currencyInfoType
    {
        have    //拥有数量
        ,
        need    //需要数量
    }


    public currencyInfoType infoType = currencyInfoType.need;   //类型1需要，0拥有
    public PlayerInfo.Type currencytype = PlayerInfo.Type.Money1;   //id

    public CurrencyInfo needInfo;//需求
    /// <summary>
    /// For need this holds the last cost given to SetCount; for have it is overwritten with the
    /// live balance.
    /// </summary>
    public long count;//数量


    public Text txt_type;
    public Image img_icon;
    public Text txt_count;
    public Button btn_add;


    public void SetIntoType(currencyInfoType cit)
    {
        infoType = cit;

        switch (infoType)
        {
            case currencyInfoType.have:
                {
                    txt_type.text = GameGlobal.GetLang("拥有");
                }
                break;
            case currencyInfoType.need:
                {
                    txt_type.text = GameGlobal.GetLang("消耗");
                }
                break;
            default:
                break;
        }

        // The add button only sits beside a balance, so it is hidden for need.
        btn_add.gameObject.SetActive(infoType == currencyInfoType.have);

        AutoSetHaveCount();//拥有类型自动刷新数量
    }

    public void SetCount(long v)
    {
        // A have widget takes its number from PlayerInfo, so outside values are ignored instead of
        // overwriting the balance.
        if (infoType == currencyInfoType.have) { return; }
        count = v;
        txt_count.text = GlobalMethod.ChangeNumColor(v);
    }

    /// <summary>
    /// 设置id类型
    /// </summary>
    /// <param name="pit"></param>
    public void SetCurrencyType(PlayerInfo.Type pit)
    {
        // Values outside Money1–Money4 keep the previous currencytype, but the icon and balance
        // are still refreshed for it.
        if (pit >= PlayerInfo.Type.Money1 && pit <= PlayerInfo.Type.Money4)
        {
            currencytype = pit;
        }
        PlayerInfo.GetCoinIconSprite(img_icon, currencytype);
        AutoSetHaveCount();//拥有类型自动刷新数量
    }

    public void Refresh()//在图片有变化时，刷新一次
    {
        PlayerInfo.GetCoinIconSprite(img_icon, currencytype);
        AutoSetHaveCount();
    }

    #region 回调

    private void Awake()
    {
        txt_type = transform.Find("txt_type").GetComponent<Text>();
        img_icon = transform.Find("bg_right/img_icon").GetComponent<Image>();
        txt_count = transform.Find("bg_right/txt_count").GetComponent<Text>();
        btn_add = transform.Find("bg_right/btn_add").GetComponent<Button>();
        btn_add.onClick.AddListener(btnAddCallback);
        PlayerInfo.coinChange += RefreshCoin;
        LanguagesManager.Instance.SetTextsInChildren(gameObject.transform);
    }
    private void OnEnable()
    {
        // Order matters: the currency is set first so that SetIntoType's balance refresh reads the
        // right currency. SetCount(count) then redraws a need widget's stored cost and does
        // nothing for have.
        SetCurrencyType(currencytype);
        SetIntoType(infoType);//更新type
        SetCount(count);
    }
    private void OnDestroy()
    {
        PlayerInfo.coinChange -= RefreshCoin;
    }
    #endregion
    #region 固定方法

    private void AutoSetHaveCount()
    {
        // The null check skips the refresh when the Text reference has not been assigned.
        if (infoType == currencyInfoType.have && txt_count != null)
        {
            count = PlayerInfo.GetLong(currencytype);
            txt_count.text = PlayerInfo.GetStr(currencytype);
        }
    }

    /// <summary>
    /// Event index 1–4 maps to Money1–Money4. Any other index, a different currency or a need
    /// widget leaves the display unchanged.
    /// </summary>
    private void RefreshCoin(int index)
    {
        if (infoType == currencyInfoType.have)
        {
            if ((index == 1) && (currencytype == PlayerInfo.Type.Money1))
            {
                count = GameGlobal.Data.roleData.Money1;
                txt_count.text = PlayerInfo.GetStr(PlayerInfo.Type.Money1);
            }
            else if ((index == 2) && (currencytype == PlayerInfo.Type.Money2))
            {
                count = GameGlobal.Data.roleData.YinLiang;
                txt_count.text = PlayerInfo.GetStr(PlayerInfo.Type.Money2);
            }
            else if ((index == 3) && (currencytype == PlayerInfo.Type.Money3))
            {
                count = GameGlobal.Data.roleData.Gold;
                txt_count.text = PlayerInfo.GetStr(PlayerInfo.Type.Money3);
            }
            else if ((index == 4) && (currencytype == PlayerInfo.Type.Money4))
            {
                count = GameGlobal.Data.roleData.UserMoney;
                txt_count.text = PlayerInfo.GetStr(PlayerInfo.Type.Money4);
            }


        }
    }
    #endregion

    void btnAddCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        switch (currencytype)
        {
            case PlayerInfo.Type.Money1:
                UISystem.Push(new ShopRechargeContext(ShopTabType.crystal, 0), false);
                break;
            case PlayerInfo.Type.Money2:
                UISystem.Push(new ShopRechargeContext(ShopTabType.diamond, 10002), false);
                break;
            case PlayerInfo.Type.Money3:
                UISystem.Push(new ShopUIExchangeContent(), false);
                break;
            case PlayerInfo.Type.Money4:
                UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi, 0), false);
                break;
        }
    }

    /// <summary>
    /// 设置金币类型和是否消耗
    /// </summary>
    /// <param name="money"></param>
    public void SetTypeAndIfCost(string money)
    {
        // money has the form "coin,cost". For example, "105,300" picks Money1 and, for a need
        // widget, shows 300. A missing second part throws IndexOutOfRangeException, and
        // non-numeric parts throw FormatException.
        int cointype = int.Parse(money.Split(',')[0]);
        int costtype = int.Parse(money.Split(',')[1]);

        switch (cointype)
        {
            case 105:
                SetCurrencyType(PlayerInfo.Type.Money1);
                break;
            case 107:
                SetCurrencyType(PlayerInfo.Type.Money2);
                break;
            case 178:
                SetCurrencyType(PlayerInfo.Type.Money3);
                break;
            case 191:
                SetCurrencyType(PlayerInfo.Type.Money4);
                break;
            // Unknown coin codes leave the current currency unchanged.
            default:
                break;
        }

        if (infoType == currencyInfoType.have)//若为拥有显示就不显示数量
            return;

        SetCount(costtype);
    }



}
