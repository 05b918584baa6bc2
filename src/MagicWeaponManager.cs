/*
 * Keeps a client-side record of the player's magic weapon items and scores them. It collects owned
 * goods whose config category is between 31 and 38 and groups the equipped ones in the selected
 * bar into active sets keyed "setId/level". It scores items, sets and whole bars from config
 * tables, parses set-attribute replacement strings from role data, gates features by role level
 * and asks the server to switch bars. MagicWeaponDic, CurrentSelectFabaoLanIndex and
 * CurrentActiveSetDict are shared state. CurrentActiveSetDict is recomputed only by InitItemDic
 * and RefreshCurrentActiveSets, so changing the other two leaves it stale until one of those runs.
 * MagicWeaponMergeContext binds a UI context to the merge view.
 */
#region

using System;
using System.Collections.Generic;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Client.Scene;
using TeldeRia.Network.Core;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

#endregion
using Object = UnityEngine.Object;

class MagicWeaponManager
{
    /// <summary>
    /// Server result codes that ShowErrorMsg turns into localized hints; any other code is shown as
    /// its raw number.
    /// </summary>
    public const int Error_FabaoItemNotExist = -4100;
    public const int Error_FabaoRefineConfigNotExist = -4101;
    public const int Error_FabaoCostItemNum = -4102;
    public const int Error_FabaoCostItemNotExist = -4103;
    public const int Error_FabaoCostItemRefine = -4104;
    public const int Error_FabaoCostMoney = -4105;
    public const int Error_FabaoComposeTargetErrorOccupation = -4106;

    public const int GREEN_MAGIC_WEAPON = 1;
    public const int BULE_MAGIC_WEAPON = 2;
    public const int RED_MAGIC_WEAPON = 3;
    public const int PURPLE_MAGIC_WEAPON = 4;

    /// <summary>
    /// Layout values read only by CalculateScrollRectVerticalNormalize: each cell's height, the gap
    /// between cells and the visible viewport height.
    /// </summary>
    public const int SCROLL_RECT_CELL_SIZE_Y = 98;
    public const int SCROLL_RECT_CELL_SPACING = 6;
    public const int SCROLL_RECT_HEIGHT = 561;

    /// <summary>
    /// Created on the first Instance access and dropped by DestroyInstance.
    /// </summary>
    private static MagicWeaponManager _instance;

    #region Properties
    /// <summary>
    /// Keyed by GoodsData.Id and filled only with goods that pass IsMagicWeapon; Dictionary.Add
    /// throws if the goods list repeats an Id.
    /// </summary>
    public Dictionary<long, GoodsData> MagicWeaponDic = new Dictionary<long, GoodsData>();

    public long CurrentSelectItemDbId = -1;
    /// <summary>
    /// The bar whose equipped items count for sets and scores. It is loaded from role data in the
    /// constructor and swapped briefly by GetOtherRoleFabaoLanScore.
    /// </summary>
    public int CurrentSelectFabaoLanIndex = 1;
    public int XianJiaSetId = -1;

    /// <summary>
    /// Maps "setId/level" to groups of item ids. Each group holds at most the piece count taken
    /// from the last entry of that set's SuitParameter.
    /// </summary>
    public Dictionary<string, List<List<long>>> CurrentActiveSetDict;
    /// <summary>
    /// Entries parsed from the role's FabaoSetAttr string, each followed by entries derived for set
    /// levels 2 to 4.
    /// </summary>
    public List<FabaoSetAttrReplaceData> ReplaceSetDataList;

    /// <summary>
    /// Threshold entries for level 1 of the set picked for the role's occupation, filled by
    /// InitDefaultSetData.
    /// </summary>
    public List<FabaoSetAttrData> DefaultSetDataList = new List<FabaoSetAttrData>();

    GameObject _magicWeaponItemPrefab;
    #endregion

    #region Constructed Functions
    /// <summary>
    /// The bar index is set before InitItemDic runs because RefreshCurrentActiveSets filters by it.
    /// The bar index comes from CurrentSession.roleData, while the Init methods read
    /// GameGlobal.Data.roleData.
    /// </summary>
    private MagicWeaponManager()
    {
        CurrentSelectFabaoLanIndex = GameGlobal.Data.CurrentSession.roleData.FabaoIndex;
        this.InitItemDic();
        this.InitDefaultSetData();
        this.InitReplaceSetData();
    }

    /// <summary>
    /// The first access runs the constructor, so role data must be loaded by then.
    /// InitDefaultSetData dereferences roleData without a null check.
    /// </summary>
    public static MagicWeaponManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new MagicWeaponManager();

