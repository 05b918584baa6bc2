/*
 * Shows a buy confirmation for one double-experience purchase and provides the currency icon
 * lookup that DoubleExp also uses. SetBuyPageInfo, or the write-only CurrentIndex property,
 * decodes an encoded cost into a price and a currency. It then fills both icons and the
 * owned-amount text. Confirm hides the page and sends request code 3, while cancel only hides it.
 * The fixed labels are set once in Awake through GetLang.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

public class DoubleExp_BuyPage : MonoBehaviour
{

    private Button btn_canel;
    private Button btn_ensure;
    private Text txt_SubNum;
    private Text txt_ownNum;
    private Image img_jianspr;
    private Image img_ownspr;
    private int currentIndex;

    /// <summary>
    /// Setter only. Storing the value also fills and shows the page, so the value is treated as an
    /// encoded cost.
    /// </summary>
    public int CurrentIndex
    {
        set
        {
            currentIndex = value;
            SetBuyPageInfo(currentIndex);
            gameObject.SetActive(true);
        }
    }

    void Awake()
    {
        txt_SubNum = transform.Find("ResduceMoney/Number").GetComponent<Text>();
        txt_ownNum = transform.Find("OwnMoney/Number").GetComponent<Text>();
        img_jianspr = transform.Find("ResduceMoney/Money/Icon").GetComponent<Image>();
        img_ownspr = transform.Find("OwnMoney/Money/Icon").GetComponent<Image>();
        btn_canel = transform.Find("Canel").GetComponent<Button>();
        btn_ensure = transform.Find("EnSure").GetComponent<Button>();
        btn_canel.onClick.AddListener(StopBuySomeExp);
        btn_ensure.onClick.AddListener(StartBuySomeExp);
        transform.Find("Bg/Text").GetComponent<Text>().text = GameGlobal.GetLang("确认购买一小时双倍经验吗") + "?";
        transform.Find("EnSure/Text").GetComponent<Text>().text = GameGlobal.GetLang("确定");
        transform.Find("Canel/Text").GetComponent<Text>().text = GameGlobal.GetLang("取消");
        transform.Find("ResduceMoney").GetComponent<Text>().text = GameGlobal.GetLang("消耗");
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    public void SetBuyPageInfo(int spend)
    {

        gameObject.SetActive(true);
        // Uses the same cost encoding as DoubleExp. For example, 30001 shows 30 with the Money3
        // icon, and any cost whose last digit is not 1 uses Money4.
        txt_SubNum.text = (spend / 1000).ToString();

        // name receives PlayerInfo.GetStr for the chosen currency and is written to the
        // owned-amount text after the branch.
        string name;
        //金钱图标设置；

        if (spend % 10 == 1)

        {
            string bundleName;
            string spriteName;
            GetSpriteDoubeName(PlayerInfo.Type.Money3, out bundleName, out spriteName);
            spriteLoaderExt.LoadSprite(img_jianspr, bundleName, spriteName);
            spriteLoaderExt.LoadSprite(img_ownspr, bundleName, spriteName);
            name = PlayerInfo.GetStr(PlayerInfo.Type.Money3);


        }
        else
        {

            string bundleName;
            string spriteName;
            GetSpriteDoubeName(PlayerInfo.Type.Money4, out bundleName, out spriteName);
            spriteLoaderExt.LoadSprite(img_jianspr, bundleName, spriteName);
            spriteLoaderExt.LoadSprite(img_ownspr, bundleName, spriteName);
            name = PlayerInfo.GetStr(PlayerInfo.Type.Money4);


        }
        //拥有的金钱数
        txt_ownNum.text = name;
    }

    /// <summary>
    /// Maps each of the four currency types to a sprite in the common bundle. Any other type yields
    /// empty names, which callers pass to the sprite loader unchanged.
    /// </summary>
    public void GetSpriteDoubeName(PlayerInfo.Type moneyType, out string assetName, out string iconName)
    {
        switch (moneyType)
        {
            case PlayerInfo.Type.Money1:
                assetName = "common";
                iconName = "Icon_baiidng";
                break;
            case PlayerInfo.Type.Money2:
                assetName = "common";
                iconName = "Icon_jinbi";
                break;
            case PlayerInfo.Type.Money3:
                assetName = "common";
                iconName = "Icon_shuijing";
                break;
            case PlayerInfo.Type.Money4:
                assetName = "common";
                iconName = "Icon_zuanshi";
                break;
            default:
                assetName = string.Empty;
                iconName = string.Empty;
                break;
        }

    }
    //关闭购买双倍经验购买界面
    void StopBuySomeExp()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Hides the page before sending, so it closes whether or not the request succeeds.
    /// </summary>
    void StartBuySomeExp()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        gameObject.SetActive(false);
        GameNetworkManager.SpriteRefreshDoubleExp(3);
    }

}
