using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using ChatType = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType;
using GameChatLogic = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.GameChatLogic;
using ChatTypeIndexes = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatTypeIndexes;

/// <summary>
/// The game's shared operations on the UI, the player's goods, riding, auto-fight and the scene
/// objects that the views and the network handlers call.
/// </summary>
public static class GlobalMethod
{
    public const float defaultResolutionWidth = 1280f;
    public const float chatViewWidth = 320f;
    public static int MaxBagGridNum = 200;
    public static int BagGridCountOneRow = 5;
    public static readonly string[] QualityBgNames = { "Quality_bg0", "Quality_bg1", "Quality_bg2", "Quality_bg3", "Quality_bg4", "Quality_bg5", "Quality_bg6" };
    public static readonly string[] QualityOutLineNames = { "Quality_line0", "Quality_line1", "Quality_line2", "Quality_line3", "Quality_line4", "Quality_line5", "Quality_line6" };
    // Name colours by quality 0 (white) to 6.
    private static readonly string[] QualityColors = { "ffffff", "3cff00", "00a2ff", "c800ff", "ff8a00", "ff0000", "ffd800" };

    public static FirstRechargeType ShouchongType = FirstRechargeType.NONE;
    public static float nRechargeMoney;
    // Award states of the total-recharge activity (38), comma-separated as the server sends them.
    public static string nGlobalAwardFlag;
    public static NetworkEventArgs DieEvent;
    public static Transform EnvCharacterTran;
    public static bool isStart;
    public static bool isNowClose;
    public static bool isBaoTuTask;
    public static bool isShowAnswerUIAtChangemap;
    public static bool isopenWallet;
    public static int upStarViolence;
    public static int FightGrade;
    public static int EquipGrade;
    public static int TradeModel = -1;
    public static string TradePath = "0_0_0_0";
    public static bool IsSetSearch;
    public static int TradeGoodsid;
    public static List<int> gemArmor;
    public static List<int> gemJewelry;
    public static WorldAnswerData worldAnswerData;
    public static DateTime worldAnswerStartTime;
    public static DateTime worldAnswerEndTime;
    public static Dictionary<int, DropPackage> dropPackOfDic = new Dictionary<int, DropPackage>();
    // Seconds a loading screen waits at least.
    public static float CallLoadingTime = 1f;

    #region UI, sound and text

    public static void PlayUISound(string name, string group = "ui")
    {
        if (GameGlobal.Data.SysSetting.CloseGameAudio || GameGlobal.UIAudioSrc == null)
        {
            return;
        }
        GameGlobal.UIAudioSrc.PlayAudio(StringUtils.substitute("gamemusic/{0}/{1}.mp3", group, name));
    }

    // A voice line (NPC talk, guide); loop repeats it.
    public static void PlayNPCSound(string name, bool loop, string group)
    {
        if (string.IsNullOrEmpty(name) || GameGlobal.Data.SysSetting.CloseGameAudio || GameGlobal.NPCAudioSrc == null)
        {
            return;
        }
        GameGlobal.NPCAudioSrc.PlayAudio(StringUtils.substitute("gamemusic/{0}/{1}.mp3", group, name), loop);
    }

    public static void showNpcAudio(int npcId)
    {
        PlayNPCSound(npcId.ToString(), false, "npc");
    }

    public static void PlayButtonDown(Transform button)
    {
        button.localScale = Vector3.one * 0.9f;
    }

    public static void PlayButtonUp(Transform button)
    {
        button.localScale = Vector3.one;
    }

