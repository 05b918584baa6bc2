/*
 * Defines client-side config records for goods, goods-type listings, goods-type UI entries and
 * magic-item level rows. Each record fills itself from one XML element through a CopyFrom method,
 * reading attributes one by one through GameGlobal helpers with -1 or empty-string defaults. A few
 * values are derived rather than copied: GoodNode splits a combined fall icon string, parses a
 * comma list of dress suits and parses its level list lazily, while GoodsTypeNode computes
 * IsTreasure from PropTab2. GoodsTypeNode can also be filled from a
 * GoodsTapyCfg.ConfigGoodsTapyNode, but that path copies only four fields.
 */
using System;
using System.Xml.Linq;
using TeldeRia;
using System.Collections.Generic;
using System.Collections;
using TeldeRia.Common.Data;

/// <summary>
/// One goods record. Most fields hold raw attribute values from CopyFrom. DressSuits, FallGoodsIcon
/// with infoHeight, and needLevel with NeedLevelList are reshaped from the attribute text. The
/// class is marked Serializable, and NpcSaleId is excluded from serialization.
/// </summary>
[Serializable]
public class GoodNode
{
    public int ID;
    /// <summary>
    /// 物品种类 
    /// </summary>
    public int Categoriy;

    /// <summary>
    /// 物品玩家的等级
    /// </summary>
    public int UnLockLevel
    {
        // Split always returns at least one element, so once needLevel holds a string, index 0
        // exists even for an empty string. Before CopyFrom runs, needLevel is null and the Split
        // inside NeedLevelList throws NullReferenceException.
        get
        {
            // The first of the needLevel levels, as NeedLevelList reads them.
            return NeedLevelList[0];
        }
    }

    public int HandType;

    /// <summary>
    /// 动作类型
    /// </summary>
    public int ActionType;

    public string Title;

    public string Description;

    public string BuffType;

    public string ResName;

    public int IsCommon;

    /// <summary>
    /// 挂接点
    /// </summary>
    public string GuaJieDian;

    public string GuaJieTeXiao;

    public string ShaderID;

    /// <summary>
    /// 格子数量
    /// </summary>
    public int GridNum;

    public int PriceOne;

    public int PriceTwo;

    public int CDTime;

    public int PubCDTime;

    public int ShareGroupID;

    /// <summary>
    /// 套装ID
    /// </summary>
    public int SuitID;

    public List<int> DressSuits;

    public int ShouShiSuitID;

    /// <summary>
    /// 物品等级 
    /// 白绿蓝紫橙
    /// </summary>
    public int QualityID;

    public string IconCode;

    public int CanStore;

    /// <summary>
    /// 可回收类型
    /// </summary>
    public int CanRecycle;

    public string FallGoodsIcon;

    /// <summary>
    /// Set only when the FallGoodsIcon attribute contains a comma. Otherwise it keeps the float
    /// default of 0 on a new object.
    /// </summary>
    public float infoHeight;

    /// <summary>
    /// 物品颜色
    /// </summary>
    public string GoodsColor;

    /// <summary>
    /// 掉落颜色
    /// </summary>
    public string FallGoodsColor;

    public int ToZhuanSheng;

    public int validity;

    public int TimeLimit;

    public int ToLevel;

    public int ToOccupation;

    public int ToSex;

    public int ToType;

    public int ToTypeProperty;

    public int UsingMode;

    public string PiLiangUse;

    public int UsingNum;

    public int DayLimit;

    public int CategoriyDayLimit;

    public int WeekLimit;

    public string ExecMagic;

    public string XiLian;

    public int BaoguoID;

    /// <summary>
    /// Parsed from a "*"-separated attribute, unlike the comma-separated DressSuits and needLevel.
    /// </summary>
    public int[] GlUI;

    public int JinYuanPrice;

    public int LieShaPrice;

    public int JunGongPrice;

    public int JiFenPrice;

    public int ZhanHunPrice;

    public int ChangeJinYuan;

    /// <summary>
    /// goods using sound.物品释放音效
    /// </summary>
    public string Sound;
    /// <summary>
    /// Drop sound.掉落音效
    /// </summary>
    public string DropSound;
    /// <summary>
    /// Get sound.拾取音效
    /// </summary>
    public string GetSound;

    public string EquipProps;

    public int Strength;

    public int Dexterity;

    public int Intelligence;

    public int Constitution;

    public string JinJie;

    public int ChangeZaiZao;

    public int ToMaxLevel;

