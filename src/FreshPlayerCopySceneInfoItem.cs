/*
 * Holds one serialized row of the new-player copy scene table, with MapCode as the key the config
 * class indexes by.
 */
using UnityEngine;

/// <summary>
/// 新手场景Xml配置表
/// </summary>
[System.Serializable]
public class FreshPlayerCopySceneInfoItem
{
    public int MapCode;
    public int NeedKillMonster1Level;
    public int NeedKillMonster1Num;
    public int GateID;
    public int[] GatePos;
    public int WuShiID;
    public int KillWuShiNum;
    public int WuShiNum;
    public int[] WuShiPos;
    public int[] DiaoXiangPos;


   
   


}