            return _instance;
        }
    }

    /// <summary>
    /// The next Instance access builds a fresh manager from the role data current at that time.
    /// </summary>
    public static void DestroyInstance()
    {
        _instance = null;
    }
    #endregion

    /// <summary>
    /// Loaded once and parented under DataObjRoot. If the object is destroyed, Unity's null
    /// comparison is true and the next access loads it again.
    /// </summary>
    public GameObject MagicWeaponItemPrefab
    {
        get
        {
            if (_magicWeaponItemPrefab == null)
            {
                _magicWeaponItemPrefab = UIManager.Instance.LoadUiGameObject("View/MagicWeaponItem", null, false);
                _magicWeaponItemPrefab.transform.SetParent(WorldSystem.Instance.DataObjRoot.transform);
            }
            return _magicWeaponItemPrefab;
        }
    }

    /// <summary>
    /// Clears the dictionary first. With no role data or goods list it returns with the dictionary
    /// empty and CurrentActiveSetDict left as it was.
    /// </summary>
    public void InitItemDic()
    {
        this.MagicWeaponDic.Clear();
        if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.GoodsDataList == null)
            return;
        foreach (GoodsData goodsData in GameGlobal.Data.roleData.GoodsDataList)
        {
            bool isMagicWeapon = IsMagicWeapon(goodsData.GoodsID);
            if (isMagicWeapon)
                this.MagicWeaponDic.Add(goodsData.Id, goodsData);
        }
        // Set grouping depends on the dictionary just rebuilt, so it is recomputed here.
        this.RefreshCurrentActiveSets();
    }

    /// <summary>
    /// An id with no goods config is not a magic weapon.
    /// </summary>
    public bool IsMagicWeapon(int goodId)
    {
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodId);
        return goodNode != null && IsMagicWeapon(goodNode);
    }

    public bool IsMagicWeapon(GoodNode node)
    {
        if (node != null)
        {
            // Categories 31 through 38 inclusive count as magic weapons.
            return node.Categoriy >= 31 && node.Categoriy <= 38;
        }
        return false;
    }

    /// <summary>
    /// Only reports whether an item could fill an empty slot; it equips nothing. The result is true
    /// when the item fits the occupation (or its ToOccupation is -1) and no equipped item in the
    /// current bar has the same category.
    /// </summary>
    public bool AutoEquip(GoodsData goodsInPack)
    {
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsInPack.GoodsID);
        if (goodNode == null)
            return false;
        if (goodNode.ToOccupation != -1 && goodNode.ToOccupation != GameGlobal.Data.CurrentSession.roleData.Occupation)
            return false;
        GoodsData match = null;
        foreach (GoodsData matchGoodData in MagicWeaponDic.Values)
        {
            if (matchGoodData.Using == 1 && matchGoodData.FabaoIndex == CurrentSelectFabaoLanIndex)
            {
                GoodNode matchGoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(matchGoodData.GoodsID);
                if (matchGoodNode != null && matchGoodNode.Categoriy == goodNode.Categoriy)
                {
                    match = matchGoodData;
                    break;
                }
            }
        }
        return match == null;
    }

    /// <summary>
    /// Same occupation and slot checks as AutoEquip. When the slot is taken, the item must score
    /// strictly higher than the equipped one, so a tie returns false.
    /// </summary>
    public bool IsBetterThenEquipped(GoodsData goodsInPack)
    {
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsInPack.GoodsID);
        if (goodNode == null)
            return false;
        if (goodNode.ToOccupation != -1 && goodNode.ToOccupation != GameGlobal.Data.CurrentSession.roleData.Occupation)
            return false;
        GoodsData match = null;
        foreach (GoodsData matchGoodData in MagicWeaponDic.Values)
        {
            if (matchGoodData.Using == 1 && matchGoodData.FabaoIndex == CurrentSelectFabaoLanIndex)
            {
                GoodNode matchGoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(matchGoodData.GoodsID);
                if (matchGoodNode != null && matchGoodNode.Categoriy == goodNode.Categoriy  )
                {
                    match = matchGoodData;
                    break;
                }
            }
        }
        
        return match == null || this.GetItemScore(goodsInPack) > this.GetItemScore(match);
    }

    /// <summary>
    /// Any known goods id can be resolved unless its QualityID is 4. Unknown ids return false.
    /// </summary>
    public bool CanResolve(int goodId)
    {
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodId);
        return goodNode != null && goodNode.QualityID != 4;
    }

    /// <summary>
    /// The level gate comes first; after it, upgrading needs a refine config entry keyed by this
    /// goods id.
    /// </summary>
    public bool CanUpgrade(int goodId)
    {
        int level;
        if (!this.IsFuncOpen(MagicWeaponFunc.Upgrade, out level))
        {
            return false;
        }
        return DataTableManager.Get<ConfigFabaoRefine>().FabaoRefineXmlNodeDic.ContainsKey(goodId);
    }

    /// <summary>
    /// After the level gate, only QualityID 2, 3 or 4 can be cast. Unknown ids return false.
    /// </summary>
    public bool CanCast(int goodId)
    {
        int level;
        if (!this.IsFuncOpen(MagicWeaponFunc.Cast, out level))
        {
            return false;
        }
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodId);
        if (goodNode != null)
        {
            return goodNode.QualityID == 2 || goodNode.QualityID == 3 || goodNode.QualityID == 4;
        }
        return false;
    }

    public void ShowErrorMsg(int errorId)
    {
        switch (errorId)
        {
            case Error_FabaoItemNotExist:
                HintMsgView.Hint(GameGlobal.GetLang("选择的法宝不存在"));
                break;
            case Error_FabaoRefineConfigNotExist:
                HintMsgView.Hint(GameGlobal.GetLang("升阶配置不存在"));
                break;
            case Error_FabaoCostItemNum:
                HintMsgView.Hint(GameGlobal.GetLang("消耗品数量错误"));
                break;
            case Error_FabaoCostItemNotExist:
                HintMsgView.Hint(GameGlobal.GetLang("消耗品不存在"));
                break;
            case Error_FabaoCostItemRefine:
                HintMsgView.Hint(GameGlobal.GetLang("消耗品法宝阶数错误"));
                break;
            case Error_FabaoCostMoney:
                HintMsgView.Hint(GameGlobal.GetLang("金币不足"));
                break;
            case Error_FabaoComposeTargetErrorOccupation:
                HintMsgView.Hint(GameGlobal.GetLang("合成目标物品与职业不符"));
                break;
            default:
                HintMsgView.Hint(errorId.ToString());
                break;
        }
    }

    /// <summary>
    /// Returns a ScrollRect verticalNormalizedPosition (1 is the top) that centres the 1-based cell
    /// index in the viewport. For 10 cells and index 3, height = 98*10 + 6*9 = 1034. The offset is
    /// 2*104 + 49 + 280 = 537, so t = 1 - 537/1034 ≈ 0.48.
    /// </summary>
    public float CalculateScrollRectVerticalNormalize(int totalNum, int index)
    {
        // A single cell or an index below 1 stays at the top.
        if (totalNum <= 1 || index < 1)
            return 1;

        int height = SCROLL_RECT_CELL_SIZE_Y * totalNum + SCROLL_RECT_CELL_SPACING * (totalNum - 1);
        // 98/2 and 561/2 use integer division and give 49 and 280 before the float division. The
        // result is not clamped to 0..1.
        float t = 1 - ((index - 1) * (SCROLL_RECT_CELL_SIZE_Y + SCROLL_RECT_CELL_SPACING) + SCROLL_RECT_CELL_SIZE_Y / 2 + SCROLL_RECT_HEIGHT / 2) / (float)height;

        return t;
    }

    public void RefreshCurrentActiveSets()
    {
        this.CurrentActiveSetDict = this.GetActivceSetFromItems(this.MagicWeaponDic);
    }

    /// <summary>
    /// Filters by the CurrentSelectFabaoLanIndex field rather than by anything in the argument, so
    /// callers for another bar must change that field first.
    /// </summary>
    public Dictionary<string, List<List<long>>> GetActivceSetFromItems(Dictionary<long, GoodsData> magicWeaponDic)
    {
        Dictionary<string, List<long>> itemDic = new Dictionary<string, List<long>>();
        foreach (KeyValuePair<long, GoodsData> pair in magicWeaponDic)
        {
            // Only items in use (Using > 0) and placed in the current bar take part.
            if (pair.Value.Using > 0 && pair.Value.FabaoIndex == CurrentSelectFabaoLanIndex)
            {
                GoodNode goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(pair.Value.GoodsID);
                if (goodsNode != null && goodsNode.FabaoSetId != 0)
                {
                    // An item at refine level 3 adds its id under "setId/1", "setId/2" and
                    // "setId/3", so it counts toward every lower set level. Refine level 0 adds
                    // nothing.
                    for (int level = 1; level <= goodsNode.FabaoRefineLv; level++)
                    {
                        string key = goodsNode.FabaoSetId.ToString() + "/" + level.ToString();
                        if (itemDic.ContainsKey(key))
                        {
                            itemDic[key].Add(pair.Value.Id);
                        }
                        else
                        {
                            List<long> list = new List<long>();
                            list.Add(pair.Value.Id);
                            itemDic.Add(key, list);
                        }
                    }
                }
            }
        }

        Dictionary<string, List<List<long>>> activeSetDic = new Dictionary<string, List<List<long>>>();
        foreach (KeyValuePair<string, List<long>> pair in itemDic)
        {
            List<List<long>> activeList = new List<List<long>>();

            // Keys with no set config are dropped from the result.
            FabaoSetDataItem fabaoSetData = DataTableManager.Get<ConfigFabaoSet>().GetFabaoSetDataItemById(pair.Key);
            if (fabaoSetData != null)
            {
                string[] paramDataItems = fabaoSetData.SuitParameter.Split('|');
                // The piece count of the last '|' entry sets the group size. With "2:a|4:b", six
                // ids form groups of 4 and 2. A malformed entry makes int.Parse throw.
                int minCount = int.Parse(paramDataItems[paramDataItems.Length - 1].Split(':')[0]);

                // Ids fill the newest group until it reaches minCount, then a new group starts.
                for (int i = 0; i < pair.Value.Count; i++)
                {
                    if (activeList.Count == 0)
                    {
                        List<long> list = new List<long>();
                        list.Add(pair.Value[i]);
                        activeList.Add(list);
                    }
                    else
                    {
                        if (activeList[activeList.Count - 1].Count < minCount)
                        {
                            activeList[activeList.Count - 1].Add(pair.Value[i]);
                        }
                        else
                        {
                            List<long> list = new List<long>();
                            list.Add(pair.Value[i]);
                            activeList.Add(list);
                        }
                    }
                }
                activeSetDic.Add(pair.Key, activeList);
            }
        }
        return activeSetDic;
    }

    /// <summary>
    /// Adds item scores for the current bar's equipped items, then a set score for every group in
    /// CurrentActiveSetDict. The second part is only as fresh as the last refresh.
    /// </summary>
    public int GetFabaoLanScore()
    {
        int score = 0;
        foreach (KeyValuePair<long, GoodsData> pair in MagicWeaponDic)
        {
            if (pair.Value.Using > 0 && pair.Value.FabaoIndex == MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex)
            {
                score += this.GetItemScore(pair.Value);
            }
        }

        if (this.CurrentActiveSetDict == null)
        {
            return score;
        }

        foreach (KeyValuePair<string, List<List<long>>> pair in this.CurrentActiveSetDict)
        {
            foreach (List<long> list in pair.Value)
            {
                score += this.GetSetScore(pair.Key, list.Count);
            }
        }
        return score;
    }

    /// <summary>
    /// Scores another role's bar without touching this role's dictionary. Bar index 0 or a missing
    /// goods list scores 0, and tempDic.Add throws on a repeated Id.
    /// </summary>
    public int GetOtherRoleFabaoLanScore(RoleDataSelect otherRoleData)
    {
        if (otherRoleData.FabaoIndex == 0)
        {
            return 0;
        }

        if (otherRoleData.GoodsDataList == null)
        {
            return 0;
        }

        int score = 0;
        Dictionary<long,GoodsData> tempDic = new Dictionary<long, GoodsData>();

        foreach(GoodsData data in otherRoleData.GoodsDataList)
        {
            if (data.Using > 0 && data.FabaoIndex == otherRoleData.FabaoIndex)
            {
                score += GetItemScore(data);
                tempDic.Add(data.Id, data);    
            }
        }

        Dictionary<string,List<List<long>>> tempSetDic;
        int savedLanIndex = CurrentSelectFabaoLanIndex;
        // GetActivceSetFromItems filters by this field, so it is pointed at the other role's bar
        // and restored in finally, even if parsing throws.
        CurrentSelectFabaoLanIndex = otherRoleData.FabaoIndex;
        try
        {
            tempSetDic = GetActivceSetFromItems(tempDic);
        }
        finally
        {
            CurrentSelectFabaoLanIndex = savedLanIndex;
        }
        foreach (KeyValuePair<string, List<List<long>>> pair in tempSetDic)
        {
            foreach (List<long> list in pair.Value)
            {
                score += GetSetScore(pair.Key, list.Count);
            }
        }

        return score;
    }

    /// <summary>
    /// Sums entry scores over every online entry of both FabaoProperty and EpicPro. Missing or
    /// empty collections add nothing.
    /// </summary>
    public int GetItemScore(GoodsData data)
    {
        int score = 0;

        if (data.FabaoProperty != null && data.FabaoProperty.online != null && data.FabaoProperty.online.Count > 0)
        {
            foreach (EquipProAgile pair in data.FabaoProperty.online.Values)
            {
                if (pair.vale.Count > 0)
                {
                    for (int i = 0; i < pair.vale.Count; i++)
                    {
                        score += GetEntryScore(pair.vale[i].ID, pair.vale[i].vale);
                    }
                }
            }
        }

        if (data.EpicPro != null && data.EpicPro.online != null && data.EpicPro.online.Count > 0)
        {
            foreach (EquipProAgile pair in data.EpicPro.online.Values)
            {
                if (pair.vale.Count > 0)
                {
                    for (int i = 0; i < pair.vale.Count; i++)
                    {
                        score += GetEntryScore(pair.vale[i].ID, pair.vale[i].vale);
                    }
                }
            }
        }
        return score;
    }

    /// <summary>
    /// The config score is multiplied by the entry's value and truncated toward zero. A Score of
    /// 1.5 with value 3 gives 4.5, which becomes 4. Unknown entry ids score 0.
    /// </summary>
    public int GetEntryScore(int entryId, int vale)
    {
        EntryDescribeNode node = DataTableManager.Get<ConfigEntryDescribe>().GetEntryDescribeNodeByID(entryId);
        if (node != null)
        {
            return (int)(node.Score * vale);
        }
        return 0;
    }

    /// <summary>
    /// Thresholds add up. With "2:a|4:b", a group of 4 scores both a and b, and a group of 3 scores
    /// only a. Each effect is scored at the set config's RefineLevel.
    /// </summary>
    public int GetSetScore(string setKey, int num)
    {
        int score = 0;
        FabaoSetDataItem setData = DataTableManager.Get<ConfigFabaoSet>().GetFabaoSetDataItemById(setKey);
        if (setData != null)
        {
            Dictionary<int, int> setDetail = Instance.ParseFabaoSuitParameter(setData.SuitParameter);
            foreach (KeyValuePair<int, int> pair in setDetail)
            {
                if (pair.Key <= num)
                {
                    FabaoSetParamDataItem paramData = DataTableManager.Get<ConfigFabaoSetParam>().GetFabaoSetParamDataItemById(pair.Value);
                    if (paramData != null)
                    {
                        score += GetGemCombinationScore(paramData.EffectId, setData.RefineLevel);
                    }
                }
            }
        }

        return score;
    }

    /// <summary>
    /// Effects below quality 4 use the node's flat Score. Others sum the attribute scores of all
    /// eleven activate effects at the refine level. Unknown effect ids score 0.
    /// </summary>
    public int GetGemCombinationScore(int effectId, int refineLevel)
    {
        int score = 0;

        GemCombinationNode node;
        if (DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic.TryGetValue(effectId, out node))
        {
            if (node.QualityID < 4)
            {
                score += node.Score;
            }
            else
            {
                score += GetAttrScore(node.ActivateEffect1, refineLevel);
                score += GetAttrScore(node.ActivateEffect2, refineLevel);
                score += GetAttrScore(node.ActivateEffect3, refineLevel);
                score += GetAttrScore(node.ActivateEffect4, refineLevel);
                score += GetAttrScore(node.ActivateEffect5, refineLevel);
                score += GetAttrScore(node.ActivateEffect6, refineLevel);
                score += GetAttrScore(node.ActivateEffect7, refineLevel);
                score += GetAttrScore(node.ActivateEffect8, refineLevel);
                score += GetAttrScore(node.ActivateEffect9, refineLevel);
                score += GetAttrScore(node.ActivateEffect10, refineLevel);
                score += GetAttrScore(node.ActivateEffect11, refineLevel);
            }
        }

        return score;
    }

    /// <summary>
    /// Only two-element arrays count, and only the first element (the attribute id) is used. Score
    /// is indexed by level - 1, so level must be at least 1 and within Score's length.
    /// </summary>
    public int GetAttrScore(int[] activateEffect, int level)
    {
        if (activateEffect.Length == 2)
        {
            FabaoAttrDataItem attrData = DataTableManager.Get<ConfigFabaoAttr>().GetFabaoAttrDataItemById(activateEffect[0]);
            if (attrData != null)
            {
                return attrData.Score[level - 1];
            }

            return 0;
        }

        return 0;
    }

    /// <summary>
    /// The XianjiaFabaoSuitID parameter is a comma list indexed by occupation number. A missing
    /// parameter, a short list or a non-number throws here. Each SuitParameter threshold whose
    /// param and effect both resolve adds one entry, and each entry holds only ActivateEffect1's
    /// attribute.
    /// </summary>
    public void InitDefaultSetData()
    {
        this.DefaultSetDataList.Clear();
        string[] setArray = DataTableManager.Get<ConfigSystemParams>().Dict["XianjiaFabaoSuitID"].Value.Split(',');
        int setId = int.Parse(setArray[GameGlobal.Data.roleData.Occupation]);
        // Only level 1 of the set is read.
        string key = setId + "/1";
        FabaoSetDataItem setData = DataTableManager.Get<ConfigFabaoSet>().GetFabaoSetDataItemById(key);
        if (setData != null)
        {
            Dictionary<int, int> setDetail = this.ParseFabaoSuitParameter(setData.SuitParameter);
            foreach (KeyValuePair<int, int> pair in setDetail)
            {
                FabaoSetParamDataItem paramData = DataTableManager.Get<ConfigFabaoSetParam>().GetFabaoSetParamDataItemById(pair.Value);
                GemCombinationNode node;
                if (paramData != null && DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic.TryGetValue(paramData.EffectId, out node))
                {
                    FabaoSetAttrData duple = new FabaoSetAttrData();
                    duple.SetId = setId;
                    duple.Level = setData.RefineLevel;
                    duple.Name = setData.Name;
                    duple.ItemNum = pair.Key;
                    duple.EffectId = paramData.EffectId;
                    duple.WashType = paramData.WashAttrType;

                    duple.AttrsList = new List<FabaoAttrDataItem>();
                    this.AddAttrData(node.ActivateEffect1, duple.AttrsList);
                    DefaultSetDataList.Add(duple);
                }
            }
        }
    }

    public void InitReplaceSetData()
    {
        this.ReplaceSetDataList = this.GetReplaceSetDataList(GameGlobal.Data.roleData.FabaoSetAttr);
    }

    /// <summary>
    /// The string holds ';'-separated entries of five comma fields: bar index, set id, effect id,
    /// origin attribute id and result attribute id. Entries with any other field count are skipped,
    /// and a non-numeric field makes int.Parse throw. Null or empty input gives an empty list.
    /// </summary>
    public List<FabaoSetAttrReplaceData> GetReplaceSetDataList(string dataString)
    {
        List<FabaoSetAttrReplaceData> list = new List<FabaoSetAttrReplaceData>();
        if (!string.IsNullOrEmpty(dataString))
        {
            string[] swapDataStrings = dataString.Split(';');
            foreach (string swapDataString in swapDataStrings)
            {
                string[] dataStrings = swapDataString.Split(',');
                if (dataStrings.Length == 5)
                {
                    FabaoSetAttrReplaceData data = new FabaoSetAttrReplaceData();
                    data.FabaoLanIndex = int.Parse(dataStrings[0]);
                    data.SetId = int.Parse(dataStrings[1]);
                    data.EffectId = int.Parse(dataStrings[2]);
                    data.OriginAttrId = int.Parse(dataStrings[3]);
                    data.ResultAttrId = int.Parse(dataStrings[4]);
                    list.Add(data);

                    // Each stored replacement also applies to the matching effect at higher set
                    // levels, so those entries are added right after it.
                    List<FabaoSetAttrReplaceData> relativeDatas = this.GetRelativeSetAttrReplaceData(data.FabaoLanIndex,
                        data.SetId, data.EffectId, data.OriginAttrId, data.ResultAttrId);
                    for (int i = 0; i < relativeDatas.Count; i++)
                    {
                        list.Add(relativeDatas[i]);
                    }
                }
            }
        }

        return list;
    }


    /// <summary>
    /// Finds the piece count at which this effect sits in the level-1 set. For each of levels 2 to
    /// 4 that has a config, it then copies the same replacement onto whichever effect sits at that
    /// piece count. If the effect is the 4-piece bonus at level 1, it yields the 4-piece effects of
    /// levels 2, 3 and 4.
    /// </summary>
    public List<FabaoSetAttrReplaceData> GetRelativeSetAttrReplaceData(int fabaoLanIndex, int setId, int effectId, int originAttrId, int resultAttrId)
    {
        List<FabaoSetAttrReplaceData> oneSetList = new List<FabaoSetAttrReplaceData>();

        FabaoSetParamDataItem setParamData = DataTableManager.Get<ConfigFabaoSetParam>().GetFabaoSetParamDataItemByEffectId(effectId);
        if (setParamData == null)
        {
            return oneSetList;
        }

        // Zero means the effect is not in the level-1 set, so there is nothing to carry upward.
        int pieceCount = this.GetActiveSuitNum(setId, setParamData.ID);
        if (pieceCount == 0)
        {
            return oneSetList;
        }

        for (int level = 2; level <= 4; level++)
        {
            string key = setId + "/" + level;
            FabaoSetDataItem setData = DataTableManager.Get<ConfigFabaoSet>().GetFabaoSetDataItemById(key);
            if (setData != null)
            {
                Dictionary<int, int> setDetail = this.ParseFabaoSuitParameter(setData.SuitParameter);
                if (setDetail.ContainsKey(pieceCount))
                {
                    FabaoSetParamDataItem paramData = DataTableManager.Get<ConfigFabaoSetParam>().GetFabaoSetParamDataItemById(setDetail[pieceCount]);
                    if (paramData != null)
                    {
                        FabaoSetAttrReplaceData itemData = new FabaoSetAttrReplaceData();
                        itemData.FabaoLanIndex = fabaoLanIndex;
                        itemData.SetId = setId;
                        itemData.EffectId = paramData.EffectId;
                        itemData.OriginAttrId = originAttrId;
                        itemData.ResultAttrId = resultAttrId;
                        oneSetList.Add(itemData);
                    }
                }
            }
        }

        return oneSetList;
    }

    /// <summary>
    /// Reverse lookup in the level-1 SuitParameter: it returns the piece count whose param id
    /// matches. It returns 0 when the set or the param is missing.
    /// </summary>
    private int GetActiveSuitNum(int setId, int setParamId)
    {
        string key = setId + "/1";
        FabaoSetDataItem setData = DataTableManager.Get<ConfigFabaoSet>().GetFabaoSetDataItemById(key);
        if (setData == null)
        {
            return 0;
        }

        Dictionary<int, int> setDetail = this.ParseFabaoSuitParameter(setData.SuitParameter);
        foreach (KeyValuePair<int, int> pair in setDetail)
        {
            if (pair.Value == setParamId)
            {
                return pair.Key;
            }
        }

        return 0;
    }

    /// <summary>
    /// "2:101|4:102" becomes {2:101, 4:102}. Pieces without exactly one ':' are skipped, and a
    /// repeated piece count keeps the later value. An empty string gives an empty dictionary.
    /// </summary>
    public Dictionary<int, int> ParseFabaoSuitParameter(string suitParameter)
    {
        Dictionary<int, int> dicSet = new Dictionary<int, int>();
        string[] itemDataItem = suitParameter.Split('|');
        foreach (string itemdata in itemDataItem)
        {
            string[] itemDetail = itemdata.Split(':');
            if (itemDetail.Length == 2)
            {
                int key = int.Parse(itemDetail[0]);
                int value = int.Parse(itemDetail[1]);
                dicSet[key] = value;
            }
        }
        return dicSet;
    }

    /// <summary>
    /// The hint is shown before any removal and only for bars 1 and 2. Other indices still have
    /// their entries removed silently.
    /// </summary>
    public void ResetReplaceData(int fabaoLanIndex)
    {
        switch (fabaoLanIndex)
        {
            case 1:
                HintMsgView.Hint(GameGlobal.GetLang("还原法宝栏一成功"));
                break;
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("还原法宝栏二成功"));
                break;
        }

        // Walking backwards keeps RemoveAt from shifting entries that are not checked yet.
        for (int i = ReplaceSetDataList.Count - 1; i >= 0; i--)
        {
            if (ReplaceSetDataList[i].FabaoLanIndex == fabaoLanIndex)
            {
                ReplaceSetDataList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// For another role, its FabaoSetAttr string is parsed on every call instead of reading the
    /// cached ReplaceSetDataList. Result attribute ids with no config are left out.
    /// </summary>
    public List<FabaoAttrDataItem> GetReplaceSetAttrData(int setId, int effectId, int fabaoLanIndex, RoleDataSelect otherRoleData = null)
    {
        List<FabaoSetAttrReplaceData> dataList;
        if (otherRoleData == null)
        {
            dataList = ReplaceSetDataList;
        }
        else
        {
            dataList = GetReplaceSetDataList(otherRoleData.FabaoSetAttr);
        }

        List<FabaoAttrDataItem> list = new List<FabaoAttrDataItem>();
        foreach (FabaoSetAttrReplaceData data in dataList)
        {
            if (data.FabaoLanIndex == fabaoLanIndex && data.SetId == setId && data.EffectId == effectId)
            {
                FabaoAttrDataItem attrDataItem = DataTableManager.Get<ConfigFabaoAttr>().GetFabaoAttrDataItemById(data.ResultAttrId);
                if (attrDataItem != null)
                {
                    list.Add(attrDataItem);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Same two-element rule as GetAttrScore; the attribute is added only if its config exists.
    /// </summary>
    private void AddAttrData(int[] activateEffect, List<FabaoAttrDataItem> list)
    {
        if (activateEffect.Length == 2)
        {
            FabaoAttrDataItem attrData = DataTableManager.Get<ConfigFabaoAttr>().GetFabaoAttrDataItemById(activateEffect[0]);
            if (attrData != null)
            {
                list.Add(attrData);
            }
        }
    }

    /// <summary>
    /// Returns an empty string, or ';' followed by the attached attribute's localized description
    /// formatted with its level value. The length check skips levels past AttrNum, but level must
    /// still be at least 1.
    /// </summary>
    public string GetAttachAttr(FabaoAttrDataItem attrData, int level)
    {
        string attachInfo = string.Empty;

        if (attrData.AttachID != 0)
        {
            FabaoAttrDataItem attachData = DataTableManager.Get<ConfigFabaoAttr>().GetFabaoAttrDataItemById(attrData.AttachID);
            if (attachData != null && attachData.AttrNum.Length >= level)
            {
                attachInfo += ";";
                attachInfo += string.Format(GameGlobal.GetLang(attachData.AttrDescribe), attachData.AttrNum[level - 1]);
            }
        }

        return attachInfo;
    }

    /// <summary>
    /// Built once and shared by every instance, since the comparison reads only its arguments and
    /// the global config.
    /// </summary>
    static Comparison<GoodsData> usingQualityLevelComparison;
    /// <summary>
    /// Sorts the caller's list in place, since tempList is the same reference. Order is higher
    /// Using first, then higher Quality, then higher UnLockLevel, so an equipped item comes before
    /// an unequipped one of better quality.
    /// </summary>
    public void GetOrderedList(List<GoodsData> itemList)
    {
        if (itemList == null) return;
        if (itemList.Count <= 1) return;
        List<GoodsData> tempList = itemList;

        if (usingQualityLevelComparison == null)
        {
            usingQualityLevelComparison = delegate(GoodsData x, GoodsData y)
            {
                // Throws if a GoodsID has no ConfigGoods node.
                int xNeedLv = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(x.GoodsID).UnLockLevel;
                int yNeedLv = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(y.GoodsID).UnLockLevel;

                // Returning -1 places x first. Every unequal case that does not favour y falls
                // through to -1.
                if (x.Using == y.Using && x.Quality == y.Quality && xNeedLv == yNeedLv)
                {
                    return 0;
                }
                else if (x.Using < y.Using)
                {
                    return 1;
                }
                else if (x.Using == y.Using && x.Quality < y.Quality)
                {
                    return 1;
                }
                else if (x.Using == y.Using && x.Quality == y.Quality && xNeedLv < yNeedLv)
                {
                    return 1;
                }
                return -1;
            };
        }
        tempList.Sort(usingQualityLevelComparison);

    }
    #region Magic Weapon

    /// <summary>
    /// Shows the network wait indicator and sends "roleId:index" to the server. The local bar index
    /// is not changed here.
    /// </summary>
    public void SwitchFabaoLan(int index)
    {
        HintMsgView.ShowNetWaiting(10f, 2.0f);
        string packet = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, index);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, packet, (int)TCPServerCmds.CMD_SPR_SELECT_FABAO_MANAGER));
    }
    #endregion


    /// <summary>
    /// The FaoBaoFunctionOpen parameter is parsed into the cache on the first call. Its positions
    /// 0, 1 and 2 are the required levels for Cast, Upgrade and Extract. A missing position, Wear
    /// and any other function are treated as open. level reports the required level, or 1 when none
    /// applies.
    /// </summary>
    public bool IsFuncOpen(MagicWeaponFunc funcId, out int level)
    {
        level = 1;
        if (_funOpenLevel == null)
        {
            _funOpenLevel = new List<int>();
            string openLevel = DataTableManager.Get<ConfigSystemParams>().GetValueByName("FaoBaoFunctionOpen");
            var tem = openLevel.Split(',');
            for (int i = 0; i < tem.Length; i++)
            {
                _funOpenLevel.Add(int.Parse(tem[i]));
            }
        }


        switch (funcId)
        {
            case MagicWeaponFunc.Wear:
                return true;
            case MagicWeaponFunc.Cast:
                if (_funOpenLevel.Count >= 1)
                {
                    level = _funOpenLevel[0];
                    return GameGlobal.Data.roleData.Level >= _funOpenLevel[0];
                }
                return true;
            case MagicWeaponFunc.Upgrade:
                if (_funOpenLevel.Count >= 2)
                {
                    level = _funOpenLevel[1];
                    return GameGlobal.Data.roleData.Level >= _funOpenLevel[1];
                }
                return true;
            case MagicWeaponFunc.Extract:
                if (_funOpenLevel.Count >= 3)
                {
                    level = _funOpenLevel[2];
                    return GameGlobal.Data.roleData.Level >= _funOpenLevel[2];
                }
                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// Stays null until the first IsFuncOpen call and is never reparsed afterwards.
    /// </summary>
    List<int> _funOpenLevel;
}

/// <summary>
/// Binds this context to UIType.MagicWeaponMergeView through the base constructor.
/// </summary>
public class MagicWeaponMergeContext : BaseContext
{
    public MagicWeaponMergeContext()
    : base(UIType.MagicWeaponMergeView)
    {
    }
}
