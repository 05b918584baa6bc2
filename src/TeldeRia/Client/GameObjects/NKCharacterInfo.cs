using GameModule.ConfigData;
using ScriptRuntime;
using GameEngine;
using UnityEngine;
using GameModule.Phy;
using TeldeRia.Client.GameObjects;
using GameLibrary;
using GameEngine.Utilities;
using GameModule.Skill;
using GameModule.Impact;
using ScriptRuntime.ConfigData;
using ImpactSystem;
using TeldeRia.Common;

namespace TeldeRia.Client.GameObjects
{
    public delegate void MonsterHpChange(int monsterID);
	public delegate void BossHpChange(int monsterID);
	public delegate void HighlightPromptDelegation(int userId, int dict, object[] args);
	public delegate void OnBeginAttackEvent();

	/// <summary>
	/// Its single flag is 0x1, shaped for bitwise tests.
	/// </summary>
	public enum StoryListenFlagEnum
	{
		Damage = 0x1,
	}

	/// <summary>
	/// The values start at 1, so zero names no impact type.
	/// </summary>
	public enum ImpactType
	{
		BUFF		= 1,
		INSTANT	= 2,
		PASSIVE	= 3
	}

	public enum NpcFigureEnum
	{
		Normal = 0,
		Big = 1
	}

	/// <summary>
	/// The values are ids from 110001 to 110005, not small indices.
	/// </summary>
	public enum DropNpcTypeEnum
	{
		GOLD = 110001,
		HP = 110002,
		MP = 110003,
		MUTI_GOLD = 110004,
		Rage = 110005
	}

	public enum HilightType
	{
		kNone = 0,
		kBurnType = 1,
		kFrozenType = 2,
		kShineType = 3
	}

	public enum MovementMode
	{
		Run = 0,
		Walk = 1
	}

    /// <summary>
    /// The indices run from 0 to 2 in the order HP, MP, state.
    /// </summary>
    public enum PropertyIndex
    {
        IDX_HP = 0,
        IDX_MP = 1,
        IDX_STATE = 2
    }

    /// <summary>
    /// SP_None is 0, and slots A to D are 1 to 4.
    /// </summary>
    public enum SlotPosition
    {
        SP_None = 0,
        SP_A = 1,
        SP_B = 2,
        SP_C = 3,
        SP_D = 4,
    }
    /// <summary>
    /// 跳状态
    /// </summary>
    public enum JumpState
    {
        /// <summary>无</summary>
        None ,
        /// <summary>上跳</summary>
        JumpUp ,

        /// <summary>下跳</summary>
        JumpDown ,
    }
}
