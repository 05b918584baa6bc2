/*
 * Keeps one NPC follow state machine per NPC id in a single shared manager, created on first
 * access to Instance. Creation builds a machine, initialises it from the NPC info and then points
 * it at the character to follow. Update ticks every stored machine once per call. Removal and
 * OnClear always call Destroy on a machine before dropping it from the dictionary.
 */
using System.Collections.Generic;
using TeldeRia.Client.GameObjects;


/// <summary>
///  存储NPC跟随状态机对象
/// </summary>
public class AIFollowNPCStateMachineMgr
{
    private static AIFollowNPCStateMachineMgr _instance;
    /// <summary>
    /// Keyed by the NPC's Id, so each NPC has at most one follow machine.
    /// </summary>
    private Dictionary<int, AIFollowNPCStateMachine> _dicNPCFollowStateMachine = new Dictionary<int, AIFollowNPCStateMachine>();
    #region api
    public AIFollowNPCStateMachineMgr()
    {
    }
    public static AIFollowNPCStateMachineMgr Instance
    {
        get
        {
            // Created on first access and reused afterwards, so every caller shares the same
            // dictionary.
            if (_instance == null)
            {
                _instance = new AIFollowNPCStateMachineMgr();
            }
            return _instance;
        }
    }
    #endregion

    #region exapi

    /// <summary>
    /// @Info 创建NPC宠物跟随状态机
    /// @param charInfo NKCharacter的信息
    /// @param targetInfo NKPetsCharacter的信息
    /// </summary>
    public bool OnCreateNPCFollowStateMachine(NpcInfo charInfo, NKCharacterInfo targetInfo)
    {
        if (charInfo == null || targetInfo == null)
        {
            return false;
        }

        // Init runs before SetFollowTarget, so the machine already holds its own NPC when the
        // target is attached.
        if (!_dicNPCFollowStateMachine.ContainsKey(charInfo.Id))
        {
            AIFollowNPCStateMachine stg = new AIFollowNPCStateMachine();
            _dicNPCFollowStateMachine.Add(charInfo.Id, stg);
            stg.Init(charInfo);
            stg.SetFollowTarget(targetInfo);
        }
        else
        {
            NKDebugTool.Log("AIPetMachineMgr: OnCreateNPCFollowStateMachine has the same charinfo id == " + charInfo.Id);
            // A duplicate id replaces the old machine: it is destroyed and removed first, so the
            // recursive call finds no key and takes the create branch, which limits the recursion
            // to one level.
            OnRemoveNPCFollowStateMachine(charInfo.Id);
            OnCreateNPCFollowStateMachine(charInfo, targetInfo);
        }

        return true;
    }

    public AIFollowNPCStateMachine GetNpcFollowStateMachine(int roleId)
    {
        AIFollowNPCStateMachine stg = null;
        // Returns null for an unknown id, so callers must check the result.
        if (_dicNPCFollowStateMachine.ContainsKey(roleId))
        {
            stg = _dicNPCFollowStateMachine[roleId];
        }

        return stg;
    }
    /// <summary>
    /// @Info 因为某些原因创建不成功时，MainPlayer的Update方法会反复调用OnRemove方法，所以设计成不报异常。
    /// 在AIPetMachineMgr的Destroy方法中，成员状态机为null，所以判空
    /// </summary>
    /// <param name="roleId"></param>
    public void OnRemoveNPCFollowStateMachine(int roleId)
    {
        if (_dicNPCFollowStateMachine.ContainsKey(roleId))
        {
            AIFollowNPCStateMachine stg = _dicNPCFollowStateMachine[roleId];
            stg.Destroy();
            _dicNPCFollowStateMachine.Remove(roleId);
        }
    }

    /// <summary>
    /// The old machines are destroyed before the dictionary is emptied, so none is dropped without
    /// Destroy.
    /// </summary>
    public void OnClear()
    {
        foreach (var item in _dicNPCFollowStateMachine)
        {
            item.Value.Destroy();
        }

        _dicNPCFollowStateMachine.Clear();
    }


    public void Update()
    {
        // Machines must not add or remove entries from inside their Update, because changing a
        // Dictionary while it is being enumerated throws.
        var enumerator = _dicNPCFollowStateMachine.GetEnumerator();
        while (enumerator.MoveNext())
        {
            enumerator.Current.Value.Update();
        }
    }
    #endregion
}
