/*
 * Holds one monster's configuration row: model and attachment resources, sounds, animation and
 * effect timings, combat and camp settings, and a collision box. CopyFrom fills the fields from an
 * XML element's attributes and parses the Collide string into CollideCenter and CollideSize.
 * InitConfigItem normalizes the fields after they are set, turning -1 markers into usable values
 * and parsing Collide again with the current culture. Both methods split Collide directly, so
 * Collide must be non-null when they run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Globalization;
using TeldeRia.Common.Data;
using TeldeRia.Common;

/// <summary>
/// 怪物数据
/// </summary>
[Serializable]
public class MonsterNode
{
    public int ID;
    public int PicCode;//图片编码
    public string ResName;
    public string YouShou;//右手
    public string ZuoShou;//左手
    public float Scale;
    public int ShaderID;
    public string GuaJieDian;
    public string GuaJieTeXiao;
    public string SName;
    public string Bossicon;
    public int MapCode;
    public string Talk;
    /// <summary>
    /// This initial value, and those on ReleaseTime, SelectRadius and SelfBePushSpeed, last only
    /// until CopyFrom, which assigns these fields unconditionally.
    /// </summary>
    public int SeedRange = 1;
    public int MonsterType;
    public int[] XueTiaoType;//血条显示类型
    public int Display;//显示控制
    public string PlaySound;//播放默认语音
    public string AttackSound;//播放声音
    public string DieSound;//死亡声音
    public int ComeAnimation;//登场动画
    public int DieAnimation;//死亡动画
    public long ReleaseTime = 1000;//消失倒计时

    public float SelectRadius = 1;//怪物圆心选择范围

    public Vector3 CollideCenter = Vector3.zero;
    public Vector3 CollideSize = Vector3.zero;
    public float monsterrange;//怪物外圆触发范围

    public int AimType;//瞄准点类型
    public int LayersHp;//是否分血
    public int Level;//等级
    public int MaxLife;//最大生命
    public int MiniMapDisplay;//小地图是否显示
    public bool IsCollide;//是否可碰撞
    public int NpcType;//怪物类型
    public int NpcFigure;//怪物形态
    public bool CauseStiff;
    public bool AcceptStiff;
    public bool AcceptStiffEffect;
    public float AddSpd;
    public bool CanMove;//巡逻半径边界里是否常动
    /// <summary>
    /// Excluded from serialization, so a serialized copy does not carry these move sounds; CopyFrom
    /// is the only shown code that fills the list.
    /// </summary>
    [NonSerialized]
    public List<string> MoveAudio = new List<string>();
    public List<string> HitSound;//怪受击音效
    public string Collide;
    public List<int> SkillList = new List<int>();
    public long BornEffectTime;//出生特效持续时间	毫秒
    public int BornAnimTime;//怪物出生动作持续时间 优先于出生特效
    public int DeadEffect;//死亡特效持续时间
    public int GetUpSkill;//站起来技能
    public int DeadSkill;//死亡技能
    public List<int> ActionId = new List<int>();
    public string DiePlayEffect;
    public string BornEffect;
    public float SelfBePushSpeed = -1;//自身击退速度
    public float MonsterSpeed;//怪物步伐
    public int Initiative;//怪物主动性
    public int AttackRange;//攻击范围
    public int Camp;//怪物阵营
    public int HitFirst;//当阵营怪物被攻击后是否主动攻击敌方玩家
    public int TransferDissolveID;//BOSS转身技能ID
    public MonsterNode()
    {
    }


    /// <summary>
    /// Replaces -1 markers with defaults: ReleaseTime 1000, NpcType 0, NpcFigure 0, AddSpd 0,
    /// BornAnimTime 0, DeadEffect 88888, MonsterSpeed 1, Initiative 0 and AttackRange 1, and keeps
    /// any other value. These are the same values CopyFrom passes as second arguments for those
    /// columns. A second run changes nothing further, because the Collide parse gives the same box
    /// again.
    /// </summary>
    public void InitConfigItem()
    {
        if (ReleaseTime == -1)
        {
            ReleaseTime = 1000;
        }
        // Collide is read as "cx,cy,cz;sx,sy,sz". For example, "0,1,0;2,3,2" gives center (0,1,0)
        // and size (2,3,2) and sets IsCollide. Any other number of ';' parts leaves the box and
        // IsCollide untouched, and a part with fewer than three numbers throws
        // IndexOutOfRangeException.
        string[] CollideStr = Collide.Split(';');
        if (CollideStr.Length == 2)
        {
            string[] pos = CollideStr[0].Split(',');
            // Convert.ToSingle without a culture parses with the thread's current culture, so the
            // decimal separator it accepts depends on the device locale.
            CollideCenter = new Vector3(Convert.ToSingle(pos[0]), Convert.ToSingle(pos[1]), Convert.ToSingle(pos[2]));
            pos = CollideStr[1].Split(',');
            CollideSize = new Vector3(Convert.ToSingle(pos[0]), Convert.ToSingle(pos[1]), Convert.ToSingle(pos[2]));
            IsCollide = true;
        }
        if (NpcType == -1)
        {
            NpcType = 0;
        }
        if (NpcFigure == -1)
        {
            NpcFigure = 0;
        }
        if (AddSpd == -1)
        {
            AddSpd = 0;
        }
        if (BornAnimTime == -1)
        {
            BornAnimTime = 0;
        }
        if (DeadEffect == -1)
        {
            DeadEffect = 88888;
        }
        if (MonsterSpeed == -1)
        {
            MonsterSpeed = 1;
        }
        if (Initiative == -1)
        {
            Initiative = 0;
        }
        if (AttackRange == -1)
        {
            AttackRange = 1;
        }

    }

    /// <summary>
    /// Several reads pass a second argument, such as 1000 for ReleaseTime and true for the three
    /// stiffness flags. For the fields InitConfigItem covers, these match the values it substitutes
    /// for -1.
    /// </summary>
    public void CopyFrom(XElement xml)
    {

        ID = xml.GetXElementAttributeInt("ID");
        PicCode = xml.GetXElementAttributeInt("PicCode");
        ResName = xml.GetXElementAttributeStr("ResName");
        YouShou = xml.GetXElementAttributeStr("YouShou");
        ZuoShou = xml.GetXElementAttributeStr("ZuoShou");
        Scale = xml.GetXElementAttributeFloat("Scale");
        ShaderID = xml.GetXElementAttributeInt("ShaderID");
        GuaJieDian = xml.GetXElementAttributeStr("GuaJieDian");
        GuaJieTeXiao = xml.GetXElementAttributeStr("GuaJieTeXiao");
        SName = xml.GetXElementAttributeStr("SName");
        Bossicon = xml.GetXElementAttributeStr("Bossicon");
        MapCode = xml.GetXElementAttributeInt("MapCode");
        Talk = xml.GetXElementAttributeStr("Talk");
        SeedRange = xml.GetXElementAttributeInt("SeedRange");
        MonsterType = xml.GetXElementAttributeInt("MonsterType");
        XueTiaoType = xml.GetXElementAttributeIntArray("XueTiaoType");
        Display = xml.GetXElementAttributeInt("Display");

        PlaySound = xml.GetXElementAttributeStr("PlaySound");
        AttackSound = xml.GetXElementAttributeStr("AttackSound");
        DieSound = xml.GetXElementAttributeStr("DieSound");
        ComeAnimation = xml.GetXElementAttributeInt("ComeAnimation");
        DieAnimation = xml.GetXElementAttributeInt("DieAnimation");
        ReleaseTime = xml.GetXElementAttributeLong("ReleaseTime", 1000);
        SelectRadius = xml.GetXElementAttributeFloat("SelectRadius");
        monsterrange = xml.GetXElementAttributeFloat("monsterrange");
        AimType = xml.GetXElementAttributeInt("AimType");
        LayersHp = xml.GetXElementAttributeInt("LayersHp");
        Level = xml.GetXElementAttributeInt("Level");
        MaxLife = xml.GetXElementAttributeInt("MaxLife");
        Collide = xml.GetXElementAttributeStr("Collide");
        DiePlayEffect = xml.GetXElementAttributeStr("DiePlayEffect");

        string[] CollideStr = Collide.Split(';');

        MiniMapDisplay = xml.GetXElementAttributeInt("MiniMapDisplay");

        if (CollideStr.Length == 2)
        {
            string[] pos = CollideStr[0].Split(',');
            // Same "center;size" format as in InitConfigItem, but parsed with InvariantCulture, so
            // "0.5,1,0.5;1,2,1" reads 0.5 whatever the device locale.
            CollideCenter = new Vector3(Convert.ToSingle(pos[0], CultureInfo.InvariantCulture), Convert.ToSingle(pos[1], CultureInfo.InvariantCulture), Convert.ToSingle(pos[2], CultureInfo.InvariantCulture));
            pos = CollideStr[1].Split(',');
            CollideSize = new Vector3(Convert.ToSingle(pos[0], CultureInfo.InvariantCulture), Convert.ToSingle(pos[1], CultureInfo.InvariantCulture), Convert.ToSingle(pos[2], CultureInfo.InvariantCulture));
            IsCollide = true;
        }
        NpcType = xml.GetXElementAttributeInt("NpcType", 0);
        NpcFigure = xml.GetXElementAttributeInt("NpcFigure", 0);
        CauseStiff = xml.GetXElementAttributeBool("CauseStiff", true);
        AcceptStiff = xml.GetXElementAttributeBool("AcceptStiff", true);
        AcceptStiffEffect = xml.GetXElementAttributeBool("AcceptStiffEffect", true);
        AddSpd = xml.GetXElementAttributeFloat("AddSpd", 0);
        CanMove = xml.GetXElementAttributeBool("CanMove", false);
        // BornEffectTime is a long but is read through the int helper, so the stored value is
        // limited to the int range.
        BornEffectTime = xml.GetXElementAttributeInt("BornEffectTime");
        BornAnimTime = xml.GetXElementAttributeInt("BornAnimTime", 0);
        DeadEffect = xml.GetXElementAttributeInt("DeadEffect", 88888);

        HitSound = xml.GetXElementAttributeStrList("HitSound");
        MoveAudio = xml.GetXElementAttributeStrList("MoveAudio");
        // SkillList and ActionId come from the StrToList helper, which here yields a List<int> of
        // IDs; HitSound and MoveAudio stay as string lists.
        SkillList = xml.GetXElementAttributeStrToList("SkillList");
        GetUpSkill = xml.GetXElementAttributeInt("GetUpSkill");
        DeadSkill = xml.GetXElementAttributeInt("DeadSkill");

        ActionId = xml.GetXElementAttributeStrToList("ActionId");

        BornEffect = xml.GetXElementAttributeStr("BornEffect");
        SelfBePushSpeed = xml.GetXElementAttributeFloat("SelfBePushSpeed");

        MonsterSpeed = xml.GetXElementAttributeFloat("MonsterSpeed",1);
        Initiative = xml.GetXElementAttributeInt("Initiative", 0);
        AttackRange = xml.GetXElementAttributeInt("AttackRange", 1);
        Camp = xml.GetXElementAttributeInt("Camp", 0);
        HitFirst = xml.GetXElementAttributeInt("HitFirst", 0);
        TransferDissolveID = xml.GetXElementAttributeInt("TransferDissolveID", 0);
    }

}
