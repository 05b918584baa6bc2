/*
 * Client-side PK rules for the local player: deciding whether another character may be attacked
 * and picking a default attack target. Two caches are kept: role IDs grouped by name-color value,
 * filled through AddNameColor, DelNameColor and SetNameColorChange, and a timeline of
 * counterattack expiries keyed by millisecond tick. InitAttackInfo builds that timeline from the
 * role's AttackBackDict, UpDateTickByAttack reschedules one role, and LoopJuageAttackBack, called
 * with the current tick, drops expired entries from both the timeline and AttackBackDict.
 * GetStateIsAttacked and CheckTargetCanAttack check battle sides, then counterattack membership,
 * then name color against PK mode and protection settings. GetPKAttackTarget returns the nearest
 * role that passes those rules.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Util;

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TeldeRia.Common.EvnetSystem;
using System;

public class PKModeManager
{
    private static PKModeManager instance_ = null;

    /// <summary>
    /// Created on the first read and kept for the process. InitAttackInfo and CheckTargetCanAttack
    /// also reach their own state through this property.
    /// </summary>
    public static PKModeManager Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new PKModeManager();
            }
            return instance_;
        }
    }
    /// <summary>
    /// GetStateIsAttacked returns true for any target on this side before it looks at the
    /// counterattack list or name color.
    /// </summary>
    public static readonly int GuildEnemySide = 998;//虚拟阵营值,用于公会任务
    /// <summary>
    /// Written by SetGuildIdCurMap. GetTargetPkCurType compares a role's Faction with it, and 0
    /// means no owner has been set.
    /// </summary>
    public static int curMapGuild = 0;//记录当前地图拥有者的公会ID
    /// <summary>
    /// Within this class only AncientBattle changes behaviour: PlayerPKMode then reads as 0.
    /// </summary>
    public enum CurrentType
    {
        Normal,
        AncientBattle,
        GuildTask,
    }

    /// <summary>
    /// Maps an expiry tick in milliseconds to a role ID. Keys must be unique, so a colliding tick
    /// is bumped by 1 ms. For example, two roles with 30 s left at tick 1,000,000 get keys
    /// 1,030,000 and 1,030,001.
    /// </summary>
    public Dictionary<long, int> attackBackTime = new Dictionary<long, int>();

    /// <summary>
    /// The team, green-name and faction settings are read live from pkData on every access.
    /// GetTargetBest and IsAttackForTarget treat the value 1 as protection on.
    /// </summary>
    private int ProtectOfTeam
    {
        get
        {
            return GameGlobal.Data.roleData.pkData.TeamProtect;
        }
    }

    private int ProtectOfGreen
    {
        get
        {
            return GameGlobal.Data.roleData.pkData.GreenNameProtect;
        }
    }

    private int ProtectOfFaction
    {
        get
        {
            return GameGlobal.Data.roleData.pkData.FactionProtect;
        }
    }

    /// <summary>
    /// This is a level threshold, not a flag. GetTargetBest skips targets at or below it, while
    /// IsAttackForTarget blocks only targets strictly below it.
    /// </summary>
    private int ProtectOfLevel
    {
        get
        {
            return GameGlobal.Data.roleData.pkData.LevelProtect;
        }
    }

    /// <summary>
    /// Calls GetTargetPkCurType for the local player on every read. In AncientBattle maps it yields
    /// 0, which fails every mode test (1 to 4) in GetStateIsAttacked and GetPKAttackTarget.
    /// </summary>
    private int PlayerPKMode
    {
        get
        {
            CurrentType type = GetTargetPkCurType();
            if (type == CurrentType.AncientBattle)
            {
                return 0;
            }
            return GameGlobal.Data.roleData.PKMode;
        }
    }

    private int pkMinLevel;
    public int PKMinLevel
    {
        get
        {
            // 0 marks "not loaded yet", so the config row is parsed on the first read and cached
            // afterwards. A configured value of 0 is parsed again on each read.
            if (pkMinLevel == 0)
            {
                NodeSystemParams node;
                DataTableManager.Get<ConfigSystemParams>().Dict.TryGetValue("MinLevelProtect", out node);
                pkMinLevel = int.Parse(node.Value);
            }
            return pkMinLevel;
        }
    }


    private int pkMaxLevel;
    public int PKMaxLevel
    {
        get
        {
            // Same lazy-load pattern as PKMinLevel, using the "MaxLevelProtect" row.
            if (pkMaxLevel == 0)
            {
                NodeSystemParams node;
                DataTableManager.Get<ConfigSystemParams>().Dict.TryGetValue("MaxLevelProtect", out node);
                pkMaxLevel = int.Parse(node.Value);
            }
            return pkMaxLevel;
        }
    }

    /// <summary>
    /// Name-color value mapped to the IDs of roles currently shown in that color. GetHaveColor,
    /// GetTargetBest and the lookup helpers read from it.
    /// </summary>
    private Dictionary<int, List<int>> cacheNameColor = new Dictionary<int, List<int>>();

    public void ResetCacheNameColor()
    {
        cacheNameColor.Clear();
    }
    /// <summary>
    /// Files the role under its current NameColor and creates the list the first time that color
    /// appears.
    /// </summary>
    public void AddNameColor(RoleData rd)
    {
        if (cacheNameColor.ContainsKey(rd.pkData.NameColor))
        {
            cacheNameColor[rd.pkData.NameColor].Add(rd.RoleID);
        }
        else
        {
            List<int> list = new List<int>();
            list.Add(rd.RoleID);
            cacheNameColor.Add(rd.pkData.NameColor, list);
        }
    }
    public void DelNameColor(RoleData rd)
    {
        LogSystem.Info("PKModeManager反击列表更新");
        // When the color's list has a single entry, the key itself is removed. That way
        // GetHaveColor's ContainsKey check no longer matches a color with no roles.
        if (cacheNameColor.ContainsKey(rd.pkData.NameColor))
        {
            List<int> list = cacheNameColor[rd.pkData.NameColor];
            if (list.Count == 1)
            {
                cacheNameColor.Remove(rd.pkData.NameColor);
            }
            else
            {
                list.Remove(rd.RoleID);
            }
        }
    }
    /// <summary>
    /// Moves a role from the first color list that holds it into the list for nameColor. For
    /// example, if role 7 is the only member of color 2 and changes to 4, key 2 is removed and 7 is
    /// appended to list 4, which is created if missing. If the role is found in no list, it is only
    /// added.
    /// </summary>
    public void SetNameColorChange(int nameColor, int roleId)
    {
        bool isCantainNameColor = false;
        bool isCantainId = false;
        int cacheKey=0;
        foreach (KeyValuePair<int, List<int>> pair in cacheNameColor)
        {
            if (pair.Value != null && pair.Value.Contains(roleId))
            {
                  cacheKey=pair.Key;
                if (pair.Value.Count <= 1)
                {        
                    isCantainNameColor = true;
                    
                }
                else
                {
                    isCantainId = true;
                }


                // Only the first list containing the role is handled, so cacheKey is meaningful
                // only when one of the two flags is set.
                break;
            }
        }
        if(isCantainNameColor)
        {
                cacheNameColor.Remove(cacheKey);
        }
        else if (isCantainId)
        {
            if (cacheNameColor[cacheKey].Count > 0)
            {
                cacheNameColor[cacheKey].Remove(roleId);
            }
        }
            

        if (cacheNameColor.ContainsKey(nameColor))
        {
            cacheNameColor[nameColor].Add(roleId);
        }
        else
        {
            var list = new List<int> { roleId };
            cacheNameColor.Add(nameColor, list);
        }
    }

    public void InitAttackInfo()
    {
        Debug.Log("初始化反击列表");
        // Also empties the name-color cache, so roles must be re-added through AddNameColor after
        // this call.
        Instance.ResetCacheNameColor();
        attackBackTime.Clear();
        //处理反击列表
        long tick = TimeManager.GetCorrectLocalTime();
        foreach (var item in GameGlobal.Data.roleData.pkData.AttackBackDict)
        {
            // The dictionary value is seconds remaining and is converted to milliseconds on top of
            // the corrected local time. With 20 s remaining at tick 5,000, the key is 25,000.
            long nextKey = item.Value * 1000 + tick;
            while (attackBackTime.ContainsKey(nextKey))
            {
                nextKey++;
            }
            attackBackTime.Add(nextKey, item.Key);
            RoleInfo roleinfo =WorldSystem.Instance.GetRoleInfo(item.Key);

           
            // The last argument 1 marks an entry being added. LoopJuageAttackBack publishes 0 when
            // an entry expires.
            LogicEvnetSystem.Publish(LogicEventName.EVE_REFRESHATTACKBACK,LogicEventName.GROUP_UI,roleinfo,1);
        }
    }


    /// <summary>
    /// 反击列表中增加时间
    /// </summary>
    /// <param name="roleid"></param>
    /// <param name="timer"></param>
    public void UpDateTickByAttack(int roleid, int timer)
    {

        Debug.Log("移除反击列表");
        long tick = TimeManager.GetCorrectLocalTime();
        if (attackBackTime.ContainsValue(roleid))
        {
            // Only the first timeline entry for this role is removed before the new expiry is
            // added.
            long key = attackBackTime.First(q => q.Value == roleid).Key;
            attackBackTime.Remove(key);
        }
        //通知UI刷新
        RoleInfo roleinfo = WorldSystem.Instance.GetRoleInfo(roleid);
        // The UI is notified before the new expiry is inserted.
        LogicEvnetSystem.Publish(LogicEventName.EVE_REFRESHATTACKBACK, LogicEventName.GROUP_UI,roleinfo,1);

        // The same seconds-to-milliseconds conversion as in InitAttackInfo; a tick another role
        // already expires at is moved on by a millisecond.
        long nextKey = timer * 1000 + tick;
        while (attackBackTime.ContainsKey(nextKey))
        {
            nextKey++;
        }
        attackBackTime.Add(nextKey, roleid);
    }
    /// <summary>
    /// Scratch fields used only inside LoopJuageAttackBack.
    /// </summary>
    int roleidInLJAB = 0;
    RoleInfo infoInLJAB;
    /// <summary>
    /// Holds expired keys so they are removed after enumeration, since removing from attackBackTime
    /// while iterating its Keys would throw. It is cleared at the start of each call.
    /// </summary>
    static List<long> bufferList = new List<long>();
    /// <summary>
    /// 循环判断反击列表是否过期(主动循环)
    /// </summary>
    /// <param name="tickNow"></param>
    public void LoopJuageAttackBack(long tickNow)
    {
        
        Dictionary<long, int>.KeyCollection keys = attackBackTime.Keys;
        bufferList.Clear();
        foreach (long key in keys)
        {
            // An entry expires only when tickNow is strictly past its key. Key 1,030,000 survives
            // tickNow 1,030,000 and goes at 1,030,001.
            if (tickNow > key)
            {
                roleidInLJAB = attackBackTime[key];
                if (GameGlobal.Data.roleData.pkData.AttackBackDict.ContainsKey(roleidInLJAB))
                {
                    // Removing the role from AttackBackDict is what ends its special treatment in
                    // GetStateIsAttacked, GetPKAttackTarget and CheckTargetCanAttack.
                    GameGlobal.Data.roleData.pkData.AttackBackDict.Remove(roleidInLJAB);
                }
                infoInLJAB = WorldSystem.Instance.GetRoleInfo(roleidInLJAB);
                LogicEvnetSystem.Publish(LogicEventName.EVE_REFRESHATTACKBACK, LogicEventName.GROUP_UI, infoInLJAB,0);
                bufferList.Add(key);
            }
        }
        if (bufferList.Count > 0)
        {
            for (int i = 0; i < bufferList.Count; i++)
            {
                attackBackTime.Remove(bufferList[i]);
            }
        }
    }

    public void SetGuildIdCurMap(int guild)
    {
        curMapGuild = guild;
    }
    /// <summary>
    /// 检查目标的PK地图类型(玩家位置所在地图类型)
    /// </summary>
    /// <returns></returns>
    public CurrentType GetTargetPkCurType(RoleData player = null)
    {
        if (player == null)
        {
            player = GameGlobal.Data.roleData;
        }

        CurrentType curType = CurrentType.Normal;

        // The map class always comes from the current scene, so the role argument affects only the
        // guild test.
        SceneUIClasses UIClasses = GameGlobal.GetMapSceneUIClass(-1);
        if (UIClasses == SceneUIClasses.AncientBattle)
        {
            curType = CurrentType.AncientBattle;
        }
        //当前为公会地图,且玩家已加入公会,且该公会不是当前地图拥有者  那么当前为公会任务模式
        else if (UIClasses == SceneUIClasses.GuildSence && player.Faction > 0 && player.Faction != curMapGuild)
        {
            curType = CurrentType.GuildTask;
        }
        return curType;
    }
    public CurrentType GetTargetPkCurType(int roleId)
    {
        // If this lookup yields null, the other overload falls back to the local player's data.
        RoleData role = WorldSystem.Instance.GetOtherRoleInfo(roleId);
        return GetTargetPkCurType(role);
    }
    /// <summary>
    /// color is only read. When the role is the local player, the value is written to GameGlobal's
    /// role data instead of to the passed object. The name-color cache is not touched here.
    /// </summary>
    public void ChangeNameColor(RoleData other, ref int color)
    {
        if (other == null)
        {
            return;
        }
        if (GameGlobal.Data.RoleID == other.RoleID)
        {
            GameGlobal.Data.roleData.pkData.NameColor = color;
            return;
        }
        other.pkData.NameColor = color;

    }
    public void ChangeNameColor(RoleData other)
    {
        if (other == null)
        {
            return;
        }

        // Copies the role's own current color. For the local player, this pushes other's NameColor
        // into GameGlobal's role data.
        int color = other.pkData.NameColor;
        ChangeNameColor(other, ref color);


    }
    /// <summary>
    /// Checks run in order, and the first decisive one wins: null or self gives false, then a
    /// differing side in WorldBossMini gives true, then any positive own side that differs gives
    /// true, then GuildEnemySide gives true. After that come the counterattack list and finally
    /// name color.
    /// </summary>
    public bool GetStateIsAttacked(RoleInfo roleinfo)
    {
        if (roleinfo == null || GameGlobal.Data.roleData == null || roleinfo.Id == GameGlobal.Data.roleData.RoleID)
        {
            return false;
        }
        if (GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode) == SceneUIClasses.WorldBossMini)
        {
            if (roleinfo.RoleData.BattleWhichSide != GameGlobal.Data.roleData.BattleWhichSide)
            {
                return true;
            }
        }
        int mySide = GameGlobal.Data.roleData.BattleWhichSide;
        int targetSide = roleinfo.RoleData.BattleWhichSide;

        if (mySide > 0 && (mySide != targetSide))
        {
            return true;
        }

        //公会内亦可被攻击
        if (targetSide == GuildEnemySide) { return true; }

        bool is_attacked = false;

        Dictionary<int, int> attackDict = GameGlobal.Data.roleData.pkData.AttackBackDict;
        // A non-empty counterattack list decides alone. If it holds only role 9, a red-named role
        // 12 reads as not attackable.
        if (attackDict != null && attackDict.Count != 0)
        {
            if (attackDict.ContainsKey(roleinfo.Id))
            {
                is_attacked = true;
            }
            return is_attacked;
        }

        // Colors 0 to 3 need PK mode 1, 2 or 3, and colors 4 and 5 also accept mode 4. Any other
        // color value, or a mode outside those sets, gives false.
        switch (roleinfo.RoleData.pkData.NameColor)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                if (PlayerPKMode == 1 || PlayerPKMode == 2 || PlayerPKMode == 3)
                {
                    is_attacked = IsAttackForTarget(roleinfo);
                }
                break;
            case 4:
            case 5:
                if (PlayerPKMode == 1 || PlayerPKMode == 2 || PlayerPKMode == 3 || PlayerPKMode == 4)
                {
                    is_attacked = IsAttackForTarget(roleinfo);
                }
                break;
        }
        return is_attacked;

    }
    public bool GetPetStateIsAttacked(int roleid)
    {
        // The ID is resolved through WorldSystem, and an unknown ID counts as not attackable.
        RoleInfo roleinfo = WorldSystem.Instance.GetRoleInfo(roleid);
        if (roleinfo == null)
        {
            return false;
        }
        return GetStateIsAttacked(roleinfo);
    }

    public bool GetStateIsAttacked(NKCharacterInfo roleinfo)
    {
        // Characters that do not cast to a RoleInfo count as not attackable.
        var role = roleinfo.CastRoleInfo();
        bool ret = false;
        if (role != null)
            ret = GetStateIsAttacked(role);
        return ret;
    }

    /// <summary>
    /// 取得当前玩家普通攻击创建目标
    /// </summary>
    /// <returns></returns>
    public RoleInfo GetPKAttackTarget()
    {
        RoleInfo player = null;

        // When the counterattack list is non-empty, its nearest member is returned even if none
        // was found, and the color search is skipped.
        Dictionary<int, int> attackDict = GameGlobal.Data.roleData.pkData.AttackBackDict;
        if (attackDict != null && attackDict.Count != 0)
        {
            player = GetTargetCanAttack(attackDict);
            return player;

        }


        // Colors are tried in a fixed priority order: Red, Purple, Gray, Blue, Green, DarkGreen.
        // Red and Gray also accept mode 4, and each color yields its nearest eligible role.
        if (GetHaveColor(ref player, NameColor.Red, PlayerPKMode == 1 || PlayerPKMode == 2 || PlayerPKMode == 3 || PlayerPKMode == 4))
        {
            return player;
        }
        if (GetHaveColor(ref player, NameColor.Purple, PlayerPKMode == 1 || PlayerPKMode == 2 || PlayerPKMode == 3))
        {
            return player;
        }
        if (GetHaveColor(ref player, NameColor.Gray, PlayerPKMode == 1 || PlayerPKMode == 2 || PlayerPKMode == 3 || PlayerPKMode == 4))
        {
            return player;
        }
        if (GetHaveColor(ref player, NameColor.Blue, PlayerPKMode == 1 || PlayerPKMode == 2 || PlayerPKMode == 3))
        {
            return player;
        }
        if (GetHaveColor(ref player, NameColor.Green, PlayerPKMode == 1 || PlayerPKMode == 2 || PlayerPKMode == 3))
        {
            return player;
        }
        if (GetHaveColor(ref player, NameColor.DarkGreen, PlayerPKMode == 1 || PlayerPKMode == 2 || PlayerPKMode == 3))
        {
            return player;
        }
        return null;
    }


    public bool CheckTargetCanAttack(NKCharacterInfo target)
    {
        // NPCs are always attackable. A pet is judged through its owner's RoleInfo, and any other
        // character type gives false.
        if (target is NpcInfo)
        {
            return true;
        }


        RoleInfo role = null;
        if (target is RoleInfo)
        {
            role = target as RoleInfo;
        }
        else if (target is PetsInfo)
        {
            PetsInfo pet = target as PetsInfo;
            role = WorldSystem.Instance.GetRoleInfo(pet.OwnerId);
        }
        if (role == null)
        {
            return false;
        }
        // In AncientBattle maps a differing battle side is enough. A matching side falls through
        // to the general checks.
        if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.AncientBattle)
        {
            if (role.RoleData.BattleWhichSide != GameGlobal.Data.roleData.BattleWhichSide)
            {
                return true;
            }
        }

        //从攻击列表搜索
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.pkData != null && GameGlobal.Data.roleData.pkData.AttackBackDict != null
                && GameGlobal.Data.roleData.pkData.AttackBackDict.ContainsKey(role.Id))
        {
            return true;
        }

        return Instance.GetStateIsAttacked(role);

    }

    /// <summary>
    /// 缓存字典是否包含此角色
    /// </summary>
    /// <param name="color">名字颜色</param>
    /// <param name="roleId">查找角色ID</param>
    /// <returns></returns>
    private bool CacheNameColorCantainsRole(NameColor color, int roleId)
    {
        // Linear scan of the list for one color, giving the same answer as CheckRoleInNameColor.
        if (cacheNameColor.ContainsKey((int)color))
        {
            for (int i = 0; i < cacheNameColor[(int)color].Count; i++)
            {
                if (cacheNameColor[(int)color][i] == roleId)
                {
                    return true;
                }
            }
        }
        return false;
    }



    /// <summary>
    /// 当前地图是否开启PK
    /// </summary>
    /// <returns></returns>
    public bool IsAttackCurMap()
    {
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null)
        {
            // Without role data, PK counts as off for the current map.
            NKDebugTool.LogError("--------------------------IsAttackCurMap:刷新PK模式时报空");
            return false;
        }

        int curMapCode = GameGlobal.Data.roleData.MapCode;

        // WorldBossMini maps allow PK before the level check, so low-level players are included
        // there.
        if (GameGlobal.GetMapSceneUIClass(curMapCode) == SceneUIClasses.WorldBossMini)
        {
            return true;
        }

        // At or below the minimum level, PK is off. With PKMinLevel 30, level 30 returns false and
        // level 31 continues to the map check.
        if (GameGlobal.Data.roleData.Level <= PKMinLevel)
        {
            return false;
        }
        SettingNode map_setting;
        var result = false;
        // A map with no setting row, or with Anquanqu or PkMap set to 1, gives false.
        if (DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(curMapCode, out map_setting))
        {
            if (map_setting.Anquanqu == 1 || map_setting.PkMap == 1)
            {
                result = false;
            }
            else
            {
                result = true;
            }
        }
        return result;

    }

    /// <summary>
    /// 是否颜色缓存中包含此颜色 
    /// </summary>
    /// <param name="player">返回对象</param>
    /// <param name="nameColor">查找颜色</param>
    /// <param name="pkMode">是否PK模式</param>
    /// <returns></returns>
    private bool GetHaveColor(ref RoleInfo player, NameColor nameColor, bool pkMode)
    {
        // player is assigned only on success, so on failure the caller's value is left as it was.
        if (cacheNameColor.ContainsKey((int)nameColor))
        {
            if (pkMode)
            {
                RoleInfo temp = GetTargetBest(nameColor);
                if (temp != null)
                {
                    player = temp;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    ///  检查ID是否在此HashList中
    /// </summary>
    /// <param name="nameColor"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool CheckRoleInNameColor(NameColor nameColor, int id)
    {
        // Public counterpart of CacheNameColorCantainsRole.
        if (cacheNameColor.ContainsKey((int)nameColor))
        {
            List<int> list = cacheNameColor[(int)nameColor];
            for (int i = 0; i < list.Count; i++)
            {
                if (id == list[i])
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 选择最佳目标
    /// </summary>
    /// <param name="nameColor"></param>
    /// <returns></returns>
    private RoleInfo GetTargetBest(NameColor nameColor)
    {
        RoleInfo node = null;
        if (GameSystem.Instance.PlayerSelf == null)
        {
            return null;
        }
        if (cacheNameColor.ContainsKey((int)nameColor))
        {
            // Only roles closer than 999 units can be chosen. On equal distance, the earlier list
            // entry is kept.
            float minDis = 999f; ;
            Vector3 s_pos = GameSystem.Instance.PlayerSelf.transform.position;
            RoleData myRole = GameGlobal.Data.roleData;

            List<int> temp = cacheNameColor[(int)nameColor];
            for (int i = 0; i < temp.Count; i++)
            {
                RoleInfo tarId = GameSystem.Instance.GetRoleInfo(temp[i]);
                if (tarId == null)
                {
                    continue;
                }
                // The local player, same-faction roles, same-team roles and roles at or below the
                // level threshold are skipped when the matching protection applies.
                if (tarId.RoleData.RoleID == GameGlobal.Data.RoleID)
                {
                    continue;
                }
                if (ProtectOfFaction == 1 && tarId.RoleData.Faction != 0 && tarId.RoleData.Faction == myRole.Faction)
                {
                    continue;
                }
                // This test depends only on the color being searched, so green-name protection
                // rejects every candidate in the Green and DarkGreen lists.
                if (ProtectOfGreen == 1 && (nameColor == NameColor.Green || nameColor == NameColor.DarkGreen))
                {
                    continue;
                }
                if (ProtectOfTeam == 1 && tarId.RoleData.TeamID != 0 && tarId.RoleData.TeamID == myRole.TeamID)
                {
                    continue;
                }
                if (ProtectOfLevel >= tarId.RoleData.Level)
                {
                    continue;
                }
                float dis = WorldSystem.Instance.Distance(s_pos, tarId.Pos);
                if (dis < minDis)
                {
                    node = tarId;
                    minDis = dis;
                }
            }
        }
        return node;
    }



    /// <summary>
    /// 反击列表中距离最近的目标
    /// </summary>
    /// <param name="attsackColl"></param>
    /// <returns></returns>
    private RoleInfo GetTargetCanAttack(Dictionary<int, int> attsackColl)
    {
        if (GameSystem.Instance.PlayerSelf == null)
        {
            return null;
        }
        RoleInfo node = null;
        // Nearest counterattack role within 999 units, with no protection filters. IDs the
        // GameSystem cannot resolve are skipped.
        float minDis = 999f;
        Vector3 s_pos = GameSystem.Instance.PlayerSelf.transform.position;
        Dictionary<int, int>.KeyCollection keys = attsackColl.Keys;
        foreach (int key in keys)
        {
            RoleInfo tarId = GameSystem.Instance.GetRoleInfo(key);
            if (tarId == null)
            {
                continue;
            }
            float dis = WorldSystem.Instance.Distance(s_pos, tarId.Pos);
            if (dis < minDis)
            {
                node = tarId;
                minDis = dis;
            }
        }
        return node;
    }

    /// <summary>
    /// 是否攻击目标
    /// </summary>
    /// <param name="nameColor"></param>
    /// <returns></returns>
    private bool IsAttackForTarget(RoleInfo nameColor)
    {
        // Starts as attackable, and any rule below can veto it. No rule turns the result back to
        // true.
        bool isAttack = true;
        // PK mode 2 applies faction protection even when the faction setting is off.
        if (ProtectOfFaction == 1 || PlayerPKMode == 2)//和平跟联盟模式是否攻击
        {
            if (GameGlobal.Data.roleData.Faction != 0 && GameGlobal.Data.roleData.Faction == nameColor.RoleData.Faction)
            {
                isAttack = false;
            }
        }
        if (ProtectOfGreen == 1)
        {
            if (nameColor.RoleData.pkData.NameColor == (int)NameColor.Green ||
                nameColor.RoleData.pkData.NameColor == (int)NameColor.DarkGreen)
            {
                isAttack = false;
            }
        }
        // PK mode 1 applies team protection even when the team setting is off. A TeamID of 0 is
        // never treated as a shared team.
        if (ProtectOfTeam == 1 || PlayerPKMode == 1)//队伍模式状态下是否保护队伍
        {
            if (GameGlobal.Data.roleData.TeamID == nameColor.RoleData.TeamID && nameColor.RoleData.TeamID != 0)
            {
                isAttack = false;

            }
        }
        // Strictly below the threshold: with ProtectOfLevel 40, level 39 is blocked and level 40
        // is not.
        if (ProtectOfLevel > nameColor.RoleData.Level)
        {
            isAttack = false;
        }

        return isAttack;
    }
}
