/*
 * Applies notifications from the game's skill and logic layer, through IGameLogicNotification, to
 * the client's characters, their skill controllers, their movement state, the impact system and
 * their views and scene objects. Most handlers first look up the character by id in WorldSystem
 * and do nothing when none is found. One shared instance is created when the type initialises, and
 * building it routes the skill system's story messages into OnGameSendStoryMessage. Hits flow from
 * OnGameHitTarget through OnGameStartImpact into the impact system. Summoned NPCs are added to
 * their owner's summon list, which OnGameSonsReleaseSkill reads and OnGameDestroySummonObject
 * empties.
 */
using UnityEngine;
using ScriptRuntime;
using System;
using System.Collections.Generic;
using ImpactSystem;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Entity;
using TeldeRia.Common;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Client.Kernel;
using TeldeRia.Util;

namespace TeldeRia.Client.Kernel
{
    // this is a class that's for game module use.
    class GameLogicNotification : IGameLogicNotification
    {
        /// <summary>
        /// Built during type initialisation, so the story-message hook in the constructor is set
        /// before any caller reads Instance.
        /// </summary>
        private static GameLogicNotification s_Instance = new GameLogicNotification();
        internal static GameLogicNotification Instance
        {
            get { return s_Instance; }
        }

        public GameLogicNotification()
        {
            // This assigns the hook rather than adding to it, so every new instance re-points
            // story messages to itself, and null is passed as the argument list.
            GameModule.Skill.GameSkillSystem.OnSendStoryMsg = msg => OnGameSendStoryMessage(msg, null);
        }

        #region IGameLogicNotification Members

        public void OnGameMoveMeetObstacle(int id)
        {
            // An id with no character is ignored, and the obstacle flag stays unset.
            var logic = WorldSystem.Instance.GetCharacterById(id);
            if (logic != null)
            {
                logic.MovementStateInfo.IsMoveMeetObstacle = true;
                WorldSystem.Instance.NotifyMoveMeetObstacle(false);
            }
        }

        public static NpcInfo SummonNpc(int id, int owner_id, int owner_skillid
            , int npc_type_id, string modelPrefab, int skillid, int ailogicid, bool followsummonerdead,
            float x, float y, float z, string aiparamstr, int signforskill, bool isTransDamToOwner = false)
        {
            return null;
        }

        public void OnGameSetObjLifeTime(int id, long life_remaint_time)
        {
            // Only NPCs carry a life end time, so any other character kind is skipped.
            var npc = WorldSystem.Instance.GetCharacterById(id) as NpcInfo;
            if (npc != null)
            {
                // The deadline is absolute: a corrected local time of 10000 plus a remaining time
                // of 3000 gives a LifeEndTime of 13000.
                npc.LifeEndTime = TimeManager.GetCorrectLocalTime() + life_remaint_time;
            }
        }

        public void OnGameStopImpact(int id, int impactId)
        {
            var logic = WorldSystem.Instance.GetCharacterById(id);
            if (logic != null)
            {
                // The character object, not its id, is handed to the impact system.
                ImpactSystem.ImpactSystem.Instance.OnGameStopImpact(logic, impactId);
            }
        }

        public void OnGameStopAttack(int id)
        {
            //技能被打断
            var logic = WorldSystem.Instance.GetCharacterById(id);
            if (logic != null)
            {
                logic.SkillController.StopAttack();
            }
        }

        public void OnGameStartSkill(int id, SkillCategory category, float x, float y, float z, int dir = 0)
        {
            try
            {
                // A missing character or controller skips the push, and any exception is logged
                // instead of reaching the notifying caller.
                var logic = WorldSystem.Instance.GetCharacterById(id);
                GameObject attackerGameobject = logic != null ? GameSystem.Instance.GetGameObject(logic.Id) : null;
                if (logic != null && logic.SkillController != null)
                {
                    // The target point and direction are passed to the controller as received.
                    logic.SkillController.PushSkill(category, new ScriptRuntime.Vector3(x, y, z), dir);
                }
            }
            catch (Exception ex)
            {
                NKDebugTool.LogError("OnGameStartSkill"+ ex);
            }
            
        }

