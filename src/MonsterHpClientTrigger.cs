/*
 * Start condition that holds when every listed monster present in the world is at or below a
 * health fraction. TriggerID is a comma list of monster IDs, and TriggerValue is the fraction.
 * With target 0.5, monsters at 0.4 and 0.6 give false, both at 0.4 give true, and no monsters
 * present gives false.
 */
using TeldeRia.Client.Scene;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System.Collections.Generic;

public class MonsterHpClientTrigger : ClientTrigger
{
    private List<int> monsterIds = new List<int>();
    private float targetHp;
    private float value;
    public MonsterHpClientTrigger(ClientTriggerEventNode data)
        : base(data)
    {
        int[] ids = NKConvert.String2IntArray(data.TriggerID,',');
        monsterIds = KGFUtility.ToDynList<int>(ids);
        float.TryParse(data.TriggerValue, out targetHp);
    }

    public override bool CheckOnEnter()
    {
        bool contains = false;
        foreach(var item in WorldSystem.Instance.Npcs)
        {
            var npc = item.Value;
            if(npc.NpcType == 1) continue;
            if(npc.m_monsterNode == null) continue;
            if(monsterIds.Contains(npc.m_monsterNode.ID))
            {
                contains = true;
                value = npc.Hp / (float)npc.HpMAX;
                if(value > targetHp)
                {                    
                    return false;
                }
            }

        }
		return contains;
    }
}