    /// <summary>
    /// Raw comma-separated level text, read from the "NeedLevel" attribute (capital N) in CopyFrom.
    /// It is the source text for NeedLevelList. Assigning it directly after NeedLevelList has been
    /// read leaves the cached array unchanged, so write through the NeedLevelList setter to keep
    /// the two in step.
    /// </summary>
    public string needLevel;
    /// <summary>
    /// Parses needLevel on first read and caches the result in _needlevelArr. For example,
    /// "30,50,70" becomes [30,50,70], and UnLockLevel then returns 30.
    /// </summary>
    public int[] NeedLevelList
    {
        get
        {
            // An empty cached array counts as not cached, so the string is reparsed on every read
            // until it yields at least one element.
            if (_needlevelArr == null || _needlevelArr.Length == 0)
            {
                string[] levelArr = needLevel.Split(',');
                _needlevelArr = new int[levelArr.Length];
                for (int i = 0; i < levelArr.Length; i++)
                {
                    // Entries that do not parse become 0 rather than throwing.
                    _needlevelArr[i] = LibExt.SafeToInt32(levelArr[i], 0);
                }
            }
            return _needlevelArr;
        }
    
        // Joins the given levels back into needLevel with commas, so [30,50] becomes "30,50". It
        // then clears the cache, so the next read reparses the new string.
        set
        {
            // Starting from null works because C# string concatenation treats null as empty, so
            // the first element yields "30" and not a leading comma.
            needLevel = null;
            _needlevelArr = null;
            for (int i = 0; i < value.Length; i++)
            {
                if (i > 0)
                {
                    needLevel += ',';
                }
                needLevel += value[i].ToString();
            }
        }
    }
    /// <summary>
    /// Cache behind NeedLevelList. Only the setter resets it.
    /// </summary>
    private int[] _needlevelArr=null;

    public int Exp;

    public int MaxStrong; 

    public string BaseEquipProps;

    public int salegold;

    public int RepairPrice;

    public int SellingPrice;

    public int effectType;

    public string Effectpath;

    public int Rednum;

    public int JuagePull;

    public int EquipSetId;

    public int FabaoRefineLv;

    public int FabaoSetId;

    public int learnskill;

    /// <summary>
    /// Not filled by CopyFrom and not kept through serialization, so it must be set by whatever
    /// code uses the record.
    /// </summary>
    [NonSerialized]
    public int NpcSaleId;

    /// <summary>
    /// Turns comma-separated suit IDs into a list. A null or empty string gives an empty list, and
    /// "101,102" gives [101,102]. int.Parse throws FormatException on any non-numeric entry,
    /// including the empty entry left by a trailing comma such as "101,".
    /// </summary>
    private List<int> GetDressSuits(string suitIDStr)
    {
        List<int> suits = new List<int>();
        if (string.IsNullOrEmpty(suitIDStr))
        {
            return suits;
        }
        string[] suitArr = suitIDStr.Split(',');
        foreach (string suitStr in suitArr)
        {
            int suitID = int.Parse(suitStr);
            suits.Add(suitID);
        }
        return suits;
    }

    public void InitConfigItem()
    {
        if (FallGoodsIcon.Contains(","))
        {
            string[] iconArr = FallGoodsIcon.Split(',');
            FallGoodsIcon = iconArr[0];
            infoHeight = (float)Convert.ToDouble(iconArr[1]);
        }
    }

