namespace TeldeRia.Common.Enum
{
    public enum Operate_Type
    {//基础运算变量
        /// <summary>
        /// Formulas use a as the parameter. For example, OT_PercentCurrent with a = 0.1 turns 100
        /// into 110.
        /// </summary>
        OT_Absolute = 0,   //绝对运算 y=ax+0
        OT_Relative = 1,   //常量运算 y=x+a
        OT_PercentCurrent = 2,   //当前运算 y=(1+a)x
        OT_PercentMax = 3,  //上限运算 y=x+ax
        OT_AddBit = 4,   //射线位运算，取保留，取抹，取差；&~，|，^
        OT_RemoveBit = 5,
        /// <summary>
        /// OT_Add_PerMax is implicit 6.
        /// </summary>
        OT_Add_PerMax,
    }
}