        public void OnGameStopSkill(int id, int skillId)
        {
            //技能被移除
            var logic = WorldSystem.Instance.GetCharacterById(id);
            if (logic != null)
            {
                // The combat-to-idle skill also tells the character's view that the transition is
                // over, before the skill is marked inactive like any other.
                if (skillId == logic.Combat2IdleSkill)
                {
                    var chview = EntityManager.Instance.GetCharacterViewById(id);
                    if (chview != null)
                    {
                        chview.OnCombat2IdleSkillOver();
                    }
                }

                var skillInfo = logic.SkillStateInfo.GetSkillInfoById(skillId);
                // A skill id the character does not hold is ignored.
                if (skillInfo != null)
                {
                    skillInfo.IsSkillActivated = false;
                }
            }
        }

        public void OnGameControlMoveStop(int objId, int id, bool isSkill)
        {
            var logic = WorldSystem.Instance.GetCharacterById(objId);
            if (logic != null)
            {
                // This clears the flag without the auto-path check that the start handler makes,
                // so a stop always ends skill movement.
                logic.MovementStateInfo.IsSkillMoving = false;
            }
        }

        public void OnGameControlMoveStart(int objId, int id, bool isSkill)
        {
            var logic = WorldSystem.Instance.GetCharacterById(objId);
            if (logic != null)
            {
                // While automatic path finding runs, the character is not marked as skill-moving.
                if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding)
                {
                    return;
                }
                logic.MovementStateInfo.IsSkillMoving = true;
            }
        }

        public void OnGameSetCrossFadeTime(int id, string fadeTargetAnim, float crossTime)
        {
            var logic = WorldSystem.Instance.GetCharacterById(id);
            if (logic != null && logic.SkillStateInfo != null)
            {
                // Names are compared exactly, and any name other than "stand" or "run" leaves both
                // times unchanged.
                if (fadeTargetAnim == "stand")//跳到idle
                {
                    logic.SkillStateInfo.CrossToStandTime = crossTime;
                }
                else if (fadeTargetAnim == "run")//跳到run
                {
                    logic.SkillStateInfo.CrossToRunTime = crossTime;
                }
            }
        }

        public void OnGameHitTarget(int id, int impactId, int targetId, int hitCount, int skillId, int duration, float x, float y, float z, float dir,long hit_count_id,string mountPt)
        {
            try
            {
                var sender = WorldSystem.Instance.GetCharacterById(id);
                var target = WorldSystem.Instance.GetCharacterById(targetId);
                RoleInfo roleInfo = WorldSystem.Instance.PlayerSelf;
                bool isChangedHitCount = false;
                // Combo counting applies only when the hitter is the local player.
                if (id == WorldSystem.Instance.PlayerSelfId && roleInfo != null)
                {
                    long timestamp = TimeManager.GetCorrectLocalTime();
                    // A hitCount of 0 or less leaves the combo statistics untouched.
                    if (hitCount > 0)        //连击数大于0时，需要检测连击数是否发生了变化
                    {
                        var combatInfo = roleInfo.CombatStatisticInfo;
                        int oldHitCount = combatInfo.MultiHitCount;
                        isChangedHitCount = combatInfo.UpdateMultiHitCount(hit_count_id, hitCount, timestamp);
                        // The UI event fires only when the count changes and is at least 1: going
                        // from 3 to 4 publishes 4, and an unchanged 4 publishes nothing.
                        if (combatInfo.MultiHitCount >= 1 && oldHitCount != combatInfo.MultiHitCount)
                        {
                            GameSystem.PublishGameEvent("ge_hitcount", "ui", combatInfo.MultiHitCount);
                        }

                    }
                }

                // The impact is sent only when both sender and target are still known to the
                // world.
                if (sender != null && target != null)
                {
                    int hit = 0;
                    RoleInfo senderinfo = sender as RoleInfo;
                    if (senderinfo != null)
                    {
                        // Only role characters keep combo statistics, so for other senders the
                        // count stays 0.
                        hit = senderinfo.CombatStatisticInfo.MultiHitCount;
                    }

                    OnGameStartImpact(sender.Id, impactId, target.Id, skillId, duration, new ScriptRuntime.Vector3(x, y, z),dir,hit, mountPt);
                }
                
            }
            catch (Exception e)
            {
                 Debug.LogError("OnGameHitTarget=" + e);
            }
        }