    /// <summary>
    /// Reads every attribute of one goods row. Missing int attributes become -1 and missing strings
    /// become empty. Some attribute names differ from the field names: NeedLevel, Effecttype and
    /// rednum fill needLevel, effectType and Rednum. Any exception thrown partway, from DressSuits
    /// or from the fall icon split, stops the method and leaves later fields unassigned.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        // DressSuits is read as text first and then parsed, so malformed suit text throws here,
        // before any other field is read.
        string dressSuitsStr = GameGlobal.GetXElementAttributeStr(xml, "DressSuits", string.Empty, false);
        DressSuits = GetDressSuits(dressSuitsStr);
        Categoriy = GameGlobal.GetXElementAttributeInt(xml, "Categoriy", -1, false);
        validity = GameGlobal.GetXElementAttributeInt(xml, "validity", -1, false);
        TimeLimit = GameGlobal.GetXElementAttributeInt(xml, "TimeLimit", -1, false);
        HandType = GameGlobal.GetXElementAttributeInt(xml, "HandType", -1, false);
        ActionType = GameGlobal.GetXElementAttributeInt(xml, "ActionType", -1, false);
        Title = GameGlobal.GetXElementAttributeStr(xml, "Title", string.Empty, false);
        Description = GameGlobal.GetXElementAttributeStr(xml, "Description", string.Empty, false);
        BuffType = GameGlobal.GetXElementAttributeStr(xml, "BuffType", string.Empty, false);
        ResName = GameGlobal.GetXElementAttributeStr(xml, "ResName", string.Empty, false);
        IsCommon = GameGlobal.GetXElementAttributeInt(xml, "IsCommon", -1, false);
        GuaJieDian = GameGlobal.GetXElementAttributeStr(xml, "GuaJieDian", string.Empty, false);
        GuaJieTeXiao = GameGlobal.GetXElementAttributeStr(xml, "GuaJieTeXiao", string.Empty, false);
        ShaderID = GameGlobal.GetXElementAttributeStr(xml, "ShaderID", string.Empty, false);
        GridNum = GameGlobal.GetXElementAttributeInt(xml, "GridNum", -1, false);
        PriceOne = GameGlobal.GetXElementAttributeInt(xml, "PriceOne", -1, false);
        PriceTwo = GameGlobal.GetXElementAttributeInt(xml, "PriceTwo", -1, false);
        CDTime = GameGlobal.GetXElementAttributeInt(xml, "CDTime", -1, false);
        PubCDTime = GameGlobal.GetXElementAttributeInt(xml, "PubCDTime", -1, false);
        ShareGroupID = GameGlobal.GetXElementAttributeInt(xml, "ShareGroupID", -1, false);
        SuitID = GameGlobal.GetXElementAttributeInt(xml, "SuitID", -1, false);
        ShouShiSuitID = GameGlobal.GetXElementAttributeInt(xml, "ShouShiSuitID", -1, false);
        QualityID = GameGlobal.GetXElementAttributeInt(xml, "QualityID", -1, false);
        IconCode = GameGlobal.GetXElementAttributeStr(xml, "IconCode", string.Empty, false);
        FallGoodsIcon = GameGlobal.GetXElementAttributeStr(xml, "FallGoodsIcon", string.Empty, false);
        // Same split as InitConfigItem, done inline right after reading, so FallGoodsIcon holds
        // only the icon name from here on.
        if (FallGoodsIcon.Contains(","))
        {
            string[] iconArr = FallGoodsIcon.Split(',');
            FallGoodsIcon = iconArr[0];
            infoHeight = (float)Convert.ToDouble(iconArr[1]);
        }
        GoodsColor = GameGlobal.GetXElementAttributeStr(xml, "GoodsColor", string.Empty, false);
        FallGoodsColor = GameGlobal.GetXElementAttributeStr(xml, "FallGoodsColor", string.Empty, false);
        ToZhuanSheng = GameGlobal.GetXElementAttributeInt(xml, "ToZhuanSheng", -1, false);
        ToLevel = GameGlobal.GetXElementAttributeInt(xml, "ToLevel", -1, false);
        ToOccupation = GameGlobal.GetXElementAttributeInt(xml, "ToOccupation", -1, false);
        ToSex = GameGlobal.GetXElementAttributeInt(xml, "ToSex", -1, false);
        ToType = GameGlobal.GetXElementAttributeInt(xml, "ToType", -1, false);
        ToTypeProperty = GameGlobal.GetXElementAttributeInt(xml, "ToTypeProperty", -1, false);
        UsingMode = GameGlobal.GetXElementAttributeInt(xml, "UsingMode", -1, false);
        PiLiangUse = GameGlobal.GetXElementAttributeStr(xml, "PiLiangUse", string.Empty, false);
        UsingNum = GameGlobal.GetXElementAttributeInt(xml, "UsingNum", -1, false);
        DayLimit = GameGlobal.GetXElementAttributeInt(xml, "DayLimit", -1, false);
        CategoriyDayLimit = GameGlobal.GetXElementAttributeInt(xml, "CategoriyDayLimit", -1, false);
        WeekLimit = GameGlobal.GetXElementAttributeInt(xml, "WeekLimit", -1, false);
        ExecMagic = GameGlobal.GetXElementAttributeStr(xml, "ExecMagic", string.Empty, false);
        XiLian = GameGlobal.GetXElementAttributeStr(xml, "XiLian", string.Empty, false);
        BaoguoID = GameGlobal.GetXElementAttributeInt(xml, "BaoguoID", -1, false);
        GlUI = GameGlobal.GetXElementAttributeIntArray(xml, "GlUI", "*");
        LieShaPrice = GameGlobal.GetXElementAttributeInt(xml, "LieShaPrice", -1, false);
        JinYuanPrice = GameGlobal.GetXElementAttributeInt(xml, "JinYuanPrice", -1, false);
        JunGongPrice = GameGlobal.GetXElementAttributeInt(xml, "JunGongPrice", -1, false);
        JiFenPrice = GameGlobal.GetXElementAttributeInt(xml, "JiFenPrice", -1, false);
        ZhanHunPrice = GameGlobal.GetXElementAttributeInt(xml, "ZhanHunPrice", -1, false);
        ChangeJinYuan = GameGlobal.GetXElementAttributeInt(xml, "ChangeJinYuan", -1, false);
        Sound = GameGlobal.GetXElementAttributeStr(xml, "Sound", string.Empty, false);
        DropSound = GameGlobal.GetXElementAttributeStr(xml, "DropSound", string.Empty, false);
        GetSound = GameGlobal.GetXElementAttributeStr(xml, "GetSound", string.Empty, false);
        EquipProps = GameGlobal.GetXElementAttributeStr(xml, "EquipProps", string.Empty, false);
        Strength = GameGlobal.GetXElementAttributeInt(xml, "Strength", -1, false);
        Dexterity = GameGlobal.GetXElementAttributeInt(xml, "Dexterity", -1, false);
        Intelligence = GameGlobal.GetXElementAttributeInt(xml, "Intelligence", -1, false);
        Constitution = GameGlobal.GetXElementAttributeInt(xml, "Constitution", -1, false);
        JinJie = GameGlobal.GetXElementAttributeStr(xml, "JinJie", string.Empty, false);
        ChangeZaiZao = GameGlobal.GetXElementAttributeInt(xml, "ChangeZaiZao", -1, false);
        // Stored as raw text. Parsing is deferred to NeedLevelList, and this assignment does not
        // clear an array cached by an earlier read on the same object.
        needLevel = GameGlobal.GetXElementAttributeStr(xml, "NeedLevel", string.Empty, false);
        Exp = GameGlobal.GetXElementAttributeInt(xml, "Exp", -1, false);
        ToMaxLevel = GameGlobal.GetXElementAttributeInt(xml, "ToMaxLevel", -1, false);
        MaxStrong = GameGlobal.GetXElementAttributeInt(xml, "MaxStrong", -1, false);
        BaseEquipProps = GameGlobal.GetXElementAttributeStr(xml, "BaseEquipProps", string.Empty, false);
        CanRecycle = GameGlobal.GetXElementAttributeInt(xml, "CanRecycle", -1, false);
        CanStore = GameGlobal.GetXElementAttributeInt(xml, "CanStore", -1, false);
        salegold = GameGlobal.GetXElementAttributeInt(xml, "salegold", -1, false);
        RepairPrice = GameGlobal.GetXElementAttributeInt(xml, "RepairPrice", -1, false);
        SellingPrice = GameGlobal.GetXElementAttributeInt(xml, "SellingPrice", -1, false);
        effectType = GameGlobal.GetXElementAttributeInt(xml, "Effecttype", -1, false);
        Effectpath = GameGlobal.GetXElementAttributeStr(xml, "Effectpath", string.Empty, false);
        Rednum = GameGlobal.GetXElementAttributeInt(xml, "rednum", -1, false);
        JuagePull = GameGlobal.GetXElementAttributeInt(xml, "JuagePull", -1, false);
        EquipSetId = GameGlobal.GetXElementAttributeInt(xml, "EquipSetId", -1, false);
        FabaoRefineLv = GameGlobal.GetXElementAttributeInt(xml, "FabaoRefineLv", -1, false);
        FabaoSetId = GameGlobal.GetXElementAttributeInt(xml, "FabaoSetId", -1, false);
        learnskill = GameGlobal.GetXElementAttributeInt(xml, "learnskill", -1, false);
    }
}

