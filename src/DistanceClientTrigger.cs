/*
 * Start condition that holds while the local player is within data.Radius of a point, given as
 * integer x,y,z in TriggerValue. For point 10,0,10 and radius 5, a player at 13,0,14 is exactly 5
 * away and counts as inside.
 */
using TeldeRia.Client.Scene;
using UnityEngine;

public class DistanceClientTrigger : ClientTrigger
{
    private Vector3 triggerPos = Vector3.zero;
   

    public DistanceClientTrigger(ClientTriggerEventNode data)
        : base(data)
    {
        int[] posValue = TeldeRia.Util.NKConvert.String2IntArray(data.TriggerValue,',');
        triggerPos = new Vector3(posValue[0],posValue[1],posValue[2]);
    }

    //进入事件触发，检查玩家是否进入指定范围
    public override bool CheckOnEnter()
    {
        if(WorldSystem.Instance.PlayerSelf == null||(WorldSystem.Instance.PlayerSelf.GameObj == null))
        {
            return false;
        }
        GameObject playerGO= WorldSystem.Instance.PlayerSelf.GameObj;
        return Vector3.Distance(playerGO.transform.position, triggerPos) <= this.data.Radius;
    }

}
