/*
 * WashProps is 0, and the other wash operations count down from WashPropsActive at -1 to
 * WashPropsQuery at -5.
 */
using System;

namespace TeldeRia.Common.Enum
{
    //洗练属性类型
    public enum LianluWashOperations
    {
        WashProps = 0,
        WashPropsActive = -1,
        WashPropsQuantity = -2,
        WashPropsCommit = -3,
        WashPropsCancle = -4,
        WashPropsQuery = -5
    }
}
