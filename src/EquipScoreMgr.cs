/*
 * Scores an equipment item, and the equipped set as a whole, by turning the item's stats into one
 * weighted number whose weights come from the ConfigFightingmark table. GetEquipScore is the main
 * path: it resolves an occupation, can rebuild a temporary item from substitute properties, and
 * adds a base-property score, an affix score, an AppendPropLev score, a forge score and a gem
 * score. Init must fill the shared caches before any weights are read; GetScore_Base calls it, so
 * it runs before the other helpers in each scoring path. The singleton instance carries state
 * across calls: the bUseSubstitute flag, which GetEquipScore sets and clears and which the affix
 * readers consult, plus the otherOccupation and otherRoleDataSelect overrides set by callers.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using TeldeRia.Common.Data;
using TeldeRia.Util;
using TeldeRia.Common.Manager;

/// <summary>
/// 装备评分
/// </summary>
public class EquipScoreMgr
{
    /// <summary>
    /// Backing field for Share, created on first access and then reused for the rest of the
    /// process.
    /// </summary>
    static EquipScoreMgr share;

    /// <summary>
    /// Weight table keyed by FightingmarkEmun, filled by Init. Every score multiplies a stat by
    /// ValueList[1] of its entry, so lookups for keys missing from the table throw, except the two
    /// keys that GetScore_3 guards with ContainsKey.
    /// </summary>
    private Dictionary<FightingmarkEmun, FightingmarkNode> _fightingmarkNodeXml;

    //统计装备分的时候是否优先使用替代属性
    private bool bUseSubstitute = false;

    // 当前查看的角色数据
    public RoleData otherRoleDataSelect = null;

    /// <summary>
    /// Holds the same eleven keys that GetScore_Base weights, in the order minimum defenses, attack
    /// bounds, life, then the four hit and dodge entries.
    /// </summary>
    public FightingmarkEmun[] FightingmarkTable = new FightingmarkEmun[]
                                                                                    {
                                                                                    FightingmarkEmun.MinDefense,     //最小物理防御
																					FightingmarkEmun.MinMDefense,    //最小法术防御
																					FightingmarkEmun.MinAttack,      //最小物理攻击
																					FightingmarkEmun.MaxAttack,      //最大物理攻击
																					FightingmarkEmun.MinMAttack,     //最小魔法攻击
																					FightingmarkEmun.MaxMAttack,     //最大魔法攻击
																					FightingmarkEmun.MaxLifeV,       //最大生命
																					FightingmarkEmun.EXCELLENCEPORP6,//命中
																					FightingmarkEmun.EXCELLENCEPORP12,//闪避
																					FightingmarkEmun.EXCELLENCEPORP19,//魔法命中
																					FightingmarkEmun.EXCELLENCEPORP25//魔法闪避


                                                                                    };

    /// <summary>
    /// When left at -1, GetEquipScore works out the occupation from role data. Any other value is
    /// used as the occupation directly, and only GetEquipScore reads this field.
    /// </summary>
    public int otherOccupation = -1;

    private EquipScoreMgr()
    {
    }

    /// <summary>
    /// Lazily creates the only instance, because the constructor is private.
    /// GetAllProByFightmarkAllType is static and reads bUseSubstitute through this instance, so
    /// scoring must go through Share.
    /// </summary>
    public static EquipScoreMgr Share
    {
        get
        {
            if (share == null)
            {
                share = new EquipScoreMgr();
            }
            return share;
        }
    }

    /// <summary>
    /// Fills five shared caches only when they are still null, so repeated calls are cheap and
    /// GetScore_Base can call this before every score. The caches persist on GlobalMethod and
    /// NKGlobalStringMgr rather than on this object.
    /// </summary>
    public void Init()
    {
        // The category lists come from comma-separated system parameters. GetGemScore uses them to
        // decide whether an item counts as armor or jewelry when it picks a gem score column.
        if (GlobalMethod.gemArmor == null)
        {
            string tempStr = DataTableManager.Get<ConfigSystemParams>().GetValueByName("ArmorCategoriy");
            GlobalMethod.gemArmor = NKConvert.String2IntArray(tempStr, ',').ToList();
        }

        if (GlobalMethod.gemJewelry == null)
        {
            string tempStr = DataTableManager.Get<ConfigSystemParams>().GetValueByName("JewelryCategoriy");
            GlobalMethod.gemJewelry = NKConvert.String2IntArray(tempStr, ',').ToList();
        }


        // PreCacheXmlNodes runs before the dictionary is read so that FightingmarkXmlNodeDict is
        // populated. The same dictionary is captured here and read later through
        // _fightingmarkNodeXml.
        if (_fightingmarkNodeXml == null)
        {
            DataTableManager.Get<ConfigFightingmark>().PreCacheXmlNodes();
            _fightingmarkNodeXml = DataTableManager.Get<ConfigFightingmark>().FightingmarkXmlNodeDict;
        }

        // Both rate arrays stay as strings split on ','. Each consumer parses the element at an
        // AppendPropLev index on demand, so index n holds the rate for level n.
        if (NKGlobalStringMgr.Instance.m_zhuijiaAttacks == null)
        {
            NKGlobalStringMgr.Instance.m_zhuijiaAttacks = GameGlobal.GetSystemParamByName("ZhuiJiaLevelAddAttackRates").Split(',');
        }

        if (NKGlobalStringMgr.Instance.m_zhuijiaHPs == null)
        {
            NKGlobalStringMgr.Instance.m_zhuijiaHPs = GameGlobal.GetSystemParamByName("ZhuiJiaLevelAddDefenseRates").Split(',');
        }
    }

    public void Destroy()
    {
    }

    /// <summary>
    /// 装备评分
    /// </summary>
    /// <param name="gd"></param>
    /// <param name="bUseSub">是否使用替代属性</param>
    /// <returns></returns>
    public int GetEquipScore(GoodsData gd, bool bUseSub = false)
    {
        // The resolved occupation. It stays 0 when otherOccupation is -1 and no
        // role exists.
        int occupation = 0;

        // A null item scores 0 before any table lookup, and the substitute flag is not touched on
        // this path.
        if (gd == null)
        {
            return 0;
        }

        // getOc stays true until an item in the viewed role's list matches gd.Id, and only then
        // does that role's occupation win. For example, with otherRoleDataSelect set and gd found
        // in its GoodsDataList, the viewed role's Occupation is used; if gd is not found, the
        // local role's Occupation is used instead.
        bool getOc = true;
        // When no role exists and no override is set, occupation stays 0. That 0 then feeds
        // GetBaseAtkV and GetBaseHpV as an ordinary occupation value.
        if (otherOccupation == -1)
        {
            if (GameGlobal.IsRoleExist())
            {
                if (otherRoleDataSelect != null && otherRoleDataSelect.GoodsDataList != null)
                {
                    foreach (GoodsData itemGoodsData in otherRoleDataSelect.GoodsDataList)
                    {
                        if (itemGoodsData.Id == gd.Id)
                        {
                            occupation = otherRoleDataSelect.Occupation;
                            getOc = false;
                        }
                    }
                    if (getOc)
                    {
                        occupation = GameGlobal.Data.roleData.Occupation;
                    }
                }
                else
                {
                    occupation = GameGlobal.Data.roleData.Occupation;
                }
            }
        }
        else
        {
            occupation = otherOccupation;
        }

        // The flag is instance state read by ReturnsToCalculateValue, GetAllProByFightmarkType and
        // GetAllProByFightmarkAllType. It must be set before those run, and each return below this
        // point clears it, so later callers see false again.
        bUseSubstitute = bUseSub;

        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        if (goodNode == null)
        {
            bUseSubstitute = false;
            return 0;
        }
        // An item whose Strong has reached or passed its MaxStrong gets the guard score 0 instead
        // of a computed value.
        if (gd.Strong >= goodNode.MaxStrong)
        {
            bUseSubstitute = false;
            return 0; //保底计算 （评分异常）
        }

        // Without substitution the real item is scored as it is. With substitution a throwaway
        // GoodsData is built, so that ReturnsToCalculateValue can rewrite base-property values
        // without touching gd.
        GoodsData currentGoodsData = gd;
        if (bUseSubstitute)
        {
            // Only the fields the scoring helpers read are carried over. EpicPro starts empty and
            // is filled from gd's online and substitute collections just below; the collections
            // are copied, but the EquipProAgile objects inside them are shared with gd.
            GoodsData tempGoodsData = new GoodsData();
            tempGoodsData.GoodsID = gd.GoodsID;
            tempGoodsData.Quality = gd.Quality;
            tempGoodsData.newBaseProperty = new BaseProAgile();
            tempGoodsData.EpicPro = new Property();
            tempGoodsData.AppendPropLev = gd.AppendPropLev;
            tempGoodsData.HoleStates = gd.HoleStates;
            tempGoodsData.JewelAttri = new JewelAttri();

            currentGoodsData = tempGoodsData;
            if (gd.EpicPro.online != null)
            {
                currentGoodsData.EpicPro.online = new Dictionary<int, EquipProAgile>(gd.EpicPro.online);
            }

            if (gd.EpicPro.substitute != null)
            {
                currentGoodsData.EpicPro.substitute = new List<EquipProAgile>(gd.EpicPro.substitute);
            }

            if (gd.newBaseProperty != null && gd.newBaseProperty.baseProperty != null)
            {
                currentGoodsData.newBaseProperty.id = gd.newBaseProperty.id;
                foreach (var p in gd.newBaseProperty.baseProperty)
                {
                    // Each base-property entry is rebuilt as a new ProAgile, which is what keeps
                    // the vale and skillID rewrite in ReturnsToCalculateValue off gd's own
                    // entries.
                    currentGoodsData.newBaseProperty.baseProperty.Add(p.Key, new ProAgile() { ID = p.Value.ID, effectID = p.Value.effectID, vale = p.Value.vale, skillID = p.Value.skillID });
                }
            }

            // JewelAttri is set from GemCombinationEff only when gd has a base jewel attribute
            // list; otherwise it keeps the empty object made above.
            if (gd.GemCombinationEff != null && gd.GemCombinationEff.BaseJewelAttDic != null)
            {
                currentGoodsData.JewelAttri = new JewelAttri();
                currentGoodsData.JewelAttri.gdbid = gd.GemCombinationEff.gdbid;
                currentGoodsData.JewelAttri.GemConId = gd.GemCombinationEff.GemConId;
                currentGoodsData.JewelAttri.BaseJewelAttDic = new List<BaseJewelAttr>(gd.GemCombinationEff.BaseJewelAttDic);
            }

            // Recomputes the temporary item's base-property values from the substitute affix set.
            // This must run before GetScore_Base, which reads those rewritten values.
            ReturnsToCalculateValue(currentGoodsData);
        }

        // basePercent 1 scores the full base properties. This also runs Init, so the weight
        // dictionary is ready for the GetBaseAtkV, GetBaseHpV and GetScore_3 calls that follow.
        double score_base = GetScore_Base(currentGoodsData, 1);
        // Both reference values are derived from the same base score. GetScore_3 uses them to
        // price percentage-style affixes relative to how strong the item already is.
        double base_atk = GetBaseAtkV(score_base, occupation, goodNode.Categoriy); //计算基准主属性攻击（按照装备选择的职业）  100%萬分比
        double base_hp = GetBaseHpV(score_base, occupation, goodNode.Categoriy);   //计算基准主属性防御（按照装备选择的职业）  100%萬分比

        // score3 covers the affix entries of the temporary item when substituting, or of gd's
        // online entries otherwise. This is decided by the flag set above, not by a parameter.
        double score3 = GetScore_3(currentGoodsData, base_atk, base_hp);
        // Adds the weighted AppendPropLev bonus of the life and attack base properties, truncated
        // to an int.
        int score2 = (int)GetAllAddMagicValue(currentGoodsData);    // 附魔计算
        int score_4 = 0;   // 锻造属性之和
        if (gd.ForgeProps != null && gd.ForgeProps.Count > 0)
        {
            foreach (int forgeV in gd.ForgeProps)
            {
                score_4 += forgeV;
            }
        }
        // 百分比加成修正
        int score5 = (int)GetScore_Base(currentGoodsData, score_4 * 0.01f); // 锻造印记

        // Only the base score and the affix score are scaled by the occupation and category ratio.
        // For example, with score_base 100, score3 50 and ratio 1.2 the scaled part is 180; the
        // forge score and the AppendPropLev score are then added unscaled.
        double ratio_ = DataTableManager.Get<ConfigEquilscore>().GetRatio(goodNode.ToOccupation, goodNode.Categoriy);
        // score5 re-runs the base-property score with the forge total as a percentage. For
        // example, ForgeProps of 10 and 20 give score_4 = 30, so basePercent = 0.3 and score5 is
        // 30% of the base-property score.
        double scoreBase = (score_base + score3) * ratio_ + score5 + score2;

        // Gems are scored from gd itself, not from the temporary copy, so substitution does not
        // change the gem part. The total is truncated to an int once, after everything is summed.
        double score4 = GetScore_4(gd);                 // 宝石分数
        int temp = (int)(scoreBase + score4);

        // The flag is cleared on the normal exit as well, so that other scoring methods called
        // later read the online affixes.
        bUseSubstitute = false;
        return temp;
    }

    /// <summary>
    /// Returns only the forge portion of an item's score, computed the same way as score5 inside
    /// GetEquipScore. A null item gives 0.
    /// </summary>
    public int GetForgeScore(GoodsData gd)
    {
        int score = 0;
        if (gd != null)
        {
            int forgeV = 0;
            if (gd.ForgeProps != null && gd.ForgeProps.Count > 0)
            {
                foreach (int f in gd.ForgeProps)
                {
                    forgeV += f;
                }
            }
            // For example, ForgeProps of 5 and 15 give forgeV = 20 and basePercent = 0.2, so the
            // result is 20% of the weighted base properties, truncated. An empty or null
            // ForgeProps gives basePercent 0 and a score of 0.
            score = (int)GetScore_Base(gd, forgeV * 0.01f);
        }
        return score;
    }

    /// <summary>
    /// 属性战力
    /// </summary>
    /// <param name="goodsList"></param>
    /// <param name="otherRoleDataSelect">另外角色1</param>
    /// <returns></returns>
    public int GetPropertyFight(List<GoodsData> goodsList, RoleData otherRoleDataSelect = null)
    {
        // These methods use their parameter, which shadows the field of the same name, so the
        // field's value is ignored here. A null parameter means the local role.
        int fightProp = 0;
        int OccupationCurrent = 0; // 当前职业
        if (otherRoleDataSelect == null)
        {
            OccupationCurrent = GameGlobal.Data.roleData.Occupation;
        }
        else
        {
            OccupationCurrent = otherRoleDataSelect.Occupation;
        }

        // Only worn items count: Using == 0 and magic weapons are skipped. Items at or above
        // MaxStrong are also dropped, mirroring the guard in GetEquipScore.
        foreach (GoodsData g in goodsList)
        {
            if (g.Using == 0 || MagicWeaponManager.Instance.IsMagicWeapon(g.GoodsID))
            {
                continue;
            }

            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(g.GoodsID);
            if (g.Strong >= goodNode.MaxStrong)
            {
                continue; //保底计算 （评分异常）
            }
            // The per-item score leaves out AppendPropLev, forge and gems, so this total is the
            // stat part only.
            fightProp += GetSinglePropBaseProperty(g, otherRoleDataSelect);
        }
        // Set bonuses are added once for the whole role, not once per item.
        fightProp += GetSingPropTaozhuang(otherRoleDataSelect);//套装属性
        return fightProp;
    }

    /// <summary>
    /// 属性战力
    /// </summary>
    /// <param name="goods"></param>
    /// <param name="otherRoleDataSelect">另外角色1</param>
    /// <returns></returns>
    public int GetSinglePropBaseProperty(GoodsData goods, RoleData otherRoleDataSelect = null)
    {
        // Uses the same formula as the first half of GetEquipScore, but on the real item with no
        // substitute copy. Because GetEquipScore clears bUseSubstitute at each return, calls made
        // afterwards read the online affix entries.
        int value = 0;
        int OccupationCurrent = 0; // 当前职业
        var goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goods.GoodsID);
        if (otherRoleDataSelect == null)
        {
            OccupationCurrent = GameGlobal.Data.roleData.Occupation;
        }
        else
        {
            OccupationCurrent = otherRoleDataSelect.Occupation;
        }

        // Besides scoring, this call runs Init, which GetBaseAtkV and GetBaseHpV depend on for the
        // weight dictionary.
        double score_base = GetScore_Base(goods, 1); // 基础属性分计算

        double base_atk = GetBaseAtkV(score_base, OccupationCurrent, goodNode.Categoriy); //计算基准主属性攻击（按照装备选择的职业） 100%萬分比
        double base_hp = GetBaseHpV(score_base, OccupationCurrent, goodNode.Categoriy);   //计算基准主属性防御（按照装备选择的职业） 100%萬分比
        double score3 = GetScore_3(goods, base_atk, base_hp);                          // 品质属性分计算

        // Truncation happens after the ratio is applied. For example, (80.7 + 19.6) * 1.1 = 110.33
        // becomes 110.
        double scoreBase = (score_base + score3) * DataTableManager.Get<ConfigEquilscore>().GetRatio(goodNode.ToOccupation, goodNode.Categoriy);
        value = (int)scoreBase;
        return value;
    }

    /// <summary>
    ///  套装属性
    /// </summary>
    /// <param name="OtherRoleData"></param>
    /// <returns></returns>
    public int GetSingPropTaozhuang(RoleData OtherRoleData)
    {
        // Each active set id is mapped to an equip-set row whose EffectId points into the
        // gem-combination table. The Score of that row is added, and an EffectId of 0 or one
        // absent from the table adds nothing.
        double scoreBase = 0;
        List<int> suitIds = GetAllSetsID(OtherRoleData);
        for (int i = 0; i < suitIds.Count; i++)
        {
            EquipSetParamDataItem suit = DataTableManager.Get<ConfigEquipSetParam>().GetEquipSetParamDataItemById(suitIds[i]);
            // The ContainsKey check means a missing combination entry is skipped rather than
            // throwing.
            if (suit.EffectId != 0 && DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic.ContainsKey(suit.EffectId))
            {
                scoreBase += DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic[suit.EffectId].Score;
            }
        }
        return (int)scoreBase;
    }

    /// <summary>
    /// 获取已装备的套装ID列表
    /// </summary>
    /// <returns></returns>
    public List<int> GetAllSetsID(RoleData OtherRoleData)
    {
        // A null role means the local role, read from GameGlobal.Data.roleData. The parameterless
        // overload reads GameGlobal.Data.CurrentSession.roleData instead.
        List<GoodsData> goods = null;
        if (OtherRoleData == null)
        {
            goods = GameGlobal.Data.roleData.GoodsDataList;
        }
        else
        {
            goods = OtherRoleData.GoodsDataList;
        }

        List<int> retList = new List<int>();

        // Groups worn items by EquipSetId. Items whose node has EquipSetId 0 are not part of any
        // set and are skipped, and each list holds GoodsIDs, not item instance ids.
        Dictionary<int/*SetId*/, List<int/*GoodId*/>> dict = new Dictionary<int, List<int>>();

        if (goods != null)
        {
            foreach (GoodsData g in goods)
            {
                if (g.Using > 0)
                {
                    GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(g.GoodsID);

                    if (goodNode.EquipSetId == 0)
                    {
                        continue;
                    }

                    if (dict.ContainsKey(goodNode.EquipSetId))
                    {
                        dict[goodNode.EquipSetId].Add(g.GoodsID);
                    }
                    else
                    {
                        List<int> tempClass = new List<int>();
                        tempClass.Add(g.GoodsID);
                        dict.Add(goodNode.EquipSetId, tempClass);
                    }
                }
            }


            // For each set, every threshold that the worn count meets contributes its id, so one
            // set can add several ids. For example, SuitParameter "2:101|4:102" with three worn
            // pieces returns 101 only.
            foreach (var kvp in dict)
            {
                var esdi = DataTableManager.Get<ConfigEquipSet>().GetEquipSetItemById(kvp.Key);

                // SuitParameter must be '|'-separated "count:id" pairs. A pair without ':' or with
                // a non-numeric part makes int.Parse or the kv[1] access throw.
                string[] arr = esdi.SuitParameter.Split('|');
                int weaponId = 0;
                bool weaponBool = false;
                // Among category-6 items, the first GoodsID seen is remembered; a later category-6
                // item with that same GoodsID sets weaponBool. Two category-6 items with different
                // GoodsIDs leave the flag false.
                for (int i = 0; i < kvp.Value.Count; i++)
                {
                    var goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(kvp.Value[i]);
                    int type = goodNode.Categoriy;
                    if (type == 6)
                    {
                        if (weaponId == 0)
                        {
                            weaponId = kvp.Value[i];
                        }
                        else if (weaponId == kvp.Value[i])
                        {
                            weaponBool = true;
                        }
                    }
                }

                for (int i = 0; i < arr.Length; i++)
                {
                    string[] kv = arr[i].Split(':');
                    int requiredCount = int.Parse(kv[0]);
                    int id = int.Parse(kv[1]);
                    int temp = 0;
                    // When the flag is set, the worn count is lowered by one for every threshold
                    // of this set. For example, four worn pieces that include two identical
                    // category-6 items count as three, so a "4:id" pair is not reached.
                    if (weaponBool)
                    {
                        temp = -1;
                    }
                    if ((kvp.Value.Count + temp) >= requiredCount)
                    {
                        retList.Add(id);
                    }
                }
            }
        }
        return retList;
    }

    /// <summary>
    /// 附魔
    /// </summary>
    /// <param name="good"></param>
    /// <returns></returns>
    public bool ReturnsToCalculateValue(GoodsData good)
    {
        // Rewrites every base property of the given item in place. Only GetEquipScore calls it,
        // and then only on its temporary copy. Each vale becomes effectID scaled by a percentage
        // made of the quality and affix-count effect plus three affix values.
        if (good.newBaseProperty != null)
        {
            // 入魔等级加成
            int _Count = 0;
            // A scratch table indexed by affix effectID, so every effectID must be below 110. When
            // two entries share an effectID, the later one overwrites the earlier one rather than
            // adding to it.
            double[] goodExcell = new double[110];

            // The flag picks which affix collection fills the table and is counted. The count
            // feeds the GetExtraAgileEffect lookup together with Quality.
            if (bUseSubstitute)
            {
                ProcessEquipExcellencePropPravite(good.EpicPro.substitute, ref goodExcell);
                _Count = good.EpicPro.substitute != null ? good.EpicPro.substitute.Count : 0;
            }
            else
            {
                ProcessEquipExcellencePropPravite(good.EpicPro.online, ref goodExcell);
                _Count = good.EpicPro.online != null ? good.EpicPro.online.Count : 0;
            }

            float extraEffect = DataTableManager.Get<ConfigExtraAgileEffect>().GetExtraAgileEffect(good.Quality, _Count);
            // Adds the values stored at effectIDs 45, 54 and 55 as hundredths. For example,
            // extraEffect 100 and a stored 500 at 45 give 100 + 5 = 105.
            double extraEffectNew_ = extraEffect + goodExcell[45] / 100 + goodExcell[54] / 100 + goodExcell[55] / 100;

            // Continuing the example with 105 and an effectID of 200: vale becomes (int)(200 * 105
            // / 100) = 210 and skillID becomes 10500. The original vale is not used in this
            // computation.
            foreach (var p in good.newBaseProperty.baseProperty)
            {
                p.Value.vale = (int)(p.Value.effectID * extraEffectNew_ / 100);
                p.Value.skillID = (int)(extraEffectNew_ * 100);
            }
        }
        return false;
    }

    /// <summary>
    /// Dictionary form used for the online affixes. Only entries with effectID above -1 are
    /// written, so -1 marks an entry that has no table slot.
    /// </summary>
    public void ProcessEquipExcellencePropPravite(Dictionary<int, EquipProAgile> epicPro, ref double[] goodExcell)
    {
        if (epicPro != null)
        {
            if (epicPro != null)
            {
                foreach (var v in epicPro)
                {
                    foreach (var m in v.Value.vale)
                    {
                        if (m.effectID > -1)
                        {
                            goodExcell[m.effectID] = m.vale;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// List form used for the substitute affixes, with the same rule: the last value written for an
    /// effectID wins.
    /// </summary>
    public void ProcessEquipExcellencePropPravite(List<EquipProAgile> epicPro, ref double[] goodExcell)
    {
        if (epicPro != null)
        {
            if (epicPro != null)
            {
                foreach (var v in epicPro)
                {
                    foreach (var m in v.vale)
                    {
                        if (m.effectID > -1)
                        {
                            goodExcell[m.effectID] = m.vale;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 基础属性分计算
    /// </summary>
    /// <returns></returns>
    private double GetScore_1(GoodsData gd)
    {
        double value = 0.0d;
        // Sums the four primary-attribute affix totals, each weighted by its own table entry. Each
        // GetAllProByFightmarkType call scans every affix of the item once.
        value = GetAllProByFightmarkType(gd, ExcellencePorp.Strength) * _fightingmarkNodeXml[FightingmarkEmun.Strength].ValueList[1] +
                    GetAllProByFightmarkType(gd, ExcellencePorp.Intelligence) * _fightingmarkNodeXml[FightingmarkEmun.Intelligence].ValueList[1] +
                    GetAllProByFightmarkType(gd, ExcellencePorp.Constitution) * _fightingmarkNodeXml[FightingmarkEmun.Constitution].ValueList[1] +
                    GetAllProByFightmarkType(gd, ExcellencePorp.Dexterity) * _fightingmarkNodeXml[FightingmarkEmun.Dexterity].ValueList[1];
        return value;
    }

    /// <summary>
    /// Weights up to eleven base properties by their table entries and by basePercent. basePercent
    /// 1 gives the full base score; a forge total of 30 passes 0.3 to get 30% of it.
    /// </summary>
    public double GetScore_Base(GoodsData gd, float basePercent)
    {
        // Calling Init here makes every scoring path that starts with a base score safe to read
        // _fightingmarkNodeXml afterwards.
        Init();

        double value = 0;

        // All values of the enum are visited, but only the eleven handled cases add anything;
        // other values fall into the default branch.
        foreach (ExtPropIndexesBaseEquip e in Enum.GetValues(typeof(ExtPropIndexesBaseEquip)))
        {
            switch (e)
            {
                case ExtPropIndexesBaseEquip.MaxLifeV:
                    value += TryGetEquipBaseProp(gd, ExtPropIndexesBaseEquip.MaxLifeV) * basePercent * _fightingmarkNodeXml[FightingmarkEmun.MaxLifeV].ValueList[1];
                    break;
                case ExtPropIndexesBaseEquip.MaxAttack:
                    value += TryGetEquipBaseProp(gd, ExtPropIndexesBaseEquip.MaxAttack) * basePercent * _fightingmarkNodeXml[FightingmarkEmun.MaxAttack].ValueList[1];
                    break;
                case ExtPropIndexesBaseEquip.MaxMAttack:
                    value += TryGetEquipBaseProp(gd, ExtPropIndexesBaseEquip.MaxMAttack) * basePercent * _fightingmarkNodeXml[FightingmarkEmun.MaxMAttack].ValueList[1];
                    break;
                case ExtPropIndexesBaseEquip.MinDefense:
                    value += TryGetEquipBaseProp(gd, ExtPropIndexesBaseEquip.MinDefense) * basePercent * _fightingmarkNodeXml[FightingmarkEmun.MinDefense].ValueList[1];
                    break;
                case ExtPropIndexesBaseEquip.MinMDefense:
                    value += TryGetEquipBaseProp(gd, ExtPropIndexesBaseEquip.MinMDefense) * basePercent * _fightingmarkNodeXml[FightingmarkEmun.MinMDefense].ValueList[1];
                    break;
                case ExtPropIndexesBaseEquip.MinAttack:
                    value += TryGetEquipBaseProp(gd, ExtPropIndexesBaseEquip.MinAttack) * basePercent * _fightingmarkNodeXml[FightingmarkEmun.MinAttack].ValueList[1];
                    break;
                case ExtPropIndexesBaseEquip.MinMAttack:
                    value += TryGetEquipBaseProp(gd, ExtPropIndexesBaseEquip.MinMAttack) * basePercent * _fightingmarkNodeXml[FightingmarkEmun.MinMAttack].ValueList[1];
                    break;
                case ExtPropIndexesBaseEquip.HitV:
                    value += TryGetEquipBaseProp(gd, ExtPropIndexesBaseEquip.HitV) * basePercent * _fightingmarkNodeXml[FightingmarkEmun.EXCELLENCEPORP6].ValueList[1];
                    break;
                case ExtPropIndexesBaseEquip.Dodge:
                    value += TryGetEquipBaseProp(gd, ExtPropIndexesBaseEquip.Dodge) * basePercent * _fightingmarkNodeXml[FightingmarkEmun.EXCELLENCEPORP12].ValueList[1];
                    break;
                case ExtPropIndexesBaseEquip.HitVMagic:
                    value += TryGetEquipBaseProp(gd, ExtPropIndexesBaseEquip.HitVMagic) * basePercent * _fightingmarkNodeXml[FightingmarkEmun.EXCELLENCEPORP19].ValueList[1];
                    break;
                case ExtPropIndexesBaseEquip.MagicDodge:
                    value += TryGetEquipBaseProp(gd, ExtPropIndexesBaseEquip.MagicDodge) * basePercent * _fightingmarkNodeXml[FightingmarkEmun.EXCELLENCEPORP25].ValueList[1];
                    break;
                default:
                    break;
            }
        }
        return value;
    }

    /// <summary>
    /// 基础属性分计算
    /// </summary>
    /// <returns></returns>
    public double GetScore_3(GoodsData gd, double baseAtkV, double baseHpV)
    {
        double value = 0.0d;
        // Affix values are first summed per type, so each type is weighted once. A zero-valued or
        // unknown type simply adds nothing.
        Dictionary<ExcellencePorp, float> TypeDic = GetAllProByFightmarkAllType(gd);
        if (TypeDic != null)
        {
            foreach (var kv in TypeDic)
            {
                switch (kv.Key)
                {
                    case ExcellencePorp.Strength:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.Strength].ValueList[1];
                        break;
                    case ExcellencePorp.Intelligence:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.Intelligence].ValueList[1];
                        break;
                    case ExcellencePorp.Constitution:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.Constitution].ValueList[1];
                        break;
                    case ExcellencePorp.Dexterity:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.Dexterity].ValueList[1];
                        break;
                    case ExcellencePorp.MinAttack:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.MinAttack].ValueList[1];

                        break;
                    case ExcellencePorp.MaxAttack:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.MaxAttack].ValueList[1];
                        break;
                    case ExcellencePorp.MinMAttack:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.MinMAttack].ValueList[1];
                        break;
                    case ExcellencePorp.MaxMAttack:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.MaxMAttack].ValueList[1];
                        break;
                    // Four types are priced at half a percent of the attack reference per point.
                    // For example, 10 points with baseAtkV 800 add 10 * 800 * 0.005 = 40.
                    case ExcellencePorp.EXCELLENCEPORP3: //强击
                        value += kv.Value * baseAtkV * 0.005; // 5 / 1000;
                        break;
                    case ExcellencePorp.EXCELLENCEPORP4: //破魔
                        value += kv.Value * baseAtkV * 0.005; // 5 / 1000;
                        break;
                    case ExcellencePorp.EXCELLENCEPORPMINMATTACKP: //魔力
                        value += kv.Value * baseAtkV * 0.005; // 5 / 1000;
                        break;
                    case ExcellencePorp.EXCELLENCEPORPMANMATTACKP: //圣魔
                        value += kv.Value * baseAtkV * 0.005; // 5 / 1000;
                        break;
                    case ExcellencePorp.MinDefense:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.MinDefense].ValueList[1];
                        break;
                    case ExcellencePorp.MinMDefense:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.MinMDefense].ValueList[1];
                        break;
                    case ExcellencePorp.EXCELLENCEPORP6://命中
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.EXCELLENCEPORP6].ValueList[1];
                        break;
                    case ExcellencePorp.EXCELLENCEPORP12://闪避
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.EXCELLENCEPORP12].ValueList[1];
                        break;
                    case ExcellencePorp.EXCELLENCEPORP19://魔法命中
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.EXCELLENCEPORP19].ValueList[1];
                        break;
                    case ExcellencePorp.EXCELLENCEPORP25://魔法闪避
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.EXCELLENCEPORP25].ValueList[1];
                        break;
                    case ExcellencePorp.MaxLifeV:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.MaxLifeV].ValueList[1];
                        break;
                    case ExcellencePorp.MaxMagicV:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.MaxMagicV].ValueList[1];
                        break;
                    case ExcellencePorp.LifeRecover:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.LifeRecover].ValueList[1];
                        break;
                    case ExcellencePorp.MagicRecover:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.MagicRecover].ValueList[1];
                        break;
                    // Critical values scale with the attack reference times a table weight, so the
                    // same affix is worth more on an item with stronger base stats.
                    case ExcellencePorp.PHCriV:
                        value += kv.Value * baseAtkV * _fightingmarkNodeXml[FightingmarkEmun.PHCriV_param].ValueList[1];
                        break;
                    case ExcellencePorp.MGCriV:
                        value += kv.Value * baseAtkV * _fightingmarkNodeXml[FightingmarkEmun.MGCriV_param].ValueList[1];
                        break;
                    // Percent-style entries use an extra 0.01 factor because their values are
                    // stored as whole percentages.
                    case ExcellencePorp.AddPHCriPercent:
                        value += kv.Value * baseAtkV * _fightingmarkNodeXml[FightingmarkEmun.AddPHCriPercent_param].ValueList[1] * 0.01f;
                        break;
                    case ExcellencePorp.AddMGCriPercent:
                        value += kv.Value * baseAtkV * _fightingmarkNodeXml[FightingmarkEmun.AddMGCriPercent_param].ValueList[1] * 0.01f;
                        break;
                    // Resistance-style entries scale with the life reference instead of the attack
                    // reference.
                    case ExcellencePorp.DePHCriV:
                        value += kv.Value * baseHpV * _fightingmarkNodeXml[FightingmarkEmun.DePHCriV_param].ValueList[1];
                        break;
                    case ExcellencePorp.DeMGCriV:
                        value += kv.Value * baseHpV * _fightingmarkNodeXml[FightingmarkEmun.DeMGCriV_param].ValueList[1];
                        break;
                    case ExcellencePorp.DePHCriPercent:
                        value += kv.Value * baseHpV * _fightingmarkNodeXml[FightingmarkEmun.DePHCriPercent_param].ValueList[1] * 0.01f;
                        break;
                    case ExcellencePorp.DeMGCriPercent:
                        value += kv.Value * baseHpV * _fightingmarkNodeXml[FightingmarkEmun.DeMGCriPercent_param].ValueList[1] * 0.01f;
                        break;
                    case ExcellencePorp.FireDamageV:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.FireDamageV].ValueList[1];
                        break;
                    case ExcellencePorp.ElectricityDamageV:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.ElectricityDamageV].ValueList[1];
                        break;
                    case ExcellencePorp.WindDamageV:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.WindDamageV].ValueList[1];
                        break;
                    case ExcellencePorp.IceDamageV:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.IceDamageV].ValueList[1];
                        break;
                    case ExcellencePorp.PoisonDamageV:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.PoisonDamageV].ValueList[1];
                        break;
                    case ExcellencePorp.DeFireV:
                        value += kv.Value * baseHpV * _fightingmarkNodeXml[FightingmarkEmun.DeFireV_param].ValueList[1];
                        break;
                    case ExcellencePorp.DeElectricityV:
                        value += kv.Value * baseHpV * _fightingmarkNodeXml[FightingmarkEmun.DeElectricityV_param].ValueList[1];
                        break;
                    case ExcellencePorp.DeWindV:
                        value += kv.Value * baseHpV * _fightingmarkNodeXml[FightingmarkEmun.DeWindV_param].ValueList[1];
                        break;
                    case ExcellencePorp.DeIceV:
                        value += kv.Value * baseHpV * _fightingmarkNodeXml[FightingmarkEmun.DeIceV_param].ValueList[1];
                        break;
                    case ExcellencePorp.DePoisonV:
                        value += kv.Value * baseHpV * _fightingmarkNodeXml[FightingmarkEmun.DePoisonV_param].ValueList[1];
                        break;
                    case ExcellencePorp.AllDeElement:
                        value += kv.Value * baseHpV * _fightingmarkNodeXml[FightingmarkEmun.AllDeElement_param].ValueList[1];
                        break;
                    case ExcellencePorp.EXCELLENCEPORP10://反弹某伤
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.EXCELLENCEPORP10].ValueList[1];
                        break;
                    case ExcellencePorp.DecreaseMagicInjurePercent://降低魔法攻击X.X%的伤害
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.DecreaseMagicInjurePercent].ValueList[1];
                        break;
                    case ExcellencePorp.EXCELLENCEPORP22://免疫击退
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.EXCELLENCEPORP22].ValueList[1];
                        break;
                    case ExcellencePorp.EXCELLENCEPORPLUCK://幸运
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.EXCELLENCEPORPLUCK].ValueList[1];
                        break;
                    case ExcellencePorp.EXCELLENCEPORPLEVELDECLINE:
                        // This key and IgnoreDefPoisonDam are checked with ContainsKey first, so a
                        // table without them contributes nothing; every other key here must be
                        // present in the table.
                        if (_fightingmarkNodeXml.ContainsKey(FightingmarkEmun.EXCELLENCEPORPLEVELDECLINE))
                        {
                            value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.EXCELLENCEPORPLEVELDECLINE].ValueList[1];
                        }
                        break;
                    case ExcellencePorp.IgnoreDefFireDam:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.IgnoreDefFireDam].ValueList[1];
                        break;
                    case ExcellencePorp.IgnoreDefElectrityDam:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.IgnoreDefElectrityDam].ValueList[1];
                        break;
                    case ExcellencePorp.IgnoreDefWindDam:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.IgnoreDefWindDam].ValueList[1];
                        break;
                    case ExcellencePorp.IgnoreDefIceDam:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.IgnoreDefIceDam].ValueList[1];
                        break;
                    case ExcellencePorp.IgnoreDefPoisonDam:
                        if (_fightingmarkNodeXml.ContainsKey(FightingmarkEmun.IgnoreDefPoisonDam))
                        {
                            value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.IgnoreDefPoisonDam].ValueList[1];
                        }
                        break;
                    case ExcellencePorp.Strongvertigo:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.Strongvertigo].ValueList[1];
                        break;
                    case ExcellencePorp.Strongfreeze:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.Strongfreeze].ValueList[1];
                        break;
                    case ExcellencePorp.Strongslowdown:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.Strongslowdown].ValueList[1];
                        break;
                    case ExcellencePorp.DefStrongvertigo:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.DefStrongvertigo].ValueList[1];
                        break;
                    case ExcellencePorp.DefStrongfreeze:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.DefStrongfreeze].ValueList[1];
                        break;
                    case ExcellencePorp.DefStrongslowdown:
                        value += kv.Value * _fightingmarkNodeXml[FightingmarkEmun.DefStrongslowdown].ValueList[1];
                        break;
                    default: break;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// 宝石战力
    /// </summary>
    /// <returns></returns>
    public double GetScore_4(GoodsData gd)
    {
        double value = 0.0d;

        // Sums the socketed-gem scores and the gem-combination score. Neither part depends on
        // bUseSubstitute.
        value += GetGemScoreFormGood(gd);

        value += GetGemCombinationFormGood(gd);

        return value;
    }

    /// <summary>
    ///基础攻击战力 
    /// </summary>
    /// <returns></returns>
    public double GetBaseAtkV(double score_base, int Occupation, int Categoriy)
    {
        double value = 0.0d;
        // Converts the base score back into a reference attack value. For example, score_base
        // 1000, a part percent of 0.5, a BaseValuePercent weight of 2 and an attack percent of 0.8
        // give 1000 / 0.5 / 2 * 0.8 = 800.
        value = score_base / DataTableManager.Get<ConfigPartpercent>().GetValueByCategoriyAndMainProfessional(Categoriy, Occupation) / _fightingmarkNodeXml[FightingmarkEmun.BaseValuePercent].ValueList[1] * PlayerInfo.GetAtkPercentByOccupation(Occupation, 1);
        return value;
    }
    /// <summary>
    ///基础防御战力 
    /// </summary>
    /// <returns></returns>
    public double GetBaseHpV(double score_base, int Occupation, int Categoriy)
    {
        double value = 0.0d;
        // Same chain as GetBaseAtkV, with the occupation's HP percent in place of its attack
        // percent.
        value = score_base / DataTableManager.Get<ConfigPartpercent>().GetValueByCategoriyAndMainProfessional(Categoriy, Occupation) / _fightingmarkNodeXml[FightingmarkEmun.BaseValuePercent].ValueList[1] * PlayerInfo.GetHpPercentByOccupation(Occupation, 1);
        return value;
    }

    /// <summary>
    /// Base properties are keyed by the enum's integer value. A missing newBaseProperty or an
    /// absent key yields 0 instead of an error.
    /// </summary>
    private int TryGetEquipBaseProp(GoodsData gd, ExtPropIndexesBaseEquip type)
    {
        if (gd.newBaseProperty == null)
        {
            return 0;
        }

        ProAgile pa = null;
        gd.newBaseProperty.baseProperty.TryGetValue((int)type, out pa);
        return pa != null ? pa.vale : 0;
    }

    /// <summary>
    /// Sums the values of affixes whose description NameString parses to the requested type.
    /// Enum.Parse throws if a NameString is not a name in ExcellencePorp.
    /// </summary>
    private float GetAllProByFightmarkType(GoodsData gd, ExcellencePorp type)
    {
        float value = 0;
        if (bUseSubstitute)
        {
            if (gd.EpicPro != null && gd.EpicPro.substitute != null)
            {
                foreach (EquipProAgile epa in gd.EpicPro.substitute)
                {
                    foreach (ProAgile p in epa.vale)
                    {
                        EntryDescribeNode node = DataTableManager.Get<ConfigEntryDescribe>().GetEntryDescribeNodeByID(p.ID);
                        // Online affixes whose description node is missing are skipped by a null
                        // check; this substitute branch has no such check.
                        if ((ExcellencePorp)Enum.Parse(typeof(ExcellencePorp), node.NameString) == type)
                        {
                            value += p.vale;
                        }
                    }
                }
            }
        }
        else
        {
            if (gd.EpicPro != null && gd.EpicPro.online != null)
            {
                foreach (EquipProAgile epa in gd.EpicPro.online.Values)
                {
                    foreach (ProAgile p in epa.vale)
                    {
                        EntryDescribeNode node = DataTableManager.Get<ConfigEntryDescribe>().GetEntryDescribeNodeByID(p.ID);
                        if (node != null && (ExcellencePorp)Enum.Parse(typeof(ExcellencePorp), node.NameString) == type)
                        {
                            value += p.vale;
                        }
                    }
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Static, so the flag is read through the singleton. It builds a per-type total, for example
    /// two Strength entries of 5 and 7 give Strength = 12.
    /// </summary>
    private static Dictionary<ExcellencePorp, float> GetAllProByFightmarkAllType(GoodsData gd)
    {
        Dictionary<ExcellencePorp, float> valueDic = new Dictionary<ExcellencePorp, float>();
        // GetEquipScore sets this flag just before GetScore_3 calls here, which is why
        // substitution changes the affix score.
        if (share.bUseSubstitute)
        {
            if (gd.EpicPro != null && gd.EpicPro.substitute != null)
            {
                foreach (EquipProAgile epa in gd.EpicPro.substitute)
                {
                    foreach (ProAgile p in epa.vale)
                    {
                        // The type name returned by GetExcellencePorpType must parse as an
                        // ExcellencePorp; entries that parse to NONE are dropped.
                        ExcellencePorp type = (ExcellencePorp)Enum.Parse(typeof(ExcellencePorp), DataTableManager.Get<ConfigEntryDescribe>().GetExcellencePorpType(p.ID));
                        if (type != ExcellencePorp.NONE)
                        {
                            if (!valueDic.ContainsKey(type))
                            {
                                valueDic.Add(type, 0);
                            }
                            valueDic[type] += p.vale;
                        }
                    }
                }
            }
        }
        else
        {
            if (gd.EpicPro != null && gd.EpicPro.online != null)
            {
                foreach (EquipProAgile epa in gd.EpicPro.online.Values)
                {
                    foreach (ProAgile p in epa.vale)
                    {
                        ExcellencePorp type = (ExcellencePorp)Enum.Parse(typeof(ExcellencePorp), DataTableManager.Get<ConfigEntryDescribe>().GetExcellencePorpType(p.ID));
                        if (type != ExcellencePorp.NONE)
                        {
                            if (!valueDic.ContainsKey(type))
                            {
                                valueDic.Add(type, 0);
                            }
                            valueDic[type] += p.vale;
                        }
                    }
                }
            }
        }
        return valueDic;
    }

    /// <summary>
    /// Builds the display text for the AppendPropLev bonus at the item's level or at
    /// specifiedLevel. The result is localized text, an attack or magic-attack range, or a life
    /// amount.
    /// </summary>
    public string GetAddMagicStr(GoodsData gd, int specifiedLevel = -1)
    {
        int gzhuijia = GameGlobal.GetMaxZhuijiaLevelByGoodsData(gd);
        if (specifiedLevel == -1)
            specifiedLevel = gd.AppendPropLev;

        // A level above the maximum returns the "max level" text before any rate lookup. A level
        // at or below it must still be within the rate array's length.
        if (specifiedLevel > gzhuijia)
            return GameGlobal.GetLang("附魔已经达到最大等级");


        float zhuijiaV = 0f;
        float zhuijiaV2 = 0f;

        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        string temp = string.Empty;

        int type = goodNode.Categoriy;

        if (gd.newBaseProperty == null)
        {
            return string.Empty;
        }

        // Categories 11 to 21 and 6 use attack rates. ToOccupation 0 or 2 reads physical attack,
        // and 1 or 3 reads magic attack. For example, a MaxAttack vale of 200 and a MinAttack vale
        // of 100 at rate 0.1 give "name 10~20".
        if ((type >= 11 && type <= 21) || type == 6)
        {
            if (goodNode.ToOccupation == 0 || goodNode.ToOccupation == 2)
            {
                if (gd.newBaseProperty.baseProperty.ContainsKey((int)ExtPropIndexesBaseEquip.MaxAttack))
                {
                    zhuijiaV = gd.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MaxAttack].vale * float.Parse(NKGlobalStringMgr.Instance.m_zhuijiaAttacks[specifiedLevel]);
                    zhuijiaV2 = gd.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MinAttack].vale * float.Parse(NKGlobalStringMgr.Instance.m_zhuijiaAttacks[specifiedLevel]);
                    temp = PlayerInfo.GetStrName(ExtPropIndexesBaseEquip.Attack);
                }
            }
            if (goodNode.ToOccupation == 1 || goodNode.ToOccupation == 3)
            {
                if (gd.newBaseProperty.baseProperty.ContainsKey((int)ExtPropIndexesBaseEquip.MaxMAttack))
                {
                    zhuijiaV = gd.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MaxMAttack].vale * float.Parse(NKGlobalStringMgr.Instance.m_zhuijiaAttacks[specifiedLevel]);
                    zhuijiaV2 = gd.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MinMAttack].vale * float.Parse(NKGlobalStringMgr.Instance.m_zhuijiaAttacks[specifiedLevel]);
                    temp = PlayerInfo.GetStrName(ExtPropIndexesBaseEquip.MAttack);
                }
            }
        }

        // Categories 0 to 5, 23 and 24 use the HP rate on MaxLifeV and fill only zhuijiaV, so the
        // "name+value" format is chosen.
        if ((type >= 0 && type <= 5) || type == 23 || type == 24)
        {
            if (gd.newBaseProperty.baseProperty.ContainsKey((int)ExtPropIndexesBaseEquip.MaxLifeV))
            {
                zhuijiaV = gd.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MaxLifeV].vale * float.Parse(NKGlobalStringMgr.Instance.m_zhuijiaHPs[specifiedLevel]);
                temp = PlayerInfo.GetStrName(ExtPropIndexesBaseEquip.MaxLifeV);
            }
        }
        // A zero result, from a missing property, a zero rate or an uncovered category, shows the
        // inactive text instead of a number.
        if (zhuijiaV <= 0)
        {
            return GameGlobal.GetLang("未激活附魔属性");
        }
        else
        {
            if (zhuijiaV2 == 0)
            {
                return string.Format("{0}+{1}", GameGlobal.GetLang(temp), (int)zhuijiaV);
            }
            else
            {
                return string.Format("{0} {1}~{2}", GameGlobal.GetLang(temp), (int)zhuijiaV2, (int)zhuijiaV);
            }

        }
    }


    /// <summary>
    /// 计算装备宝石评分
    /// </summary>
    /// <param name="goodData"></param>
    /// <returns></returns>
    public int GetGemScoreFormGood(GoodsData goodData)
    {
        int score = 0;
        // Null data, a null hole list or an empty hole list scores 0.
        if (goodData == null || goodData.HoleStates == null || goodData.HoleStates.Count == 0)
        {
            return score;
        }

        //取得该物品对应的节点，后面需要对类别进行判断
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodData.GoodsID);

        for (int i = 0; i < goodData.HoleStates.Count; i++)
        {
            HoleState holeState = goodData.HoleStates[i];
            // Only holes with State 1 are scored, and a StoneId with no gem node adds 0.
            if (holeState.State == 1)//位置已镶宝石
            {
                GemattributeNode gemNode = DataTableManager.Get<ConfigGemattribute>().GetNode(holeState.StoneId, true);
                if (gemNode != null)
                {
                    score += GetGemScore(gemNode, goodNode);
                }
            }
        }

        return score;
    }


    /// <summary>
    /// 获取附魔属性数值
    /// </summary>
    /// <param name="gd"></param>
    /// <param name="type"></param>
    /// <param name="specifiedLevel"></param>
    /// <returns></returns>
    public double GetAddMagicValue(GoodsData gd, ExtPropIndexesBaseEquip type = ExtPropIndexesBaseEquip.Max, int specifiedLevel = -1)
    {
        if (specifiedLevel == -1)
            specifiedLevel = gd.AppendPropLev;

        double value = 0f;

        if (gd.newBaseProperty == null)
        {
            return 0f;
        }

        int typeIngeter = (int)type;
        double addMagicPercent = 0;
        // Only MaxLifeV uses the HP rates; every other type, including the default Max, uses the
        // attack rates. For example, a vale of 300 at rate 0.2 gives 60.
        if (type == ExtPropIndexesBaseEquip.MaxLifeV)
            addMagicPercent = double.Parse(NKGlobalStringMgr.Instance.m_zhuijiaHPs[specifiedLevel]);
        else
            addMagicPercent = double.Parse(NKGlobalStringMgr.Instance.m_zhuijiaAttacks[specifiedLevel]);

        // If the item lacks that base property the bonus is 0, even when the rate is positive.
        if (gd.newBaseProperty.baseProperty.ContainsKey(typeIngeter))
        {
            ProAgile p = gd.newBaseProperty.baseProperty[typeIngeter];
            value = p.vale * addMagicPercent;
        }
        return value;
    }

    /// <summary>
    /// 获取附魔百分比
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public float GetPercentOfPropLev(GoodsData data)
    {
        // A null item reports 0 percent without touching the rate array.
        if (data == null)
        {
            return 0;
        }

        return GetPercentOfPropLev(data.AppendPropLev);
    }

    /// <summary>
    /// 获取附魔百分比
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public float GetPercentOfPropLev(int level)
    {
        string[] tempStrArr = NKGlobalStringMgr.Instance.m_zhuijiaAttacks;
        // Levels past the end are clamped to the last rate. For example, with eleven rates level
        // 15 reads index 10; a negative level is not clamped.
        level = level >= tempStrArr.Length ? tempStrArr.Length - 1 : level;
        string percent = tempStrArr[level];
        float percentF = 0;
        float.TryParse(percent, out percentF);
        // A rate string of "0.05" becomes 5; an unparseable string leaves 0 from TryParse.
        percentF *= 100;
        return percentF;
    }

    /// <summary>
    /// 获取组合钻石评分
    /// </summary>
    /// <param name="goodData"></param>
    /// <returns></returns>
    public int GetGemCombinationFormGood(GoodsData goodData)
    {
        int score = 0;

        // A missing combination or a GemConId of 0 or below scores 0, as does an id absent from
        // the table.
        if (goodData.GemCombinationEff == null || goodData.GemCombinationEff.GemConId <= 0)
        {
            return score;
        }

        if (DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic.ContainsKey(goodData.GemCombinationEff.GemConId))
        {
            score = DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic[goodData.GemCombinationEff.GemConId].Score;
        }
        return score;
    }

    /// <summary>
    /// 通过宝石节点获取得分
    /// </summary>
    /// <param name="node"></param>
    /// <param name="goodNode">宝石所在装备的节点</param>
    /// <returns></returns>
    public int GetGemScore(GemattributeNode node, GoodNode goodNode)
    {
        int value = 0;
        // With a null goodNode, the category is taken from the gem node's own GoodsID.
        if (goodNode == null)
        {
            goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(node.GoodsID);
        }
        if (node != null)
        {
            // Each gem carries three scores: index 0 for category 11, index 1 for categories in
            // gemArmor and index 2 for those in gemJewelry. Any other category scores 0, and Init
            // must have filled both lists.
            if (goodNode.Categoriy == 11)//装备：武器
            {
                value = node.Score[0];
            }
            else if (GlobalMethod.gemArmor.Contains(goodNode.Categoriy))//装备：防具
            {
                value = node.Score[1];
            }
            else if (GlobalMethod.gemJewelry.Contains(goodNode.Categoriy))//装备：首饰
            {
                value = node.Score[2];
            }
        }
        return value;
    }

    /// <summary>
    /// 战斗力每次重新计算时调用，用于保留之前的主属性信息
    /// </summary>
    public void SaveCurrentProdata()
    {
        // EquipGrade is the sum of four fight-point types for the local role, captured before a
        // recalculation.
        PlayerInfo.LastPropsData.EquipGrade = PlayerInfo.GetFightPointByType(GetFightType.Property, GameGlobal.Data.roleData);
        PlayerInfo.LastPropsData.EquipGrade += PlayerInfo.GetFightPointByType(GetFightType.Forge, GameGlobal.Data.roleData);
        PlayerInfo.LastPropsData.EquipGrade += PlayerInfo.GetFightPointByType(GetFightType.GemStone, GameGlobal.Data.roleData);
        PlayerInfo.LastPropsData.EquipGrade += PlayerInfo.GetFightPointByType(GetFightType.Fabao, GameGlobal.Data.roleData);
        // The rest copies the local role's current stats one by one, so a later recalculation can
        // be compared against these values.
        PlayerInfo.LastPropsData.MinAttack = GameGlobal.Data.roleData.roleProp.MinAttack;
        PlayerInfo.LastPropsData.MaxAttack = GameGlobal.Data.roleData.roleProp.MaxAttack;
        PlayerInfo.LastPropsData.MinMAttack = GameGlobal.Data.roleData.roleProp.MinMAttack;
        PlayerInfo.LastPropsData.MaxMAttack = GameGlobal.Data.roleData.roleProp.MaxMAttack;
        PlayerInfo.LastPropsData.MaxHP = GameGlobal.Data.roleData.roleProp.MaxHP;
        PlayerInfo.LastPropsData.MinDefense = GameGlobal.Data.roleData.roleProp.MinDefense;
        PlayerInfo.LastPropsData.MinMDefense = GameGlobal.Data.roleData.roleProp.MinMDefense;
        PlayerInfo.LastPropsData.Hit = GameGlobal.Data.roleData.roleProp.Hit;
        PlayerInfo.LastPropsData.HitVMagic = GameGlobal.Data.roleData.roleProp.HitVMagic;
        PlayerInfo.LastPropsData.Dodge = GameGlobal.Data.roleData.roleProp.Dodge;
        PlayerInfo.LastPropsData.MagicDodge = GameGlobal.Data.roleData.roleProp.MagicDodge;
        PlayerInfo.LastPropsData.Strength = GameGlobal.Data.roleData.roleProp.Strength;
        PlayerInfo.LastPropsData.Dexterity = GameGlobal.Data.roleData.roleProp.Dexterity;
        PlayerInfo.LastPropsData.Constitution = GameGlobal.Data.roleData.roleProp.Constitution;
        PlayerInfo.LastPropsData.Intelligence = GameGlobal.Data.roleData.roleProp.Intelligence;
        PlayerInfo.LastPropsData.AddPHCriPercent = GameGlobal.Data.roleData.roleProp.AddPHCriPercent;
        PlayerInfo.LastPropsData.PHCriV = GameGlobal.Data.roleData.roleProp.PHCriV;
        PlayerInfo.LastPropsData.AddMGCriPercent = GameGlobal.Data.roleData.roleProp.AddMGCriPercent;
        PlayerInfo.LastPropsData.MGCriV = GameGlobal.Data.roleData.roleProp.MGCriV;
        PlayerInfo.LastPropsData.Luck = GameGlobal.Data.roleData.roleProp.Luck;
    }


    /// <summary>
    /// Weights the AppendPropLev bonus of five base properties. MaxLifeV uses the HP rate and the
    /// other four use the attack rate, each times its table weight, and properties the item lacks
    /// contribute 0.
    /// </summary>
    public double GetAllAddMagicValue(GoodsData gd)
    {
        double value = 0d;
        // Reads the table directly instead of _fightingmarkNodeXml. In GetEquipScore it is the
        // same dictionary that Init cached.
        Dictionary<FightingmarkEmun, FightingmarkNode> fightingmarkDict = DataTableManager.Get<ConfigFightingmark>().FightingmarkXmlNodeDict;
        FightingmarkEmun _type;
        _type = switchPropertyEnum2FightingmarkEmun((int)ExtPropIndexesBaseEquip.MaxLifeV);
        value += GetAddMagicValue(gd, ExtPropIndexesBaseEquip.MaxLifeV) * fightingmarkDict[_type].ValueList[1];
        _type = switchPropertyEnum2FightingmarkEmun((int)ExtPropIndexesBaseEquip.MaxAttack);
        value += GetAddMagicValue(gd, ExtPropIndexesBaseEquip.MaxAttack) * fightingmarkDict[_type].ValueList[1];
        _type = switchPropertyEnum2FightingmarkEmun((int)ExtPropIndexesBaseEquip.MaxMAttack);
        value += GetAddMagicValue(gd, ExtPropIndexesBaseEquip.MaxMAttack) * fightingmarkDict[_type].ValueList[1];
        _type = switchPropertyEnum2FightingmarkEmun((int)ExtPropIndexesBaseEquip.MinAttack);
        value += GetAddMagicValue(gd, ExtPropIndexesBaseEquip.MinAttack) * fightingmarkDict[_type].ValueList[1];
        _type = switchPropertyEnum2FightingmarkEmun((int)ExtPropIndexesBaseEquip.MinMAttack);
        value += GetAddMagicValue(gd, ExtPropIndexesBaseEquip.MinMAttack) * fightingmarkDict[_type].ValueList[1];
        return value;
    }


    /// <summary>
    /// 属性枚举转换到战力枚举
    /// </summary>
    /// <param name="propertyId"></param>
    /// <returns></returns>
    public FightingmarkEmun switchPropertyEnum2FightingmarkEmun(int propertyId)
    {
        // Maps the eleven base-property ids to their weight keys. Hit and dodge map to the
        // EXCELLENCEPORP keys listed in FightingmarkTable.
        FightingmarkEmun _type;
        ExtPropIndexesBaseEquip _type_ = (ExtPropIndexesBaseEquip)propertyId;
        switch (_type_)
        {
            case ExtPropIndexesBaseEquip.MaxLifeV:
                _type = FightingmarkEmun.MaxLifeV;
                break;
            case ExtPropIndexesBaseEquip.MaxAttack:
                _type = FightingmarkEmun.MaxAttack;
                break;
            case ExtPropIndexesBaseEquip.MaxMAttack:
                _type = FightingmarkEmun.MaxMAttack;
                break;
            case ExtPropIndexesBaseEquip.MinDefense:
                _type = FightingmarkEmun.MinDefense;
                break;
            case ExtPropIndexesBaseEquip.MinMDefense:
                _type = FightingmarkEmun.MinMDefense;
                break;
            case ExtPropIndexesBaseEquip.MinAttack:
                _type = FightingmarkEmun.MinAttack;
                break;
            case ExtPropIndexesBaseEquip.MinMAttack:
                _type = FightingmarkEmun.MinMAttack;
                break;
            case ExtPropIndexesBaseEquip.HitV:
                _type = FightingmarkEmun.EXCELLENCEPORP6;
                break;
            case ExtPropIndexesBaseEquip.Dodge:
                _type = FightingmarkEmun.EXCELLENCEPORP12;
                break;
            case ExtPropIndexesBaseEquip.HitVMagic:
                _type = FightingmarkEmun.EXCELLENCEPORP19;
                break;
            case ExtPropIndexesBaseEquip.MagicDodge:
                _type = FightingmarkEmun.EXCELLENCEPORP25;
                break;
            // Unmapped ids are logged and fall back to BaseValuePercent, so a caller still gets a
            // usable key.
            default:
                NKDebugTool.LogError("+++++++++设置枚举错误：" + _type_.ToString());
                _type = FightingmarkEmun.BaseValuePercent;
                break;
        }
        return _type;
    }

    /// <summary>
    /// 获取已装备的套装ID列表
    /// </summary>
    /// <returns></returns>
    public List<int> GetAllSetsID()
    {
        List<int> retList = new List<int>();
        // Same grouping and threshold rules as the overload taking a role, but for the role stored
        // on the current session.
        List<GoodsData> goods = GameGlobal.Data.CurrentSession.roleData.GoodsDataList;

        Dictionary<int/*SetId*/, List<int/*GoodId*/>> dict = new Dictionary<int, List<int>>();

        if (goods != null)
        {
            foreach (GoodsData g in goods)
            {
                if (g.Using > 0)
                {
                    GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(g.GoodsID);

                    if (goodNode.EquipSetId == 0)
                    {
                        continue;
                    }

                    if (dict.ContainsKey(goodNode.EquipSetId))
                    {
                        dict[goodNode.EquipSetId].Add(g.GoodsID);
                    }
                    else
                    {
                        List<int> tempClass = new List<int>();
                        tempClass.Add(g.GoodsID);
                        dict.Add(goodNode.EquipSetId, tempClass);
                    }
                }
            }

            // As above, each met "count:id" threshold adds its id. Identical category-6 items
            // lower the worn count by one before the comparison.
            foreach (var kvp in dict)
            {
                var esdi = DataTableManager.Get<ConfigEquipSet>().GetEquipSetItemById(kvp.Key);

                string[] arr = esdi.SuitParameter.Split('|');
                int weaponId = 0;
                bool weaponBool = false;
                for (int i = 0; i < kvp.Value.Count; i++)
                {
                    var goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(kvp.Value[i]);
                    int type = goodNode.Categoriy;
                    if (type == 6)
                    {
                        if (weaponId == 0)
                        {
                            weaponId = kvp.Value[i];
                        }
                        else if (weaponId == kvp.Value[i])
                        {
                            weaponBool = true;
                        }
                    }
                }

                for (int i = 0; i < arr.Length; i++)
                {
                    string[] kv = arr[i].Split(':');
                    int requiredCount = int.Parse(kv[0]);
                    int id = int.Parse(kv[1]);
                    int temp = 0;
                    if (weaponBool)
                    {
                        temp = -1;
                    }
                    if ((kvp.Value.Count + temp) >= requiredCount)
                    {
                        retList.Add(id);
                    }
                }
            }
        }
        return retList;
    }
}