/// <summary>
/// Groups the config paths for the goods-type table, one XML and one text form, together with the
/// nested row type.
/// </summary>
public class GoodsTapyCfg
{
    public const string Config_GoodsType_Path = "Config/GoodsType.xml";
    public const string Config_GoodsType_Path_BINARY = "Config/GoodsType.txt";
    private static ArrayList configGoodsTapyDataList;

    /// <summary>
    /// Plain data row with no loading logic of its own. GoodsTypeNode.CopyFrom(ConfigGoodsTapyNode)
    /// reads only its ID, GoodsID, NoticePropTab2 and PropTab2.
    /// </summary>
    [Serializable]
    public class ConfigGoodsTapyNode
    {
        public int ID;
        public int GoodsID;
        public int PropTab1;
        public int PropTab2;
        public int NoticePropTab2;

        public int EquipType1;
        public int EquipType2;

        public int PropType;

        public int EquipLevel;

        public int EquipColour;


        public int ManualInput;
        public int MinPrice;

        /// <summary>
        /// 基准价格
        /// </summary>
        public int BasicPrice;

        /// <summary>
        /// 最高价格
        /// </summary>
        public int MaxPrice;

        public int MaxRaise;
        public int MinRaise;
        public int Float;

        /// <summary>
        /// 最大出售上架费
        /// </summary>
        public int SaleMaxFee;

