/*
 * Builds a tooltip panel that lists an item's requirements and attribute ceilings as a vertical
 * stack of text rows. SetAttributes is the entry point: it clears the old rows, looks up the
 * item's config node and adds the level and class lines. Magic weapons then get stat-count caps
 * from ConfigAgileNum. Other items get attribute ceilings and score lines. Each row comes from
 * AddAttributeItem, which also records a RectTransform in a list. SetHighSize then uses that list
 * to resize the panel after all rows are added.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class BaseAttTip : MonoBehaviour
{
    /// <summary>
    /// Indexed directly by GoodNode.ToOccupation whenever it is not -1, so valid values are 0 to 3;
    /// each entry goes through GameGlobal.GetLang before display.
    /// </summary>
    private readonly string[] OccupationNames = new string[] { "荒古圣体", "先天道体", "梵天战体", "太上仙体" };

    /// <summary>
    /// Parent of the generated rows; every child is destroyed at the start of each SetAttributes
    /// and in ResetInfo.
    /// </summary>
    private Transform _Content;

    /// <summary>
    /// Template object that UIUtility.AddCell clones for every attribute row.
    /// </summary>
    private GameObject _TextComponent;

    /// <summary>
    /// Set by Init, so the child lookups run only once, on the first SetAttributes call.
    /// </summary>
    private bool _Inited;

    private float sizeY;

    /// <summary>
    /// Captures the property ID and the two ends of its range, e.g. "ID(12),BT(30-200)" gives group
    /// 1 = 12, group 2 = 30 and group 3 = 200; only group 1 and the upper bound in group 3 are read
    /// here.
    /// </summary>
    public static readonly Regex propMinAndMax = new Regex("ID\\((\\d+)\\),BT\\((\\d+)-(\\d+)\\)", RegexOptions.Singleline);

    /// <summary>
    /// Gets one entry per AddAttributeItem call and is cleared together with the rows, so its Count
    /// equals the number of rows in the current tip.
    /// </summary>
    private List<RectTransform> _rectTransformPool = new List<RectTransform>();

    /// <summary>
    /// Also applies localized text to the prefab's static children through LanguagesManager before
    /// any rows exist.
    /// </summary>
    private void Init()
    {
        this._Content = base.transform.Find("Content");
        this._TextComponent = base.transform.Find("TextComponent").gameObject;
        LanguagesManager.Instance.SetTextsInChildren(base.transform);
        this._Inited = true;
    }

    /// <summary>
    /// A null item returns at once and leaves the previous rows and size unchanged.
    /// </summary>
    public void SetAttributes(GoodsData data)
    {
        if (data == null)
        {
            return;
        }
        if (!this._Inited)
        {
            this.Init();
        }
        if (this._Content != null)
        {
            // Old rows must go before new ones are added, or repeated calls would stack rows from
            // earlier items under the new ones.
            UIUtility.DestroyAllChild(this._Content);
        }
        if (this._rectTransformPool != null)
        {
            this._rectTransformPool.Clear();
        }
        // If the item has no config node, no rows are added, but the panel is still resized below.
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
        if (goodNode != null)
        {
            this.AddAttributeItem(GameGlobal.GetLang("原始等级要求") + ": " + goodNode.needLevel);
            // A ToOccupation of -1 marks an item usable by every class and shows the generic label
            // instead of indexing OccupationNames.
            if (goodNode.ToOccupation == -1)
            {
                this.AddAttributeItem(GameGlobal.GetLang("职业要求") + ": " + GameGlobal.GetLang("通用"));
            }
            else
            {
                this.AddAttributeItem(GameGlobal.GetLang("职业要求") + ": " + GameGlobal.GetLang(this.OccupationNames[goodNode.ToOccupation]));
            }
            // Magic weapons show only their maximum stat counts; all other items get attribute
            // ceilings and, unless fully strengthened, score lines.
            if (MagicWeaponManager.Instance.IsMagicWeapon(data.GoodsID))
            {
                this.SetFabaoPropAtt(data, goodNode);
            }
            else
            {
                this.SetBaseAtt(data, goodNode);
                this.SetScoreInfo(data);
            }
        }
        this.SetHighSize();
    }

    /// <summary>
    /// Clears the rows and hides the tip; the pool is left as is until the next SetAttributes
    /// clears it.
    /// </summary>
    public void ResetInfo()
    {
        UIUtility.DestroyAllChild(this._Content);
        base.gameObject.SetActive(false);
    }

    private void AddAttributeItem(string str)
    {
        // Row height is set to the Text's preferredHeight so that wrapped lines fit in full.
        GameObject row = UIUtility.AddCell(this._TextComponent, this._Content);
        row.transform.Find("Text").GetComponent<Text>().text = str;
        row.GetComponent<RectTransform>().sizeDelta = new Vector2(row.GetComponent<RectTransform>().sizeDelta.x, row.transform.Find("Text").GetComponent<Text>().preferredHeight);
        this._rectTransformPool.Add(gameObject.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Height = sum of recorded heights + (count - 1) × layout spacing + 8. For example, 3 entries
    /// of 30 with spacing 4 give 90 + 8 + 8 = 106.
    /// </summary>
    private void SetHighSize()
    {
        this.sizeY = 0f;
        foreach (RectTransform current in this._rectTransformPool)
        {
            this.sizeY += current.sizeDelta.y;
        }
        this.sizeY += (this._rectTransformPool.Count - 1) * this._Content.GetComponent<VerticalLayoutGroup>().spacing;
        base.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(base.transform.GetComponent<RectTransform>().sizeDelta.x, this.sizeY + 8f);
    }

    /// <summary>
    /// Reads two AgileNum entries keyed "type/quality/refine level", with type 1 for base and type
    /// 2 for extra stats. For each, it shows the first comma field of the last '|' tier. For
    /// example, "1,50|2,30|3,20" displays 3.
    /// </summary>
    private void SetFabaoPropAtt(GoodsData goodsData, GoodNode goodVo)
    {
        string key = "1/" + goodVo.QualityID + "/" + goodVo.FabaoRefineLv;
        if (DataTableManager.Get<ConfigAgileNum>().AgileNumDic.ContainsKey(key))
        {
            string[] baseTiers = DataTableManager.Get<ConfigAgileNum>().AgileNumDic[key].RandValue.Split(new char[]
            {
                '|'
            });
            string[] baseTopTier = baseTiers[baseTiers.Length - 1].Split(new char[]
            {
                ','
            });
            string msg = string.Format("最大基础属性条数: {0}", baseTopTier[0]);
            this.AddAttributeItem(msg);
        }
        // The same lookup with prefix 2; either line is skipped when its key is missing.
        key = "2/" + goodVo.QualityID + "/" + goodVo.FabaoRefineLv;
        if (DataTableManager.Get<ConfigAgileNum>().AgileNumDic.ContainsKey(key))
        {
            string[] extraTiers = DataTableManager.Get<ConfigAgileNum>().AgileNumDic[key].RandValue.Split(new char[]
            {
                '|'
            });
            string[] extraTopTier = extraTiers[extraTiers.Length - 1].Split(new char[]
            {
                ','
            });
            string msg2 = string.Format("最大额外属性条数: {0}", extraTopTier[0]);
            this.AddAttributeItem(msg2);
        }
    }

    /// <summary>
    /// Physical and magic min/max attack values are collected and shown as ranges at the end. Every
    /// other base property gets its own ceiling line inside the loop. A -1 means the item lacks
    /// that property.
    /// </summary>
    private void SetBaseAtt(GoodsData currentGoodsData, GoodNode goodVO)
    {
        int maxAttack = -1;
        int minAttack = -1;
        int maxMAttack = -1;
        int minMAttack = -1;
        using (Dictionary<int, ProAgile>.KeyCollection.Enumerator enumerator = currentGoodsData.newBaseProperty.baseProperty.Keys.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int current = enumerator.Current;
                
                switch ((ExtPropIndexesBaseEquip)current)
                {
                case ExtPropIndexesBaseEquip.MaxAttack:
                    maxAttack = currentGoodsData.newBaseProperty.baseProperty[current].vale;
                    break;
                case ExtPropIndexesBaseEquip.MinAttack:
                    minAttack = currentGoodsData.newBaseProperty.baseProperty[current].vale;
                    break;
                case ExtPropIndexesBaseEquip.MaxMAttack:
                    maxMAttack = currentGoodsData.newBaseProperty.baseProperty[current].vale;
                    break;
                case ExtPropIndexesBaseEquip.MinMAttack:
                    minMAttack = currentGoodsData.newBaseProperty.baseProperty[current].vale;
                    break;
                default:
                    // Scans every configured range and emits a line only for the one whose ID
                    // matches the current property.
                    foreach (Match match in BaseAttTip.propMinAndMax.Matches(goodVO.BaseEquipProps))
                    {
                        int configMax = 0;
                        int propId = int.Parse(match.Groups[1].Value);
                        if (propId == current)
                        {
                            configMax = int.Parse(match.Groups[3].Value);
                            // skillID holds the item's roll as a percentage. With a config ceiling
                            // of 200 and skillID 80, the line shows (int)(200 × 0.8 + 0.5) = 160.
                            float percent = currentGoodsData.newBaseProperty.baseProperty[current].skillID / 100f;
                            string msg = PlayerInfo.GetStrName((ExtPropIndexesBaseEquip)current) + GameGlobal.GetLang("最大可达") + ": " + (int)(configMax * percent + 0.5);
                            this.AddAttributeItem(msg);
                        }
                    }
                    break;
                }
            }
        }
        // Shown only when the item has both ends; a ceiling not found in BaseEquipProps stays -1
        // and goes into the product as is.
        if (maxAttack != -1 && minAttack != -1)
        {
            int maxAttackCeiling = -1;
            int minAttackCeiling = -1;
            foreach (Match match2 in BaseAttTip.propMinAndMax.Matches(goodVO.BaseEquipProps))
            {
                int propId = int.Parse(match2.Groups[1].Value);
                if (propId == (int)ExtPropIndexesBaseEquip.MaxAttack)
                {
                    maxAttackCeiling = int.Parse(match2.Groups[3].Value);
                }
                else
                {
                    if (propId == (int)ExtPropIndexesBaseEquip.MinAttack)
                    {
                        minAttackCeiling = int.Parse(match2.Groups[3].Value);
                    }
                }
            }
            float minAttackPercent = currentGoodsData.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MinAttack].skillID / 100f;
            float maxAttackPercent = currentGoodsData.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MaxAttack].skillID / 100f;
            // Printed as "min-max", each end scaled by its own percentage and rounded half up.
            string msg2 = GameGlobal.GetLang("物理攻击") + GameGlobal.GetLang("最大可达") + ": " + (int)(minAttackCeiling * minAttackPercent + 0.5) + "-" + (int)(maxAttackCeiling * maxAttackPercent + 0.5);
            this.AddAttributeItem(msg2);
        }
        // The same range logic as above, applied to the magic attack pair.
        if (maxMAttack != -1 && minMAttack != -1)
        {
            int maxMAttackCeiling = -1;
            int minMAttackCeiling = -1;
            foreach (Match match3 in BaseAttTip.propMinAndMax.Matches(goodVO.BaseEquipProps))
            {
                int propId = int.Parse(match3.Groups[1].Value);
                if (propId == (int)ExtPropIndexesBaseEquip.MaxMAttack)
                {
                    maxMAttackCeiling = int.Parse(match3.Groups[3].Value);
                }
                else
                {
                    if (propId == (int)ExtPropIndexesBaseEquip.MinMAttack)
                    {
                        minMAttackCeiling = int.Parse(match3.Groups[3].Value);
                    }
                }
            }
            float minMAttackPercent = currentGoodsData.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MinMAttack].skillID / 100f;
            float maxMAttackPercent = currentGoodsData.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MaxMAttack].skillID / 100f;
            string msg3 = GameGlobal.GetLang("魔法攻击") + GameGlobal.GetLang("最大可达") + ": " + (int)(minMAttackCeiling * minMAttackPercent + 0.5) + "-" + (int)(maxMAttackCeiling * maxMAttackPercent + 0.5);
            this.AddAttributeItem(msg3);
        }
    }

    /// <summary>
    /// Skipped entirely once Strong reaches the config MaxStrong. Otherwise it shows four lines:
    /// the base score as current/best, then the strengthening, gem and enchant scores, each
    /// truncated to int.
    /// </summary>
    private void SetScoreInfo(GoodsData gd)
    {
        if (gd == null)
        {
            return;
        }
        if (gd.Strong >= DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID).MaxStrong)
        {
            return;
        }
        int occupation = GameGlobal.Data.roleData.Occupation;
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        double score_Base = EquipScoreMgr.Share.GetScore_Base(gd, 1f);
        double forgeScore = EquipScoreMgr.Share.GetForgeScore(gd);
        double allAddMagicValue = EquipScoreMgr.Share.GetAllAddMagicValue(gd);
        // The attack and HP components are derived from the base score for the player's own class
        // and the item category. They feed the quality term used in both base numbers.
        double baseAtkV = EquipScoreMgr.Share.GetBaseAtkV(score_Base, occupation, goodNode.Categoriy);
        // Best-case base score, computed from a copy of the item with every rolled property pushed
        // to its config ceiling.
        double maxBaseScore = this.getMaxBaseScore(gd, 1f, baseAtkV);
        double baseHpV = EquipScoreMgr.Share.GetBaseHpV(score_Base, occupation, goodNode.Categoriy);
        double qualityScore = EquipScoreMgr.Share.GetScore_3(gd, baseAtkV, baseHpV);
        double gemScore = EquipScoreMgr.Share.GetScore_4(gd);
        // The ratio comes from the item's target class and category, not the player's class.
        double ratio = DataTableManager.Get<ConfigEquilscore>().GetRatio(goodNode.ToOccupation, goodNode.Categoriy);
        // Both current and best base score add the same qualityScore term and are scaled by the
        // per-class, per-category ratio before truncation.
        string msg = string.Format(GameGlobal.GetLang("基础评分: {0}/{1}"), (int)((score_Base + qualityScore) * ratio), (int)((maxBaseScore + qualityScore) * ratio));
        string msg2 = string.Format(GameGlobal.GetLang("强化评分: {0}"), (int)forgeScore);
        string msg3 = string.Format(GameGlobal.GetLang("宝石评分: {0}"), (int)gemScore);
        string msg4 = string.Format(GameGlobal.GetLang("附魔评分: {0}"), (int)allAddMagicValue);
        this.AddAttributeItem(msg);
        this.AddAttributeItem(msg2);
        this.AddAttributeItem(msg3);
        this.AddAttributeItem(msg4);
    }
    private int getIntValue(double value)
    {
        value += 0.9f;
        return (int)value;
    }

    /// <summary>
    /// Builds a temporary GoodsData that copies the ID, EpicPro and AppendPropLev. It keeps only
    /// the base properties present in both the config ranges and the item. Each kept value is the
    /// range's upper bound times the item's skillID percentage, rounded half up. The copy is then
    /// scored by the same GetScore_Base call used for the current score.
    /// </summary>
    private double getMaxBaseScore(GoodsData currentGoodsData, float basePercent, double baseAtkV)
    {
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(currentGoodsData.GoodsID);
        GoodsData goodsData = new GoodsData();
        goodsData.GoodsID = currentGoodsData.GoodsID;
        goodsData.EpicPro = currentGoodsData.EpicPro;
        goodsData.AppendPropLev = currentGoodsData.AppendPropLev;
        goodsData.newBaseProperty = new BaseProAgile();
        goodsData.newBaseProperty.baseProperty = new Dictionary<int, ProAgile>();
        foreach (Match match in BaseAttTip.propMinAndMax.Matches(goodNode.BaseEquipProps))
        {
            int propId = int.Parse(match.Groups[1].Value);
            ProAgile value = null;
            currentGoodsData.newBaseProperty.baseProperty.TryGetValue(propId, out value);
            // Properties configured but not rolled on the item are left out of the copy, so they
            // add nothing to the best score.
            if (value != null)
            {
                ProAgile proAgile = new ProAgile();
                proAgile.ID = value.ID;
                proAgile.skillID = value.skillID;
                proAgile.effectID = value.effectID;
                float percent = currentGoodsData.newBaseProperty.baseProperty[propId].skillID / 100f;
                proAgile.vale = (int)(int.Parse(match.Groups[3].Value) * percent + 0.5);
                goodsData.newBaseProperty.baseProperty.Add(proAgile.ID, proAgile);
            }
        }
        return EquipScoreMgr.Share.GetScore_Base(goodsData, 1f);
    }
}
