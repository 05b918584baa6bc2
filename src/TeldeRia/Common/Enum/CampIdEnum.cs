namespace TeldeRia.Common.Enum
{
    //营地标识（阵营标识）
    public enum CampIdEnum {
        /// <summary>
        /// Camp numbers are shared with the server. Red is 4, following Blue at 3.
        /// </summary>
        Unkown = 0,
        Friendly = 1,	//友军
        Hostile = 2,	//敌对
        Blue = 3,	//蓝方
        Red = 4
    }
}
