/*
 * Fires a client trigger when a configured monster is playing a named animation, and checks only
 * on even frames. TriggerID gives the monster config ID and TriggerValue gives the animation or
 * state name.
 */
using TeldeRia.Client.Scene;
using TeldeRia.Common.Manager;
using UnityEngine;

public class AnimationClientTrigger : ClientTrigger
{
    private int monsterId;
    private string targetAnim;

    public AnimationClientTrigger(ClientTriggerEventNode data)
        : base(data)
    {
        // A TriggerID that does not parse leaves monsterId at 0.
        int.TryParse(data.TriggerID, out monsterId);
        targetAnim = data.TriggerValue;
    }

    //怪物动画一直进行！！！，判断此怪物动画是否播放目标动作
    public override bool CheckOnEnter()
    {
        // Odd frames return false at once, so the NPC table is scanned every other frame.
        if (Time.frameCount % 2 != 0)
        {
            return false;
        }
        bool checkBtn=false;
        foreach (var item in WorldSystem.Instance.Npcs)
        {
            var npc = item.Value;
            if (npc.NpcType == 1) continue;
            if (npc.m_monsterNode == null) continue;
            if (npc.GameObj == null) continue;
            if (npc.m_monsterNode.ID == monsterId)
            {
                var at = npc.GameObj.GetComponent<Animator>();
                if (at)
                {
                    var animInfo=at.GetCurrentAnimatorStateInfo(0);
                    checkBtn = animInfo.IsName(targetAnim);
                }
                // When an NPC has both components, the legacy Animation result overwrites the
                // Animator result.
                var ac = npc.GameObj.GetComponent<Animation>();
                if (ac)
                {                   
                    checkBtn = ac.IsPlaying(targetAnim);
                }
            }
            if(checkBtn) break;
        }
        return checkBtn;
    }
}
