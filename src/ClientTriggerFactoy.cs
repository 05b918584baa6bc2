/*
 * Builds the start condition for a client event from its config node's TriggerTypeInt: distance,
 * animation or monster HP. Null data or any other type value gives null, which leaves the event
 * with no trigger to check.
 */
using TeldeRia.Common.Manager;

/// <summary>
/// 客户端自定义指引触发器
/// </summary>
public class ClientTriggerFactoy
{
    /// <summary>
    /// 创建新的触发器
    /// </summary>
    /// <param name="data">生成触发器用到的数据</param>
    /// <returns>返回触发器</returns>
    public ClientTrigger CreateClientTrigger(ClientTriggerEventNode data)
    {
        if (data == null) return null;
        switch (data.TriggerTypeInt)
        {
            //距离触发
            case (int)ClientTriggerState.DISTANCE:
                return new DistanceClientTrigger(data);
            //动作触发
            case (int)ClientTriggerState.ANIM:
                return new AnimationClientTrigger(data);
            //怪物血量触发
            case (int)ClientTriggerState.MONSTERHP:
                return new MonsterHpClientTrigger(data);
            default:
                return null;
        }
    }
}
