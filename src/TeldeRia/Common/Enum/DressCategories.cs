/*
 * Three dress categories with explicit values 400, 401 and 402.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum DressCategories
    {
        HEAD = 400,//head
        BODY = 401,//offStyle
        WEAPON = 402//weapon
    }
}
