using System;

namespace TeldeRia.Common.Enum
{
    /// <summary>
    /// Task action numbers are fixed by explicit values, 0 to 37. New actions take the next free
    /// number.
    /// </summary>
    public enum ExtActionTypes
    {
        EXTACTION_NONE = 0,
        EXTACTION_NPCDLG = 1,
        EXTACTION_KILLMONSTER = 2,
        EXTACTION_GETGOODSPACK = 3,
        EXTACTION_CAIJI = 4,
        EXTACTION_LifeSkill = 5,
        EXTACTION_ATTACKENEMY = 6,
        EXTACTION_USER_GOODS = 7,
        EXTACTION_DIG = 8,
        EXTACTION_GUILD_GET_NEW_TASK = 9,
        EXTACTION_GUILD_KILL_MONSTER = 10,
        EXTACTION_INTOCOPY = 11,
        EXTACTION_SUBMIT_GOODS = 12,
        EXTACTION_YTL = 13,
        EXTACTION_ANSWER = 14,
        EXTACTION_PINTU = 15, //碎片
        EXTACTION_FREIGHT = 16,// 软妹护镖
        EXTACTION_JIONSOCIETY = 17, //加入帮派
        EXTACTION_SHOPOPEN = 18, //打开NPC商店               
        EXTACTION_STRENGTHEQUIP = 19, //强化装备              
        EXTACTION_OPENNPCSALE = 20, //NPC拆售
        EXTACTION_CALLNPC = 21, //呼唤NPC
        EXTACTION_CALLMONSTER = 22, //呼唤怪物
        EXTACTION_FinishTaskType = 23, //完成寻人,送信,仙灵送礼等任务
        EXTACTION_OPENARENAVIEW = 24, //打开竞技场
        EXTACTION_PLAYDICE = 25, //打开摇色子
        EXTACTION_ERASE = 26, //抹出王相阴
        EXTACTION_TaskFail = 27, //任务失败类型
        EXTACTION_GET_SOULTASK = 28, //一键领取亡灵任务
        EXTACTION_CLICKNPC = 29, //和NPC对话
        EXTACTION_EightDiagrams = 30,   //打开八卦面板
        EXTACTION_PETDRAMA = 31,        //宠物戏精
        EXTACTION_CutStone = 32,   //切玉    
        EXTACTION_KillRobot = 33, //除魔    
        EXTACTION_TeacherAnswer = 34,   //答题   
        EXTACTION_ContinueMainTask = 35, //继续主线
        EXTACTION_TRANSMITDG = 36,
        EXTACTION_CHANGEMAP = 37,
        // Task target types (TaskNode.TargetType1) that the task tracker compares with these names:
        // 0 a plain talk, 1 and 52 the world boss steps (WorldBossMiniAward), 50 a timed task, 54 a share.
        EXTACTION_ONLYTALK = 0,
        EXTACTION_PICKITEM = 1,
        EXTACTION_DOTASK = 50,
        EXTACTION_WB_WATCH_BOSSDEAD = 52,
        EXTACTION_SHARE_WEIBO = 54
    }
}
