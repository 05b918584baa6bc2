/*
 * Creates the concrete client event for a config node from its EventTypeInt. It chooses among six
 * event classes: drama, guide, move to position, transfigure, move to slide point and fish drama.
 * Null data returns null silently, and any other type value logs an error before returning null.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine;

public class ClientTriggerFactroy
{

    public ClientTriggerFactroy()
    {
    }

    /// <summary>
    /// 创建客户端自定义事件
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public ClientEvent CreatEvent(ClientTriggerEventNode data)
    {
        if (data == null) return null;
        switch (data.EventTypeInt)
        {
            //创建剧情
            case (int)ClientTriggerType.DRAMA:
                return new DramaClientEvent(data);
            //创建指引
            case (int)ClientTriggerType.GUIDE:
                return new GuideClientEvent(data);
            //自动移动
            case (int)ClientTriggerType.MOVEPOS:
                return new MovePosClientEvent(data);
            //变身
            case (int)ClientTriggerType.TRANSFIGURE:
                return new TransFigureClientEvent(data);
            //移动到移动触发点
            case (int)ClientTriggerType.MOVEPOSTOSLIDE:
                return new MovePosToSlideClientEvent(data);
            //钓鱼相机剧情
            case (int)ClientTriggerType.FISHDRAMA:
                return new FishDramaEvent(data);
        }

        NKDebugTool.LogError("please send error 2 zhangsan: UnKnow ClientEvent Data");
        return null;
    }

}
