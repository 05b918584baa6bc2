/*
 * Serializable row holding a day number and its goods id string.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Sevenday
{//sevenday.xml自动生成类以及数据内容
    public int day;   //Element
    public string goodsid;   //Element
}
