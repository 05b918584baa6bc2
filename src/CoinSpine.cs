/*
 * Shows four player currency amounts on a Spine SkeletonGraphic panel, each slot with a shop
 * button. Awake finds child text, icon and button references by path. Start wires each button to
 * open the shop page for its slot's currency and subscribes to PlayerInfo.coinChange, so each
 * change notification rewrites one slot's text. Each slot holds a PlayerInfo.Type, starting as
 * Money1 through Money4. SetMoneys reloads icons only for slots whose type changes and then
 * redraws all texts. It can also store a title, shown as a sprite or as text, and give the close
 * button a caller's handler.
 */
using System;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class CoinSpine : MonoBehaviour
{
  /// <summary>
  /// Found on this same GameObject; Play gives back the track that the reset methods act on.
  /// </summary>
  private SkeletonGraphic spine;
  /// <summary>
  /// Slot-to-currency mapping: each field names the type shown in that slot. SetMoneys can replace
  /// it, and refreshCoin and btnOnClick read it by slot.
  /// </summary>
  private PlayerInfo.Type money1 = PlayerInfo.Type.Money1;
  private PlayerInfo.Type money2 = PlayerInfo.Type.Money2;
  private PlayerInfo.Type money3 = PlayerInfo.Type.Money3;
  private PlayerInfo.Type money4 = PlayerInfo.Type.Money4;
  private Image _img_Title;
  private Text _txt_Title;
  private Text _txt_Money1;
  private Text _txt_Money2;
  private Text _txt_Money3;
  private Text _txt_Money4;
  private Image _img_Money1;
  private Image _img_Money2;
  private Image _img_Money3;
  private Image _img_Money4;
  private Button _btn_Money1;
  private Button _btn_Money2;
  private Button _btn_Money3;
  private Button _btn_Money4;
  private Button _btn_Close;
  /// <summary>
  /// Title settings stored by SetMoneys; setTitleInfo reads them to choose between sprite and text.
  /// </summary>
  private string titleInfo;
  private string spriteName;
  private bool useSprite;
  /// <summary>
  /// Null until OnEnable or Play has run.
  /// </summary>
  private Spine.TrackEntry track;
  private TeldeRia.Util.NKTimer trackTImer;

  private void Awake()
  {
    // Every path must exist under this transform: Find returns null for a missing child, and the
    // chained GetComponent then throws, ending the rest of Awake.
    this.spine = this.transform.GetComponent<SkeletonGraphic>();
    this._txt_Title = this.transform.Find("Title/Text").GetComponent<Text>();
    this._img_Title = this.transform.Find("Title/Image").GetComponent<Image>();
    this._txt_Money1 = this.transform.Find("Money1").GetComponent<Text>();
    this._txt_Money2 = this.transform.Find("Money2").GetComponent<Text>();
    this._txt_Money3 = this.transform.Find("Money3").GetComponent<Text>();
    this._txt_Money4 = this.transform.Find("Money4").GetComponent<Text>();
    this._img_Money1 = this.transform.Find("Button1/Icon").GetComponent<Image>();
    this._img_Money1 = this.transform.Find("Button2/Icon").GetComponent<Image>();
    this._img_Money1 = this.transform.Find("Button3/Icon").GetComponent<Image>();
    this._img_Money1 = this.transform.Find("Button4/Icon").GetComponent<Image>();
    this._btn_Money1 = this.transform.Find("Button1").GetComponent<Button>();
    this._btn_Money2 = this.transform.Find("Button2").GetComponent<Button>();
    this._btn_Money3 = this.transform.Find("Button3").GetComponent<Button>();
    this._btn_Money4 = this.transform.Find("Button4").GetComponent<Button>();
    this._btn_Close = this.transform.Find("Title/Button").GetComponent<Button>();
    LanguagesManager.Instance.SetTextsInChildren(this.transform);
  }

  private void OnEnable()
  {
    // Restarts the skeleton animation each time the object is enabled, replacing the stored track.
    this.track = this.spine.Play(true, 1.0f);
  }

  public void Play()
  {
    // Same call as OnEnable, for restarting without toggling the object.
    this.track = this.spine.Play(true, 1.0f);
  }

  private void Start()
  {
    // Each lambda reads its money field at click time, not when wired, so a later SetMoneys
    // changes what the button opens.
    this._btn_Money1.onClick.AddListener(() => this.btnOnClick(this.money1));
    this._btn_Money2.onClick.AddListener(() => this.btnOnClick(this.money2));
    this._btn_Money3.onClick.AddListener(() => this.btnOnClick(this.money3));
    this._btn_Money4.onClick.AddListener(() => this.btnOnClick(this.money4));
    // The close sound hangs off a pointer-down listener rather than onClick, so initCloseBtn's
    // RemoveAllListeners leaves it in place.
    EventTriggerListener.Get(this._btn_Close.gameObject).onDown = o => GlobalMethod.PlayUISound("ui_8", "ui");
    PlayerInfo.coinChange += new ValueChange(this.refreshCoin);
    // The current fields go in as the new types, so every cur/tar pair matches. checkMoneyIcon
    // then loads no icon, and this call only fills in the four amounts.
    this.SetMoneys(this.money1, this.money2, this.money3, this.money4);
  }

  public void ResetPlay()
  {
    // Needs a track from OnEnable or Play first.
    this.track.RewindPlay();
  }

  public void ResetTimer()
  {
    // Both steps are skipped when their object is missing: no timer to dispose, or no animation
    // played yet to jump back to zero.
    trackTImer?.Dispose();
    if (this.track == null)
      return;
    this.track.JumpToTime(0.0f);
  }

  private void OnDestroy()
  {
    // A new delegate over the same method and instance compares equal to the one added in Start,
    // so this removes that subscription.
    PlayerInfo.coinChange -= new ValueChange(this.refreshCoin);
  }

  /// <summary>
  /// The index is a slot number, not a currency type. If SetMoneys reassigns slot 2, index 2 still
  /// rewrites the second text using whatever type money2 now holds. Indices outside 1–4 are
  /// ignored.
  /// </summary>
  private void refreshCoin(int index)
  {
    switch (index)
    {
      case 1:
        this._txt_Money1.text = PlayerInfo.GetStr(this.money1);
        break;
      case 2:
        this._txt_Money2.text = PlayerInfo.GetStr(this.money2);
        break;
      case 3:
        this._txt_Money3.text = PlayerInfo.GetStr(this.money3);
        break;
      case 4:
        this._txt_Money4.text = PlayerInfo.GetStr(this.money4);
        break;
    }
  }

  /// <summary>
  /// The parameters shadow the fields, so this.moneyN is the old type and moneyN the new one. Icons
  /// must be compared before the fields are overwritten. Example: slot 3 changes from Money3 to
  /// Money1, so only that icon reloads, and then all four texts redraw.
  /// </summary>
  private void SetMoneys(PlayerInfo.Type money1, PlayerInfo.Type money2, PlayerInfo.Type money3, PlayerInfo.Type money4)
  {
    this.checkMoneyIcon(this._img_Money1, this.money1, money1);
    this.checkMoneyIcon(this._img_Money2, this.money2, money2);
    this.checkMoneyIcon(this._img_Money3, this.money3, money3);
    this.checkMoneyIcon(this._img_Money4, this.money4, money4);
    this.money1 = money1;
    this.money2 = money2;
    this.money3 = money3;
    this.money4 = money4;
    this.refreshCoins();
  }

  /// <summary>
  /// Stores the title settings first so setTitleInfo can read them, then updates the slots. A null
  /// or empty titleInfo leaves the shown title as it was.
  /// </summary>
  private void SetMoneys(
    PlayerInfo.Type money1,
    PlayerInfo.Type money2,
    PlayerInfo.Type money3,
    PlayerInfo.Type money4,
    bool useSprite,
    string titleInfo,
    string spriteName = "")
  {
    this.useSprite = useSprite;
    this.titleInfo = titleInfo;
    this.spriteName = spriteName;
    this.SetMoneys(money1, money2, money3, money4);
    if (string.IsNullOrEmpty(titleInfo))
      return;
    this.setTitleInfo();
  }

  /// <summary>
  /// Changes only the title and the close handler, not the slot types. The fields are stored even
  /// when titleInfo is null or empty, but then the method returns before attaching e or redrawing
  /// the title.
  /// </summary>
  public void SetMoneys(bool useSprite, string titleInfo, UnityEngine.Events.UnityAction e, string spriteName = "")
  {
    this.useSprite = useSprite;
    this.titleInfo = titleInfo;
    this.spriteName = spriteName;
    if (string.IsNullOrEmpty(titleInfo))
      return;
    this.initCloseBtn(e);
    this.setTitleInfo();
  }

  private void refreshCoins()
  {
    // Guards calls made before Awake has set the references; texts 2–4 are assumed set whenever
    // the first is.
    if (_txt_Money1 == null)
      return;
    this._txt_Money1.text = PlayerInfo.GetStr(this.money1);
    this._txt_Money2.text = PlayerInfo.GetStr(this.money2);
    this._txt_Money3.text = PlayerInfo.GetStr(this.money3);
    this._txt_Money4.text = PlayerInfo.GetStr(this.money4);
  }

  private void setTitleInfo()
  {
    // Same guard as refreshCoins, keyed on the title image.
    if (_img_Title == null)
      return;
    // Exactly one of the image and the text stays active. True loads a sprite from titleInfo and
    // spriteName; false shows titleInfo as plain text.
    this._img_Title.gameObject.SetActive(this.useSprite);
    this._txt_Title.gameObject.SetActive(!this.useSprite);
    if (this.useSprite)
      this._img_Title.LoadSprite(this.titleInfo, this.spriteName, true);
    else
      this._txt_Title.text = this.titleInfo;
  }

  private void checkMoneyIcon(Image img, PlayerInfo.Type cur, PlayerInfo.Type tar)
  {
    // Skips null images and unchanged types, so an icon loads only when its slot's currency
    // changes.
    if (img == null || cur == tar)
      return;
    PlayerInfo.GetCoinIconSprite(img, tar);
  }

  private void initCloseBtn(UnityEngine.Events.UnityAction e)
  {
    if (e == null)
      return;
    // Clearing first makes e replace earlier code-added handlers instead of adding to them.
    // Listeners set in the Inspector are not removed by this call.
    this._btn_Close.onClick.RemoveAllListeners();
    this._btn_Close.onClick.AddListener(e);
  }

  /// <summary>
  /// Dispatches by currency type, not by slot. For Money1, Money2 and Money4, an open
  /// ShopRechargeView is switched to the tab in place instead of pushing another one. Money3 always
  /// pushes the exchange UI.
  /// </summary>
  private void btnOnClick(PlayerInfo.Type moneyType)
  {
    switch (moneyType)
    {
      case PlayerInfo.Type.Money1:
        if (UISystem.IsUIOpen(UIFramework.UIType.ShopRechargeView))
        {
          UISystem.GetSingleUI(UIFramework.UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.crystal, 10026);
          break;
        }
        UISystem.Push(new ShopRechargeContext(ShopTabType.crystal, 10026));
        break;
      case PlayerInfo.Type.Money2:
        if (UISystem.IsUIOpen(UIFramework.UIType.ShopRechargeView))
        {
          UISystem.GetSingleUI(UIFramework.UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.diamond, 10002);
          break;
        }
        UISystem.Push(new ShopRechargeContext(ShopTabType.diamond, 10002));
        break;
      case PlayerInfo.Type.Money3:
        UISystem.Push(new ShopUIExchangeContent());
        break;
      case PlayerInfo.Type.Money4:
        if (UISystem.IsUIOpen(UIFramework.UIType.ShopRechargeView))
        {
          UISystem.GetSingleUI(UIFramework.UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.chongzhi);
          break;
        }
        UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi));
        break;
      default:
        NKDebugTool.Log("devuser: Error Money Type In Coin Spine");
        break;
    }
    // Runs after the switch for every type, including the default case; Money3 gets its own clip.
    if (moneyType == PlayerInfo.Type.Money3)
      GlobalMethod.PlayUISound("tankuang", "ui");
    else
      GlobalMethod.PlayUISound("ui_3", "ui");
  }
}
