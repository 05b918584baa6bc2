/*
 * Holds one task's configuration row, filled attribute by attribute from an XML element by
 * CopyFrom or restored by serialization. Several text fields pack comma-separated values, and both
 * CopyFrom and InitConfigItem split them into NonSerialized numeric fields. Those numbers
 * therefore exist only after one of the two has run on the current text. FallPercent1 is forced to
 * hold at least one element so that index 0 can be read. Packed values go through Int32.Parse and
 * float.Parse directly, so malformed text throws instead of falling back.
 */
using ProtoBuf;
using System;
using System.Xml.Linq;
using System.Globalization;
using UnityEngine;
using TeldeRia.Common.Data;

/// <summary>
/// 任务配置
/// </summary>
[Serializable]
public class TaskNode
{
    public int ID;
    public int ZhangJieID;
    public int TaskClass;
    public string Title;
    public string TianmingDes;
    public string GuideText;
    public string Description;
    public string Description2;
    public string PrevTask;
    public string NextTask;
    public int MinZhuanSheng;
    public int MinLevel;
    public int MaxLevel;
    public int MaxRedoing;
    public int Taketime;
    public int LimitZhuanSheng;
    public int LimitLevel;
    public int AutoFindWay;
    public int AcceptTalk;
    public int DoingTalk;
    public int CompleteTalk;
    public int SourceNPC;
    public int DestNPC;
    public int TargetType1;
    public int TaskSkillType;
    public string PosGroup1;
    public int TargetNPC1;
    public string PropsName1;
    /// <summary>
    /// Read from a '*'-separated attribute; both CopyFrom and InitConfigItem replace null with a
    /// one-element array holding 0.
    /// </summary>
    public int[] FallPercent1;
    public int TargetNum1;
    public int TargetMapCode1;
    public string TargetPos1;
    public int TargetOcc1;
    public int TargetSex1;
    public int TargetType2;
    public int TargetNPC2;
    public string PropsName2;
    /// <summary>
    /// A single int, unlike the array form of FallPercent1.
    /// </summary>
    public int FallPercent2;
    public int TargetNum2;
    public int TargetMapCode2;
    public string TargetPos2;
    public int Moneyaward;
    public int Experienceaward;
    public string PubStartTime;
    public string PubEndTime;
    public int Teleports;
    public int YuanBaoComplete;
    public string AcquireGoodsId;
    public string LoseGoodsId;
    public int SpecialNPC1;
    public int Isimage;
    /// <summary>
    /// Packed as map,x,z,distance and split into the four NonSerialized fields below; for example
    /// "3,120,88,5.5" gives map 3, x 120, z 88 and distance 5.5.
    /// </summary>
    public string Isimage_value;
    [System.NonSerialized]
    public int Isimage_valueMap;
    [System.NonSerialized]
    public int Isimage_valuePosX;
    [System.NonSerialized]
    public int Isimage_valuePosZ;
    [System.NonSerialized]
    public float Isimage_valueDis;
    // 任务显示剧情动画
    public int IsShowFilm;
    public string Film;
    public int IsAutoSubmit;
    public int SoulSchedule;  // 天命进度要求
    // 场景动画触发
    [System.NonSerialized]
    public bool hasSceneFilm;
    [System.NonSerialized]
    public string Film1;
    /// <summary>
    /// Packed as map,x,y,scale; "0" or empty means no scene film, otherwise the text sets
    /// hasSceneFilm and fills the four film fields.
    /// </summary>
    public string Film1value;
    [System.NonSerialized]
    public int filmMapCode;
    /// <summary>
    /// Declared float but filled through Int32.Parse, so the packed text must hold whole numbers;
    /// "12.5" throws FormatException.
    /// </summary>
    [System.NonSerialized]
    public float filmTriggerPosX;
    [System.NonSerialized]
    public float filmTriggerPosY;
    [System.NonSerialized]
    public float filmTriggerScale;
    [System.NonSerialized]
    public int TaskZhangJieID;
    [System.NonSerialized]
    public int TaskIndexOfZhangJie;
	public string taskinformation;
	public string TaskBar;
    public int AcceptSoon;
    public int type1;
    public int type2;
    public int TriggerId; 
    public string PelroVoInitMapPos; 
    public int IsSpecial;               // 是否特殊任务
    public string SpecialResources;     // 特殊任务资源名