    // A window pops from small to full size.
    public static void PlayWindowPop(Transform window)
    {
        window.localScale = Vector3.one * 0.8f;
        LeanTween.scale(window.gameObject, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
    }

    // Slides a list item in; order staggers the items, speed is the order's step in tenths of a second.
    // maxOrder: items past this order appear without animating (UIMoveAnim.maxOrder).
    public static void PlayUIAnim(GameObject go, int order, UIMoveType moveType, int maxOrder = 10, Action onDone = null, int offset = 0)
    {
        UIMoveAnim.maxOrder = maxOrder;
        UIMoveAnim anim = go.GetComponent<UIMoveAnim>() ?? go.AddComponent<UIMoveAnim>();
        anim.SetOrderAndTypeThenPlay(order, moveType, onDone, offset);
    }

    public static bool IsPlayUIAnim()
    {
        return !GameGlobal.ISLowMemory;
    }

    public static void ShakeMainUI(float time)
    {
        GameObject root = GameObject.Find("UIRoot");
        if (root != null && MainGame.currentMainGame != null)
        {
            MainGame.currentMainGame.StartCoroutine(Shake(root.transform, time));
        }
    }

    private static IEnumerator Shake(Transform t, float time)
    {
        Vector3 origin = t.localPosition;
        for (float end = Time.time + time; Time.time < end; )
        {
            t.localPosition = origin + (Vector3)(UnityEngine.Random.insideUnitCircle * 10f);
            yield return null;
        }
        t.localPosition = origin;
    }

    public static void AsynLoadSprite(this Image image, string atlas, string sprite, bool setNativeSize = false)
    {
        if (image != null)
        {
            image.LoadSprite(atlas, sprite, setNativeSize);
        }
    }

    // Loads the frames preName0, preName1, ... of the atlas into sprites, one a frame.
    public static IEnumerator AsynLoadFrameAnimation(GameObject go, List<Sprite> sprites, string atlasName, string preName)
    {
        sprites.Clear();
        for (int i = 0; ; i++)
        {
            Sprite sprite = UIABMgr.Instance.LoadSprite(go, atlasName, preName + i);
            if (sprite == null)
            {
                yield break;
            }
            sprites.Add(sprite);
            yield return null;
        }
    }

    public static void GetQualityLine(int quality, Image image)
    {
        AsynLoadSprite(image, "common", QualityOutLineNames[Mathf.Clamp(quality, 0, QualityOutLineNames.Length - 1)]);
    }

    public static string GetTipsQualityBgName(int quality)
    {
        return QualityBgNames[Mathf.Clamp(quality, 0, QualityBgNames.Length - 1)];
    }

    public static string GetColorByQuality(int quality)
    {
        return QualityColors[Mathf.Clamp(quality, 0, QualityColors.Length - 1)];
    }

    // "RRGGBB" (or "RRGGBBAA").
    public static Color HexToColor(string hex)
    {
        Color color;
        return ColorUtility.TryParseHtmlString("#" + hex, out color) ? color : Color.white;
    }

    // 0xRRGGBB.
    public static Color HexToColorEx(uint rgb)
    {
        return new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
    }

    public static string ChangeStrColor(long num, string color)
    {
        return ChangeStrColor(num.ToString(), color);
    }

    public static string ChangeStrColor(string str, string color)
    {
        return "<color=#" + color + ">" + str + "</color>";
    }

    // A number with thousands separators.
    public static string ChangeNumColor(string num)
    {
        long n;
        return long.TryParse(num, out n) ? ChangeNumColor(n) : num;
    }

    public static string ChangeNumColor(long num)
    {
        return num.ToString("N0");
    }

    // Full stars for starLevel1, the next star filled by the fraction starLevel2.
    public static void SetForgeStarSprite(Image image, int starLevel1, float starLevel2)
    {
        if (image == null)
        {
            return;
        }
        image.type = Image.Type.Filled;
        image.fillAmount = Mathf.Clamp01((starLevel1 + Mathf.Clamp01(starLevel2)) / 10f);
    }

    // Shows the first level stars of the list (a part star shows whole).
    public static void SetCurrentPetStarStation(List<GameObject> stars, double level)
    {
        for (int i = 0; i < stars.Count; i++)
        {
            stars[i].SetActive(i < level);
        }
    }

    // The head icon of an occupation and sex (0 male).
    public static void GetRoleHead(GameObject go, int occupation, int sex)
    {
        go.GetComponent<Image>().LoadSprite("head", StringUtils.substitute("head_{0}_{1}", GameGlobal.CalcOriginalOccupationID(occupation), sex), false);
    }

    public static string GetRoleLevelStr(int level, int changeLifeCount)
    {
        return changeLifeCount > 0 ? string.Format(GameGlobal.GetLang("{0}转{1}级"), changeLifeCount, level) : string.Format(GameGlobal.GetLang("{0}级"), level);
    }

    // "hh-mm-ss" with the separator; withHours false gives "mm-ss".
    public static string FormatSecs(long secs, string separator, bool withHours)
    {
        secs = Math.Max(0, secs);
        string m = (secs / 60 % 60).ToString("00"), s = (secs % 60).ToString("00");
        return withHours ? (secs / 3600).ToString("00") + separator + m + separator + s : (secs / 60).ToString("00") + separator + s;
    }

    public static long StrToLong(string str)
    {
        long value;
        return long.TryParse(str, out value) ? value : 0;
    }

    public static string StringReplaceAll(string str, string oldValue, string newValue)
    {
        return string.IsNullOrEmpty(str) ? str : str.Replace(oldValue, newValue);
    }

    public static string GetChannelName(ChatTypeIndexes channel, int type = 0)
    {
        switch (channel)
        {
            case ChatTypeIndexes.World: return GameGlobal.GetLang("世界");
            case ChatTypeIndexes.Team: return GameGlobal.GetLang("队伍");
            case ChatTypeIndexes.Faction: return GameGlobal.GetLang("帮会");
            case ChatTypeIndexes.Private: return GameGlobal.GetLang("私聊");
            case ChatTypeIndexes.System: return GameGlobal.GetLang("系统");
            case ChatTypeIndexes.Battle: return GameGlobal.GetLang("战场");
            default: return GameGlobal.GetLang("综合");
        }
    }

    public static void Log(string message)
    {
        NKDebugTool.Log(message);
    }

    public static void DelayAct(float seconds, Action action)
    {
        MainGame.currentMainGame.StartCoroutine(DelayActRun(seconds, action));
    }

    private static IEnumerator DelayActRun(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    // Adds a view component made from the prefab View/<T>.
    public static T NEW<T>(Transform parent = null) where T : Component
    {
        GameObject prefab = Resources.Load<GameObject>("View/" + typeof(T).Name);
        GameObject go = prefab != null ? UnityEngine.Object.Instantiate(prefab, parent) : new GameObject(typeof(T).Name);
        if (prefab == null && parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // Hides or shows effect renderers after the quality setting and the memory size.
    public static void EffectShowOrHideByQualityOrLowMemory(GameObject effect)
    {
        if (effect != null)
        {
            effect.SetActive(!GameGlobal.ISLowMemory && !GameGlobal.Data.SysSetting.HideGameEffect);
        }
    }

    #endregion

    #region Words

    private static List<string> filterWords;

    // The filtered words: Config/FilterWords.txt under gameres, one a line.
    private static List<string> FilterWords
    {
        get
        {
            if (filterWords == null)
            {
                filterWords = new List<string>();
                System.IO.MemoryStream stream = GameGlobal.GetGameStream("Config/FilterWords.txt");
                if (stream != null)
                {
                    string[] lines = Encoding.UTF8.GetString(stream.ToArray()).Split('\n');
                    filterWords.AddRange(lines.Select(l => l.Trim()).Where(l => l.Length > 0));
                }
            }
            return filterWords;
        }
    }

    // Whether the text holds a filtered word.
    public static bool IncludeReplaceFilterFileds(string text)
    {
        return !string.IsNullOrEmpty(text) && FilterWords.Any(w => text.Contains(w));
    }

    // The filtered words masked with '*'.
    public static string ReplaceFilterFileds(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        foreach (string word in FilterWords)
        {
            text = text.Replace(word, new string('*', word.Length));
        }
        return text;
    }

    // Writes the masked text to result; mask false only checks. Returns whether a word was found.
    public static bool ReplaceDirtyWord(string text, ref string result, bool mask = true)
    {
        bool found = IncludeReplaceFilterFileds(text);
        result = found && mask ? ReplaceFilterFileds(text) : text;
        return found;
    }

    // Names and texts may not hold filtered words, markup or control characters.
    public static bool isLegalString(string text)
    {
        if (!isLegalStringclient(text))
        {
            HintMsgView.Hint(GameGlobal.GetLang("输入内容包含非法字符"));
            return false;
        }
        return true;
    }

    public static bool isLegalStringclient(string text)
    {
        return !string.IsNullOrEmpty(text) && !Regex.IsMatch(text, @"[<>\p{Cc}]") && !IncludeReplaceFilterFileds(text);
    }

    #endregion

    #region Goods

    private static List<GoodsData> Bag
    {
        get { return GameGlobal.IsRoleExist() && GameGlobal.Data.roleData.GoodsDataList != null ? GameGlobal.Data.roleData.GoodsDataList : new List<GoodsData>(); }
    }

    private static GoodNode Node(int goodsId)
    {
        return DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsId);
    }

    public static GoodsData GetDummyGoodsDataMu(int goodsId, int forgeLevel = 0, int appendPropLev = 0, int excellenceInfo = 0, int lucky = 0,
        int binding = 0, int gCount = 1, int changeLifeLev = 0, string props = null, string startTime = "1900-01-01 12:00:00",
        string endTime = "1900-01-01 12:00:00", long strong = 0)
    {
        return GameGlobal.GetDummyGoodsDataMu(goodsId, forgeLevel, appendPropLev, excellenceInfo, lucky, binding, gCount, changeLifeLev, props, startTime, endTime, strong);
    }

    public static GoodsData GetGoodsDataByID(int goodsId)
    {
        return GameGlobal.GetGoodsDataByID(goodsId);
    }

    public static GoodsData GetGoodsDataByDBID(long dbId)
    {
        return GameGlobal.GetGoodsDataByDbID(dbId);
    }

    public static List<GoodsData> GetGoodsDatasByID(int goodsId)
    {
        return Bag.FindAll(g => g.GoodsID == goodsId && g.GCount > 0 && g.Using <= 0);
    }

    public static GoodsData GetIsBindGoodsDataByID(int goodsId)
    {
        return Bag.Find(g => g.GoodsID == goodsId && g.Using <= 0 && g.Binding > 0) ?? Bag.Find(g => g.GoodsID == goodsId && g.Using <= 0);
    }

    public static List<GoodsData> GetGoodsDataListBingByGoodID(int goodsId)
    {
        return Bag.FindAll(g => g.GoodsID == goodsId && g.Using <= 0 && g.Binding > 0);
    }

    // The goods in the bag (or, with inBag false, in the warehouse) of goodsId.
    public static int GetGoodsAllNumByID(int goodsId, bool inBag = true)
    {
        return Bag.Where(g => g.GoodsID == goodsId && g.Using <= 0 && (g.Site == 0) == inBag).Sum(g => g.GCount);
    }

    public static List<GoodsData> GetGoodsDatasByCategoriy(int category, bool includeWorn)
    {
        return Bag.FindAll(g => (includeWorn || g.Using <= 0) && GameGlobal.GetCategoriyByGoodsID(g.GoodsID) == category);
    }

    // The worn equipment of the category.
    public static GoodsData GetShortGoodDataByCategoriy(int category)
    {
        return Bag.Find(g => g.Using > 0 && GameGlobal.GetCategoriyByGoodsID(g.GoodsID) == category);
    }

    public static Dictionary<long, GoodsData> GetUsingGoodsDataList()
    {
        Dictionary<long, GoodsData> result = new Dictionary<long, GoodsData>();
        foreach (GoodsData g in Bag)
        {
            if (g.Using > 0)
            {
                result[g.Id] = g;
            }
        }
        return result;
    }

    public static List<GoodsData> GetAllStoneGoods()
    {
        return Bag.FindAll(g => g.Using <= 0 && DataTableManager.Get<ConfigGemattribute>().GetNode(g.GoodsID, true) != null);
    }

    public static int GetSelfBagCapacity()
    {
        return GameGlobal.IsRoleExist() ? GameGlobal.Data.roleData.BagNum : 0;
    }

    // Free slots in the bag.
    public static int GetBackRemainPack()
    {
        return Math.Max(0, GetSelfBagCapacity() - Bag.Count(g => g.Using <= 0 && g.Site == 0));
    }

    // Reads the bag limits from the system parameters MaxBagGridNum and BagGridCountOneRow.
    public static void InitBagParams()
    {
        long max = GameGlobal.GetSystemParamIntByName("MaxBagGridNum");
        long row = GameGlobal.GetSystemParamIntByName("BagGridCountOneRow");
        if (max > 0)
        {
            MaxBagGridNum = (int)max;
        }
        if (row > 0)
        {
            BagGridCountOneRow = (int)row;
        }
    }

    // Crystals to open count more slots: each slot costs the BagGridYuanBao parameter's price for
    // its place (the last price holds for the rest).
    public static int GetExtBagGridNeedYuanBao(int count, int start, BaoGuoMode mode)
    {
        int[] prices = GameGlobal.GetSystemParamIntArrayByName("BagGridYuanBao");
        if (prices.Length == 0)
        {
            return 0;
        }
        int opened = GetSelfBagCapacity() + start, total = 0;
        for (int i = 0; i < count; i++)
        {
            total += prices[Math.Min(opened + i, prices.Length - 1)];
        }
        return total;
    }

    // Puts a new good in the bag (replacing the copy with the same Id); allowEquip marks goods the
    // server may put on at once, which changes nothing on this side.
    public static void AddGoodsData(GoodsData goods, bool allowEquip)
    {
        if (!GameGlobal.IsRoleExist() || goods == null)
        {
            return;
        }
        if (GameGlobal.Data.roleData.GoodsDataList == null)
        {
            GameGlobal.Data.roleData.GoodsDataList = new List<GoodsData>();
        }
        List<GoodsData> bag = GameGlobal.Data.roleData.GoodsDataList;
        bag.RemoveAll(g => g.Id == goods.Id);
        bag.Add(goods);
    }

    public static void RefreshGoodsDisplay(GoodsData goods)
    {
        if (goods != null)
        {
            LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_UI, goods);
        }
    }

    public static bool IsEquipGood(int goodsId, GoodNode node = null)
    {
        node = node ?? Node(goodsId);
        return node != null && node.Categoriy >= 0 && node.Categoriy < 25;
    }

    public static bool IsSameOccupationEquip(GoodNode equip)
    {
        return equip != null && (equip.ToOccupation < 0
            || GameGlobal.CalcOriginalOccupationID(equip.ToOccupation) == GameGlobal.CalcOriginalOccupationID(GameGlobal.Data.roleData.Occupation));
    }

    // Whether the good is better than the equipment worn in its place (or nothing is worn there).
    public static bool CompareBodyWithPack(GoodsData good)
    {
        GoodNode node = Node(good.GoodsID);
        if (node == null || !IsSameOccupationEquip(node))
        {
            return false;
        }
        GoodsData worn = GetShortGoodDataByCategoriy(node.Categoriy);
        return worn == null || EquipScoreMgr.Share.GetEquipScore(good, false) > EquipScoreMgr.Share.GetEquipScore(worn, false);
    }

    // The skill books kept in the book pack: categories 842 to 845.
    public static bool IsPetSkillBook(int category)
    {
        return category >= 842 && category <= 845;
    }

    // Whether a task the player is doing asks for the good (by its name or its category).
    public static bool JuageTaskGoods(GoodNode node, bool doingOnly = false)
    {
        if (node == null || !GameGlobal.IsRoleExist() || GameGlobal.Data.roleData.TaskDataList == null)
        {
            return false;
        }
        return GameGlobal.Data.roleData.TaskDataList.Any(t =>
        {
            TaskNode task = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(t.DoingTaskID);
            return task != null && (task.PropsName1 == node.Title || (task.FallPercent1 != null && task.FallPercent1.Length > 0 && task.FallPercent1[0] == node.Categoriy));
        });
    }

    public static bool IsValuable(GoodsData good)
    {
        return good != null && DataTableManager.Get<ConfigTreasureAgile>().IsValuable(good);
    }

    // Why a good deserves a warning before it is recycled: rare (treasure list or excellent), inlaid gems, forged,
    // enhanced, bound, or special (not recyclable freely); none for an ordinary good.
    public static GoodsValue GetGoodsValueType(GoodsData good)
    {
        GoodNode node = good == null ? null : Node(good.GoodsID);
        if (node == null) return GoodsValue.none;
        if (IsValuable(good) || good.ExcellenceInfo > 0) return GoodsValue.rare;
        if (!string.IsNullOrEmpty(good.Jewellist)) return GoodsValue.hasGem;
        if (good.Forge_level > 0) return GoodsValue.forged;
        if (good.AppendPropLev > 0) return GoodsValue.enhanced;
        if (good.Binding > 0) return GoodsValue.bind;
        return node.CanRecycle == 0 ? GoodsValue.special : GoodsValue.none;
    }

    // The use limit of a good for today (or this week, Categoriy 1).
    public static GoodsLimitData GetGoodsLimitCount(int goodsId)
    {
        return Limit(goodsId);
    }

    private static GoodsLimitData Limit(int goodsId)
    {
        return GameGlobal.IsRoleExist() && GameGlobal.Data.roleData.GoodsLimitDataList != null
            ? GameGlobal.Data.roleData.GoodsLimitDataList.Find(l => l.GoodsID == goodsId) : null;
    }

    // Whether the good may still be used today: its UseLimit minus the uses recorded.
    public static bool HaveUseCount(int goodsId)
    {
        GoodNode node = Node(goodsId);
        GoodsLimitData limit = Limit(goodsId);
        return node == null || node.DayLimit <= 0 || limit == null || limit.UsedNum < node.DayLimit + limit.DayAddUseNum;
    }

    // Records count more uses of a limited good.
    public static void DisposeLimitGoodCount(int goodsId, int count)
    {
        GoodsLimitData limit = Limit(goodsId);
        if (limit != null && count > 0)
        {
            limit.UsedNum += count;
            limit.WeekUseNum += count;
        }
    }

    // The uses this week (used) and the weekly maximum (max) of the selected limited good.
    public static void GetWeekGoodsLimitByID(ref int used, ref int max)
    {
        GoodsLimitData limit = GameGlobal.IsRoleExist() && GameGlobal.Data.roleData.GoodsLimitDataList != null
            ? GameGlobal.Data.roleData.GoodsLimitDataList.Find(l => l.Categoriy == 1) : null;
        if (limit != null)
        {
            used = limit.WeekUseNum;
            GoodNode node = Node(limit.GoodsID);
            max = node == null ? 0 : node.WeekLimit;
        }
    }

    // Starts the good's cool-down (CDTime, in the unit of GameGlobal.GetFangZhiJiaSuTime).
    public static void AddGoodsCoolDown(int goodsId)
    {
        GoodNode node = Node(goodsId);
        RoleCoolDown cd = RoleGoodCoolDownMgr.Mgr.GetRoleCoolDown();
        if (node != null && node.CDTime > 0 && cd != null)
        {
            cd.GoodsCoolDownDict[goodsId] = new CoolDownItem { StartTicks = GameGlobal.GetFangZhiJiaSuTime(), CDTicks = node.CDTime };
        }
    }

    // Whether the role may use the good now (its level need); otherwise the need is shown.
    public static bool IsCanUseGoodsByGongnengID(int goodsId)
    {
        GoodNode node = Node(goodsId);
        if (node == null || !GameGlobal.IsRoleExist() || GameGlobal.Data.roleData.Level >= node.UnLockLevel)
        {
            return true;
        }
        HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}级才能使用"), node.UnLockLevel));
        return false;
    }

    // Whether a function is open; level, state and grid get its opening condition (the trigger's
    // first parameter, the trigger kind and its second parameter).
    public static bool IsGongNengOpened(GongNengIDs id, ref int level, ref int state, ref int grid)
    {
        GongnengNoticeItemData item;
        if (!DataTableManager.Get<ConfigSystemOpen>().ItemsDict.TryGetValue((int)id, out item))
        {
            return true;
        }
        level = item.TimeParameters1;
        state = item.TriggerCondition;
        grid = item.TimeParameters2;
        return item.IsOpened;
    }

    public static void HintGongNengOpenCondition(GongNengIDs id, int level, int state, int grid, bool hint)
    {
        string name = DataTableManager.Get<ConfigSystemOpen>().GetGongNengName(id);
        string text = state == 1 ? string.Format(GameGlobal.GetLang("{0}在{1}转{2}级开启"), name, level, grid)
            : state == 7 ? string.Format(GameGlobal.GetLang("{0}在完成主线任务后开启"), name)
            : string.Format(GameGlobal.GetLang("{0}尚未开启"), name);
        if (hint)
        {
            HintMsgView.Hint(text);
        }
    }

    public static bool CanUseGoods(GoodsData good, bool checkLevel, bool hint)
    {
        GoodNode node = good == null ? null : Node(good.GoodsID);
        if (node == null)
        {
            return false;
        }
        if (checkLevel && GameGlobal.Data.roleData.Level < node.UnLockLevel)
        {
            if (hint)
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}级才能使用"), node.UnLockLevel));
            }
            return false;
        }
        if (RoleGoodCoolDownMgr.Mgr.GoodsCoolDown(good.GoodsID))
        {
            if (hint)
            {
                HintMsgView.Hint(GameGlobal.GetLang("物品冷却中"));
            }
            return false;
        }
        return true;
    }

    // Sends the use of a good (by goods id: the first one held); a bulk use of more than one asks how many
    // (BatchUseView).
    public static void ToUseGoods(int goodsId, bool hint)
    {
        GoodsData good = GameGlobal.GetGoodsDataByID(goodsId);
        if (good == null)
        {
            if (hint)
            {
                HintMsgView.Hint(GameGlobal.GetLang("物品不足"));
            }
            return;
        }
        ToUseGoods(good, hint);
    }

    public static void ToUseGoods(GoodsData good, bool hint, bool bulk = false)
    {
        if (!CanUseGoods(good, true, hint))
        {
            return;
        }
        if (bulk && good.GCount > 1)
        {
            UISystem.Push(new BatchUseContext(good));
        }
        else
        {
            GameNetworkManager.SpriteUseGoods(good.Id, good.GoodsID, 1);
        }
    }

    // Whether the tip of the good closes after a use: it does when this use takes the last one.
    public static bool ContinueUseGood(GoodsData good)
    {
        return good == null || good.GCount <= 1;
    }

    // The name of a good, coloured by its quality when withColor.
    public static string GetGoodsNameByID(int goodsId, bool withColor = true)
    {
        GoodNode node = Node(goodsId);
        if (node == null)
        {
            return string.Empty;
        }
        string name = GameGlobal.GetLang(node.Title);
        return withColor ? ChangeStrColor(name, GetColorByQuality(node.QualityID)) : name;
    }

    // Money held of a MoneyTypes value.
    public static long GetRoleOwnNumByMoneyType(int moneyType)
    {
        RoleData role = GameGlobal.Data.roleData;
        switch ((MoneyTypes)moneyType)
        {
            case MoneyTypes.TongQian: return role.Money1;
            case MoneyTypes.YinLiang: return role.YinLiang;
            case MoneyTypes.YuanBao: return role.Gold;
            default: return 0;
        }
    }

    public static string GetMoneyStringKeyByType(string moneyType)
    {
        int type;
        int.TryParse(moneyType, out type);
        switch ((MoneyTypes)type)
        {
            case MoneyTypes.TongQian: return GameGlobal.GetLang("银元");
            case MoneyTypes.YinLiang: return GameGlobal.GetLang("声望");
            case MoneyTypes.YuanBao: return GameGlobal.GetLang("元宝");
            case MoneyTypes.BindYuanBao: return GameGlobal.GetLang("绑定元宝");
            default: return string.Empty;
        }
    }

    // Asks to top the gold up by lack through the shop; ok runs when the player agrees.
    public static void showGoldContinueToBuy(long lack, Action ok)
    {
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), string.Format(GameGlobal.GetLang("金币不足，是否花费{0}继续？"), lack),
            new[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") }, i => { if (i == 1 && ok != null) { ok(); } });
    }

    #endregion

    #region Gems and equipment properties

    // The sum of the rolled properties with the effect effectId among the agile properties.
    private static int AgileEffect(IEnumerable<EquipProAgile> agiles, int effectId)
    {
        return agiles == null ? 0 : agiles.Where(a => a != null && a.vale != null).SelectMany(a => a.vale).Where(p => p.effectID == effectId).Sum(p => p.vale);
    }

    // The equipment's active (online) properties with the effect.
    public static int JuabeSpecialPro(GoodsData good, int effectId)
    {
        return good == null || good.EpicPro == null || good.EpicPro.online == null ? 0 : AgileEffect(good.EpicPro.online.Values, effectId);
    }

    // The same for the newly rolled properties waiting to replace them (substitute).
    public static int JuabeSpecialProSub(GoodsData good, int effectId)
    {
        return good == null || good.EpicPro == null ? 0 : AgileEffect(good.EpicPro.substitute, effectId);
    }

    // The gem's effect text for the kind of equipment: armour, jewellery or else weapon.
    private static string GemEffect(GemattributeNode gem, GoodNode equip, bool describe)
    {
        if (gemArmor != null && gemArmor.Contains(equip.Categoriy))
        {
            return describe ? gem.ArmorDescribe : gem.ArmorEffect;
        }
        if (gemJewelry != null && gemJewelry.Contains(equip.Categoriy))
        {
            return describe ? gem.JewelryDescribe : gem.JewelryEffect;
        }
        return describe ? gem.WeaponDescribe : gem.WeaponEffect;
    }

    // The gem's value for the effect on the equipment; its effect text holds "effectId,value" pairs joined by '|'.
    public static int GetGemBaseValue(GoodNode equip, int gemId, int effectId)
    {
        GemattributeNode gem = DataTableManager.Get<ConfigGemattribute>().GetNode(gemId, true);
        if (gem == null || equip == null)
        {
            return 0;
        }
        foreach (string pair in (GemEffect(gem, equip, false) ?? string.Empty).Split('|'))
        {
            int[] v = NKConvert.String2IntArray(pair, ',');
            if (v != null && v.Length > 1 && v[0] == effectId)
            {
                return v[1];
            }
        }
        return 0;
    }

    // The gem's effect description for the equipment.
    public static string GetGemBaseValue(int equipId, int gemId, bool withColor)
    {
        GemattributeNode gem = DataTableManager.Get<ConfigGemattribute>().GetNode(gemId, true);
        GoodNode equip = Node(equipId);
        if (gem == null || equip == null)
        {
            return string.Empty;
        }
        string text = GameGlobal.GetLang(GemEffect(gem, equip, true));
        return withColor ? ChangeStrColor(text, GameGlobal.COLOR_YELLOW) : text;
    }

    // The level the equipment's gem skill gives to the effect, if any.
    public static bool GetGemSkillLevel(GoodsData good, int effectId, out int level)
    {
        level = JuabeSpecialPro(good, effectId);
        return level > 0;
    }

    public static bool JuageRoleHaveGem()
    {
        return GetAllStoneGoods().Count > 0;
    }

    // Whether the equipment already holds a gem of the same kind (same gem attribute SubType).
    public static bool JuageSameAsStone(GoodsData equip, int gemId)
    {
        ConfigGemattribute gems = DataTableManager.Get<ConfigGemattribute>();
        GemattributeNode gem = gems.GetNode(gemId, true);
        return equip != null && equip.HoleStates != null && gem != null
            && equip.HoleStates.Any(h => { GemattributeNode n = h.State == 1 ? gems.GetNode(h.StoneId, true) : null; return n != null && n.SubType == gem.SubType; });
    }

    // 0: the gem can be inlaid; 1: the same kind is already inlaid; 2: the equipment level is too low.
    public static int JuageInlayGem(GoodsData equip, int gemId)
    {
        if (JuageSameAsStone(equip, gemId))
        {
            return 1;
        }
        GemattributeNode gem = DataTableManager.Get<ConfigGemattribute>().GetNode(gemId, true);
        GoodNode node = equip == null ? null : Node(equip.GoodsID);
        return gem != null && node != null && node.UnLockLevel < gem.NeedLevel ? 2 : 0;
    }

    // The properties as "name +value" (names from MarketCiTiao.xml), one a line or side by side, in the goods colour.
    public static string GetProStr(List<ProAgile> props, StringBuilder sb, string color, bool newLine)
    {
        if (props == null || props.Count == 0)
        {
            return string.Empty;
        }
        sb = sb ?? new StringBuilder();
        sb.Length = 0;
        List<ConfigEquipAttributeData> names = DataTableManager.Get<ConfigEquipAttributeCategory>().GetDataList();
        foreach (ProAgile p in props)
        {
            ConfigEquipAttributeData n = names == null ? null : names.Find(d => d.EquipAgilePID == p.ID);
            sb.Append(sb.Length > 0 ? (newLine ? "\n" : "  ") : string.Empty).Append(GameGlobal.GetLang(n != null ? n.EquipAgileName : p.ID.ToString())).Append(" +").Append(p.vale);
        }
        return string.IsNullOrEmpty(color) ? sb.ToString() : "<color=#" + color + ">" + sb + "</color>";
    }

    public static int BackSuitGoodidByAddHp()
    {
        int[] ids = GameGlobal.GetSystemParamIntArrayByName("LifeReserveGoodsIDs");
        return ids.FirstOrDefault(id => GameGlobal.GetTotalGoodsCountByID(id) > 0);
    }

    public static int BackSuitGoodidByMpAdd()
    {
        int[] ids = GameGlobal.GetSystemParamIntArrayByName("MagicReserveGoodsIDs");
        return ids.FirstOrDefault(id => GameGlobal.GetTotalGoodsCountByID(id) > 0);
    }

    #endregion

    #region Maps and positions

    // The element of a map file (npcs.xml, Monsters.xml) whose Code is code.
    private static System.Xml.Linq.XElement MapElement(int mapCode, string file, int code)
    {
        return GameGlobal.GetXElementList(GameGlobal.GetGameMapSettingsXml(mapCode, file), "*")
            .Find(e => GameGlobal.GetXElementAttributeInt(e, "Code") == code && e.Attribute("X") != null);
    }

    // The NPC's position in map units (1/1000 of a world unit), y being 0.
    public static Vector3 GetNPCPosByID(int mapCode, int npcId)
    {
        NKPoint p = GetNPCPointByID(mapCode, npcId);
        return new Vector3(p.X, 0, p.Y);
    }

    public static NKPoint GetNPCPointByID(int mapCode, int npcId)
    {
        System.Xml.Linq.XElement npc = MapElement(mapCode, "npcs.xml", npcId);
        return new NKPoint(GameGlobal.GetXElementAttributeInt(npc, "X", 0), GameGlobal.GetXElementAttributeInt(npc, "Y", 0));
    }

    public static float GetNPCDirByID(int mapCode, int npcId)
    {
        return GameGlobal.GetXElementAttributeFloat(MapElement(mapCode, "npcs.xml", npcId), "Dir", 0);
    }

    public static Vector3 GetMonsterPointByID(int mapCode, int monsterId)
    {
        System.Xml.Linq.XElement monster = MapElement(mapCode, "Monsters.xml", monsterId);
        return new Vector3(GameGlobal.GetXElementAttributeInt(monster, "X", 0), 0, GameGlobal.GetXElementAttributeInt(monster, "Y", 0));
    }

    // A PK robot stands where the NPC of the same id does on the player's map.
    public static Vector3 GetRobotPointByID(int robotId)
    {
        return GetNPCPosByID(GameGlobal.Data.roleData.MapCode, robotId);
    }

    // "x,y" in map units to a world position on the ground.
    public static Vector3 ConfigPos2WorldPos(string pos)
    {
        int[] xy = NKConvert.String2IntArray(pos, ',');
        if (xy == null || xy.Length < 2)
        {
            return Vector3.zero;
        }
        float x = xy[0] * 0.001f, z = xy[1] * 0.001f;
        return new Vector3(x, GameSystem.Instance.SampleTerrainHeight(x, z), z);
    }

    // Whether the player stands within distance (world units) of pos, height ignored (2 by default, see GameGlobal's).
    public static bool GetTargetDistance(Vector3 pos, float distance = 2f)
    {
        return GameGlobal.GetTargetDistance(pos, distance);
    }

    // Whether the player stands on the map point (map units) within one world unit.
    public static bool IsAtPoint(NKPoint point)
    {
        return GameGlobal.GetTargetDistance(new Vector3(point.X * 0.001f, 0, point.Y * 0.001f), 1f);
    }

    public static string GetMapNameByCode(int mapCode, bool withLang = true)
    {
        string name = GameGlobal.GetMapNameByCode(mapCode);
        return withLang ? GameGlobal.GetLang(name) : name;
    }

    public static int GetMapMinLevel(int mapCode)
    {
        return GameGlobal.GetMapAttributeInt(mapCode, "Level", -1);
    }

    public static int GetMapPicNameByCode(int mapCode)
    {
        return GameGlobal.GetMapAttributeInt(mapCode, "loadingImage", 0);
    }

    // The isolated map (a copy of the map kept apart) of the map, or 0.
    public static int GetMapIsolatedMap(int mapCode)
    {
        return GameGlobal.GetMapAttributeInt(mapCode, "IsolatedMap", 0);
    }

    // 1 when mounts may be ridden on the map (its Mount attribute).
    public static int CanShangma(int mapCode)
    {
        return GameGlobal.GetMapAttributeInt(mapCode, "Mount", 1);
    }

    public static string GetFubenNameByCode(int mapCode)
    {
        DailyFuBenData node;
        return DataTableManager.Get<ConfigFuBen>().DailyFB_MapCodeDic.TryGetValue(mapCode, out node) ? GameGlobal.GetLang(node.CopyName) : string.Empty;
    }

    public static int GetFubenTypeByCode(int mapCode)
    {
        DailyFuBenData node;
        return DataTableManager.Get<ConfigFuBen>().DailyFB_MapCodeDic.TryGetValue(mapCode, out node) ? node.CopyType : -1;
    }

    // 0 when the level and rebirth count lie in the range (-1: no bound); 1 too low; 2 too high.
    public static int AvalidLevel(int minLevel, int maxLevel, int minZhuansheng, int maxZhuansheng)
    {
        int level = GameGlobal.GetUnionLevel();
        int min = GameGlobal.GetUnionLevel(Math.Max(0, minZhuansheng), Math.Max(0, minLevel));
        if ((minLevel >= 0 || minZhuansheng >= 0) && level < min)
        {
            return 1;
        }
        if ((maxLevel >= 0 || maxZhuansheng >= 0) && level > GameGlobal.GetUnionLevel(Math.Max(0, maxZhuansheng), Math.Max(0, maxLevel)))
        {
            return 2;
        }
        return 0;
    }

    // Whether the function (a system-open id) is open; level gets its opening level.
    public static bool SystemIsOpenByID(int id, ref int level)
    {
        int state = 0, grid = 0;
        return IsGongNengOpened((GongNengIDs)id, ref level, ref state, ref grid);
    }

    public static void ResetMapPartInfo()
    {
        dropPackOfDic.Clear();
    }

    public static string GetNpcNameByID(int npcId)
    {
        NPCInfoNode node = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(npcId);
        return node == null ? string.Empty : GameGlobal.GetLang(node.SName);
    }

    public static NpcInfo GetMonster(int monsterId)
    {
        return DictionaryExtension.FindValue(WorldSystem.Instance.Npcs, n => n.m_monsterNode != null && n.m_monsterNode.ID == monsterId);
    }

    // The name shown over a role: its guild name on the guild scene, its role name elsewhere.
    public static string GetCurrentMapDisplayRoleName(RoleInfo role)
    {
        RoleData data = role.RoleData;
        return GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.GuildSence && !string.IsNullOrEmpty(data.BHName) ? data.BHName : data.RoleName;
    }

    public static string SetBloodTextType(int aimType)
    {
        switch (aimType)
        {
            case 1: return GameGlobal.GetLang("精英");
            case 2: return GameGlobal.GetLang("首领");
            default: return string.Empty;
        }
    }

    #endregion

    #region Auto fight and travel

    public static bool IsAutoFighting()
    {
        return GameGlobal.IsAutoFighting();
    }

    // Starts (or, with start false, stops) auto fighting.
    public static void StartAutoFight(bool start = true)
    {
        if (start)
        {
            WorldSystem.Instance.StartAutoFight();
        }
        else
        {
            StopAutoFight();
        }
        RefreshAttackIcon();
    }

    public static void StopAutoFight()
    {
        WorldSystem.Instance.CancelAutoFight();
    }

    // Stops path-finding and travel; cancelFight also stops auto fighting.
    public static void StopChangeMap(bool cancelFight)
    {
        GameGlobalData.AutoFindRoadSetting.IsAutoFinding = false;
        GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = false;
        WorldSystem.Instance.StopAutoFindRoad();
        if (cancelFight && IsAutoFighting())
        {
            StopAutoFight();
        }
    }

    public static void RefreshAttackIcon()
    {
        LogicEvnetSystem.Publish(LogicEventType.EVE_SKILL_CheckUnActive);
    }

    public static void RefreshDrugOrEquipPopup()
    {
        LogicEvnetSystem.Publish("Sufferding", "QuickEquip");
    }

    public static void CheckRoleInfoRedPoint()
    {
        LogicEvnetSystem.Publish("refreshRoleBackState", "mainui");
    }

    // Walks to the dropped pack at pos when auto-fight picks things up.
    public static void AutoFindDrop(Vector3 pos, string name)
    {
        if (IsAutoFighting() && GameGlobal.Data.AutoFightData.AutoPickThingFlags != 0)
        {
            WorldSystem.Instance.AutoFindRoad(GameGlobal.Data.roleData.MapCode, pos, 0, ExtActionTypes.EXTACTION_NONE);
        }
    }

    // Walks to a gatherable monster of the current task.
    public static void AutoCollectMonster(NKCharacterInfo monster)
    {
        if (monster != null)
        {
            WorldSystem.Instance.AutoFindRoad(GameGlobal.Data.roleData.MapCode, monster.Pos, 1000, ExtActionTypes.EXTACTION_NONE);
        }
    }

    // Runs a guide link: type 0 a function (an AutoFindFuncType id), type 1 an NPC to walk to.
    public static void ProcessGuideRequest(int type, int id, int onlyId = 0, int goodsId = 0)
    {
        Guide.ProcessGuideRequest(new DPSelectedItemEventArgs
        {
            IDType = type == 0 ? (int)DPMsg.GuideMsgType.GuideMsgType_Normal : (int)DPMsg.GuideMsgType.GuideMsgType_FindNpc,
            ID = id,
        });
    }

    // Whether the player meets a tip's needs (rebirth, level, main task, VIP); desc gets the need not met.
    public static bool ConditionCheck(NodeCheats data, out string desc)
    {
        RoleData role = GameGlobal.Data.roleData;
        desc = string.Empty;
        if (GameGlobal.GetUnionLevel() < GameGlobal.GetUnionLevel(Math.Max(0, data.NeedZhuanSheng), Math.Max(0, data.NeedLevel)))
        {
            desc = string.Format(GameGlobal.GetLang("{0}转{1}级开启"), Math.Max(0, data.NeedZhuanSheng), Math.Max(0, data.NeedLevel));
        }
        else if (data.NeedTask > 0 && role.CompletedMainTaskID < data.NeedTask)
        {
            desc = GameGlobal.GetLang("完成主线任务后开启");
        }
        else if (data.NeedVIPLevel > 0 && role.VIPLevel < data.NeedVIPLevel)
        {
            desc = string.Format(GameGlobal.GetLang("VIP{0}开启"), data.NeedVIPLevel);
        }
        return desc.Length == 0;
    }

    // The tip's jump, as the NPC dialog's guide links read a row: a filled GoTo ("npc,index") walks to an NPC (kind 1),
    // else Link is the function that opens (kind 0, an AutoFindFuncType).
    public static int ParseAction(NodeCheats data, out string action)
    {
        bool walk = !string.IsNullOrEmpty(data.GoTo) && data.GoTo != "0";
        action = (walk ? data.GoTo : data.Link) ?? string.Empty;
        return walk ? 1 : 0;
    }

    #endregion

    #region Riding, wings and models

    private static Dictionary<int, HouseData> houseDatas;

    // A mount of Config/MountProperties.xml.
    public static HouseData GetHouseDataByID(int id)
    {
        if (houseDatas == null)
        {
            houseDatas = new Dictionary<int, HouseData>();
            foreach (System.Xml.Linq.XElement x in GameGlobal.GetXElementList(GameGlobal.GetXElement(GameGlobal.GetGameResXml("Config/MountProperties.xml"), "Config"), "Mount"))
            {
                HouseData h = new HouseData
                {
                    ID = x.GetXElementAttributeInt("ID"), Type = x.GetXElementAttributeInt("Type"), Name = x.GetXElementAttributeStr("Name"),
                    Des = x.GetXElementAttributeStr("Des"), Quality = x.GetXElementAttributeInt("Quality"), Level = x.GetXElementAttributeInt("Level"),
                    Speed = x.GetXElementAttributeInt("Speed"), Height = x.GetXElementAttributeInt("Height"), Unlock = x.GetXElementAttributeStr("Unlock"),
                    AutoRiding = x.GetXElementAttributeInt("AutoRiding"), RidngCD = x.GetXElementAttributeInt("RidngCD"),
                    MUnsaddleRate = x.GetXElementAttributeInt("MUnsaddleRate"), PUnsaddleRate = x.GetXElementAttributeInt("PUnsaddleRate"),
                    MountIcon = x.GetXElementAttributeStr("MountIcon"), MountModel = x.GetXElementAttributeStr("MountModel"),
                    StandAni = x.GetXElementAttributeStr("StandAni"), RanAni = x.GetXElementAttributeStr("RanAni"),
                };
                houseDatas[h.ID] = h;
            }
        }
        HouseData data;
        houseDatas.TryGetValue(id, out data);
        return data;
    }

    // Asks the server to mount dbId; onRide runs once the request is sent.
    public static void RideHorse(int dbId, Action onRide = null, bool checkMap = true)
    {
        if (checkMap && CanShangma(GameGlobal.Data.roleData.MapCode) == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("当前地图不可骑乘坐骑"));
            return;
        }
        GameNetworkManager.SpriteQiCheng(dbId, 1);
        if (onRide != null)
        {
            onRide();
        }
    }

    // Puts the role model on the mount model: the role sits on the mount's Dummy001 point.
    public static IEnumerator LeaderShangMa(int roleId, HouseData house, bool playEffect = true, GameObject role = null, bool showRole = true)
    {
        role = role ?? GameSystem.Instance.GetGameObject(roleId);
        if (role == null || house == null)
        {
            yield break;
        }
        int mountId;
        string[] parts = house.MountModel.Split('_');
        if (parts.Length > 1 && int.TryParse(parts[1].Split('.')[0], out mountId))
        {
            GameGlobal.DicRoleIdMountId[roleId] = mountId;
        }
        bool loaded = false;
        GameObject mount = GameUtility.GetEmptyLoader("Horse", "Mount/" + house.MountModel, false, false, (a, g) => loaded = true, null, -1, null, role.layer);
        mount.transform.SetParent(role.transform.parent, false);
        mount.transform.localPosition = role.transform.localPosition;
        mount.transform.localRotation = role.transform.localRotation;
        while (!loaded && mount != null)
        {
            yield return null;
        }
        if (mount == null || role == null)
        {
            yield break;
        }
        GameObject seat = GameUtility.FindGameObjectByName(mount, "Dummy001") ?? mount;
        GameUtility.AddChild(seat, role);
        role.transform.localScale = showRole ? Vector3.one : Vector3.zero;
        HideWuqi(role);
        if (playEffect)
        {
            GameGlobal.AddEffectToRole(mount, 72, 2f);
        }
    }

    // Takes the role model off its mount; destroyMount also removes the mount model.
    public static void LeaderXiama(int roleId, bool destroyMount = true, GameObject role = null)
    {
        GameGlobal.DicRoleIdMountId.Remove(roleId);
        role = role ?? GameSystem.Instance.GetGameObject(roleId);
        if (role == null)
        {
            return;
        }
        Transform mount = role.transform.parent;
        while (mount != null && mount.name != "Horse")
        {
            mount = mount.parent;
        }
        if (mount == null)
        {
            return;
        }
        role.transform.SetParent(mount.parent, false);
        role.transform.localPosition = mount.localPosition;
        role.transform.localRotation = mount.localRotation;
        ShowWuqi(role);
        if (destroyMount)
        {
            UnityEngine.Object.Destroy(mount.gameObject);
        }
    }

    public static void StartXiaMa(RoleInfo role)
    {
        if (role != null)
        {
            LeaderXiama(role.RoleData.RoleID, true, role.GameObj);
        }
    }

    // Shows a role on its horse (the role data's ridden mount).
    public static void AddHorse(GameObject roleObj, RoleInfo role)
    {
        if (role == null || role.RoleData.HorseDbID <= 0)
        {
            return;
        }
        MountData mount = role.RoleData.MountDataList == null ? null : role.RoleData.MountDataList.Find(m => m.DbID == role.RoleData.HorseDbID);
        if (mount != null)
        {
            WorldSystem.Instance.StartCoroutine(LeaderShangMa(role.RoleData.RoleID, GetHouseDataByID(mount.MountID), false, roleObj, true));
        }
    }

    // The weapons hang under the role's Weapon nodes.
    private static IEnumerable<Transform> Weapons(GameObject role)
    {
        return role == null ? Enumerable.Empty<Transform>() : role.GetComponentsInChildren<Transform>(true).Where(t => t.name.StartsWith("Weapon", StringComparison.OrdinalIgnoreCase));
    }

    public static void HideWuqi(GameObject role)
    {
        foreach (Transform t in Weapons(role))
        {
            t.gameObject.SetActive(false);
        }
    }

    public static void ShowWuqi(GameObject role)
    {
        foreach (Transform t in Weapons(role))
        {
            t.gameObject.SetActive(true);
        }
    }

    // Hangs the wing wingId on the player's back (Bip001 Spine1); ui models use the UI layer.
    public static void AddWingOnPlayer(GameObject player, int wingId, bool ui)
    {
        DeleWingOnPlayer(player);
        if (player == null || wingId <= 0)
        {
            return;
        }
        GameObject back = GameUtility.FindGameObjectByName(player, "Bip001 Spine1") ?? player;
        GameObject wing = GameUtility.GetEmptyLoader("Wing", StringUtils.substitute("Wing/wing_{0}.unity3d", wingId), false, false, null, null, -1, null,
            ui ? LayerMask.NameToLayer("UI") : player.layer);
        GameUtility.AddChild(back, wing);
    }

    public static void DeleWingOnPlayer(GameObject player)
    {
        GameObject wing = player == null ? null : GameUtility.FindGameObjectByName(player, "Wing");
        if (wing != null)
        {
            UnityEngine.Object.Destroy(wing);
        }
    }

    // Loads the effect specialeffect/<name> under parent.
    public static GameObject AddEffect(GameObject parent, string name, AssetbundleLoaderComplete complete = null)
    {
        GameObject effect = GameUtility.GetEmptyLoader(name, StringUtils.substitute("specialeffect/{0}.unity3d", name), true, false, complete, null, -1, null, parent.layer);
        GameUtility.AddChild(parent, effect);
        return effect;
    }

    // Loads a held prop (Equip/<name>) under parent.
    public static GameObject AddEquip(Transform parent, string name, AssetbundleLoaderComplete complete)
    {
        GameObject equip = GameUtility.GetEmptyLoader(name, StringUtils.substitute("Equip/{0}.unity3d", name), false, false, complete, null, -1, null, parent.gameObject.layer);
        GameUtility.AddChild(parent.gameObject, equip);
        return equip;
    }

    // A model of a player wearing the given equipment (and wing), for a view: it is loaded under
    // parent, turned by rotY, given the animator set and handed to complete.
    public static GameObject CreatePlayer3dModel(int occupation, int sex, string name, Transform parent, List<GoodsData> goods, WingData wing,
        List<ClothesNode> clothes, float rotY, Action<GameObject> complete, int layer = -1, NDKRoleSpore.AniControllerName aniController = NDKRoleSpore.AniControllerName.Skill)
    {
        GameObject root = new GameObject(name);
        root.transform.SetParent(parent, false);
        root.transform.localRotation = Quaternion.Euler(0, rotY, 0);
        RoleModelProfile profile = RoleModelProfileExtract.GetRoleModelProfile(occupation, sex, goods, clothes);
        // The skeleton is there at once (as the leader's normal look in RoleFactory.RoleLoader): the views use the model
        // right after this call; the parts merge into it as they load.
        GameObject go = RoleFactory.GetRoleSkeleton(RoleFactory.GetRoleSkeletonPath(occupation, sex));
        profile.m_Root = go;
        GameUtility.AddChild(root, go);
        NDKRoleSpore.Instance.SetAnimator(go, occupation, sex, aniController);
        if (wing != null)
        {
            AddWingOnPlayer(go, wing.Using, true);
        }
        RoleFactory.Instance.CreateModel(profile, layer >= 0 ? layer : LayerMask.NameToLayer("UI"), (System.Action<GameObject>)null, false);
        if (complete != null)
        {
            complete(go);
        }
        return root;
    }

    public static GameObject CreatePlayer3dModel(int occupation, int sex, Transform parent, List<GoodsData> goods, WingData wing,
        List<ClothesNode> clothes, float rotY, Action<GameObject> complete, NDKRoleSpore.AniControllerName aniController = NDKRoleSpore.AniControllerName.Skill)
    {
        return CreatePlayer3dModel(occupation, sex, "Player", parent, goods, wing, clothes, rotY, complete, -1, aniController);
    }

    private static readonly Dictionary<int, Stack<GameObject>> petModels = new Dictionary<int, Stack<GameObject>>();

    // A pet model (monster model modelId) under parent, scaled and turned; a recycled one is reused.
    public static void CreatPet3dModel(int modelId, Transform parent, float scale = 100f, Vector3 iRat = default(Vector3), Action<GameObject> callBack = null)
    {
        Stack<GameObject> pool;
        // A recycled model that a scene load has destroyed since is dropped.
        while (petModels.TryGetValue(modelId, out pool) && pool.Count > 0)
        {
            GameObject pet = pool.Pop();
            if (pet != null)
            {
                PlacePet(pet, parent, scale, iRat, callBack);
                return;
            }
        }
        MonsterNode node = DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(modelId);
        GameObject holder = new GameObject("Pet_" + modelId);
        // The loaded model takes the holder's place and name (by which it is recycled): the callers read its Animator.
        GameUtility.LoadNPC(holder, "Monster/" + (node == null ? modelId.ToString() : node.ResName) + ".unity3d", LayerMask.NameToLayer("UI"), (loader, go) =>
        {
            go.name = holder.name;
            UnityEngine.Object.Destroy(holder);
            PlacePet(go, parent, scale, iRat, callBack);
        });
    }

    private static void PlacePet(GameObject pet, Transform parent, float scale, Vector3 rot, Action<GameObject> callBack)
    {
        pet.SetActive(true);
        pet.transform.SetParent(parent, false);
        pet.transform.localPosition = Vector3.zero;
        pet.transform.localEulerAngles = rot;
        pet.transform.localScale = Vector3.one * scale;
        if (callBack != null)
        {
            callBack(pet);
        }
    }

    public static void RecyclePet3dModel(GameObject pet)
    {
        int modelId;
        if (pet == null || !int.TryParse(pet.name.Replace("Pet_", string.Empty), out modelId))
        {
            return;
        }
        pet.SetActive(false);
        pet.transform.SetParent(null, false);
        Stack<GameObject> pool;
        if (!petModels.TryGetValue(modelId, out pool))
        {
            petModels[modelId] = pool = new Stack<GameObject>();
        }
        pool.Push(pet);
    }

    // The light direction of the character environment (EnvCharacterTran), as Euler angles.
    public static void SetEnvCharacterParam(Vector3 euler)
    {
        if (EnvCharacterTran != null)
        {
            EnvCharacterTran.localEulerAngles = euler;
        }
    }

    // Radial blur of the main camera around the player (off: clears it), with the blur's sample distance and length.
    public static void SetOnlyLeaderBlur(bool on, float sampleDist = 0.4f, float sampleLength = 1.75f)
    {
        if (MainGame.currentMainGame == null || MainGame.currentMainGame.m_MainCamera == null)
        {
            return;
        }
        GameObject cam = MainGame.currentMainGame.m_MainCamera.gameObject;
        ImageEffect_RadialBlur blur = cam.GetComponent<ImageEffect_RadialBlur>();
        if (blur == null && on)
        {
            blur = cam.AddComponent<ImageEffect_RadialBlur>();
        }
        if (blur != null)
        {
            blur.SetParam(sampleDist, sampleLength);
            blur.enabled = on;
        }
    }

    #endregion

    #region Head displays

    private static DamageUI NewDamageUI()
    {
        return NEW<DamageUI>(SpeechBubbleManager.single == null ? null : SpeechBubbleManager.single.transform);
    }

    // A floating number over go: type -1 green, 0 white, 1 yellow, 6 red, 7 experience.
    public static void AddDemageText(GameObject go, int type, string text, bool isSelf)
    {
        if (go != null)
        {
            NewDamageUI().InitUIPos(go, type, text, isSelf);
        }
    }

    // Experience text waits while ExpDisplayHelper holds it back, else shows at once.
    public static void AsnycAddDemageText(GameObject go, int type, string text, bool isSelf, int multiple)
    {
        if (go == null)
        {
            NewDamageUI().InitExpPos(text, multiple);
        }
        else
        {
            AddDemageText(go, type, text, isSelf);
        }
    }

    // The floating "+exp" text; multiple is the experience rate (1 normal).
    public static void AddExpText(GameObject role, string exp, double multiple)
    {
        NewDamageUI().InitExpPos(exp, (int)multiple);
    }

    public static void AddNpcDisplay(GameObject npcObj, string title, NpcInfo npc = null)
    {
        if (npcObj == null)
        {
            return;
        }
        NPCInfoDisplay display = npcObj.GetComponent<NPCInfoDisplay>() ?? npcObj.AddComponent<NPCInfoDisplay>();
        display.npcinfo = npc ?? display.npcinfo;
        display.Target = npcObj.transform;
        display.NPCNameText = title;
        display.OnStart();
    }

    public static void AddWorldBossCaiJiWuDisplay(GameObject obj, string title, NpcInfo npc)
    {
        AddNpcDisplay(obj, title, npc);
    }

    public static void AddRoleBubble(GameObject obj, NpcInfo npc)
    {
        AddNpcDisplay(obj, npc == null ? string.Empty : npc.Name, npc);
    }

    public static void AddRoleDisplay(GameObject roleObj, string title, RoleInfo role)
    {
        if (roleObj == null)
        {
            return;
        }
        RoleInfoDisplay display = roleObj.GetComponent<RoleInfoDisplay>() ?? roleObj.AddComponent<RoleInfoDisplay>();
        display.Role = role;
        display.Title = title;
        RoleData data = role == null ? null : role.RoleData;
        if (data != null)
        {
            display.BanghuiNameText = string.IsNullOrEmpty(data.BHName) ? string.Empty : "[" + data.BHName + "]";
            display.SwornNameColorInt = (uint)data.SwornBrotherNameColor;
            display.SwornTitle = data.SwornBrotherName;
            display.RoleNameColor = data.pkData != null ? NKColor.BackNameColor(data.pkData.NameColor) : Color.white;
        }
    }

    public static void AddPetDisplay(GameObject petObj, string title, PetsInfo pet)
    {
        if (petObj != null)
        {
            MonsterInfoDisplay display = petObj.GetComponent<MonsterInfoDisplay>() ?? petObj.AddComponent<MonsterInfoDisplay>();
            display.MonsterNameColor = Color.white;
        }
    }

    // MonsterAddDisplay: the monster (an NpcInfo) gets its name and blood bar.
    public static void AddMonsterDisplay(LogicEventType e, object[] args)
    {
        NpcInfo monster = args != null && args.Length > 0 ? args[0] as NpcInfo : null;
        if (monster != null && monster.GameObj != null)
        {
            MonsterInfoDisplay display = monster.GameObj.GetComponent<MonsterInfoDisplay>() ?? monster.GameObj.AddComponent<MonsterInfoDisplay>();
            display.SetDisplayInfo(monster);
        }
    }

    // A role that hit the player shows in red for the PK counter-attack.
    public static void SetAttackBackToRole(RoleInfo role, int attackBack)
    {
        RoleInfoDisplay display = role == null || role.GameObj == null ? null : role.GameObj.GetComponent<RoleInfoDisplay>();
        if (display != null)
        {
            display.RoleNameColor = attackBack > 0 ? Color.red : NKColor.BackNameColor(role.RoleData.pkData.NameColor);
        }
    }

    // Resets an NPC's talk: its running speech ends, so it starts again from the first line.
    public static void SetSingelSpeechState(NpcBubbleData npc)
    {
        SpeechBubbleManager mgr = SpeechBubbleManager.single;
        if (npc == null || mgr == null || !mgr.Speechlist.ContainsKey(npc.TalkTeam))
        {
            return;
        }
        if (DataTableManager.Get<ConfigSpeechBubbleTalk>().PlotsDict.ContainsKey(npc.TalkTeam))
        {
            mgr.DeleteSpeechByID(npc.TalkTeam);
        }
        else
        {
            mgr.Speechlist.Remove(npc.TalkTeam);
        }
    }

    // The name of a dropped pack over it, in its quality colour.
    public static void AddDropName(GameObject drop, string name, Color color, float height)
    {
        if (drop == null)
        {
            return;
        }
        Text text = NEW<Text>(drop.transform);
        text.text = name;
        text.color = color;
        text.transform.localPosition = new Vector3(0, height, 0);
    }

    public static void AddEffectFly(GameEffect effect, Vector3 pos, float radius)
    {
        if (effect != null)
        {
            effect.transform.position = pos + UnityEngine.Random.insideUnitSphere * radius;
        }
    }

    // The gem effect (JewelAttribute) flashes on every target the damage hit.
    public static void AddEffectForGem(SpriteSkillDamageData damage)
    {
        if (damage == null || damage.enemyList == null || damage.JewelAttribute < 0)
        {
            return;
        }
        foreach (DamageTarget hit in damage.enemyList)
        {
            NKCharacterInfo target = WorldSystem.Instance.GetCharacterById(hit.id);
            if (target != null && target.GameObj != null)
            {
                GameGlobal.AddEffectToRole(target.GameObj, damage.JewelAttribute, 1f);
            }
        }
    }

    #endregion

    #region Buffers, drops and the server's role events

    public static void AddBufferData(BufferData data)
    {
        List<BufferData> list = GameGlobal.Data.roleData.BufferDataList ?? (GameGlobal.Data.roleData.BufferDataList = new List<BufferData>());
        list.RemoveAll(b => b.BufferID == data.BufferID);
        list.Add(data);
        LogicEvnetSystem.Publish("BufferRefresh", "ShowAddeffect", data.BufferID);
    }

    public static void RemoveBufferData(BufferData data)
    {
        if (GameGlobal.Data.roleData.BufferDataList != null)
        {
            GameGlobal.Data.roleData.BufferDataList.RemoveAll(b => b.BufferID == data.BufferID);
        }
        LogicEvnetSystem.Publish("IniGameBufferRefresh", "ShowAddeffect");
    }

    // A new dropped pack on the player's map; the message carries only the map, so it is just logged.
    public static void ServerNewGoodsPack(NewGoodsPackData data)
    {
        NKDebugTool.Log("goods pack dropped on map " + data.mapCode);
    }

    public static void ServerDelGoodsPack(int autoId, int ownerId = -1, int type = -1)
    {
        DropPackage pack;
        if (dropPackOfDic.TryGetValue(autoId, out pack))
        {
            dropPackOfDic.Remove(autoId);
            if (pack != null)
            {
                UnityEngine.Object.Destroy(pack.gameObject);
            }
        }
    }

    // The player picked the pack up: it flies to the player before it goes.
    public static void ServerPickUpGoodsPack(int autoId, int roleId)
    {
        DropPackage pack;
        if (dropPackOfDic.TryGetValue(autoId, out pack) && pack != null)
        {
            dropPackOfDic.Remove(autoId);
            pack.SetFullBackAnimation();
        }
    }

    // A dead character comes back with full life at (x, y) (map units).
    public static void ServerRealive(int objectId, int x, int y, int direction)
    {
        NKCharacterInfo info = WorldSystem.Instance.GetCharacterById(objectId);
        if (info != null)
        {
            GameSystem.UpdateGameObjectLocalPosition2D(objectId, x * 0.001f, y * 0.001f);
            info.Hp = info.HpMAX;
        }
    }

    // The player asks to come back where they died.
    public static void RelifeOnOriginalPoint()
    {
        RoleInfo self = WorldSystem.Instance.PlayerSelf;
        if (self != null)
        {
            GameNetworkManager.SpriteRealive((int)(self.Pos.x * 1000), (int)(self.Pos.z * 1000), GameGlobal.Data.roleData.RoleDirection);
        }
    }

    // A role that must be seen (a team member, an attacker) is asked of the server when it is not shown.
    public static void MustCreateOtherRole(int roleId)
    {
        if (WorldSystem.Instance.GetRoleInfo(roleId) == null)
        {
            GameNetworkManager.S_GetRolePos(roleId);
        }
    }

    #endregion

    #region Shops, guild and social

    // The player's weekly purchases of a shop item (its id) as the server keeps them in the use limits.
    private static int WeekUsed(int id)
    {
        GoodsLimitData limit = Limit(id);
        return limit == null ? 0 : limit.WeekUseNum;
    }

    public static int GetArenaSoldNum(int id)
    {
        return WeekUsed(id);
    }

    public static int GetGuildSoldNum(int id)
    {
        return WeekUsed(id);
    }

    // The guild shop's weekly limit of the item at the shop level: ExchangeUpLimit holds one count a level.
    public static int GetGuildSellNum(ExChangeItem item, int shopLevel)
    {
        int[] limits = NKConvert.String2IntArray(item.ExchangeUpLimit, ',');
        return limits == null || limits.Length == 0 ? 0 : limits[Mathf.Clamp(shopLevel - 1, 0, limits.Length - 1)];
    }

    // The level of the guild's shop building (building 3).
    public static int GuildShopLevel()
    {
        BangHuiDetailData guild = PlayerInfo.MyGuildDetailData;
        BangHuiBuildingItemData shop = guild == null || guild.Buildings == null ? null : guild.Buildings.Find(b => b.BuildingId == 3);
        return shop == null ? 0 : shop.BuildingLevel;
    }

    // The upkeep of all the guild's buildings.
    public static int GetGuildMaintainConsume(List<BangHuiBuildingItemData> buildings)
    {
        ConfigGuild config = DataTableManager.Get<ConfigGuild>();
        return buildings == null ? 0 : buildings.Sum(b => config.GetBuildingConsum(b));
    }

    // The building row at the level; an ID of -1 means there is none.
    public static BuildLevelup BuildDataByBuildLevel(int buildingId, int level)
    {
        List<BuildLevelup> rows = DataTableManager.Get<ConfigGuild>().buildLevelup;
        int index = rows == null ? -1 : rows.FindIndex(b => b.BuildingID == buildingId && b.BuildingLevel == level);
        return index == -1 ? new BuildLevelup { ID = -1 } : rows[index];
    }

    public static ShopItemSellInfo GetArenaShopItemInfo(int id)
    {
        AncientBattleExChangeItem item;
        ShopItemSellInfo info = new ShopItemSellInfo { ID = id };
        if (AncientBattleManager.Instance.ExChangeItemsDic.TryGetValue(id, out item))
        {
            info.GoodId = item.goodid;
            info.Price = item.price;
            info.Count = item.ExchangeUpLimit - GetArenaSoldNum(id);
            info.BeSell = item.ExchangeUpLimit <= 0 || info.Count > 0;
        }
        return info;
    }

    public static ShopItemSellInfo GetGuildShopItemInfo(int id)
    {
        ExChangeItem item;
        ShopItemSellInfo info = new ShopItemSellInfo { ID = id };
        if (DataTableManager.Get<ConfigGuild>().exChangeItemsDic.TryGetValue(id, out item))
        {
            info.GoodId = item.goodid;
            info.Price = item.price;
            info.Count = GetGuildSellNum(item, GuildShopLevel()) - GetGuildSoldNum(id);
            info.BeSell = GuildShopLevel() >= item.unlock && info.Count > 0;
        }
        return info;
    }

    // The master-apprentice shop's item selling goodsId (BuyLimit: the weekly count).
    public static ShopItemSellInfo GetShiTuShopItemInfo(int goodsId)
    {
        MasterApprenticeShopNode node = DataTableManager.Get<ConfigMasterApprenticeShop>().MasterApprenticeShopXmlDic.Values.FirstOrDefault(n => n.GoodsID == goodsId);
        ShopItemSellInfo info = new ShopItemSellInfo { GoodId = goodsId };
        if (node != null)
        {
            int limit;
            int.TryParse(node.BuyLimit, out limit);
            info.ID = node.ID;
            info.Price = node.NeedMasterApprentice;
            info.Count = limit - WeekUsed(node.ID);
            info.BeSell = limit <= 0 || info.Count > 0;
        }
        return info;
    }

    // The buys left of a mall item: its BuyLimit (last number) less this week's (0: sold out); -1: no limit.
    public static int GetMallQuotaCount(NodeMall node)
    {
        if (node == null || node.BuyLimit == null || node.BuyLimit.Length == 0 || node.BuyLimit[node.BuyLimit.Length - 1] <= 0)
        {
            return -1;
        }
        return Math.Max(node.BuyLimit[node.BuyLimit.Length - 1] - WeekUsed(node.ID), 0);
    }

    public static int GetMallQuotaCountByOnlyId(int id)
    {
        NodeMall node;
        return DataTableManager.Get<ConfigMall>().MallXmlNodeDictByID.TryGetValue(id, out node) ? GetMallQuotaCount(node) : -1;
    }

    // Opens the trade bank on a goods (0: none) and path "tab_market_page_x" (market 1 the diamonds', page 1 the sale);
    // mode -1 follows the path's page, which the trade bank's opening reads from the mode (not -1: the sale).
    public static void SetTradeBankMode(bool isSearch, int goodsId, string path = "0_0_0_0", int mode = -1)
    {
        IsSetSearch = isSearch;
        TradeGoodsid = goodsId;
        TradePath = path;
        TradeModel = mode == -1 && path.Split('_')[2] != "0" ? 1 : mode;
    }

    // Team and guild calls go to their chat channels.
    public static void SendMsgTeamInfo(string msg, UIType from, ChatType chatType)
    {
        GameNetworkManager.SendChat((int)ChatTypeIndexes.Team, GameGlobal.Data.roleData.RoleName, string.Empty, msg, chatType);
    }

    public static void SendMsgGuildInfo(string msg, UIType from, ChatType chatType)
    {
        GameNetworkManager.SendChat((int)ChatTypeIndexes.Faction, GameGlobal.Data.roleData.RoleName, string.Empty, msg, chatType);
    }

    public static void ClearChatData()
    {
        GameChatLogic.WorldChatTextList.Clear();
        GameChatLogic.TeamChatTextList.Clear();
        GameChatLogic.TempChatDic.Clear();
        ChatView.ResetSendCD();
    }

    public static void ClearAnswerData()
    {
        worldAnswerData = null;
        worldAnswerStartTime = worldAnswerEndTime = DateTime.MinValue;
        isShowAnswerUIAtChangemap = false;
    }

    // The blockers of an arena stand until its fight starts.
    public static void ClearJingJiChangZuDang()
    {
        HideObject("JingJiChangZuDang");
    }

    public static void ClearAncientBattleZuDang()
    {
        HideObject("AncientBattleZuDang");
    }

    private static void HideObject(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go != null)
        {
            go.SetActive(false);
        }
    }

    // A guild event as a chat line.
    public static string FormatEventStr(GameGuildEventProtoData data)
    {
        return data == null ? string.Empty : data.ToString();
    }

    // Whether a friend request waits.
    public static bool FriendRedPointShow()
    {
        return GameGlobal.IsRoleExist() && GameGlobal.Data.roleData.ApplyFriendDict != null && GameGlobal.Data.roleData.ApplyFriendDict.Count > 0;
    }

    // Online friends first, then by friendship value and level, highest first.
    public static int SortFriendData(FriendData a, FriendData b)
    {
        if (a.OnlineState != b.OnlineState)
        {
            return b.OnlineState.CompareTo(a.OnlineState);
        }
        return a.FriendValue != b.FriendValue ? b.FriendValue.CompareTo(a.FriendValue) : b.OtherLevel.CompareTo(a.OtherLevel);
    }

    // The guild posts the player may act on: those below their own (a higher number; 0 is a plain member).
    public static List<int> CanOperationGuildMember()
    {
        int mine = GameGlobal.Data.roleData.BHZhiWu;
        return DataTableManager.Get<ConfigGuild>().permissionDic.Keys.Where(p => mine > 0 && (p > mine || p == 0)).ToList();
    }

    // A member left the guild: they leave the held member list.
    public static void PushGuildAnswer(int roleId)
    {
        if (PlayerInfo.MyGuildMemberList != null)
        {
            PlayerInfo.MyGuildMemberList.RemoveAll(m => m.RoleID == roleId);
        }
    }

    // The head mark of an NPC as its display keeps it (0: none).
    public static int GetTaskNpcHeadState(NpcInfo npc)
    {
        NPCInfoDisplay display = npc == null || npc.GameObj == null ? null : npc.GameObj.GetComponent<NPCInfoDisplay>();
        return display == null ? 0 : display.TaskState;
    }

    // Treasure-map (baotu) tasks are NPC scripts the server runs.
    public static void ReceiveBaoTuTask(int npcId)
    {
        isBaoTuTask = true;
        GameNetworkManager.SpriteRunNPCScript(npcId, (int)SystemOperations.ReceiveBaotuTask);
    }

    public static void BaotuTaskEnterCopy(int npcId)
    {
        GameNetworkManager.SpriteRunNPCScript(npcId, (int)SystemOperations.BaotuEnterCopy);
    }

    public static void BaoTuSpikSpeech(int npcId)
    {
        GameNetworkManager.SpriteRunNPCScript(npcId, (int)SystemOperations.BaotuSpeechEnd);
    }

    public static string GetPKStateIconName(PKTriggerManager.EnumPKState state)
    {
        return "pk_state_" + (int)state;
    }

    public static string GetPKMainUIStateIconName(PKTriggerManager.EnumPKState state)
    {
        return "pk_mainui_state_" + (int)state;
    }

    #endregion

    #region Settings

    // The device's class: 3 high, 2 middle, 1 low, from its memory and processor count.
    public static int BenchmarkSystem()
    {
        int memory = SystemInfo.systemMemorySize;
        int cores = SystemInfo.processorCount;
        return memory >= 4096 && cores >= 4 ? 3 : memory >= 2048 ? 2 : 1;
    }

    private static readonly string[] settingNames =
    {
        "CloseGameMusic", "CloseGameAudio", "CloseGameShake", "HideGameEffect", "HideOtherEffect", "HideChatPopupWin", "HideNPC",
        "HidePet", "HideOtherRoles", "HighFrameMode", "HighShader", "AutoTeamNotFollow", "AutoNotFight", "AutoAcceptTeamApply",
        "RefuseTeamRequest", "RefusePrivateChat", "RefuseExchangeRequest", "OpenWorldVoice", "OpenCurVoice", "CloseWifiVoice",
        "CloseTeamVoice", "CloseGuildVoice",
    };

    // The system settings live in the player preferences, one key a setting.
    public static void SaveSystemSettings()
    {
        SystemSettingData setting = GameGlobal.Data.SysSetting;
        foreach (string name in settingNames)
        {
            PlayerPrefs.SetInt("Setting_" + name, (bool)typeof(SystemSettingData).GetField(name).GetValue(setting) ? 1 : 0);
        }
        PlayerPrefs.SetInt("Setting_ShowRoleCount", setting.ShowRoleCount);
        PlayerPrefs.Save();
    }

    public static void LoadSystemSettings()
    {
        SystemSettingData setting = GameGlobal.Data.SysSetting;
        foreach (string name in settingNames)
        {
            if (PlayerPrefs.HasKey("Setting_" + name))
            {
                typeof(SystemSettingData).GetField(name).SetValue(setting, PlayerPrefs.GetInt("Setting_" + name) != 0);
            }
        }
        setting.ShowRoleCount = PlayerPrefs.GetInt("Setting_ShowRoleCount", setting.ShowRoleCount);
    }

    #endregion
}
