/*
 * Holds one NPC's configuration row plus the structures derived from it. CopyFrom reads the raw
 * columns through GameGlobal helpers. InitConfigItem then parses Talk2 into Talk2Dic and
 * Talk2DicList, Collide into a collision box, Obstacle into ObstacleX and ObstacleY, and
 * IdleAnimations into NPCAnimationInfo entries. Talk2Dic is excluded from serialization while
 * Talk2DicList is kept, and SetTask2Dic rebuilds the dictionary from the list. NPCAnimationInfo
 * holds one idle animation's name and cooldown.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;

/// <summary>
/// NPC数据
/// </summary>
[Serializable]
public class NPCInfoNode
{
    public int ID;
    public int PicCode;
    public string ResName;
    public string Icon;//头像
    public string YouShou;//右手
    public string ZuoShou;//左手
    public string Wing;
    public string FlyPet;
    public float Scale;
    public int ShaderID;
    public string GuaJieDian;
    public string GuaJieTeXiao;
    public string Function;
    public string SName;
    public int MapCode;
    public string Talk;
    public string SaleID;
    public string LuaScriptFile;

    public int Display;//显示控制
    public int MiniMapDisplay;

    public string PlaySound;//播放默认语音
    public float Interval;//播放语音间隔
    public bool IsCollide;//是否可碰撞
    public int ObstacleX;//阻挡X
    public int ObstacleY;//阻挡Y
    public int TalkTeam;
    public int TalkRange;
    public int NpcFunction;
    public int NpcSName;
    [NonSerialized]
    public Dictionary<int, string> Talk2Dic = new Dictionary<int, string>();//"条件id|文字 这种形式
    public ArrayList Talk2DicList = new ArrayList();//数据
    public List<NPCAnimationInfo> IdleAnimationInfos;
    public string Talk2;
    public string Collide;
    public string Obstacle;
    public string IdleAnimations;
    public int PositionX;
    public int PositionY;
    public int RotationY;
    public int PositionXByLeft;
    public int PositionYByLeft;
    public int RotationYByLeft;
    public int IsSafe = -1;
    public float NpcCameraX; //NPC 对话模式下摄像机的位置
    public float NpcCameraY;
    public float NpcCameraZ;

    public Vector3 CollideCenter = Vector3.zero;
    public Vector3 CollideSize = Vector3.zero;
    public int TaskLimit;//任务类型
    public float TaskScale = 1;//任务标记大小比例
    public int IsCanClick;//是否可被点击  0：可点击  1：不可点击
    public float SelectRadius = 1;//NPC圆心选择范围
    /// <summary>
    /// Needs Talk2, Collide and Obstacle to be non-null, since each is split directly. Each call
    /// appends to Talk2DicList again, so calling it twice on one object lists every talk entry
    /// twice.
    /// </summary>
    public void InitConfigItem()
    {
        // Talk2 holds "id|text" pairs separated by ';'. For example, "3|Hi;;5|Bye;" yields keys 3
        // and 5, and the empty pieces between or after the ';' are skipped.
        string[] str = Talk2.Split(';');
        for (int i = 0; i < str.Length; i++)
        {
            if (string.IsNullOrEmpty(str[i]))
            {
                continue;
            }
            string[] talkParts = str[i].Split('|');
            // int.Parse throws FormatException on a non-numeric id, and a piece without '|' throws
            // IndexOutOfRangeException; neither is caught here. A repeated id overwrites the
            // earlier text in Talk2Dic, but both raw pieces stay in Talk2DicList.
            Talk2Dic[int.Parse(talkParts[0])] = talkParts[1];
            Talk2DicList.Add(str[i]);
        }
        // Same "cx,cy,cz;sx,sy,sz" format as the monster row, parsed with the current culture. Any
        // other number of ';' parts leaves the box and IsCollide as they were.
        string[] CollideStr = Collide.Split(';');
        if (CollideStr.Length == 2)
        {
            string[] pos = CollideStr[0].Split(',');
            CollideCenter = new Vector3(Convert.ToSingle(pos[0]), Convert.ToSingle(pos[1]), Convert.ToSingle(pos[2]));
            pos = CollideStr[1].Split(',');
            CollideSize = new Vector3(Convert.ToSingle(pos[0]), Convert.ToSingle(pos[1]), Convert.ToSingle(pos[2]));
            IsCollide = true;
        }
        // An Obstacle of "3,4" sets ObstacleX to 3 and ObstacleY to 4. Any other number of parts
        // leaves both unchanged, and non-integer text throws FormatException.
        string[] ObstacleStr = Obstacle.Split(',');

        if (ObstacleStr.Length == 2)
        {
            ObstacleX = Convert.ToInt32(ObstacleStr[0]);
            ObstacleY = Convert.ToInt32(ObstacleStr[1]);
        }

        // Runs last, so a malformed idle animation string throws only after the talk, collision
        // and obstacle fields are filled.
        initNPCAnimationInfo(IdleAnimations);
    }
    /// <summary>
    /// Reads the row's own columns; InitConfigItem derives the rest.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        // Also overwrites IsSafe, TaskScale and SelectRadius, so their field initializers (-1, 1
        // and 1) matter only for objects that never go through CopyFrom.
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        PicCode = GameGlobal.GetXElementAttributeInt(xml, "PicCode");
        ResName = GameGlobal.GetXElementAttributeStr(xml, "ResName");
        Icon = GameGlobal.GetXElementAttributeStr(xml, "Icon");
        YouShou = GameGlobal.GetXElementAttributeStr(xml, "YouShou");
        ZuoShou = GameGlobal.GetXElementAttributeStr(xml, "ZuoShou");
        Wing = GameGlobal.GetXElementAttributeStr(xml, "Wing");
        FlyPet = GameGlobal.GetXElementAttributeStr(xml, "FlyPet");
        Scale = GameGlobal.GetXElementAttributeFloat(xml, "Scale");
        ShaderID = GameGlobal.GetXElementAttributeInt(xml, "ShaderID");
        GuaJieDian = GameGlobal.GetXElementAttributeStr(xml, "GuaJieDian");
        GuaJieTeXiao = GameGlobal.GetXElementAttributeStr(xml, "GuaJieTeXiao");
        Function = GameGlobal.GetXElementAttributeStr(xml, "Function");
        SName = GameGlobal.GetXElementAttributeStr(xml, "SName");
        MapCode = GameGlobal.GetXElementAttributeInt(xml, "MapCode");
        Talk = GameGlobal.GetXElementAttributeStr(xml, "Talk");
        SaleID = GameGlobal.GetXElementAttributeStr(xml, "SaleID");
        LuaScriptFile = GameGlobal.GetXElementAttributeStr(xml, "LuaScriptFile");
        Display = GameGlobal.GetXElementAttributeInt(xml, "Display");
        MiniMapDisplay = GameGlobal.GetXElementAttributeInt(xml, "MiniMapDisplay");
        PlaySound = GameGlobal.GetXElementAttributeStr(xml, "PlaySound");
        Interval = GameGlobal.GetXElementAttributeFloat(xml, "Interval");
        TalkTeam = GameGlobal.GetXElementAttributeInt(xml, "TalkTeam");
        TalkRange = GameGlobal.GetXElementAttributeInt(xml, "TalkRange");
        NpcFunction = GameGlobal.GetXElementAttributeInt(xml, "NpcFunction");
        NpcSName = GameGlobal.GetXElementAttributeInt(xml, "NpcSName");
        Talk2 = GameGlobal.GetXElementAttributeStr(xml, "Talk2");
        Collide = GameGlobal.GetXElementAttributeStr(xml, "Collide");
        Obstacle = GameGlobal.GetXElementAttributeStr(xml, "Obstacle");
        IdleAnimations = GameGlobal.GetXElementAttributeStr(xml, "IdleAnimations");
        PositionX = GameGlobal.GetXElementAttributeInt(xml, "PositionX");
        PositionY = GameGlobal.GetXElementAttributeInt(xml, "PositionY");
        RotationY = GameGlobal.GetXElementAttributeInt(xml, "RotationY");
        PositionXByLeft = GameGlobal.GetXElementAttributeInt(xml, "PositionXByLeft");
        PositionYByLeft = GameGlobal.GetXElementAttributeInt(xml, "PositionYByLeft");
        RotationYByLeft = GameGlobal.GetXElementAttributeInt(xml, "RotationYByLeft");
        IsSafe = GameGlobal.GetXElementAttributeInt(xml, "IsSafe");
        NpcCameraX = GameGlobal.GetXElementAttributeFloat(xml, "NpcCameraX");
        NpcCameraY = GameGlobal.GetXElementAttributeFloat(xml, "NpcCameraY");
        NpcCameraZ = GameGlobal.GetXElementAttributeFloat(xml, "NpcCameraZ");
        TaskLimit = GameGlobal.GetXElementAttributeInt(xml, "TaskLimit");
        TaskScale = GameGlobal.GetXElementAttributeFloat(xml, "TaskScale");
        IsCanClick = GameGlobal.GetXElementAttributeInt(xml, "IsCanClick");
        SelectRadius = GameGlobal.GetXElementAttributeFloat(xml, "SelectRadius");
    }
    /// <summary>
    /// 初始化NPC待机动画
    /// </summary>
    /// <param name="animstr"></param>
    private void initNPCAnimationInfo(string animstr)
    {
        // A null or empty string leaves IdleAnimationInfos as it was, which is null unless set
        // elsewhere; otherwise the list is replaced, not appended to.
        if (string.IsNullOrEmpty(animstr))
            return;

        // Entries are separated by '|', and each is "name,cd". For example, "idle1,5|idle2,8.5"
        // gives two entries with cooldowns 5 and 8.5.
        string[] infos = animstr.Split('|');

        if (infos == null || infos.Length == 0)
            return;

        IdleAnimationInfos = new List<NPCAnimationInfo>();

        for (int index = 0; index < infos.Length; index++)
        {
            string item = infos[index];
            NPCAnimationInfo info = new NPCAnimationInfo(item);
            IdleAnimationInfos.Add(info);
        }
    }

    /// <summary>
    /// Rebuilds Talk2Dic from the raw "id|text" strings kept in Talk2DicList, creating the
    /// dictionary when it is null, as a non-serialized field can be after deserialization. A bad
    /// entry is caught and logged with the NPC ID, and the loop moves on to the next one. Empty or
    /// non-string items are skipped through the as-cast check.
    /// </summary>
    public void SetTask2Dic()
    {
        if (Talk2DicList == null || Talk2DicList.Count == 0)
            return;

        for (int i = 0; i < Talk2DicList.Count; i++)
        {
            string value = Talk2DicList[i] as string;

            if (string.IsNullOrEmpty(value))
                continue;

            string[] values = value.Split('|');
            if (Talk2Dic == null)
            {
                Talk2Dic = new Dictionary<int, string>();
            }
            try
            {
                Talk2Dic[int.Parse(values[0])] = values[1];
            }
            catch (Exception ex)
            {
                Debug.LogError("id:" + this.ID + " " + ex);
            }
        }
    }
}
/// <summary>
/// Parsed from one "name,cd" piece; the cooldown uses float.Parse with the current culture, and a
/// piece without a comma throws IndexOutOfRangeException.
/// </summary>
public struct NPCAnimationInfo
{
    public float cdTime;
    public string animationName;
    public NPCAnimationInfo(string info)
    {
        string[] animInfo = info.Split(',');
        animationName = animInfo[0];
        cdTime = float.Parse(animInfo[1]);
    }
}
