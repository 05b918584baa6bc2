namespace TeldeRia.Client.Network
{
    /// <summary>
    /// 网络命令ID列表
    /// </summary>
    public enum TCPNetworkProtocolCmd
    {
        /// <summary>
        /// Each value is the id of a command on the wire, so changing a number changes which
        /// command is sent or matched.
        /// </summary>
        CMD_UNKNOWN = 0,        // 未知命令
        CMD_LOGIN_CONNECT_NORMAL = 50,        // 登录服务器网络连接请求
        CMD_LOGIN_CONNECT_SDK = 60,        // sdk连接玩家连线请求
        CMD_LOGIN_ON = 110,       // 玩家登录请求
        CMD_ROLE_LIST = 111,       // 获取当前账号的角色列表
        CMD_CREATE_ROLE = 112,       // 创建角色
        CMD_REMOVE_ROLE = 113,       // 删除角色
        CMD_INIT_GAME = 114,       // 游戏开始前的初始化
        CMD_SYNC_TIME = 115,       // 同步时间
        CMD_PLAY_GAME = 116,       // 进入游戏
        CMD_SPR_MOVE = 117,       // 玩家角色移动
        CMD_SPR_MOVEEND = 118,       // 玩家角色移动结束
        CMD_SPR_POSITION = 122,       // 设置玩家的位置（用于判断哪些地图有怪物和玩家角色）
        CMD_SPR_ACTTION = 124,       // 执行动作（跳舞，伤心，高兴，生气）
        CMD_SPR_MAGICCODE = 126,       // 使用魔法
        CMD_SPR_ATTACK = 127,       // 攻击
        CMD_SPR_INJURE = 128,       // 受到伤害
        CMD_SPR_CLIENTHEART = 265,           // 心跳
        CMD_GETRANDOMNAME = 267,       // 随机获取一个角色名字
        CMD_SPR_STOPMOVE = 421,     // 停止移动
        CMD_SPR_CHECK = 621,      // 发送签名...
        CMD_SPR_PUSH_VERSION = 683,
        /// <summary>
        /// This is separate from CMD_SYNC_TIME at 115; per its comment, this one is the time sync
        /// from the client.
        /// </summary>
        CMD_SYNC_TIME_BY_CLIENT = 831,      // 客户端同步时间
    }

    /// <summary>
    /// 游戏内网络命令ID列表
    /// </summary>
    public enum TCPGameCmds
    {
        /// <summary>
        /// The codes 115 to 122 repeat values from TCPNetworkProtocolCmd, so both enums must keep
        /// these numbers equal.
        /// </summary>
        CMD_SYNC_TIME = 115,       // 同步时间
        CMD_PLAY_GAME = 116,       // 进入游戏
        CMD_SPR_MOVE = 117,       // 玩家角色移动
        CMD_SPR_MOVEEND = 118,       // 玩家角色移动结束
        CMD_OTHER_ROLE = 120,       // 其他客户端角色
        CMD_SPR_POSITION = 122,       // 设置玩家的位置（用于判断哪些地图有怪物和玩家角色）
        CMD_SPR_CLICKON = 131,       // 点击其他对象
        CMD_SPR_MAPCHANGE = 133,       // 更新地图数据
        CMD_SPR_LEAVE = 137,       // 对象离开视野
        CMD_SPR_NPCSTATELIST = 162,       // Npc状态集
        CMD_SPR_CHANGEPOS = 169,       // 玩家请求自动移动到另外一个地图
        CMD_SPR_NOTIFYSHENGXIAOGUESSSTAT = 408,       // 获取生肖猜猜赌输赢通知
        CMD_SPR_NEW_EFFECT = 433,       // 玩家附加效果开始
        CMD_SPR_DEL_EFFECT = 434,       // 玩家附加效果结束
        CMD_SPR_GETWANGCHENGMAPINFO = 464,     // 获取王城地图信息
        CMD_SPR_ROLESTATUSCMD = 466,      // 真实系统开关..
        CMD_SPR_MOVE_BY_DICT = 1013,      // 多个对象的移动...
        CMD_SPR_SKILL_ATTACK = 1014,      // 技能攻击
        CMD_SPR_SKILL_IMPACT = 1015,      // 效果撞击...
        CMD_SPR_SKILL_DAMAGE = 1016,      // 技能伤害
        CMD_SPR_SKILL_EFFECT = 1017,      // 技能效果
        /// <summary>
        /// From here on the entries are not in numeric order, so find a code by its value, not by
        /// its place in the list.
        /// </summary>
        CMD_SPR_AUTOFIGHT = 192,       // 开启和关闭自动战斗
        CMD_SPR_FINDMONSTER = 272,       // 寻找周围10格内的最近怪物
        CMD_SPR_USEGOODS = 168,       // 双击物品直接使用
        CMD_SPR_MODAUTODRINK = 238,     // 修改自动喝药参数
        CMD_SPR_NPC_BUY = 138,       // Npc点击购买
        CMD_SPR_UPDATEGETTHINGSFLAG = 554,     // 自动捡物品过滤参数更改后，通知后台
        CMD_SPR_TELESPORT = 1053,     // 技能传送
        CMD_SPR_MONSTER_DEATH = 1172,       // 怪被玩家或者另一个怪打死的时候，发起的消息申请
        /// <summary>
        /// This is a second code for releasing a skill, separate from CMD_SPR_SKILL_ATTACK at 1014.
        /// </summary>
        CMD_SPR_SKILL_ATTACK2 = 2203,     // 释放技能
        CMD_SPR_SKILL_BREAK = 2204,     // 中断技能
        CMD_SPR_RIGOR = 2211,     // 僵直
        CMD_OTHER_ROLE_INFO = 2564,     // 获取别人详细数据
        CMD_SPR_LEAVE_LIST = 2568,     // 离开界面队列
        CMD_SPR_FRAGILE = 2612,     // 受击方Kick飞
        CMD_SPR_RELEASESKILL_MOVE = 2616,       // 释放技能同时伴随着移动  例如铜墙铁壁 扇形拉怪  雷霆一击
    }
}
