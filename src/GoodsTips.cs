/*
 * Fills in and sizes an item tooltip panel built with Unity UI. SetAttributes looks up the item's
 * config node and writes validity text and category-specific text into a time line. It then runs
 * the header, description, usage-limit and footer steps in that order, and SetHeight computes the
 * panel height from what those steps produced. Description lines are cloned from a template into a
 * scroll container and kept in _tempObjList, so each new call can destroy the previous ones. The
 * Down child holds the usage-limit text and, for some items, a repair footer, and Update ticks a
 * cooldown countdown that rewrites that text until it reaches zero.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake resolves children by path (Top, Mid/Viewport/Content, Down and their sub-objects), so
/// renaming or removing any of them makes the lookup return null and the following GetComponent
/// call throw.
/// </summary>
public class GoodsTips : MonoBehaviour
{
    private Text _goodCount;
    private Text txtTime;
    private Image _goodIcon;
    private Text _goodName;
    private Image _goodQuality;
    private Text _goodType;
    private Text _limitText;
    private Text _needLevel;
    private Text goodsName;
    private Text endTime;
    private Text SinglePrice;
    private Text goodsOwner;
    private Image _imageMask;
    private Image _binding;
    private Image _qualityLine;
    /// <summary>
    /// Caps the description area: GetHeightDelta limits it to _maxSize minus the current heights of
    /// Top and Down.
    /// </summary>
    public float _maxSize;
    public float _minSize;
    private float _mHeightDelta;
    private RectTransform _mid;
    private Transform _textContainer;
    private RectTransform _textMask;
    private GameObject _textOnly;
    private RectTransform _top;
    private RectTransform _down;
    /// <summary>
    /// Set by the single-argument SetAttributes when the item's validity is above zero, and read by
    /// GetHeightDelta to add 30 units for the time line. The equipId overload does not touch it, so
    /// it keeps the value from the previous call.
    /// </summary>
    public bool IsNeedShowTime;
    /// <summary>
    /// When true, GetHeightDelta reserves 70 extra units for the leader name and count lines of
    /// category 819.
    /// </summary>
    public bool IsShowLeaderNameAndTimeTimes;
    /// <summary>
    /// When true, GetHeightDelta reserves 30 extra units for the use-count line of category 820.
    /// </summary>
    public bool IsShowLeaderUseSoloAwardTimes;
    /// <summary>
    /// Spacing between Top, Mid and Down. Awake copies it into the root VerticalLayoutGroup, and
    /// GetHeightDelta reuses it, so the laid-out height and the computed height agree.
    /// </summary>
    public float MSpacing;
    /// <summary>
    /// Holds Top, Mid and Down in layout order, filled in Awake. GetHeightDelta sums the heights of
    /// the active entries.
    /// </summary>
    private readonly List<RectTransform> _clildList = new List<RectTransform>();
    /// <summary>
    /// Holds the description line clones created by GetTextOnly. ClearTempList destroys them at the
    /// start of each SetAttributes call.
    /// </summary>
    private readonly List<GameObject> _tempObjList = new List<GameObject>();
    private Dictionary<int, string> GoodsTypeNames = new Dictionary<int, string>();
    /// <summary>
    /// True only while a category 1031 cooldown is shown. Update ticks CountDownTime only while
    /// this is set.
    /// </summary>
    private bool isCountingDown;
    private float _countDownTime;

    /// <summary>
    /// _limitText sits on the Down child itself, so toggling this object shows or hides the whole
    /// footer, including the repair-detail texts.
    /// </summary>
    public GameObject Down
    {
        get
        {
            return _limitText.gameObject;
        }
    }

    /// <summary>
    /// Lazily parses the guild config parameter into extra daily uses per VIP level and caches the
    /// list in a static field shared by all instances. Example: a value of "0,5,10" gives [0, 5,
    /// 10], so VIP level 2 gets 10 extra uses. If the parameter is absent, the getter returns null
    /// and searches again on the next access.
    /// </summary>
    public static List<int> VipNumber
    {
        get
        {
            if (vipNumber == null)
            {
                List<Param> guildConfig = DataTableManager.Get<ConfigGuild>().GuildConfig;
                if (vipLimitParamMatch == null)
                {
                    vipLimitParamMatch = delegate(Param q)
                    {
                        return q.Name == "VIPMoneyZhangongUpLimit";
                    };
                }
                if (guildConfig.Exists(vipLimitParamMatch))
                {
                    vipNumber = new List<int>();
                    List<Param> guildConfig2 = DataTableManager.Get<ConfigGuild>().GuildConfig;
                    if (vipLimitParamFind == null)
                    {
                        vipLimitParamFind = delegate(Param q)
                        {
                            return q.Name == "VIPMoneyZhangongUpLimit";
                        };
                    }
                    Param param = guildConfig2.Find(vipLimitParamFind);
                    // Each comma-separated field is read with int.Parse, which throws on a field
                    // that is not an integer.
                    string[] vipLimitValues = param.Value.Split(new char[]
                    {
                        ','
                    });
                    for (int i = 0; i < vipLimitValues.Length; i++)
                    {
                        vipNumber.Add(int.Parse(vipLimitValues[i]));
                    }
                }
            }
            return vipNumber;
        }
    }

    public float CountDownTime
    {
        get
        {
            return this._countDownTime;
        }
        set
        {
            // A positive value shows Down, starts the countdown and rewrites the text. Zero or
            // less hides Down and stops Update from ticking.
            this._countDownTime = value;
            if (this._countDownTime > 0f)
            {
                this._limitText.gameObject.SetActive(true);
                this.isCountingDown = true;
                // The value is truncated to whole seconds before splitting. Example: 3725.6
                // becomes 3725, giving 1 hour, (3725 % 3600) / 60 = 2 minutes and 125 % 60 = 5
                // seconds.
                int hours = (int)this._countDownTime / 3600;
                int minutes = (int)(this._countDownTime % 3600f) / 60;
                int seconds = (int)(this._countDownTime % 3600f) % 60;
                // Only the largest non-zero unit decides the format, so 59 seconds shows seconds
                // alone, while 3600 shows 1 hour, 0 minutes and 0 seconds.
                if (hours > 0)
                {
                    this._limitText.text = string.Format("<color=#00000000>.</color><color=#{0}>{1}时{2}分{3}秒后可使用</color>", new object[]
                    {
                        GameGlobal.COLOR_GREEN,
                        hours.ToString(),
                        minutes.ToString(),
                        seconds.ToString()
                    });
                }
                else if (minutes > 0)
                {
                    this._limitText.text = string.Format("<color=#00000000>.</color><color=#{0}>{1}分{2}秒后可使用</color>", GameGlobal.COLOR_GREEN, minutes.ToString(), seconds.ToString());
                }
                else
                {
                    this._limitText.text = string.Format("<color=#00000000>.</color><color=#{0}>{1}秒后可使用</color>", GameGlobal.COLOR_GREEN, seconds.ToString());
                }
            }
            else
            {
                this.isCountingDown = false;
                this._limitText.gameObject.SetActive(false);
            }
        }
    }

    private void Awake()
    {
        // Every path below must exist under this transform. Find returns null for a missing child,
        // and the chained GetComponent call then throws.
        this._goodQuality = base.transform.Find("Top/TipIcon/Quality").GetComponent<Image>();
        this._goodIcon = base.transform.Find("Top/TipIcon/GoodIcon").GetComponent<Image>();
        this._goodCount = base.transform.Find("Top/TipIcon/GoodCount").GetComponent<Text>();
        this._imageMask = base.transform.Find("Top/TipIcon/Mask").GetComponent<Image>();
        this._goodType = base.transform.Find("Top/Type").GetComponent<Text>();
        this._limitText = base.transform.Find("Down").GetComponent<Text>();
        this._binding = base.transform.Find("Top/TipIcon/Binding").GetComponent<Image>();
        this._qualityLine = base.transform.Find("Top/TipIcon/QualityLine").GetComponent<Image>();
        this._goodName = base.transform.Find("Top/Name").GetComponent<Text>();
        this._needLevel = base.transform.Find("Top/NeedLevel").GetComponent<Text>();
        this._textContainer = base.transform.Find("Mid/Viewport/Content");
        this.txtTime = base.transform.Find("Mid/Viewport/TextTime").GetComponent<Text>();
        this._textMask = base.transform.Find("Mid/Viewport").GetComponent<RectTransform>();
        this._textOnly = base.transform.Find("Mid/Viewport/Content/TextComponent").gameObject;
        this._top = base.transform.Find("Top").GetComponent<RectTransform>();
        // Children are added in Top, Mid, Down order to match the vertical layout, and
        // GetHeightDelta counts spacing for exactly these entries.
        this._clildList.Add(this._top);
        this._mid = base.transform.Find("Mid").GetComponent<RectTransform>();
        this._clildList.Add(this._mid);
        this._down = base.transform.Find("Down").GetComponent<RectTransform>();
        this._clildList.Add(this._down);
        // Uses the value of MSpacing as it stands when Awake runs. The layout spacing and the
        // spacing used in GetHeightDelta then match.
        base.GetComponent<VerticalLayoutGroup>().spacing = this.MSpacing;
        this.goodsName = base.transform.Find("Down/goodsName").GetComponent<Text>();
        this.endTime = base.transform.Find("Down/endTime").GetComponent<Text>();
        this.SinglePrice = base.transform.Find("Down/SinglePrice").GetComponent<Text>();
        this.goodsOwner = base.transform.Find("Down/goodsOwner").GetComponent<Text>();
        // Localizes the child texts once. On a language change the subscription only reapplies the
        // best-fit setting for the type text, and changeLang is also called here so that setting
        // is right from the first showing.
        LanguagesManager.Instance.SetTextsInChildren(base.transform);
        MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_ChangeLang, new LogicEvnetSystem.LogicEventAction(this.refreshNameLang));
        this.changeLang();
    }

    private void refreshNameLang(LogicEventType e, object[] t)
    {
        this.changeLang();
    }

    private void changeLang()
    {
        // Best-fit resizing of the type text is turned off only when the current language is
        // "Korean", and turned on for every other language.
        if (!(GameGlobal.currentLanguage == "Korean"))
        {
            this._goodType.resizeTextForBestFit = true;
        }
        else
        {
            this._goodType.resizeTextForBestFit = false;
        }
    }

    private void Update()
    {
        // Assigning through the property re-renders the countdown text every frame and hides Down
        // once the value drops to zero or below.
        if (this.isCountingDown)
        {
            this.CountDownTime -= Time.deltaTime;
        }
    }

    private void SetHeight(bool useLimit, GoodsData good)
    {
        // Only the height changes; the root rect keeps its width.
        this.rectTransform().sizeDelta = new Vector2(this.rectTransform().sizeDelta.x, this.GetHeightDelta(useLimit, good));
    }

    /// <summary>
    /// Mid's height is the summed line heights plus the Content spacing, clamped, plus fixed room
    /// for flagged time lines. Example: three 40-unit lines with spacing 4 give 128. With _maxSize
    /// 400, Top 120 and Down 30, the cap is 250, so 128 stays, and IsNeedShowTime makes it 158.
    /// </summary>
    private float GetHeightDelta(bool useLimit, GoodsData good)
    {
        float height = 0f;
        foreach (GameObject current in this._tempObjList)
        {
            height += current.GetComponent<RectTransform>().sizeDelta.y;
        }
        if (this._tempObjList.Count > 0)
        {
            height += this._textContainer.GetComponent<VerticalLayoutGroup>().spacing * (this._tempObjList.Count - 1);
        }
        // The clamp reads Down's current height, so SetFootValues has to run before this for a
        // 110-unit repair footer to be counted.
        height = ((height <= this._maxSize - this._top.sizeDelta.y - this._down.sizeDelta.y) ? height : (this._maxSize - this._top.sizeDelta.y - this._down.sizeDelta.y));
        // These additions come after the clamp, so the time lines can push Mid past the _maxSize
        // limit.
        if (this.IsNeedShowTime)
        {
            height += 30f;
        }
        if (this.IsShowLeaderUseSoloAwardTimes)
        {
            height += 30f;
        }
        if (this.IsShowLeaderNameAndTimeTimes)
        {
            height += 70f;
        }
        this._mid.sizeDelta = new Vector2(this._mid.sizeDelta.x, height);
        this._textContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(this._textContainer.GetComponent<RectTransform>().sizeDelta.x, height);
        this._textMask.sizeDelta = new Vector2(this._textMask.sizeDelta.x, height);
        // Recomputed from zero on each call. Only active children add their height, but spacing is
        // counted for all three entries. Example: Top 120, Mid 158 and Down 30 with MSpacing 5
        // give 308 + 10 + 6 = 324.
        this._mHeightDelta = 0f;
        foreach (RectTransform childRect in this._clildList)
        {
            if (childRect.gameObject.activeInHierarchy)
            {
                this._mHeightDelta += childRect.sizeDelta.y;
            }
        }
        if (this._clildList.Count > 0)
        {
            this._mHeightDelta += this.MSpacing * (this._clildList.Count - 1);
        }
        return this._mHeightDelta + 6f;
    }

    private void GetTextOnly(string str)
    {
        // Clones the template so each line inherits its font and width. The clone is activated
        // explicitly so it shows even if the template is inactive.
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._textOnly);
        // SetParent keeps the world position by default, so local position and scale are reset
        // afterwards to place the clone in the layout at unit scale.
        gameObject.transform.SetParent(this._textContainer);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        // Tracked so that ClearTempList can destroy the clone and GetHeightDelta can count its
        // height.
        this._tempObjList.Add(gameObject);
        gameObject.GetComponent<Text>().text = str;
        // The height comes from preferredHeight plus 2 units. This must follow the text
        // assignment, or the height would reflect the template's text instead.
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, gameObject.GetComponent<Text>().preferredHeight + 2f);
    }

    /// <summary>
    /// Order matters here. The time text and flags are set first, then the header and description
    /// lines, then the limit text and footer. SetHeight runs last because it reads the clones, the
    /// flags and Down's height.
    /// </summary>
    public void SetAttributes(GoodsData good)
    {
        base.gameObject.SetActive(true);
        this.Down.SetActive(true);
        // Unity's Destroy is deferred to the end of the frame, but the list is emptied at once, so
        // the height pass counts only the new lines.
        this.ClearTempList();
        this.txtTime.text = string.Empty;
        this.txtTime.gameObject.SetActive(false);
        GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
        this.IsNeedShowTime = false;
        if (goodsXmlNodeByID.validity > 0)
        {
            this.IsNeedShowTime = true;
            this.txtTime.gameObject.SetActive(true);
            long remainSeconds;
            // gainTime is in milliseconds, like the TimeManager tick, and a value of zero or less
            // shows the full validity. Example: an item gained 7,200,000 ms ago with a validity of
            // 86400 gives -7200 + 86400 = 79200 seconds left.
            if (good.gainTime <= 0L)
            {
                remainSeconds = goodsXmlNodeByID.validity;
            }
            else
            {
                remainSeconds = (good.gainTime - TimeManager.GetCorrectLocalTimeTick()) / 1000L + goodsXmlNodeByID.validity;
            }
            // The time text is green while more than TimeLimit seconds remain and red at or below
            // that.
            if (remainSeconds > goodsXmlNodeByID.TimeLimit)
            {
                Color color;
                ColorUtility.TryParseHtmlString("#" + GameGlobal.COLOR_GREEN, out color);
                this.txtTime.color = color;
            }
            else
            {
                Color color2;
                ColorUtility.TryParseHtmlString("#" + GameGlobal.COLOR_RED, out color2);
                this.txtTime.color = color2;
            }
            // Hours are truncated, and anything above 24 is shown in whole days. Example: 79200
            // seconds is 22 hours, 100 hours becomes 4 days, and exactly 24 hours stays as 24
            // hours.
            int remainHoursOrDays = (int)(remainSeconds / 3600L);
            string lang = GameGlobal.GetLang("小时");
            if (remainHoursOrDays > 24)
            {
                remainHoursOrDays /= 24;
                lang = GameGlobal.GetLang("天");
            }
            this.txtTime.text = GameGlobal.GetLang("有效期：剩余") + remainHoursOrDays.ToString() + lang;
        }
        // For category 820, the config maximum minus GetLeaderOpenSoloAwardTimes is appended on a
        // new line after any existing validity text.
        if (goodsXmlNodeByID.Categoriy == 820)
        {
            this.IsShowLeaderUseSoloAwardTimes = true;
            string text = this.txtTime.text;
            string soloAwardText = string.Empty;
            if (!string.IsNullOrEmpty(text))
            {
                soloAwardText = text + "\n";
            }
            soloAwardText = soloAwardText + GameGlobal.GetLang("今天您还可以使用") + "<color=#" + GameGlobal.COLOR_GREEN + ">" + (DataTableManager.Get<ConfigSoloAward>().LeaderOpenSoloAwardMaxTime - GameGlobal.GetLeaderOpenSoloAwardTimes()) + "</color>" + GameGlobal.GetLang("次");
            if (!this.txtTime.IsActive())
            {
                this.txtTime.gameObject.SetActive(true);
            }
            this.txtTime.text = soloAwardText;
            this.IsShowLeaderUseSoloAwardTimes = true;
        }
        else
        {
            this.IsShowLeaderUseSoloAwardTimes = false;
        }
        // Category 819 builds on whatever txtTime already holds, so an item with validity shows
        // both texts. A null leader name is replaced by a localized placeholder, which is written
        // back into the GoodsData.
        if (goodsXmlNodeByID.Categoriy == 819)
        {
            string shownText = this.txtTime.text;
            string leaderText = string.Empty;
            if (!string.IsNullOrEmpty(shownText))
            {
                leaderText = shownText + "\n";
            }
            if (good.beglongLeaderName == null)
            {
                good.beglongLeaderName = GameGlobal.GetLang("错误的名字");
            }
            leaderText = leaderText + GameGlobal.GetLang("队长：") + "<color=#" + GameGlobal.COLOR_GREEN + ">" + good.beglongLeaderName + "</color>\n" + GameGlobal.GetLang("过去") + "<color=#" + GameGlobal.COLOR_GREEN + ">" + DataTableManager.Get<ConfigSoloAward>().LeaderUseSoloAwardMaxDay + "</color>" + GameGlobal.GetLang("天您曾赠与他") + "<color=#" + GameGlobal.COLOR_GREEN + ">" + GameGlobal.GetTeamMemberToLeaderTimes(good.beglongLeaderRoleId) + "</color>" + GameGlobal.GetLang("枚奖章");
            if (!this.txtTime.IsActive())
            {
                this.txtTime.gameObject.SetActive(true);
            }
            this.txtTime.text = leaderText;
            this.IsShowLeaderNameAndTimeTimes = true;
        }
        else
        {
            this.IsShowLeaderNameAndTimeTimes = false;
        }
        this.SetHeadValues(good, goodsXmlNodeByID);
        this.GetScrollValue(good, goodsXmlNodeByID);
        bool useLimit = this.SetDownValue(goodsXmlNodeByID, good);
        this.SetFootValues(good);
        this.SetHeight(useLimit, good);
    }

    private void SetFootValues(GoodsData good)
    {
        // The repair footer appears only when jail_goods_id is set and jail_end_time, in Unix
        // seconds, lies after the corrected local time. Otherwise the four footer texts are hidden
        // and Down goes back to 30 units.
        if (good.jail_goods_id != 0 && good.jail_end_time > TimeManager.GetCorrectLocalTimeTick() / 1000L)
        {
            GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.jail_goods_id);
            // Down grows to 110 units to fit the four lines, and GetHeightDelta reads this height
            // later.
            this._down.sizeDelta = new Vector2(297f, 110f);
            this.goodsName.text = GameGlobal.GetLang(goodsXmlNodeByID.Title);
            // Converts Unix seconds to DateTime ticks (10,000,000 per second, counted from
            // 1970-01-01 UTC), then converts to local time for display.
            long ticks = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks + good.jail_end_time * 10000000L;
            DateTime dateTime = new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
            DateTime now = DateTime.UtcNow;
            // This check uses the system UTC clock, while the outer check used TimeManager's
            // corrected tick, so the two can disagree.
            if (now.Ticks <= ticks)
            {
                this.endTime.text = GameGlobal.GetLang("有效期:") + dateTime.ToString("yyyy-MM-dd hh:mm:ss");
            }
            else
            {
                this.endTime.text = GameGlobal.GetLang("已过期");
            }
            int burdenRate = Convert.ToInt32(GameGlobal.GetSystemParamByName("Burdenrateforequipmentrepair"));
            int repairPrice = goodsXmlNodeByID.RepairPrice;
            // The days left are truncated and one is added. Example: 90,000 seconds left gives 1 +
            // 1 = 2, so with a rate of 3 and a repair price of 50 the cost is 3 × 50 × 2 = 300.
            int daysLeft = (int)(good.jail_end_time - TimeManager.GetCorrectLocalTimeTick() / 1000L) / 86400 + 1;
            int repairCost = burdenRate * repairPrice * daysLeft;
            this.SinglePrice.text = GameGlobal.GetLang("单次修理费用：") + repairCost;
            this.goodsOwner.text = GameGlobal.GetLang("装备所有者") + good.jail_role_name;
            // Clears the limit text on Down so only the footer lines show there.
            this._limitText.text = string.Empty;
            this.goodsName.gameObject.SetActive(true);
            this.endTime.gameObject.SetActive(true);
            this.SinglePrice.gameObject.SetActive(true);
            this.goodsOwner.gameObject.SetActive(true);
        }
        else
        {
            this.goodsName.gameObject.SetActive(false);
            this.endTime.gameObject.SetActive(false);
            this.SinglePrice.gameObject.SetActive(false);
            this.goodsOwner.gameObject.SetActive(false);
            this._down.sizeDelta = new Vector2(297f, 30f);
        }
    }

    /// <summary>
    /// Variant where the description shows gem base values for equipId. It sets no validity text,
    /// no category lines and no footer, so the three time flags and Down's height keep the values
    /// from the previous call.
    /// </summary>
    public void SetAttributes(GoodsData good, int equipId)
    {
        base.gameObject.SetActive(true);
        this.Down.SetActive(true);
        this.ClearTempList();
        this.txtTime.text = string.Empty;
        this.txtTime.gameObject.SetActive(false);
        GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
        this.SetHeadValues(good, goodsXmlNodeByID);
        this.GetScrollValue(good, equipId);
        bool useLimit = this.SetDownValue(goodsXmlNodeByID, good);
        this.SetHeight(useLimit, good);
    }

    private void SetHeadValues(GoodsData good, GoodNode goodNode)
    {
        // Sets the name and type first, then the binding badge and quality line, then the level
        // and icon. Each part returns early on its own null input.
        this.SetHeadValueGoodsDataAndNode(good, goodNode);
        this.SetHeadValueGoodData(good);
        this.SetHeadValueGoodsNode(goodNode);
    }

    private void SetHeadValueGoodsDataAndNode(GoodsData good, GoodNode goodNode)
    {
        if (good == null || goodNode == null)
        {
            return;
        }
        string lang = GameGlobal.GetLang(goodNode.Title);
        // IDs above 500 show the plain localized title. ID 113 and other low IDs use the title as
        // a format string with the amount as {0}. Example: for 113, an actualNum of 250000 fills
        // {0} with 25 followed by a localized suffix.
        if (good.GoodsID > 500)
        {
            this._goodName.text = "<color=#" + goodNode.GoodsColor + ">" + lang + "</color>";
        }
        else if (good.GoodsID == 113)
        {
            this._goodName.text = string.Format("<color=#" + goodNode.GoodsColor + ">" + lang + "</color>", good.actualNum / 10000L + GameGlobal.GetLang("万"));
        }
        else
        {
            this._goodName.text = string.Format("<color=#" + goodNode.GoodsColor + ">" + lang + "</color>", good.actualNum);
        }
        this._goodCount.gameObject.SetActive(false);
        // For these four IDs with MapAttribute set, the type line shows the map name and the
        // target's x and z coordinates instead of the category name.
        if (good.GoodsID == 3000003 || good.GoodsID == 3000004 || good.GoodsID == 3000005 || good.GoodsID == 3000006)
        {
            if (good.MapAttribute != null)
            {
                int mapCode = 0;
                Vector3 monsterPos = Vector3.zero;
                TreasureMapView.GetTreasureMapInfo(good, out mapCode, out monsterPos);
                this._goodType.text = string.Concat(new object[]
                {
                    GameGlobal.GetLang(GlobalMethod.GetMapNameByCode(mapCode, false)),
                    "(",
                    monsterPos.x,
                    " ",
                    monsterPos.z,
                    ")"
                });
            }
            else
            {
                this._goodType.text = GameGlobal.GetLang(DataTableManager.Get<ConfigGoodsTypeinto>().GetGoodsTypeintoByCategoriy(goodNode.Categoriy).goodsname);
            }
        }
        else
        {
            this._goodType.text = GameGlobal.GetLang(DataTableManager.Get<ConfigGoodsTypeinto>().GetGoodsTypeintoByCategoriy(goodNode.Categoriy).goodsname);
        }
    }

    private void SetHeadValueGoodData(GoodsData good)
    {
        // The badge is hidden at the start of every call, and at most one of the branches below
        // shows it again.
        this._binding.gameObject.SetActive(false);
        if (good == null)
        {
            return;
        }
        GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
        // For categories 842 to 845, the badge shows only when the book's base occupation matches
        // the role's and PackItem allows learning it. The binding and valuable branches are not
        // checked for these categories.
        if (goodsXmlNodeByID.Categoriy == 842 || goodsXmlNodeByID.Categoriy == 843 || goodsXmlNodeByID.Categoriy == 844 || goodsXmlNodeByID.Categoriy == 845)
        {
            int bookOccupationID = GameGlobal.CalcOriginalOccupationID(goodsXmlNodeByID.ToOccupation);
            if (GameGlobal.CalcOriginalOccupationID(GameGlobal.Data.roleData.Occupation) == bookOccupationID && PackItem.CanUnderstandJudageSkillBook(goodsXmlNodeByID))
            {
                LanguagesManager.Instance.OnLoadSprite(this._binding, "spineCommon", "N_beibao_xue", false, false);
                this._binding.gameObject.SetActive(true);
            }
        }
        else if (good.Binding == 1)
        {
            LanguagesManager.Instance.OnLoadSprite(this._binding, "spineCommon", "N_beibao_bang", false, false);
            this._binding.gameObject.SetActive(true);
        }
        else if (GlobalMethod.IsValuable(good))
        {
            this._binding.gameObject.SetActive(true);
            LanguagesManager.Instance.OnLoadSprite(this._binding, "spineCommon", "N_beibao_zhen", false, false);
            // Only the valuable badge hides the child Text object; the other branches leave that
            // child as it was.
            this._binding.transform.Find("Text").gameObject.SetActive(false);
        }
        string tipsQualityBgName = GlobalMethod.GetTipsQualityBgName(good.Quality);
        this._qualityLine.LoadSprite("TipsView", tipsQualityBgName, true, null, false);
    }

    private void SetHeadValueGoodsNode(GoodNode goodNode)
    {
        if (goodNode == null)
        {
            return;
        }
        if (GlobalMethod.IsEquipGood(goodNode.ID, goodNode))
        {
            this._needLevel.gameObject.SetActive(true);
        }
        else
        {
            this._needLevel.gameObject.SetActive(goodNode.NeedLevelList[0] > 1);
        }
        // This line decides visibility in every case: the level shows only when the first required
        // level is above 1, whatever the equip check above set.
        this._needLevel.gameObject.SetActive(goodNode.NeedLevelList[0] > 1);
        if (this._needLevel.gameObject.activeSelf)
        {
            // The level is red when the role's level is below the first required level and green
            // otherwise.
            if (goodNode.NeedLevelList[0] > GameGlobal.Data.CurrentSession.roleData.Level)
            {
                this._needLevel.text = "<color=#" + GameGlobal.COLOR_RED + ">" + string.Format(GameGlobal.GetLang("{0}级"), goodNode.NeedLevelList[0]) + "</color>";
            }
            else
            {
                this._needLevel.text = "<color=#" + GameGlobal.COLOR_GREEN + ">" + string.Format(GameGlobal.GetLang("{0}级"), goodNode.NeedLevelList[0]) + "</color>";
            }
        }
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(this._goodIcon, "goods", goodNode.IconCode, false, false);
    }

    private bool GetAliveNeedLevel(GoodNode good)
    {
        return true;
    }

    /// <summary>
    /// Returns whether the limit info on Down should show. Category 1031 shows a cooldown of cdLeft
    /// + cdStart - now in milliseconds, scaled to seconds. Example: a 60,000 ms cooldown started
    /// 10,000 ms ago gives 50 seconds.
    /// </summary>
    private bool SetDownValue(GoodNode goodNode, GoodsData good)
    {
        bool showLimit = false;
        // Reset first so the previous item's countdown cannot keep ticking in this tooltip.
        this._limitText.gameObject.SetActive(false);
        this.isCountingDown = false;
        if (goodNode.Categoriy == 1031)
        {
            this.CountDownTime = (good.cdLeft + good.cdStart - GameGlobal.GetCorrectLocalTimeTick()) * 0.001f;
            showLimit = true;
        }
        else
        {
            string text;
            showLimit = this.SetLimitCount(goodNode, out text, good);
            this._limitText.gameObject.SetActive(showLimit);
            this._limitText.text = GameGlobal.GetLang(text);
        }
        return showLimit;
    }

    /// <summary>
    /// Picks a single limit in priority order: week, then day, then category-day. Only the day
    /// limit adds the VIP extra, and only for the three listed IDs. A jail_goods_id above zero
    /// forces true, so Down stays visible for the repair footer.
    /// </summary>
    private bool SetLimitCount(GoodNode good, out string msg, GoodsData goodsData)
    {
        int num = 0;
        int num2 = 0;
        // Fills the two day IDs used by the predicates below. num is the lower bound for week
        // records (DayID >= num), and num2 is the day that daily records must match exactly.
        GlobalMethod.GetWeekGoodsLimitByID(ref num, ref num2);
        msg = string.Empty;
        int vipExtraLimit = 0;
        bool hasLimit = false;
        if (good.ID == 30000087 || good.ID == 40001 || good.ID == 40002)
        {
            // The VIP level is used as an index into VipNumber, and a negative level gives no
            // extra uses.
            vipExtraLimit = ((GameGlobal.Data.roleData.VIPLevel >= 0) ? VipNumber[GameGlobal.Data.roleData.VIPLevel] : 0);
            hasLimit = true;
        }
        if (good.WeekLimit <= 0 && good.DayLimit <= 0 && good.CategoriyDayLimit <= 0 && !hasLimit)
        {
            hasLimit = false;
        }
        else
        {
            hasLimit = true;
            string text = string.Empty;
            Predicate<GoodsLimitData> limitMatch = null;
            int limitMax = 0;
            int type = 0;
            if (good.WeekLimit > 0)
            {
                text = "  " + GameGlobal.GetLang("本周还可使用");
                // The lambda captures num and reads it when GetLimitInfo runs the search, not when
                // the lambda is built.
                limitMatch = ((GoodsLimitData q) => q.GoodsID == good.ID && q.DayID >= num);
                limitMax = good.WeekLimit;
                type = 0;
            }
            else if (good.DayLimit > 0)
            {
                text = "  " + GameGlobal.GetLang("今日还可使用");
                limitMatch = ((GoodsLimitData q) => q.GoodsID == good.ID && q.DayID == num2);
                limitMax = good.DayLimit + vipExtraLimit;
                type = 1;
            }
            else if (good.CategoriyDayLimit > 0)
            {
                text = "  " + GameGlobal.GetLang("该类物品今日还可使用");
                limitMatch = ((GoodsLimitData q) => q.Categoriy == good.Categoriy && q.DayID == num2);
                limitMax = good.CategoriyDayLimit;
                type = 2;
            }
            msg = this.GetLimitInfo(text, limitMatch, limitMax, type);
        }
        if (goodsData.jail_goods_id > 0)
        {
            hasLimit = true;
        }
        return hasLimit;
    }

    /// <summary>
    /// Remaining uses = limitMax + extra - used, and the number turns red once used reaches
    /// limitMax + extra. Example: a limit of 3 with one added use and 4 used shows 0 in red. With
    /// no limit data list at all, the full limit is shown.
    /// </summary>
    private string GetLimitInfo(string info, Predicate<GoodsLimitData> match, int limitMax, int type)
    {
        string text = string.Empty;
        int usedCount = 0;
        int extraCount = 0;
        if (GameGlobal.Data.roleData.GoodsLimitDataList == null)
        {
            usedCount = 0;
        }
        else
        {
            switch (type)
            {
                // Week limit: reads only the first matching record and uses its week counter.
                case 0:
                {
                    GoodsLimitData goodsLimitData = GameGlobal.Data.roleData.GoodsLimitDataList.Find(match);
                    usedCount = ((goodsLimitData != null) ? goodsLimitData.WeekUseNum : 0);
                    break;
                }
                // Day limit: reads the day's used count and any extra uses granted for that day.
                case 1:
                {
                    GoodsLimitData goodsLimitData2 = GameGlobal.Data.roleData.GoodsLimitDataList.Find(match);
                    usedCount = ((goodsLimitData2 != null) ? goodsLimitData2.UsedNum : 0);
                    extraCount = ((goodsLimitData2 != null) ? goodsLimitData2.DayAddUseNum : 0);
                    break;
                }
                // Category limit: sums the used and extra counts over all of the category's
                // records for the day.
                case 2:
                {
                    List<GoodsLimitData> list = GameGlobal.Data.roleData.GoodsLimitDataList.FindAll(match);
                    if (list != null)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            usedCount += list[i].UsedNum;
                            extraCount += list[i].DayAddUseNum;
                        }
                    }
                    break;
                }
            }
        }
        string countColor = (usedCount >= limitMax + extraCount) ? GameGlobal.COLOR_RED : GameGlobal.COLOR_WHITE;
        text = string.Format("<color=#{0}>{1}</color><color=#{2}>{3}</color><color=#{4}>{5}</color>", new object[]
        {
            GameGlobal.COLOR_GREEN,
            info,
            countColor,
            limitMax + extraCount - usedCount,
            GameGlobal.COLOR_ORANGE,
            GameGlobal.GetLang("次")
        });
        return text;
    }

    private void ClearTempList()
    {
        // Removes each entry before destroying it, so the list is empty on return. The Destroy
        // call itself takes effect at the end of the frame.
        while (this._tempObjList.Count > 0)
        {
            GameObject gameObject = this._tempObjList[0];
            this._tempObjList.Remove(gameObject);
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Builds the description lines: a heading, the item text, then optional lines for gems,
    /// specific jail items, the quiz item and skill books. Literal \r\n sequences in the config
    /// text are turned into real line breaks.
    /// </summary>
    private void GetScrollValue(GoodsData good, GoodNode goodNode)
    {
        // The mask is hidden here and shown again only by SetSkillBookUndserStand when the book is
        // for another occupation.
        this._imageMask.gameObject.SetActive(false);
        this.GetTextOnly(GameGlobal.GetLang("描述"));
        if (good.GoodsID > 500)
        {
            this.GetTextOnly(GameGlobal.GetLang(goodNode.Description).Replace("\\r\\n", "\r\n"));
        }
        else if (goodNode.ID == 113)
        {
            this.GetTextOnly(string.Format(GameGlobal.GetLang(goodNode.Description), good.actualNum / 10000L + GameGlobal.GetLang("万")).Replace("\\r\\n", "\r\n"));
        }
        else
        {
            this.GetTextOnly(string.Format(GameGlobal.GetLang(goodNode.Description), good.actualNum).Replace("\\r\\n", "\r\n"));
        }
        GemattributeNode node = DataTableManager.Get<ConfigGemattribute>().GetNode(good.GoodsID, true);
        if (node != null)
        {
            string text = string.Format(GameGlobal.GetLang("{0}号宝石"), node.SubType);
            text = GlobalMethod.ChangeStrColor(text, GameGlobal.COLOR_YELLOW);
            this.GetTextOnly(text);
        }
        if (good.jail_role_name != string.Empty && good.jail_role_name != null && good.GoodsID == 4500020)
        {
            string str = string.Format(GameGlobal.GetLang("夺魂目标：{0}"), good.jail_role_name);
            str = GlobalMethod.ChangeStrColor(str, GameGlobal.COLOR_YELLOW);
            this.GetTextOnly(str);
        }
        // The first '_' field of jail_param is taken as the used count out of 10. Example: "3_..."
        // gives 7 remaining, and an empty param gives 10.
        if (good.jail_param != null && good.GoodsID == 4500023)
        {
            int count = 0;
            if (good.jail_param != string.Empty)
            {
                count = Convert.ToInt32(good.jail_param.Split(new char[]
                {
                    '_'
                })[0]);
            }
            int remainTimes = 10 - count;
            this.GetTextOnly(GlobalMethod.ChangeStrColor(string.Format(GameGlobal.GetLang("剩余次数：{0}"), remainTimes), GameGlobal.COLOR_GREEN));
        }
        if (good.jail_role_name != string.Empty && good.GoodsID == 4500022)
        {
            string roleName = good.jail_role_name;
            this.GetTextOnly(GlobalMethod.ChangeStrColor(string.Format(GameGlobal.GetLang("{0}的魂魄"), roleName), GameGlobal.COLOR_GREEN));
        }
        // Takes the fourth ':'-separated field of Props as the leader name, so Props needs at
        // least four fields.
        if (!string.IsNullOrEmpty(good.Props) && good.GoodsID == 4800001)
        {
            string leaderName = good.Props.Split(new char[]
            {
                ':'
            })[3];
            this.GetTextOnly(GlobalMethod.ChangeStrColor(string.Format(GameGlobal.GetLang("组队问答队长:{0}"), leaderName), GameGlobal.COLOR_YELLOW));
        }
        this.SetSkillBookUndserStand(goodNode);
    }

    /// <summary>
    /// Adds one status line for skill books of categories 842 to 845: learned, learnable, or the
    /// unmet requirement, based on whether the skill is already known and on its SkillType. A book
    /// for another base occupation shows the mask and a red line.
    /// </summary>
    private void SetSkillBookUndserStand(GoodNode goodNode)
    {
        if (goodNode.Categoriy == 842 || goodNode.Categoriy == 843 || goodNode.Categoriy == 844 || goodNode.Categoriy == 845)
        {
            int bookOccupationID = GameGlobal.CalcOriginalOccupationID(goodNode.ToOccupation);
            if (GameGlobal.CalcOriginalOccupationID(GameGlobal.Data.roleData.Occupation) == bookOccupationID)
            {
                SkillModel skillModel = SkillModel.GetSkillModel(DataTableManager.Get<ConfigSkill>().skillLogicDataMgr[goodNode.learnskill], 0, 0);
                // The skill counts as learned when any of the role's skills has the model's ResID.
                if (GameGlobal.Data.roleData.SkillDataList.FindIndex((SkillData x) => x.SkillID == skillModel.ResID) == -1)
                {
                    switch (skillModel.SkillType)
                    {
                        // Type 0 requires the role's level to reach ActivateLevel.
                        case 0:
                            if (GameGlobal.Data.roleData.Level < skillModel.ActivateLevel)
                            {
                                string unlockHint = string.Format(GameGlobal.GetLang("(需要{0}级领悟)"), skillModel.ActivateLevel);
                                this.GetTextOnly(GlobalMethod.ChangeStrColor(unlockHint, GameGlobal.COLOR_RED));
                            }
                            else
                            {
                                this.GetTextOnly(GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(可领悟)"), GameGlobal.COLOR_GREEN));
                            }
                            break;
                        // Type 1 requires the prerequisite skill from LiftSkillId to be learned at
                        // least at the level its logic data lists. A missing prerequisite and an
                        // under-level one show the same red hint.
                        case 1:
                            {
                                SkillLogicData skillLogicData = DataTableManager.Get<ConfigSkill>().skillLogicDataMgr[skillModel.LiftSkillId];
                                int learnedIndex = GameGlobal.Data.roleData.SkillDataList.FindIndex((SkillData x) => x.SkillID == skillLogicData.ResID);
                                if (learnedIndex == -1)
                                {
                                    int skillLevel = skillLogicData.SkillLevel;
                                    string showName = skillLogicData.ShowName;
                                    string unlockHint = string.Format(GameGlobal.GetLang("(需要{0}{1}级解锁)"), GameGlobal.GetLang(showName), skillLevel);
                                    this.GetTextOnly(GlobalMethod.ChangeStrColor(unlockHint, GameGlobal.COLOR_RED));
                                }
                                else if (GameGlobal.Data.roleData.SkillDataList[learnedIndex].SkillLevel < skillLogicData.SkillLevel)
                                {
                                    int skillLevel2 = skillLogicData.SkillLevel;
                                    string showName2 = skillLogicData.ShowName;
                                    string unlockHint = string.Format(GameGlobal.GetLang("(需要{0}{1}级解锁)"), GameGlobal.GetLang(showName2), skillLevel2);
                                    this.GetTextOnly(GlobalMethod.ChangeStrColor(unlockHint, GameGlobal.COLOR_RED));
                                }
                                else
                                {
                                    this.GetTextOnly(GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(可领悟)"), GameGlobal.COLOR_GREEN));
                                }
                                break;
                            }
                        case 2:
                            // Type 2 compares the role's Xiuwei value, read through PlayerInfo,
                            // with UnlockMGR.
                            if (PlayerInfo.GetDouble(PlayerInfo.Type.Xiuwei, null, null) < skillModel.UnlockMGR)
                            {
                                string unlockHint = string.Format(GameGlobal.GetLang("(需要{0}修为领悟)"), skillModel.UnlockMGR);
                                this.GetTextOnly(GlobalMethod.ChangeStrColor(unlockHint, GameGlobal.COLOR_GREEN));
                            }
                            else
                            {
                                this.GetTextOnly(GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(可领悟)"), GameGlobal.COLOR_GREEN));
                            }
                            break;
                    }
                }
                else
                {
                    this.GetTextOnly(GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(已领悟)"), GameGlobal.COLOR_GREEN));
                }
            }
            else
            {
                this._imageMask.gameObject.SetActive(true);
                this.GetTextOnly(GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(不可领悟)"), GameGlobal.COLOR_RED));
            }
        }
    }

    /// <summary>
    /// Gem variant: a heading plus one line from GetGemBaseValue for the given equip. The mask is
    /// left as it was.
    /// </summary>
    private void GetScrollValue(GoodsData good, int equip)
    {
        this.GetTextOnly(GameGlobal.GetLang("描述"));
        string gemBaseValue = GlobalMethod.GetGemBaseValue(equip, good.GoodsID, false);
        this.GetTextOnly(gemBaseValue);
    }

    public static readonly string[] RolespriteNames = new string[]
    {
        "Background_Frame_ItemList_Normal",
        "Background_Frame_ItemList_Green2",
        "Background_Frame_ItemList_Blue2",
        "Background_Frame_ItemList_Red2",
        "Background_Frame_ItemList_Purple2",
        "Background_Frame_ItemList_Purple2"
    };

    /// <summary>
    /// Predicate created on first use by VipNumber. Both cached predicates match the same parameter
    /// name.
    /// </summary>
    private static Predicate<Param> vipLimitParamMatch;

    /// <summary>
    /// Shared cache of extra uses per VIP level, which stays null until the config parameter is
    /// found and parsed.
    /// </summary>
    private static List<int> vipNumber = null;

    private static Predicate<Param> vipLimitParamFind;
}
