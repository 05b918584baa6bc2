/*
 * Holds another role's team data as plain fields, and TeamUIContext carries TeamUIView's start
 * mode in ViewType.Data plus an optional target name, level and team type.
 */
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using JalraNia.TeldeRiaEngine;

public class TeamUIItemNode
{
    public int TeamCmd;
    public int OtherRoleID;
    public string OtherRoleName;
    public long AddedTicks;
    public int Occupation;
    public int Level;
    public int ChangeLifeLevel;
    public int TeamType;
    public int Xiuwei;
    public int Xiulian;
    public int roleSex;
    public List<GoodsData> GoodsDataList;
    public List<GoodsData> DressList;
    public List<int> DressShowList;
    public WingData MyWingData;
}
/// <summary>
/// 队伍界面上下文信息
/// </summary>
public class TeamUIContext : BaseContext
{
    /// <summary>
    /// 目标类型名
    /// </summary>
    public string aimTypeName = string.Empty;
    /// <summary>
    /// 等级
    /// </summary>
    public int aimLevel;
    /// <summary>
    /// 队伍类型值
    /// </summary>
    public int teamType;

    public TeamUIContext(int type) : base(UIType.TeamUIView)
    {
        ViewType.Data = type;
    }

    /// <summary>
    /// TeamUIView's team-list tab uses aimTypeName and aimLevel to preselect a main tag and a sub
    /// tag whose name contains the level.
    /// </summary>
    public TeamUIContext(int type, string typeName,int level = 0) : base(UIType.TeamUIView)
    {
        ViewType.Data = type;
        aimTypeName = typeName;
        aimLevel = level;
    }

	/// <summary>
	/// teamType is sent with the create command when mode 1 opens without a team.
	/// </summary>
	public TeamUIContext(int type,int teamType) : base(UIType.TeamUIView)
	{
		ViewType.Data = type;
		this.teamType = teamType;
	}

}
