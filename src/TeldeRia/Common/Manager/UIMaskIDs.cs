namespace TeldeRia.Common.Manager
{
    /// <summary>
    /// 系统帮助界面遮挡范围
    /// </summary>
    public enum UIMaskIDs
    {
        /// <summary>
        /// Values are implicit, counting from 0 in declaration order, with HintQueueIcon at 20.
        /// Inserting or moving a member changes the number of every member after it.
        /// </summary>
        RoleFace = 0,//角色头像
        TaskBoxMini,//任务
        GRadarMap,//雷达地图
        FuBenBoxMini,//副本
        JoySticks,//摇杆
        UICtrlBar,//道具栏
        DBBuffBoxMini,//破浪舟
        TeamBoxMini,//组队
        TopRenWuIcon,//任务
        TopBagIcon,//背包
        TopLianLuIcon,//修炼军机
        TopHeChengIcon,//合成
        TopSheJiaoIcon,//社交
        TopFamilyIcon,//家族
        TopFuLiIcon,//福利
        TopHuoDongIcon,//活动
        TopShangChengIcon,//商城
        ChatBoxMini,//聊天
        LeftPaiHangIcon,//排行榜
        LeftSheZhiIcon,//设置
        HintQueueIcon,//右侧通知队列图标
    };
}