        public void OnGameSkillBreakSection(int objid, int skillid, int breaktype, int startime, int endtime, bool isinterrupt, string skillmessage)
        {
            var logic = WorldSystem.Instance.GetCharacterById(objid);
            if (logic != null)
            {
                // Each call records a break window for the skill on the character's controller.
                logic.SkillController.AddBreakSection(skillid, breaktype, startime, endtime, isinterrupt, skillmessage);
            }
        }

        public void OnGameStartImpact(int sender, int impactId, int target, int skillId, int duration, ScriptRuntime.Vector3 srcPos, float dir, int hit_count, string mountPt)
        {
            var logic = WorldSystem.Instance.GetCharacterById(sender);
            // Both trailing arguments are always -1f here, and the returned value is not used.
            var fRet = ImpactSystem.ImpactSystem.Instance.SendImpactToCharacter(logic, impactId, target, skillId, duration, srcPos, dir, mountPt, -1f, -1f);
        }
        public void OnGameBreakSkill(int id, SkillCategory category)
        {
            //技能被打断
            try
            {
                var logic = WorldSystem.Instance.GetCharacterById(id);
                if (logic != null && logic.SkillController!=null)
                {
                    // As in OnGameStartSkill, exceptions are logged and not rethrown.
                    logic.SkillController.BreakSkill(category);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("OnGameBreakSkill="+e);
            }
        }

        // A story is the drama that DramaManager plays under the story's id.
        public void OnGameStartStory(int id)
        {
            if (DramaManager.Share != null)
            {
                // The drama is keyed by the decimal form of the id and uses the manager's own
                // drama camera.
                DramaManager.Share.StartPlay(new ClientDrama(), true, DramaManager.Share.dramaCamera, id.ToString());
            }
        }

        // The message goes out as a logic event of its own name in the "Story" group.
        public void OnGameSendStoryMessage(string msgId, object[] args)
        {
            // A null argument list becomes an empty array, so subscribers always receive an array.
            GameSystem.PublishGameEvent(msgId, "Story", args ?? new object[0]);
        }

        // Nothing in this client holds a trap platform's state.
        public void OnTrapPlatformChange(int id, int type, params object[] args)
        {
        }

        // The normal attack of the category is started again.
        public void OnChangeAttack(int id, SkillCategory category)
        {
            var logic = WorldSystem.Instance.GetCharacterById(id);
            if (logic != null)
            {
                // The skill starts at the character's current logic position with direction 0.
                OnGameStartSkill(id, category, logic.Pos.x, logic.Pos.y, logic.Pos.z);
            }
        }

        public void OnGameForbidNextSkill(int id)
        {
            var logic = WorldSystem.Instance.GetCharacterById(id);
            if (logic != null && logic.SkillController != null)
            {
                // This is the only effect of forbidding the next skill, and characters without a
                // controller are skipped.
                logic.SkillController.WaiteSkillClear();
            }
        }

        // An NPC leaves the world with its view; any other object only loses its scene object.
        public void OnGameDestroyObj(int id)
        {
            // The character is looked up before anything is destroyed, because removing it from
            // the world first would make the NPC test fail.
            if (WorldSystem.Instance.GetCharacterById(id) is NpcInfo)
            {
                EntityManager.Instance.DestroyNpcView(id);
                WorldSystem.Instance.DestroyCharacterById(id);
            }
            // The scene object is destroyed for any id, even one with no character.
            GameSystem.DestroyGameObject(id);
        }

        public void OnGameSummonNpc(int owner_id, int owner_skill_id, int npc_type_id, string modelPrefab, int skillid, int ailogicid,
            bool followsummonerdead, float x, float y, float z, string aiparamstr, int signforskill, bool isTransDamToOwner)
        {
            var owner = WorldSystem.Instance.GetCharacterById(owner_id);
            // Without a live owner no NPC is created.
            if (owner == null)
            {
                return;
            }
            // Only x and z reach entity creation, and the NPC takes the owner's current facing.
            int npcId = WorldSystem.Instance.CreateNpcEntity(npc_type_id, x, z, owner.MovementStateInfo.GetFaceDir());
            // An id of 0 means creation failed, and so does a missing NPC record.
            NpcInfo npc = npcId != 0 ? WorldSystem.Instance.NpcMgr.GetNpcInfo(npcId) : null;
            if (npc == null)
            {
                return;
            }
            npc.SummonOwnerId = owner_id;
            npc.CreatorId = owner_id;
            npc.FollowSummonerDead = followsummonerdead;
            npc.SignForSkill = signforskill;
            // Joining the owner's summon list is what lets OnGameSonsReleaseSkill and
            // OnGameDestroySummonObject reach this NPC later.
            owner.SkillStateInfo.GetSummonObject().Add(npc);
            // A skill id of 0 or below creates the NPC without starting a skill.
            if (skillid > 0)
            {
                GameModule.Skill.GameSkillSystem.Instance.StartSkill(npcId, skillid);
            }
        }

        // Every summon of the character is removed.
        public void OnGameDestroySummonObject(int id)
        {
            var logic = WorldSystem.Instance.GetCharacterById(id);
            if (logic != null)
            {
                // The summons are copied and the list cleared before any are destroyed, so the
                // loop never walks the list it empties.
                List<NpcInfo> summons = new List<NpcInfo>(logic.SkillStateInfo.GetSummonObject());
                logic.SkillStateInfo.GetSummonObject().Clear();
                foreach (NpcInfo summon in summons)
                {
                    // Summons are destroyed through OnGameDestroyObj, so one no longer known to
                    // the world still loses its scene object.
                    OnGameDestroyObj(summon.Id);
                }
            }
        }

        // An empty section (no time window) takes the place of the break section.
        public void OnGameRemoveSkillBreakSection(int objid, int skillid, int breaktype)
        {
            // Zero start and end times, no interrupt flag and an empty message replace the
            // existing section for this skill and break type.
            OnGameSkillBreakSection(objid, skillid, breaktype, 0, 0, false, string.Empty);
        }

        // lockinputtime in ms; the lock holds for every category.
        public void OnGameAddLockInputTime(int id, SkillCategory category, float lockinputtime)
        {
            var logic = WorldSystem.Instance.GetCharacterById(id);
            if (logic != null && logic.SkillController != null)
            {
                // A fractional value is truncated, so 250.9 locks input for 250.
                logic.SkillController.LockInput((long)lockinputtime);
            }
        }

        // The logic position takes the place the skill moved the scene object to.
        public void OnGameSimulateMove(int id)
        {
            var logic = WorldSystem.Instance.GetCharacterById(id);
            // Both the logic character and its scene object must exist, otherwise nothing is
            // copied.
            GameObject obj = GameSystem.Instance.GetGameObject(id);
            if (logic != null && obj != null)
            {
                logic.MovementStateInfo.SetPosition(obj.transform.position.x, obj.transform.position.y, obj.transform.position.z);
                NpcInfo npc = logic as NpcInfo;
                if (npc != null)
                {
                    // Only NPCs are flagged as simulating movement, while other characters just
                    // get their position updated.
                    npc.IsSimulateMove = true;
                }
            }
        }

        // Nothing in this client reads a skill control mode.
        public void OnGameChangeSkillControlMode(int id, SkillControlMode mode)
        {
        }

        // The owner's summons of the sign (0: all of them) cast the skill.
        public void OnGameSonsReleaseSkill(int owner_id, int signskill, int skillid)
        {
            var owner = WorldSystem.Instance.GetCharacterById(owner_id);
            if (owner != null)
            {
                // With signskill 3, only summons whose SignForSkill is 3 cast; with 0, every
                // summon casts.
                foreach (NpcInfo son in owner.SkillStateInfo.GetSummonObject())
                {
                    if (signskill == 0 || son.SignForSkill == signskill)
                    {
                        GameModule.Skill.GameSkillSystem.Instance.StartSkill(son.Id, skillid);
                    }
                }
            }
        }

        #endregion

    }
}
