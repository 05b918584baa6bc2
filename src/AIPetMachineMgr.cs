/*
 * Stores one pet state machine per pet id in a single shared manager and keeps each pet following
 * a character. Creation initialises the machine, takes its move speed from the pet's monster
 * configuration when a row exists, and sets the follow target. Creating a machine for an id that
 * already exists replaces the old one. Lookups work by pet id or by followed character id, and
 * OnGetTarget re-attaches a character that comes back into view to every pet whose TargetId
 * matches it.
 */
using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Manager;

/// <summary>
///  存储宠物对象
/// </summary>
public class AIPetMachineMgr
{
    private static AIPetMachineMgr _instance;

    /// <summary>
    /// 从执行逻辑上，为了满足外观需求，需要存储宠物动作逻辑对象
    /// </summary>
    private Dictionary<int, AIPetStateMachine> _dicPetStateMachine = new Dictionary<int, AIPetStateMachine>();

    public AIPetMachineMgr()
    {
        
    }


    public static AIPetMachineMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AIPetMachineMgr();
            }
            return _instance;
        }
    }

    /// <summary>
    /// @Info 创建宠物跟随状态机
    /// @param charInfo NKCharacter的信息
    /// @param targetInfo NKPetsCharacter的信息
    /// </summary>
    public bool OnCreatePetStateMachine(PetsInfo charInfo, NKCharacterInfo targetInfo)
    {
        if (charInfo == null || targetInfo == null)
        {
            return false;
        }

        // Init runs before the speed lookup and SetFollowTarget, so the machine holds its pet
        // before either is applied.
        if (!_dicPetStateMachine.ContainsKey(charInfo.Id))
        {
            AIPetStateMachine stg = new AIPetStateMachine();
            _dicPetStateMachine.Add(charInfo.Id, stg);
            stg.Init(charInfo);

            // The lookup key is charInfo.PetMonsterData.ExtensionID, so PetMonsterData must be set
            // when this is called.
            MonsterNode monsterData = DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(charInfo.PetMonsterData.ExtensionID);
            if (monsterData != null)
            {
                // If no configuration row is found, MoveSpeed keeps whatever value the machine
                // already has.
                stg.MoveSpeed = monsterData.MonsterSpeed;
            }
            stg.SetFollowTarget(targetInfo);
        }
        else
        {
            NKDebugTool.Log("AIPetMachineMgr: OnCreatePetStateMachine has the same charinfo id == " + charInfo.Id);
            // A duplicate id destroys and removes the old machine first, so the recursive call
            // takes the create branch and recurses only one level deep.
            OnRemovePetStateMachine(charInfo.Id);
            OnCreatePetStateMachine(charInfo, targetInfo);
        }

        return true;
    }

    /// <summary>
    /// @Info 因为某些原因创建不成功时，MainPlayer的Update方法会反复调用OnRemove方法，所以设计成不报异常。
    /// 在AIPetMachineMgr的Destroy方法中，成员状态机为null，所以判空
    /// </summary>
    /// <param name="roleId"></param>
    public void OnRemovePetStateMachine(int roleId)
    {
        if (_dicPetStateMachine.ContainsKey(roleId))
        {
            AIPetStateMachine stg = _dicPetStateMachine[roleId];
            stg.Destroy();
            _dicPetStateMachine.Remove(roleId);
        }
    }

    public void OnClear()
    {
        // Each machine is destroyed before the dictionary is emptied.
        foreach (var item in _dicPetStateMachine)
        {
            item.Value.Destroy();
        }

        _dicPetStateMachine.Clear();
    }


    public void Update()
    {
        // Machines must not change this dictionary from inside their Update, because a Dictionary
        // cannot change while it is being enumerated.
        var enumerator = _dicPetStateMachine.GetEnumerator();
        while (enumerator.MoveNext())
        {
            enumerator.Current.Value.Update();
        }
    }

    public AIPetStateMachine GetPetStateMachineByPet(int id)
    {
        if (_dicPetStateMachine.ContainsKey(id))
        {
            return _dicPetStateMachine[id];
        }

        return null;
    }

    /// <summary>
    /// Searches linearly by followed character id and returns the first match found during
    /// enumeration, or null if no pet follows that id or a pet currently has no target.
    /// </summary>
    public AIPetStateMachine GetPetStateMachineByTarget(int id)
    {
        foreach (var item in _dicPetStateMachine.Values)
        {
            var target = item.GetFollowTarget();
            if (target != null && target.Id == id)
            {
                return item;
            }
        }

        return null;
    }

    public void OnLoseTarget(int id)
    {
        foreach (var item in _dicPetStateMachine.Values)
        {
            if (id == item.TargetId)
            {
                NKCharacterInfo target = item.GetFollowTarget();
                if (target != null)
                {
                    target = null;
                }

            }
        }

    }
    /// <summary>
    /// 目标重新进视野
    /// </summary>
    /// <param name="targetInfo"></param>
    public void OnGetTarget(NKCharacterInfo targetInfo)
    {
        // Matches on TargetId rather than on the target object, so pets whose target object is
        // missing are still found. For example, two pets with TargetId 7 both receive the new info
        // when character 7 re-enters view; targetInfo must not be null.
        foreach (var item in _dicPetStateMachine.Values)
        {
            if (item.TargetId == targetInfo.Id)
            {
                item.SetFollowTarget(targetInfo);
            }
        }
    }
}
