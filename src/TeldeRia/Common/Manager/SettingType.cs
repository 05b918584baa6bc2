/*
 * Numbers the options 1 through 27 with no gaps; MAX (28) is one past the last, so it can size an
 * array indexed directly by value.
 */
namespace TeldeRia.Common.Manager
{
    public enum SettingType
    {
        /// <summary>
        /// Numbering starts at 1, so default(SettingType), which is 0, matches no member.
        /// </summary>
        SETTING_Blood = 1,          //喝药
        SETTING_Power = 2,          //活力
        SETTING_AutoRelief = 3,     //自动解除保护
        SETTING_AvoidBoss = 4,      //避免BOSS
        SETTING_AutoBeatBack = 5,   //自动反击
        SETTING_AutoBuyDrug = 6,    //自动购买
        SETTING_FixedPoint = 7,     //定点攻击
        SETTING_CurrentScreen = 8,  //当前视野
        SETTING_AllMap = 9,         //全地图

        /// <summary>
        /// The five quality options are consecutive, 10 to 14.
        /// </summary>
        SETTING_WHITE = 10,             //白色品质        
        SETTING_GREEN = 11,     
        SETTING_BLUE = 12,
        SETTING_PURPLE = 13,
        SETTING_RED = 14,

        SETTING_YaoPin = 15,            //药品
        SETTING_Baoshi = 16,            //宝石
        SETTING_OtherProp = 17,         //其它道具
        SETTING_CloseBGMusic = 18,      //关闭背景音乐        
        SETTING_CloseSkillMusic = 19,       
        /// <summary>
        /// The three usage levels are consecutive, 20 to 22.
        /// </summary>
        SETTING_LowUsage = 20,          //低配置拾取负载
        SETTING_MiddleUsage = 21,
        SETTING_HightUsage = 22,
        SETTING_RefuseTeam = 23,        //拒绝组队邀请
        SETTING_RefuseTradeApply = 24,  //拒绝交易邀请
        SETTING_AvoidOtherPlayer = 25,  //回避其他玩家
        SETTING_AvoidOtherEffect = 26,   //回避其他玩家效果
        SETTING_AvoidPrivateChat = 27,
        MAX = 28,
    };
}
