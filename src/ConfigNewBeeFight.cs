/*
 * Holds the beginner fight setup as static data, loaded once from NewBeeFight.xml the first time
 * the class is touched. Each wave row becomes a NewBeeFightNode stored by Id. The model and
 * equipment lookups pick an entry from modelListDic using the current role's occupation and sex.
 * NewBeeFightNode uses the same occupation to choose which skill string to show.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;

public class ConfigNewBeeFight
{
    private static readonly string ConfigPath = "Config/XsfbConfig/NewBeeFight.xml";
    public static Dictionary<int, NewBeeFightNode> MonstersDic = new Dictionary<int, NewBeeFightNode>();
    public static Dictionary<int, string[]> modelListDic = new Dictionary<int, string[]>();
    public static int newBeeBirthPosX = 0;
    public static int newBeeBirthPosY = 0;
    public static int endEventId = 0;

    /// <summary>
    /// The file is read on first use: its waves by Id (Item rows) and the trigger event that ends the fight (EndEventId).
    /// </summary>
    static ConfigNewBeeFight()
    {
        XElement xml = GameGlobal.GetGameResXml(ConfigPath);
        endEventId = GameGlobal.GetXElementAttributeInt(xml, "EndEventId", 0);
        // Rows that share an Id overwrite each other, so the later row is kept.
        foreach (XElement item in GameGlobal.GetXElementList(xml, "Item"))
        {
            NewBeeFightNode node = new NewBeeFightNode();
            node.CopyFrom(item);
            MonstersDic[node.Id] = node;
        }
    }

    /// <summary>
    /// 获取新手玩家模型
    /// </summary>
    /// <returns></returns>
    public static string[] GetNewBeeModels()
    {
        if (ConfigNewBeeFight.modelListDic.Count == 0) return null;
        // The key is occupation times ten plus sex, so occupation 2 with sex 1 looks up 21. A key
        // missing from a non-empty dictionary throws KeyNotFoundException.
        var key = GameGlobal.Data.roleData.Occupation * 10 + GameGlobal.Data.RoleSex;
        var arr = ConfigNewBeeFight.modelListDic[key];
        // Copies the first two entries into a new array, so callers cannot change the stored one.
        // The stored array needs at least two entries.
        string[] temp = new string[2];
        temp[0] = arr[0];
        temp[1] = arr[1];
        return temp;
    }

    /// <summary>
    /// 获取新手战斗玩家装备
    /// </summary>
    /// <returns></returns>
    public static string[] GetNewBeeEquip()
    {
        if (ConfigNewBeeFight.modelListDic.Count == 0) return null;
        var key = GameGlobal.Data.roleData.Occupation * 10 + GameGlobal.Data.RoleSex;
        var arr = ConfigNewBeeFight.modelListDic[key];
        string[] equip = new string[1];
        // The equipment is the third entry of the same array, so that array needs at least three
        // entries.
        equip[0] = arr[2];
        return equip;
    }
}

public class NewBeeFightNode
{
    public int Id;
    public int MapID;
    public string MonstersId;

    public float[] Pos_XZ;

    /// <summary>
    /// 怪物出生半径
    /// </summary>
    public int Radius;

    private string PlayerSkills;
    private string PlayerSkills1;
    private string PlayerSkills2;
    public string CameraRoot;
    /// <summary>
    /// Defaults to 1000 here and also when the attribute is missing.
    /// </summary>
    public int TimeDown = 1000;
    public int TargetEventId;
    public int AppearByLeader;

    public void CopyFrom(XElement xml)
    {
        Id = GameGlobal.GetXElementAttributeInt(xml, "Id");
        MapID = GameGlobal.GetXElementAttributeInt(xml, "MapID");
        MonstersId = GameGlobal.GetXElementAttributeStr(xml, "MonstersId");
        // Read as comma-separated floats from the attribute.
        Pos_XZ = GameGlobal.GetXElementAttributeFloatArra(xml, "Pos_XZ", ',');
        Radius = GameGlobal.GetXElementAttributeInt(xml, "Radius", 0);
        PlayerSkills = GameGlobal.GetXElementAttributeStr(xml, "PlayerSkills");
        PlayerSkills1 = GameGlobal.GetXElementAttributeStr(xml, "PlayerSkills1");
        PlayerSkills2 = GameGlobal.GetXElementAttributeStr(xml, "PlayerSkills2");
        CameraRoot = GameGlobal.GetXElementAttributeStr(xml, "CameraRoot");
        TimeDown = GameGlobal.GetXElementAttributeInt(xml, "TimeDown", 1000);
        TargetEventId = GameGlobal.GetXElementAttributeInt(xml, "TargetEventId", 0);
        AppearByLeader = GameGlobal.GetXElementAttributeInt(xml, "AppearByLeader", 0);
    }

    public string GetShowSkill()
    {
        // Occupations 0, 1 and 2 map to the three skill fields. Any other value falls back to
        // PlayerSkills, the same as 0.
        switch (GameGlobal.Data.roleData.Occupation)
        {
            case 0:
                return PlayerSkills;
            case 1:
                return PlayerSkills1;
            case 2:
                return PlayerSkills2;
            default:
                return PlayerSkills;
        }
    }
}
