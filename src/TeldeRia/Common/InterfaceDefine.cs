/*
 * Defines two interfaces: one through which game logic pushes events outward, and one that
 * describes a quad tree. IGameLogicNotification is a set of callbacks, mostly keyed by object id,
 * for story, movement, attack, skill, hit, impact and summon events. An implementer must supply
 * every member, even ones it ignores. IQuadTreeInfo exposes only get-only values for depth and
 * extent, so a tree's shape can be read but not changed through it.
 */
using UnityEngine;

using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;

namespace TeldeRia.Common
{
	// 游戏逻辑到指示器的通知接口
	public interface IGameLogicNotification
	{		
		// 游戏逻辑起始剧情
		void OnGameStartStory(int id);

		
		// 游戏逻辑发送剧情消息
		void OnGameSendStoryMessage(string msgId, object[] args);
		
		
		// 游戏逻辑移动到有障碍物了
		void OnGameMoveMeetObstacle(int id);
		

		// 陷阱平台开始
		void OnTrapPlatformChange(int id, int type, params object[] args);

		
		// 游戏逻辑停止普通攻击
		void OnGameStopAttack(int id);


		// 攻击招式变化
		void OnChangeAttack(int id, SkillCategory category);


		// 游戏逻辑开始技能
		void OnGameStartSkill(int id, SkillCategory category, float x, float y, float z,int dir = 0);		


		// 游戏逻辑中断技能
		void OnGameBreakSkill(int id, SkillCategory category);


		// 游戏逻辑结束技能
		void OnGameStopSkill(int id, int skillId);
		
		
		// 停止一个角色的控制的移动，如果isSkill为true，则为技能
		void OnGameControlMoveStop(int objId, int id, bool isSkill);
		
		
		// 允许一个角色的控制的移动，如果isSkill为true，则为技能
		void OnGameControlMoveStart(int objId, int id, bool isSkill);
		
		
		/// <summary>
		/// Passes the object id, the name of the target animation to fade toward, and the fade
		/// duration in crossTime. It lies among the movement-control callbacks but takes no skill
		/// or category argument.
		/// </summary>
		void OnGameSetCrossFadeTime(int id,string fadeTargetAnim,float crossTime);
		
		
		// 击中目标
		// dir是命中的方向，即击退的方向
		void OnGameHitTarget(int id, int impactId, int targetId, 
			int hitCount, int skillId, int duration, float x, float y, float z, float dir, 
			long hit_count_id, string mountPt);

		
		// 完成一段技能
		void OnGameSkillBreakSection(int id, int skillid, int breaktype, int startime, int endtime,
			bool isinterrupt, string skillmessage);
		
		// 禁止接下来技能衔接技能
		void OnGameForbidNextSkill(int id);

		
		// 停止影响体
		void OnGameStopImpact(int id,int impactId);

		// 移除对象
		void OnGameDestroyObj(int id);
		
		
		// 召唤NPC
		void OnGameSummonNpc(int owner_id,int owner_skill_id,int npc_type_id,string modelPrefab,int skillid,int ailogicid,
			bool followsummonerdead,float x,float y,float z,string aiparamstr, int signforskill, bool isTransDamToOwner);
		
		// 召唤物消除
		void OnGameDestroySummonObject(int id);

		// 移除技能衔接
		void OnGameRemoveSkillBreakSection(int objid,int skillid,int breaktype);
		
		// 添加禁止输入技能时间
		void OnGameAddLockInputTime(int id, SkillCategory category,float lockinputtime);
		
		// 设置停留时间
		void OnGameSetObjLifeTime(int id, long life_remaint_time);
		
		// 同步客户端位置
		void OnGameSimulateMove(int id);
		
		// 改变技能控制方式
		void OnGameChangeSkillControlMode(int id, SkillControlMode mode);
		
		// 技能放给子对象
		void OnGameSonsReleaseSkill(int owner_id,int signskill,int skillid);
	}




	// 描述一个QuadTree信息的接口
	public interface IQuadTreeInfo
	{
		/// <summary>
		/// Deepest level the tree may subdivide to. Being get-only, it fixes the limit for any
		/// reader of this interface.
		/// </summary>
		int MaxLevel { get; }
		
		/// <summary>
		/// Horizontal extent covered by the tree, as a float.
		/// </summary>
		float Width { get; }
		
		/// <summary>
		/// Vertical extent covered by the tree; with Width it gives the area the levels divide.
		/// </summary>
		float Height { get; }
	}	
}
