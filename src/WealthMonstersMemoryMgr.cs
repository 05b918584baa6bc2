/*
 * Remembers a team id and acts on it when a WealthMonstersMemory logic event delivers a character.
 * If the player is that team's leader and the character is a system monster of the same team, it
 * becomes the selected target and the memory is cleared. A single lazily created instance holds
 * one WealthMonstersMemory, which stores the id together with the callback to run. Events that
 * don't match leave the memory in place until a match or Reset.
 */
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using System;

public class WealthMonstersMemoryMgr
{

    private static WealthMonstersMemoryMgr _mgr; 
    private WealthMonstersMemory _teamIdMemory = new WealthMonstersMemory();

    private WealthMonstersMemoryMgr()
    {
        
    }

    public static WealthMonstersMemoryMgr Mgr
    {
        get
        {
            if (_mgr == null)
            {
                _mgr = new WealthMonstersMemoryMgr();
            }
            return _mgr; 
        }
    }

    public void Reset()
    {
        _teamIdMemory.ForgetID();
    }

    public void RememberTeamId(int teamId )
    {
        _teamIdMemory.RememberId(teamId, _executeTeamId);
    }

    public void ExecuteTeamId(LogicEventType e, object[] T)
    {
        if (e == LogicEventType.WealthMonstersMemory)
        {
            if (T != null && T.Length > 0)
            {
                NKCharacterInfo target = T[0] as NKCharacterInfo; 
                if (target != null)
                {
                    _teamIdMemory.Execute(target);
                }
            }
        }
    }

    private void _executeTeamId(int teamId, NKCharacterInfo target)
    {
       
        // Non-positive team ids are ignored.
        if (teamId <= 0)
        {
            return;
        }
        if (GameGlobal.IsRoleExist() && GameGlobal.Data.roleData.TeamID == teamId && TeamManager.MyIsLeader())
        {
            MonsterData monsterData = null; 
            if(GameGlobal.Data.SystemMonsters.TryGetValue(target.Id, out monsterData))
            {
                if(monsterData.TeamID == teamId)
                {
                    WorldSystem.Instance.SelectTargetCharInfo(target,false); 
                    _teamIdMemory.ForgetID();
                }
            }
        }
    }

   
}

public class WealthMonstersMemory
{
    /// <summary>
    /// 记忆的ID
    /// </summary>
    private int targetID;

    private Action<int , NKCharacterInfo> action;

    public void RememberId(int id , Action<int, NKCharacterInfo> executeAction)
    {
        targetID = id;
        action = executeAction ;
    }

    public void ForgetID()
    {
        // -1 marks that no id is remembered; clearing the action makes Execute do nothing until
        // RememberId runs again.
        targetID = -1; 
        action = null; 
    }

    public void Execute(NKCharacterInfo target)
    {
        if (action != null)
        {
            action(targetID, target); 
        }
    }
}
