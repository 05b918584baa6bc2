/*
 * Holds the wing configuration tables in static dictionaries, with one set per occupation value 0,
 * 1 or 2, and offers lookups into them. Wing stat rows are keyed by wing ID. Star rows are nested,
 * keyed first by wing ID and then by star. Level-up rows sit in a separate table. Both lookup
 * methods choose the table by occupation and report failure for any other occupation value.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia;

public class ConfigWing
{

    /// <summary>
    /// Relative paths of the wing, star and level-up tables; the 0, 1, 2 suffixes mirror the
    /// suffixes of the dictionaries below.
    /// </summary>
    const string NK_CONFIG_WING0_FILE = "Config/Wing/Wing_0.xml";
    const string NK_CONFIG_WING1_FILE = "Config/Wing/Wing_1.xml";
    const string NK_CONFIG_WING2_FILE = "Config/Wing/Wing_2.xml";
    const string NK_CONFIG_WINGBegin0_FILE = "Config/Wing/WingBegin_0.xml";
    const string NK_CONFIG_WINGBegin1_FILE = "Config/Wing/WingBegin_1.xml";
    const string NK_CONFIG_WINGBegin2_FILE = "Config/Wing/WingBegin_2.xml";
    const string NK_CONFIG_WINGLvUp_FILE = "Config/Wing/WingLvUp.xml";

    /// <summary>
    /// One wing table per occupation, keyed by wing ID; TryGetWingNodeById picks one of these three
    /// by occupation.
    /// </summary>
    public static Dictionary<int, WingNode> Wing_0Dic = new Dictionary<int, WingNode>();
    public static Dictionary<int, WingNode> Wing_1Dic = new Dictionary<int, WingNode>();
    public static Dictionary<int, WingNode> Wing_2Dic = new Dictionary<int, WingNode>();

    /// <summary>
    /// Two-level tables: the outer key is the wing ID and the inner key is the star, so one wing
    /// holds one entry per star.
    /// </summary>
    public static Dictionary<int, Dictionary<int, WingBeginNode>> WingBegin_0Dic = new Dictionary<int, Dictionary<int, WingBeginNode>>();
    public static Dictionary<int, Dictionary<int, WingBeginNode>> WingBegin_1Dic = new Dictionary<int, Dictionary<int, WingBeginNode>>();
    public static Dictionary<int, Dictionary<int, WingBeginNode>> WingBegin_2Dic = new Dictionary<int, Dictionary<int, WingBeginNode>>();

    public static Dictionary<int, WingLvUpNode> WingLvUpDic = new Dictionary<int, WingLvUpNode>();


    /// <summary>
    /// Resolves in two steps. Occupation selects the outer table, wingId the inner dictionary, and
    /// starId the entry. It returns false with node null when occupation is not 0, 1 or 2, or when
    /// either key is missing. Example: occupation 1, wing 5, star 3 reads WingBegin_1Dic[5][3].
    /// </summary>
    public static bool TryGetWingBeginNodeById(int occupation,int wingId,int starId,out WingBeginNode node)
    {
        bool bRes = false;
        node = null;
        Dictionary<int, WingBeginNode> dic = new Dictionary<int, WingBeginNode>();
        switch (occupation)
        {
            case 0:
                if (WingBegin_0Dic.TryGetValue(wingId, out dic))
                {
                    bRes = dic.TryGetValue(starId, out node);
                }
                break;
            case 1:
                if (WingBegin_1Dic.TryGetValue(wingId, out dic))
                {
                    bRes = dic.TryGetValue(starId, out node);
                }
                break;
            case 2:
                if (WingBegin_2Dic.TryGetValue(wingId, out dic))
                {
                    bRes = dic.TryGetValue(starId, out node);
                }
                break;
        }
        return bRes;
    }

    /// <summary>
    /// Occupations 0 to 2 map directly to Wing_0Dic, Wing_1Dic and Wing_2Dic; a missing wingId
    /// returns false with node null.
    /// </summary>
    public static bool TryGetWingNodeById(int occupation,int wingId,out WingNode node)
    {
        bool bRes = false;
        switch (occupation)
        {
            case 0:
                bRes = Wing_0Dic.TryGetValue(wingId, out node);
                break;
            case 1:
                bRes = Wing_1Dic.TryGetValue(wingId, out node);
                break;
            case 2:
                bRes = Wing_2Dic.TryGetValue(wingId, out node);
                break;
            // Any other occupation ends here, and node must still be assigned because it is an out
            // parameter; the result stays false.
            default:
                node = null;
                break;
        }
        return bRes;
    }
}

public class WingNode
{
    public int ID;
    public string Name;
    public int GLGoods;
    public int MinAttackV;
    public int MaxAttackV;
    public int MinMAttackV;
    public int MaxMAttackV;
    public int MinDefenseV;
    public int MinMDefenseV;
    public int HitV;
    public int Dodge;
    public int MGHitV;
    public int MGDodgeV;
    public int MaxLifeV;
    public double MaxLifeVPercent;
    public double AddAttackInjurePercent;
    public int MovingSpeed;


}


public class WingBeginNode
{
    public int Star;
    public int MinAttackV;
    public int MaxAttackV;
    public int MinMAttackV;
    public int MaxMAttackV;
    public int MinDefenseV;
    public int MinMDefenseV;
    public int HitV;
    public int Dodge;
    public int MGHitV;
    public int MGDodgeV;
    public int MaxLifeV;
    public int StarExp;
    public int GoodsExp;
    public int ZuanShiExp;
    public int[] NeedGoods;
    public int NeedZuanShi;
}


public class WingLvUpNode
{
    public int Level;
    public int LuckyOne;
    public int LuckyTwo;
    public int LuckyTwoRate;
    public int[] NeedGoods;
    public int NeedZuanShi;
    public int NeedJinBi;
    public int GuaranteedProbability;
    public int NeedLevel;
}