        public int ShelvesMaxFee;


        public int CheckSum;
        public int CheckTime;
        public int Notice;
        public int AvailableTime;
        /// <summary>
        /// 专属职业
        /// </summary>
        public int ToOccupation = -3;
        public string GoodsName = string.Empty;

    }
}

/// <summary>
/// One goods-type row that can be filled either from XML or from a ConfigGoodsTapyNode. IsTreasure
/// is derived from PropTab2 on both paths.
/// </summary>
[Serializable]
public class GoodsTypeNode
{
    public int ID;
    public int GoodsID;
    public int NoticePropTab2;
    /// <summary>
    /// Derived value that is true exactly when PropTab2 equals TreasureTypeID. After changing
    /// PropTab2 by hand, call initConfigItem to bring it back in step.
    /// </summary>
    public bool IsTreasure;
    public const int TreasureTypeID = 2;//财宝PropTab2的值
    /// <summary>
    /// Keeps -3 until CopyFrom(XElement) overwrites it, with -1 if the attribute is missing. The
    /// ConfigGoodsTapyNode overload never touches it.
    /// </summary>
    public int ToOccupation = -3;

    public int PropTab1;
    public int PropTab2;
    public int EquipType1;
    public int EquipType2;
    public int PropType;

    public int EquipLevel;
    public int EquipColour;

    public int ManualInput;
    public int MinPrice;
    public int BasicPrice;
    public int MaxPrice;
    public int MaxRaise;
    public int MinRaise;
    public int Float;
    public string GoodsName = string.Empty;

    public void initConfigItem()
    {
        // Recomputes IsTreasure from the current PropTab2. For example, PropTab2 = 2 gives true
        // and PropTab2 = -1 gives false.
        IsTreasure = GoodsTypeNode.TreasureTypeID == this.PropTab2;
    }

    /// <summary>
    /// Fills every field from one XML row, using -1 for missing ints and an empty string for a
    /// missing GoodsName.
    /// </summary>
    internal void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        GoodsID = GameGlobal.GetXElementAttributeInt(xml, "GoodsID", -1, false);
        NoticePropTab2 = GameGlobal.GetXElementAttributeInt(xml, "NoticePropTab2", -1, false); 
        PropTab2 = GameGlobal.GetXElementAttributeInt(xml, "PropTab2", -1, false);
        // Must come after PropTab2 is read, or IsTreasure would be computed from the previous
        // value.
        IsTreasure = GoodsTypeNode.TreasureTypeID == PropTab2;
        ToOccupation = GameGlobal.GetXElementAttributeInt(xml, "ToOccupation", -1, false);
        PropTab1 = GameGlobal.GetXElementAttributeInt(xml, "PropTab1", -1, false);
        EquipType1 = GameGlobal.GetXElementAttributeInt(xml, "EquipType1", -1, false);
        EquipType2 = GameGlobal.GetXElementAttributeInt(xml, "EquipType2", -1, false);
        PropType = GameGlobal.GetXElementAttributeInt(xml, "PropType", -1, false);
        EquipLevel = GameGlobal.GetXElementAttributeInt(xml, "EquipLevel", -1, false);
        EquipColour = GameGlobal.GetXElementAttributeInt(xml, "EquipColour", -1, false);
        ManualInput = GameGlobal.GetXElementAttributeInt(xml, "ManualInput", -1, false);
        MinPrice = GameGlobal.GetXElementAttributeInt(xml, "MinPrice", -1, false);
        BasicPrice = GameGlobal.GetXElementAttributeInt(xml, "BasicPrice", -1, false);
        MaxPrice = GameGlobal.GetXElementAttributeInt(xml, "MaxPrice", -1, false);
        MaxRaise = GameGlobal.GetXElementAttributeInt(xml, "MaxRaise", -1, false);
        MinRaise = GameGlobal.GetXElementAttributeInt(xml, "MinRaise", -1, false);
        Float = GameGlobal.GetXElementAttributeInt(xml, "Float", -1, false);
        GoodsName = GameGlobal.GetXElementAttributeStr(xml, "GoodsName", string.Empty, false);
        

    }

    /// <summary>
    /// Copies only ID, GoodsID, NoticePropTab2 and PropTab2, then derives IsTreasure. All other
    /// fields keep their existing values, which on a new object means zeros, ToOccupation -3 and an
    /// empty GoodsName.
    /// </summary>
    internal void CopyFrom(GoodsTapyCfg.ConfigGoodsTapyNode goodsData)
    {
        ID = goodsData.ID;
        GoodsID = goodsData.GoodsID;
        NoticePropTab2 = goodsData.NoticePropTab2;
        PropTab2 = goodsData.PropTab2;
        IsTreasure = GoodsTypeNode.TreasureTypeID == PropTab2;
    }
}

