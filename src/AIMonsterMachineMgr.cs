/*
 * Holds one monster AI state machine per character id in a single shared manager. Every machine
 * gets the same player position object, which is built from the local player on the first
 * creation. Callers create machines, tick them all through Update, route fight targets to them by
 * id, query their current state, and destroy them one by one or all together.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

public class AIMonsterMachineMgr
{
    private static AIMonsterMachineMgr _instance;

    /// <summary>
    /// 状态机字典
    /// </summary>
    private Dictionary<int, AIMonsterStateMachine> _dicMonsterStgMachines = new Dictionary<int, AIMonsterStateMachine>();


    /// <summary>
    /// player的状态机中需要player的坐标
    /// </summary>
    private AICharacterAgentPoint playerPoint;

    public AIMonsterMachineMgr()
    {
    }

    public static AIMonsterMachineMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AIMonsterMachineMgr();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 创建AI状态机
    /// </summary>
    /// <param name="charinfo"></param>
    public void OnCreatMonsterStg(NKCharacterInfo charinfo)
    {
        if (charinfo == null)
        {
            return;
        }

        if (playerPoint == null)
        {
            // Reads WorldSystem.Instance.PlayerSelf only at this moment, so the local player
            // should exist before the first monster machine is created.
            playerPoint = new AICharacterAgentPoint(WorldSystem.Instance.PlayerSelf);
        }


        if (!_dicMonsterStgMachines.ContainsKey(charinfo.Id))
        {
            AIMonsterStateMachine stg = new AIMonsterStateMachine();
            _dicMonsterStgMachines.Add(charinfo.Id, stg);
            // Pointer is set before Init, so the shared player position is already available while
            // the machine initialises.
            stg.Pointer = playerPoint;
            stg.Init(charinfo);
        }
        else
        {
            // Unlike the pet and NPC managers, a duplicate id is not replaced: the error is logged
            // and the existing machine is kept.
            NKDebugTool.LogError("AIMonsterMachineMgr: OnCreatMonsterStg has the same charinfo id == " + charinfo.Id);
        }



    }

    public void Update()
    {
        // Ticks each machine once per call; machines must not add or remove entries while this
        // loop runs, because a Dictionary cannot change during enumeration.
        var enumerator = _dicMonsterStgMachines.GetEnumerator();
        while (enumerator.MoveNext())
        {

            enumerator.Current.Value.Update();

        }
    }

    /// <summary>
    /// 移除AI状态机
    /// </summary>
    /// <param name="roleid"></param> 
    public void OnRemoveMonsterStg(int roleid)
    {
        if (_dicMonsterStgMachines.ContainsKey(roleid))
        {
            AIMonsterStateMachine stg = _dicMonsterStgMachines[roleid];
            stg.Destroy();
            _dicMonsterStgMachines.Remove(roleid);
            NKDebugTool.LogWarning("OnRemoveMonsterStg: success!!");
        }
    }

    /// <summary>
    /// Returns null for an unknown id, which OnFightTarget and IsOnAIState both treat as "no
    /// machine".
    /// </summary>
    public AIMonsterStateMachine GetMonsterMachine(int id)
    {
        if (_dicMonsterStgMachines.ContainsKey(id))
        {
            return _dicMonsterStgMachines[id];
        }

        return null;
    }

    /// <summary>
    /// Does nothing when the attacker has no machine; charinfo itself must not be null, because its
    /// Id is read directly.
    /// </summary>
    public void OnFightTarget(NKCharacterInfo charinfo, NKCharacterInfo tarinfo)
    {
        AIMonsterStateMachine stg = GetMonsterMachine(charinfo.Id);
        if (stg != null)
        {
            stg.SetFightTarget(tarinfo);
        }
    }

    /// <summary>
    /// 判断是否处于某种状态
    /// </summary>
    /// <param name="charinfo"></param>
    /// <param name="state"></param>
    /// <returns></returns>
    public bool IsOnAIState(NKCharacterInfo charinfo, AIState state)
    {

        // Returns true only when a machine exists, has a current state, and that state's m_AIState
        // equals the requested value; all other cases return false.
        AIMonsterStateMachine stg = GetMonsterMachine(charinfo.Id);
        if (stg != null)
        {
            if (stg.m_currState != null)
            {
                if (stg.m_currState.m_AIState == state)
                {
                    return true;
                }
            }

        }

        return false;
    }

    public void Clear()
    {
        // With an empty dictionary this returns early; otherwise every machine is destroyed and
        // then the dictionary is emptied.
        if(_dicMonsterStgMachines.Count == 0)
        {
            return;
        }

        foreach(var value in _dicMonsterStgMachines.Values)
        {
            value.Destroy();
        }
        _dicMonsterStgMachines.Clear();
    }
}