    /// <summary>
    /// Leaves every field at its type default; fill it with CopyFrom, or call InitConfigItem after
    /// the object is restored by serialization so the NonSerialized fields get rebuilt.
    /// </summary>
    public TaskNode() { }

    /// <summary>
    /// 初始化任务配置项
    /// </summary>
    public void InitConfigItem()
    {
        // 防止掉落物品数组为空
        if ((FallPercent1 != null && FallPercent1.Length == 0) || FallPercent1 == null)
        {
            // Covers both null and zero length, so readers of FallPercent1[0] always find an
            // element, here 0.
            FallPercent1 = new int[1];
        }

        // 杀指定玩家
        if (string.IsNullOrEmpty(Isimage_value) == false)
        {
            // Rebuilds the four Isimage_value fields from the text; fewer than four
            // comma-separated parts makes parts[3] throw IndexOutOfRangeException, and any extra
            // parts are ignored.
            string[] parts = Isimage_value.Split(',');
            Isimage_valueMap = Int32.Parse(parts[0]);
            Isimage_valuePosX = Int32.Parse(parts[1]);
            Isimage_valuePosZ = Int32.Parse(parts[2]);
            // InvariantCulture makes the decimal point a dot whatever the device locale, so "5.5"
            // reads as 5.5 even where a comma is the local decimal separator.
            Isimage_valueDis = float.Parse(parts[3], CultureInfo.InvariantCulture);
        }

        // 场景动画
        if (Film1value == "0" || string.IsNullOrEmpty(Film1value))
        {
            // Only the flag is cleared; film coordinates left by an earlier parse stay as they
            // were.
            hasSceneFilm = false;
        }
        else
        {
            hasSceneFilm = true;
            // Example "101,35,40,2" gives map 101, trigger at 35 and 40, and scale 2; fewer than
            // four parts throws IndexOutOfRangeException.
            string[] parts = Film1value.Split(',');
            filmMapCode = Int32.Parse(parts[0]);
            filmTriggerPosX = Int32.Parse(parts[1]);
            filmTriggerPosY = Int32.Parse(parts[2]);
            filmTriggerScale = Int32.Parse(parts[3]);
        }
    }

