/*
 * Builds one JSON report of the local role and submits it with NKBaseSDK.SubmitCustomInfo. The
 * report holds the four currencies, the friend list, identity, level, fight power, VIP level and
 * guild. The private write-only properties each store one key through SetData, and ParseAllData
 * fills them in a fixed order. Work proceeds only when NeedParse returns true. The JSON object
 * lives in the singleton and persists between calls, so keys from earlier reports remain until
 * ResetData replaces it.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

using TeldeRia.Client.Kernel;
using TeldeRia.Common;
using TeldeRia.Common.Data;

//360渠道数据上报

public class UserDataCapture
{

    /// <summary>
    /// The enum's integer value indexes _360Action, so both must keep the same order.
    /// </summary>
    public enum CaptureAction
    {
        EnterServer,
        LevelChange,
        CreateRole,
        ExitServer
    }

    private static UserDataCapture _Instance;

    public int ZoneID
    {
        set { SetData("zoneid", value); }
    }

    public string ZoneName
    {
        set { SetData("zonename", value); }
    }

    int RoleID
    {
        set { SetData("roleid", value); }
    }

    string RoleName
    {
        set { SetData("rolename", value); }
    }

    string Professionid
    {
        set { SetData("professionid", value); }
    }

    string Profession
    {
        set { SetData("profession", value); }
    }

    string Gender
    {
        set { SetData("gender", value); }
    }

    int Rolelevel
    {
        set { SetData("rolelevel", value); }
    }

    int Power
    {
        set { SetData("power", value); }
    }

    int Vip
    {
        set { SetData("vip", value); }
    }

    int Partyid
    {
        set { SetData("partyid", value); }
    }

    string Partyname
    {
        set { SetData("partyname", value); }
    }

    int Partyroleid
    {
        set { SetData("partyroleid", value); }
    }

    string Partyrolename
    {
        set { SetData("partyrolename", value); }
    }

    public static UserDataCapture Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new UserDataCapture();
            }

            return _Instance;
        }
    }

    const string c_Action = "";
    /// <summary>
    /// Indexed by GetFriendType's result, so its nine entries must stay aligned with those numbers.
    /// </summary>
    private string[] _Nexusid = new string[] { "未定义", "夫妻", "结拜", "情侣", "师徒", "仇人", "删除", "好友", "黑名单" };
    private string[] _360Action = new string[] { "enterServer", "levelUp", "createRole", "exitServer" };

    public bool IsCreateRole = false;
    private JsonData _JsonData;
    /// <summary>
    /// Supplied by the caller. When it is null or empty, the report's friendlist becomes a
    /// placeholder string rather than an array.
    /// </summary>
    public List<FriendData> m_FriendDatas;

    public bool m_IsLogined;

    /// <summary>
    /// Fills the balance and friend list first, then the identity fields, then the guild fields,
    /// all into the shared object before serializing.
    /// </summary>
    public void ParseAllData(CaptureAction action)
    {
        if (!NeedParse())
        {
            return;
        }

        RoleData roleData = GameGlobal.Data.roleData;
        ParseBalance(roleData);
        ParseRelationShipData();

        // For example, CaptureAction.LevelChange is 1 and selects "levelUp".
        SetData("type", _360Action[(int) action]);
        RoleID = roleData.RoleID;
        RoleName = roleData.RoleName;
        Professionid = roleData.Occupation.ToString();
        Profession = PlayerInfo.GetStr(PlayerInfo.Type.Occupation);
        // RoleSex 0 takes the first label, and any other value takes the second.
        Gender = roleData.RoleSex == 0 ? "男" : "女";
        Rolelevel = roleData.Level;
        Power = PlayerInfo.GetAllFightPoint(roleData);
        Vip = roleData.VIPLevel;
        ParseGuild();

        JsonData jsonData = GetData();

        string data = jsonData.ToJson();
        NKBaseSDK.SubmitCustomInfo(string.Empty, data);
    }

    private bool NeedParse()
    {
        return !string.IsNullOrEmpty(string.Empty);
    }

    /// <summary>
    /// Rejects an empty value as well as an empty key, logging an error and leaving the data
    /// unchanged.
    /// </summary>
    public void SetData(string key, string value)
    {
        if (!NeedParse())
        {
            return;
        }

        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
        {
            NKDebugTool.LogError("SetData param is error please check!");
            return;
        }

        JsonData data = GetData();
        data[key] = value;
    }

    /// <summary>
    /// Only the key is checked, so 0 and negative numbers are stored.
    /// </summary>
    public void SetData(string key, int value)
    {
        if (!NeedParse())
        {
            return;
        }

        if (string.IsNullOrEmpty(key))
        {
            NKDebugTool.LogError("SetData param is error please check!");
            return;
        }

        JsonData data = GetData();
        data[key] = value;
    }

    private void ParseGuild()
    {
        // Set to the placeholder whether or not the role has a guild.
        Partyrolename = "无";
        if (PlayerInfo.MyGuildDetailData == null)
        {
            Partyid = 0;
            Partyname = "无";
            Partyroleid = 0;
            return;
        }
        Partyid = PlayerInfo.MyGuildDetailData.BHID;
        Partyname = PlayerInfo.MyGuildDetailData.BHName;

        // Reports 1 only when the guild's BZRoleID equals the local role's id, and 0 otherwise.
        Partyroleid = PlayerInfo.MyGuildDetailData.BZRoleID != GameGlobal.Data.roleData.RoleID ? 0 : 1;
    }

    private void ParseBalance(RoleData roleData)
    {
        JsonData data = GetData();
        // Replaces any previous balance array, so each report holds exactly these four entries,
        // with ids 1 to 4 taken from UserMoney, Gold, YinLiang and Money1.
        data["balance"] = new JsonData();

        JsonData balance1 = new JsonData();
        balance1["balanceid"] = 1;
        balance1["balancename"] = "钻石";
        balance1["balancenum"] = roleData.UserMoney;
        data["balance"].Add(balance1);

        JsonData balance2 = new JsonData();
        balance2["balanceid"] = 2;
        balance2["balancename"] = "水晶";
        balance2["balancenum"] = roleData.Gold;
        data["balance"].Add(balance2);

        JsonData balance3 = new JsonData();
        balance3["balanceid"] = 3;
        balance3["balancename"] = "金币";
        balance3["balancenum"] = roleData.YinLiang;
        data["balance"].Add(balance3);

        JsonData balance4 = new JsonData();
        balance4["balanceid"] = 4;
        balance4["balancename"] = "绑金";
        balance4["balancenum"] = roleData.Money1;
        data["balance"].Add(balance4);
    }

    public void ParseRelationShipData()
    {
        JsonData data = GetData();
        if (m_FriendDatas == null || m_FriendDatas.Count <= 0)
        {
            data["friendlist"] = "无";
            return;
        }
        data["friendlist"] = new JsonData();
        for (int i = 0; i < m_FriendDatas.Count; i++)
        {
            FriendData friend = m_FriendDatas[i];
            // For example, a Spouse entry maps to 1 and is reported with _Nexusid[1] as its name.
            int nexusID = GetFriendType((FriendType)friend.FriendType);
            JsonData friendData = new JsonData();
            friendData["roleid"] = friend.OtherRoleID;
            friendData["intimacy"] = friend.FriendValue;
            friendData["nexusid"] = nexusID;
            friendData["nexusname"] = _Nexusid[nexusID];
            data["friendlist"].Add(friendData);
        }
    }

    /// <summary>
    /// Returns only 0, 1, 3, 5, 6, 7 or 8. Any type not listed maps to 0.
    /// </summary>
    public int GetFriendType(FriendType type)
    {
        switch (type)
        {
            case FriendType.Friend:
                return 7;
            case FriendType.Blacklist:
                return 8;
            case FriendType.Enemy:
                return 5;
            case FriendType.Remove:
                return 6;
            case FriendType.Spouse:
                return 1;
            case FriendType.Engaged:
                return 3;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Creates the shared object on first use and returns that same instance to every caller.
    /// </summary>
    public JsonData GetData()
    {
        if (_JsonData == null)
        {
            _JsonData = new JsonData();
        }
        return _JsonData;
    }

    /// <summary>
    /// Discards every accumulated key, so the next report starts empty.
    /// </summary>
    public void ResetData()
    {
        _JsonData = new JsonData();
    }

    static string CaptureData()
    {
        JsonData data = new JsonData();
        return data.ToString();
    }
}
