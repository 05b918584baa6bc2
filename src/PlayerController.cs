/*
 * Holds per-character references on a scene object. After spawning, OnBornReset looks up the
 * character record that WorldSystem keeps for this GameObject and caches its role info and shared
 * object info. OnClearRoleCach removes the Agent, RoleInfoDisplay and MonoEventManager components,
 * but only from objects that carry an NDKRoleCachTag. Only an object named "Leader" stores a pet
 * reference and steers that pet toward positions passed to refreshPetPos.
 */
using GameModule.Skill;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour
{
    public TeldeRia.Client.GameObjects.NKCharacterInfo m_CharInfo;
    public TeldeRia.Client.GameObjects.RoleInfo m_roleInfo;
    public SharedGameObjectInfo m_ObjectInfo;

    public GameObject m_Pet = null;
    public PetsInfo m_PetsInfo = null;
    public float petMoveSpeed = 0.8f;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 角色创建刷新
    /// </summary>
    public void OnBornReset()
    {
        m_CharInfo = TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(gameObject);
        // When the lookup finds no record, m_roleInfo and m_ObjectInfo keep whatever values they
        // held before.
        if (m_CharInfo != null)
        {
            m_roleInfo = m_CharInfo.CastRoleInfo();
            m_ObjectInfo = m_CharInfo.ObjInfo;
        }
    }

    private void setPlayerPetsObjList(GameObject petObj, PetsInfo petinfo)
    {
        //跳过战斗人物，只记录主角的一个宠物
        if (gameObject.name == "Leader")
        {
            // Objects with any other name leave m_Pet and m_PetsInfo untouched, so refreshPetPos
            // also does nothing for them.
            m_Pet = petObj;
            m_PetsInfo = petinfo;
        }
    }

    /// <summary>
    /// 清除角色缓存组件
    /// </summary>
    public void OnClearRoleCach()
    {
        NDKRoleCachTag cacTag = gameObject.GetComponent<NDKRoleCachTag>();
        if (cacTag != null)
        {
            TeldeRia.Client.GameObjects.Agent agent = gameObject.GetComponent<TeldeRia.Client.GameObjects.Agent>();
            if (agent != null)
            {
                GameObject.Destroy(agent);
            }
            RoleInfoDisplay roleInfoDisPlay = gameObject.GetComponent<RoleInfoDisplay>();
            if (roleInfoDisPlay != null)
            {
                GameObject.Destroy(roleInfoDisPlay);
            }
            MonoEventManager mEventManager = gameObject.GetComponent<MonoEventManager>();
            if (mEventManager != null)
            {
                GameObject.Destroy(mEventManager);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void refreshPetPos(Vector3 target)
    {
        if (gameObject.name == "Leader")
        {
            if (m_Pet == null) return;

            // The pet walks to the target at petMoveSpeed, which is 0.8 by default. The result of
            // GetComponent is used directly, so the pet object must carry an Agent.
            m_Pet.GetComponent<TeldeRia.Client.GameObjects.Agent>().SetDestination(target, false, petMoveSpeed, false);

        }
    }
}