    /// <summary>
    /// 由XML创建结构体的实例
    /// </summary>
    /// <param name="xml"></param>
    public void CopyFrom(XElement xml)
    {
        // Each field comes from the attribute of the same name, with -1 passed as the third
        // argument for numbers, string.Empty for text, and false as the last argument throughout.
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        ZhangJieID = GameGlobal.GetXElementAttributeInt(xml, "ZhangJieID", -1, false);
        TaskClass = GameGlobal.GetXElementAttributeInt(xml, "TaskClass", -1, false);
        Title = GameGlobal.GetXElementAttributeStr(xml, "Title", string.Empty, false);
        TianmingDes = GameGlobal.GetXElementAttributeStr(xml, "TianmingDes", string.Empty, false);
        GuideText = GameGlobal.GetXElementAttributeStr(xml, "GuideText", string.Empty, false);
        Description = GameGlobal.GetXElementAttributeStr(xml, "Description", string.Empty, false);
        Description2 = GameGlobal.GetXElementAttributeStr(xml, "Description2", string.Empty, false);
        PrevTask = GameGlobal.GetXElementAttributeStr(xml, "PrevTask", string.Empty, false);
        NextTask = GameGlobal.GetXElementAttributeStr(xml, "NextTask", string.Empty, false);
        MinZhuanSheng = GameGlobal.GetXElementAttributeInt(xml, "MinZhuanSheng", -1, false);
        MinLevel = GameGlobal.GetXElementAttributeInt(xml, "MinLevel", -1, false);
        MaxLevel = GameGlobal.GetXElementAttributeInt(xml, "MaxLevel", -1, false);
        MaxRedoing = GameGlobal.GetXElementAttributeInt(xml, "MaxRedoing", -1, false);
        Taketime = GameGlobal.GetXElementAttributeInt(xml, "Taketime", -1, false);
        LimitZhuanSheng = GameGlobal.GetXElementAttributeInt(xml, "LimitZhuanSheng", -1, false);
        LimitLevel = GameGlobal.GetXElementAttributeInt(xml, "LimitLevel", -1, false);
        AcceptTalk = GameGlobal.GetXElementAttributeInt(xml, "AcceptTalk", -1, false);
        DoingTalk = GameGlobal.GetXElementAttributeInt(xml, "DoingTalk", -1, false);
        CompleteTalk = GameGlobal.GetXElementAttributeInt(xml, "CompleteTalk", -1, false);
        SourceNPC = GameGlobal.GetXElementAttributeInt(xml, "SourceNPC", -1, false);
        DestNPC = GameGlobal.GetXElementAttributeInt(xml, "DestNPC", -1, false);
        TargetType1 = GameGlobal.GetXElementAttributeInt(xml, "TargetType1", -1, false);
        TaskSkillType = GameGlobal.GetXElementAttributeInt(xml, "TaskSkillType", -1, false);
        PosGroup1 = GameGlobal.GetXElementAttributeStr(xml, "PosGroup1", string.Empty, false);
        TargetNPC1 = GameGlobal.GetXElementAttributeInt(xml, "TargetNPC1", -1, false);
        PropsName1 = GameGlobal.GetXElementAttributeStr(xml, "PropsName1", string.Empty, false);
        // The "*" argument is the separator for this list attribute, unlike the single int read
        // for FallPercent2.
        FallPercent1 = GameGlobal.GetXElementAttributeIntArray(xml, "FallPercent1", "*");
        
        // 防止掉落物品数组为空
        if (FallPercent1 == null)
        {
            // Unlike InitConfigItem, only null is replaced here; a zero-length array from the
            // reader is kept as it is.
            FallPercent1 = new int[1];
        }

        TargetNum1 = GameGlobal.GetXElementAttributeInt(xml, "TargetNum1", -1, false);
        TargetMapCode1 = GameGlobal.GetXElementAttributeInt(xml, "TargetMapCode1", -1, false);
        TargetPos1 = GameGlobal.GetXElementAttributeStr(xml, "TargetPos1", string.Empty, false);
        TargetOcc1 = GameGlobal.GetXElementAttributeInt(xml, "TargetOcc1", -1, false);
        TargetSex1 = GameGlobal.GetXElementAttributeInt(xml, "TargetSex1", -1, false);
        TargetType2 = GameGlobal.GetXElementAttributeInt(xml, "TargetType2", -1, false);
        TargetNPC2 = GameGlobal.GetXElementAttributeInt(xml, "TargetNPC2", -1, false);
        PropsName2 = GameGlobal.GetXElementAttributeStr(xml, "PropsName2", string.Empty, false);
        FallPercent2 = GameGlobal.GetXElementAttributeInt(xml, "FallPercent2", -1, false);
        TargetNum2 = GameGlobal.GetXElementAttributeInt(xml, "TargetNum2", -1, false);
        TargetMapCode2 = GameGlobal.GetXElementAttributeInt(xml, "TargetMapCode2", -1, false);
        TargetPos2 = GameGlobal.GetXElementAttributeStr(xml, "TargetPos2", string.Empty, false);
        Moneyaward = GameGlobal.GetXElementAttributeInt(xml, "Moneyaward", -1, false);
        Experienceaward = GameGlobal.GetXElementAttributeInt(xml, "Experienceaward", -1, false);
        PubStartTime = GameGlobal.GetXElementAttributeStr(xml, "PubStartTime", string.Empty, false);
        PubEndTime = GameGlobal.GetXElementAttributeStr(xml, "PubEndTime", string.Empty, false);
        Teleports = GameGlobal.GetXElementAttributeInt(xml, "Teleports", -1, false);
        YuanBaoComplete = GameGlobal.GetXElementAttributeInt(xml,"YuanBaoComplete", -1, false);
		taskinformation= GameGlobal.GetXElementAttributeStr(xml, "taskinformation", string.Empty, false);
		TaskBar= GameGlobal.GetXElementAttributeStr(xml, "TaskBar", string.Empty, false);
        AcquireGoodsId = GameGlobal.GetXElementAttributeStr(xml, "AcquireGoodsId", string.Empty, false);
        LoseGoodsId = GameGlobal.GetXElementAttributeStr(xml, "LoseGoodsId", string.Empty, false);
        SpecialNPC1 = GameGlobal.GetXElementAttributeInt(xml, "SpecialNPC1", -1, false);
        AcceptSoon = GameGlobal.GetXElementAttributeInt(xml, "AcceptSoon", -1, false);
        // The XML attribute names are capitalised, Type1 and Type2, while the fields that receive
        // them are lowercase.
        type1 = GameGlobal.GetXElementAttributeInt(xml, "Type1", -1, false);
        type2 = GameGlobal.GetXElementAttributeInt(xml, "Type2", -1, false);

        Isimage = GameGlobal.GetXElementAttributeInt(xml, "Isimage", -1, false);
        IsShowFilm = GameGlobal.GetXElementAttributeInt(xml, "IsShowFilm", -1, false);
        Film = GameGlobal.GetXElementAttributeStr(xml, "Film", string.Empty, false);

        IsAutoSubmit = GameGlobal.GetXElementAttributeInt(xml, "IsAutoSubmit", -1, false);
        SoulSchedule = GameGlobal.GetXElementAttributeInt(xml, "SoulSchedule", -1, false);
        // 场景动画
        Film1value = GameGlobal.GetXElementAttributeStr(xml, "Film1value", string.Empty, false);
        // Same packed-value rule as InitConfigItem. It runs right after reading, so hasSceneFilm
        // and the film fields match this element.
        if (Film1value == "0" || string.IsNullOrEmpty(Film1value))
        {
            hasSceneFilm = false;
        }
        else
        {
            hasSceneFilm = true;
            string[] parts = Film1value.Split(',');
            filmMapCode = Int32.Parse(parts[0]);
            filmTriggerPosX = Int32.Parse(parts[1]);
            filmTriggerPosY = Int32.Parse(parts[2]);
            filmTriggerScale= Int32.Parse(parts[3]);
        }
        // 杀指定玩家
        Isimage_value = GameGlobal.GetXElementAttributeStr(xml, "Isimage_value", string.Empty, false);
        // Parsed right after reading; a value with fewer than four parts or a non-numeric part
        // throws and stops CopyFrom before IsSpecial and SpecialResources are read.
        if (string.IsNullOrEmpty(Isimage_value) == false)
        {
            string[] parts = Isimage_value.Split(',');
            Isimage_valueMap = Int32.Parse(parts[0]);
            Isimage_valuePosX = Int32.Parse(parts[1]);
            Isimage_valuePosZ = Int32.Parse(parts[2]);
            Isimage_valueDis = float.Parse(parts[3], CultureInfo.InvariantCulture);
        }

        IsSpecial = GameGlobal.GetXElementAttributeInt(xml, "IsSpecial", -1, false);
        SpecialResources = GameGlobal.GetXElementAttributeStr(xml, "SpecialResources", string.Empty, false);
    }
}