/// <summary>
/// One goods-type UI entry with sort keys, a jump page and a list of button control values.
/// </summary>
[Serializable]
public class GoodsTypeintoNode
{
    public int ID;
    public int Categoriy;
    public string goodsname;
    /// <summary>
    /// Holds the raw text of the "buttoncontrol" attribute, which CopyFrom parses into
    /// buttoncontrol.
    /// </summary>
    public string valueStr;
    public int[] sort;
    public int jumppage;
    public int[] buttoncontrol;

    /// <summary>
    /// Reads one UI entry. The button list is parsed last, so a parse failure there happens after
    /// the other fields are already set.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        Categoriy = GameGlobal.GetXElementAttributeInt(xml, "Categoriy", -1, false);
        goodsname = GameGlobal.GetXElementAttributeStr(xml, "goodsname", string.Empty, false);
        valueStr = GameGlobal.GetXElementAttributeStr(xml, "buttoncontrol", string.Empty, false);
        // Parsed from a "*"-separated attribute.
        sort = GameGlobal.GetXElementAttributeIntArray(xml, "sort", "*");
        jumppage = GameGlobal.GetXElementAttributeInt(xml, "jumppage", -1, false); 
        // A missing buttoncontrol attribute leaves valueStr empty, and Split then yields [""].
        // int.Parse("") then throws FormatException, so every row needs comma-separated integers
        // here. For example, "1,0,1" gives [1,0,1].
        string[] valueArr = valueStr.Split(',');
        int[] valueArr1 = new int[valueArr.Length];
        for (int i = 0; i < valueArr.Length; i++)
        {
            valueArr1[i] = int.Parse(valueArr[i]);
        }
        buttoncontrol = valueArr1;
    }
}

/// <summary>
/// One magic-item level row with its requirements. Unlike the other records here, it is not marked
/// Serializable.
/// </summary>
public class MagicItemNode
{
    public int Level; //等级
    public int NeedZhuanSheng; //转生等级
    public int NeedRoleLevel; //玩家自身等级
    public int ShuLianDu;
    public int NeedJinBi;
    public int NeedExp; //需求经验值
    public int NeedSkill;
    public int NeedSkillLv;

    /// <summary>
    /// Fills each requirement from the XML row, with -1 for any missing attribute.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        Level = GameGlobal.GetXElementAttributeInt(xml, "Level", -1, false);
        NeedZhuanSheng = GameGlobal.GetXElementAttributeInt(xml, "NeedZhuanSheng", -1, false);
        NeedRoleLevel = GameGlobal.GetXElementAttributeInt(xml, "NeedRoleLevel", -1, false);
        ShuLianDu = GameGlobal.GetXElementAttributeInt(xml, "ShuLianDu", -1, false);
        NeedJinBi = GameGlobal.GetXElementAttributeInt(xml, "NeedJinBi", -1, false);
        NeedExp = GameGlobal.GetXElementAttributeInt(xml, "NeedExp", -1, false);
        NeedSkill = GameGlobal.GetXElementAttributeInt(xml, "NeedSkill", -1, false);
        NeedSkillLv = GameGlobal.GetXElementAttributeInt(xml, "NeedSkillLv", -1, false);
        

    }
}
