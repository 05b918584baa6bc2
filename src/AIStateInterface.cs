/*
 * Plays a skill cast for an NPC or a pet. The current skill is interrupted, the caster turns
 * toward the target on the horizontal plane and the new skill is forced, and NPCs of certain types
 * then also publish an event carrying both ids and the target's role name.
 */
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.EvnetSystem;

public class AIStateInterface
{
    /// <summary>
    /// 进行Boss释放技能表现
    /// </summary>
    /// <param name="charinfo">Charinfo.</param>
    /// <param name="skillId">Skill identifier.</param>
    /// <param name="tarinfo">Target.</param>
    public static void OnStartSkill(NKCharacterInfo charinfo, int skillId, NKCharacterInfo tarinfo)
    {
        NKCharacterInfo n = charinfo;
        // Every call interrupts the current skill, even for characters that are neither NPC nor
        // pet and so cast nothing.
        n.SkillController.ForceInterruptCurSkill();
        NKDebugTool.LogWarning("AIStateInterface: OnStartSkill skillId == " + skillId + " roleID == " + charinfo.Id);

        if (n.IsNpc || n.IsPet)
        {
            var gameObj = GameSystem.Instance.GetGameObject(n.View.Actor);
            if (tarinfo.GameObj != null)
            {
                Vector3 tarPos = tarinfo.GameObj.transform.position;
                // Taking the target's x and z with the caster's own y keeps the caster upright
                // when the two stand at different heights.
                Vector3 lookatPos = new Vector3(tarPos.x, n.GameObj.transform.position.y, tarinfo.GameObj.transform.position.z);
                n.GameObj.transform.LookAt(lookatPos);
                n.SkillController.ForceStartSkill(skillId, tarinfo);
            }

            // Pets stop here; only NPCs can reach the event below.
            if (n.IsPet)
            {
                return;
            }

            if (tarinfo != null)
            {
                // Only the three NpcType values listed trigger the event, which is published under
                // the name BossAttackTarget with BossFaceUI as its second argument.
                NpcInfo boss = n.CastNpcInfo();
                RoleInfo role = tarinfo.CastRoleInfo();
                //如果是BOSS，发送释放技能给客户端，广播一个面板显示
                if (boss.NpcType == 401 || boss.NpcType == 301 || boss.NpcType == 2100)
                {
                    LogicEvnetSystem.Publish("BossAttackTarget", "BossFaceUI", charinfo.Id, tarinfo.Id, role.RoleData.RoleName);
                }
            }
        }
    }
}
