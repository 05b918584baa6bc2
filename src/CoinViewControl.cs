/*
 * Shows seven player currency amounts with icons; the first four slots also have buttons that lead
 * to the shop. Awake finds the references by child path. Start subscribes to
 * PlayerInfo.coinChange, loads every icon, wires the four buttons and writes all amounts through
 * ChangeNumColor. Each later notification rewrites the one text chosen by its index, and OnDestroy
 * removes the subscription. Each slot's currency type is fixed in code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CoinViewControl : MonoBehaviour
{
  /// <summary>
  /// Slots 1–4 have an image, a text and a button. Slots 5–7 have only an image and a text, so
  /// clicking them opens nothing.
  /// </summary>
  private Image img_1;
  private Text txt_1;
  private Button btn_1;
  private Image img_2;
  private Text txt_2;
  private Button btn_2;
  private Image img_3;
  private Text txt_3;
  private Button btn_3;
  private Image img_4;
  private Text txt_4;
  private Button btn_4;
  private Image img_5;
  private Text txt_5;
  private Image img_6;
  private Text txt_6;
  private Image img_7;
  private Text txt_7;

  private void Awake()
  {
    // The icon and button sit under a Coin (n) child, while the amount is a direct Textn child.
    // Each path must exist, or GetComponent on the null result throws.
    this.img_1 = this.transform.Find("Coin (1)/Image").GetComponent<Image>();
    this.txt_1 = this.transform.Find("Text1").GetComponent<Text>();
    this.btn_1 = this.transform.Find("Coin (1)/Button").GetComponent<Button>();
    this.img_2 = this.transform.Find("Coin (2)/Image").GetComponent<Image>();
    this.txt_2 = this.transform.Find("Text2").GetComponent<Text>();
    this.btn_2 = this.transform.Find("Coin (2)/Button").GetComponent<Button>();
    this.img_3 = this.transform.Find("Coin (3)/Image").GetComponent<Image>();
    this.txt_3 = this.transform.Find("Text3").GetComponent<Text>();
    this.btn_3 = this.transform.Find("Coin (3)/Button").GetComponent<Button>();
    this.img_4 = this.transform.Find("Coin (4)/Image").GetComponent<Image>();
    this.txt_4 = this.transform.Find("Text4").GetComponent<Text>();
    this.btn_4 = this.transform.Find("Coin (4)/Button").GetComponent<Button>();
    this.img_5 = this.transform.Find("Coin (5)/Image").GetComponent<Image>();
    this.txt_5 = this.transform.Find("Text5").GetComponent<Text>();
    this.img_6 = this.transform.Find("Coin (6)/Image").GetComponent<Image>();
    this.txt_6 = this.transform.Find("Text6").GetComponent<Text>();
    this.img_7 = this.transform.Find("Coin (7)/Image").GetComponent<Image>();
    this.txt_7 = this.transform.Find("Text7").GetComponent<Text>();
    LanguagesManager.Instance.SetTextsInChildren(this.transform);
  }

  private void Start()
  {
    // Paired with the removal in OnDestroy; the event's int picks which of the seven texts
    // RefreshCoin rewrites.
    PlayerInfo.coinChange += new ValueChange(this.RefreshCoin);
    PlayerInfo.GetCoinIconSprite(this.img_1, PlayerInfo.Type.Money1);
    // An open ShopRechargeView is switched to the crystal tab instead of being pushed again;
    // otherwise a new context is pushed. The sound plays in both cases.
    this.btn_1.onClick.AddListener(() =>
    {
        if (UISystem.IsUIOpen(UIFramework.UIType.ShopRechargeView))
            UISystem.GetSingleUI(UIFramework.UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.crystal, 10026);
        else
            UISystem.Push(new ShopRechargeContext(ShopTabType.crystal, 10026));
        GlobalMethod.PlayUISound("ui_3", "ui");
    });
    PlayerInfo.GetCoinIconSprite(this.img_2, PlayerInfo.Type.Money2);
    this.btn_2.onClick.AddListener(() =>
    {
        if (UISystem.IsUIOpen(UIFramework.UIType.ShopRechargeView))
            UISystem.GetSingleUI(UIFramework.UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.diamond, 10002);
        else
            UISystem.Push(new ShopRechargeContext(ShopTabType.diamond, 10002));
        GlobalMethod.PlayUISound("ui_3", "ui");
    });
    PlayerInfo.GetCoinIconSprite(this.img_3, PlayerInfo.Type.Money3);
    // Money3 always pushes the exchange UI, with no check for an open view.
    this.btn_3.onClick.AddListener(() =>
    {
        UISystem.Push(new ShopUIExchangeContent());
        GlobalMethod.PlayUISound("ui_3", "ui");
    });
    PlayerInfo.GetCoinIconSprite(this.img_4, PlayerInfo.Type.Money4);
    this.btn_4.onClick.AddListener(() =>
    {
        if (UISystem.IsUIOpen(UIFramework.UIType.ShopRechargeView))
            UISystem.GetSingleUI(UIFramework.UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.chongzhi);
        else
            UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi));
        GlobalMethod.PlayUISound("ui_3", "ui");
    });
    // Slots 5–7 show BangGong, ArenaIntegral and AncientIntegral and have no buttons.
    PlayerInfo.GetCoinIconSprite(this.img_5, PlayerInfo.Type.BangGong);
    PlayerInfo.GetCoinIconSprite(this.img_6, PlayerInfo.Type.ArenaIntegral);
    PlayerInfo.GetCoinIconSprite(this.img_7, PlayerInfo.Type.AncientIntegral);
    // Formatted the same way as RefreshCoin's updates, so a slot looks the same before and after
    // its first change.
    this.txt_1.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.Money1));
    this.txt_2.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.Money2));
    this.txt_3.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.Money3));
    this.txt_4.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.Money4));
    this.txt_5.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.BangGong));
    this.txt_6.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.ArenaIntegral));
    this.txt_7.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.AncientIntegral));
  }

  /// <summary>
  /// Maps slot number to a fixed type; for example, 6 rewrites txt_6 with ArenaIntegral. Any index
  /// outside 1–7 does nothing.
  /// </summary>
  private void RefreshCoin(int index)
  {
    switch (index)
    {
      case 1:
        this.txt_1.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.Money1));
        break;
      case 2:
        this.txt_2.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.Money2));
        break;
      case 3:
        this.txt_3.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.Money3));
        break;
      case 4:
        this.txt_4.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.Money4));
        break;
      case 5:
        this.txt_5.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.BangGong));
        break;
      case 6:
        this.txt_6.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.ArenaIntegral));
        break;
      case 7:
        this.txt_7.text = GlobalMethod.ChangeNumColor(PlayerInfo.GetStr(PlayerInfo.Type.AncientIntegral));
        break;
    }
  }

  public void OnDestroy()
  {
    // A new delegate over the same method and instance equals the one added in Start, so this
    // removes it.
    PlayerInfo.coinChange -= new ValueChange(this.RefreshCoin);
  }

  public void ShowBangGong()
  {
  }

  public void ShowArenaIntegral()
  {
  }

  public void ShowAncientIntegral()
  {
  }

  /// <summary>
  /// Deactivates the four button GameObjects. Their listeners stay attached, so reactivating the
  /// buttons restores clicks.
  /// </summary>
  public void RemovePlusBtn()
  {
    this.btn_1.gameObject.SetActive(false);
    this.btn_2.gameObject.SetActive(false);
    this.btn_3.gameObject.SetActive(false);
    this.btn_4.gameObject.SetActive(false);
  }

  /// <summary>
  /// Hides only the slot 1 and 2 buttons, leaving slots 3 and 4 clickable.
  /// </summary>
  public void RemoveMapPlusBtn()
  {
    this.btn_1.gameObject.SetActive(false);
    this.btn_2.gameObject.SetActive(false);
  }
}
