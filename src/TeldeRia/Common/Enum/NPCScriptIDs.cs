/*
 * NPC script IDs with explicit values in groups: 10 to 12, then 20 and 30, then the hundreds from
 * 100 to 800, and 2000.
 */
namespace TeldeRia.Common.Enum
{
    public enum NPCScriptIDs
    {
        LeaveFuBen      = 10,   // 离开副本
        GotoNextMap     = 11,	// 前往下一关地图
        GetAwards       = 12,	// 领取奖励

        GoToYongZheDaLu = 20,//前往勇者大陆
        GoToXueSeChengBao=30,//前往血色城堡

        /// <summary>
        /// The upper-case IDs step by 100 up to GOTO_GUMUMAP at 800; GOTO_SHUIJINGHUANJING breaks
        /// the step at 2000.
        /// </summary>
        GOTO_BLOODCASTLE = 100,
        GET_AWARD_BLOODCASTLECOPYSCENE = 200,
        GOTO_DAIMONSQUARE = 300,
        GOTO_ARENABATTLEMAP = 400,
        GOTO_ANGLETEMPLEMAP = 500,
        GOTO_BOOSZHIJIA = 600,
        GOTO_HUANGJINSHENGDIAN = 700,
        GOTO_GUMUMAP = 800,
        GOTO_SHUIJINGHUANJING=2000
    }
}
