using System.Collections.Generic;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using UnityEngine;

/// <summary>
/// Lends the local player's model to interface views (moved, or copied, under a view's model
/// point and put back after), and holds the NPCs the server sends while the scene is being
/// taken down, creating them once it shows again (one a frame).
/// </summary>
public class NKRolesSpore
{
    public enum RoleNpcSporeState
    {
        show,
        take,
    }

    private static NKRolesSpore s_Instance = new NKRolesSpore();

    private RoleNpcSporeState m_State = RoleNpcSporeState.show;
    private Queue<NPCRole> m_SavedNpcs = new Queue<NPCRole>();
    private GameObject m_Leader;
    private Transform m_WorldParent;
    private Vector3 m_WorldPosition;
    private Quaternion m_WorldRotation;
    private int m_WorldLayer;

    public static NKRolesSpore Instance
    {
        get { return s_Instance; }
    }

    public void ChangeState(RoleNpcSporeState state)
    {
        m_State = state;
    }

    public void OnSaveNPCNetData(NPCRole npcRole)
    {
        if (npcRole != null)
            m_SavedNpcs.Enqueue(npcRole);
    }

    public void Update()
    {
        if (m_State != RoleNpcSporeState.show || m_SavedNpcs.Count == 0)
            return;
        NPCRole npcRole = m_SavedNpcs.Dequeue();
        WorldSystem.Instance.CreateNpcEntity(npcRole.NpcID, npcRole.PosX / 1000f, npcRole.PosY / 1000f, 0, npcRole);
    }

    public void OnClear()
    {
        m_SavedNpcs.Clear();
    }

    /// <summary>The player's model, wherever it is now.</summary>
    public GameObject GetLeaderActor()
    {
        if (m_Leader != null)
            return m_Leader;
        return WorldSystem.Instance.PlayerSelf != null ? WorldSystem.Instance.PlayerSelf.GameObj : null;
    }

    /// <summary>Where model stands in the world: for the player's model lent to a view, the place it left there.</summary>
    public Vector3 GetWorldPosition(GameObject model)
    {
        return model == m_Leader ? m_WorldPosition : model.transform.position;
    }

    /// <summary>Moves the player's model under the view's point on the UI layer, turned to rememberRotY (the turn the view remembers; rotY is its default).</summary>
    public GameObject OnCreate3DLeaderPlayer(Transform parent, float rotY = 180f, float rememberRotY = 180f, bool playIdle = false)
    {
        GameObject leader = GetLeaderActor();
        if (leader == null)
            return null;
        if (m_Leader == null)
        {
            m_Leader = leader;
            m_WorldParent = leader.transform.parent;
            m_WorldPosition = leader.transform.position;
            m_WorldRotation = leader.transform.rotation;
            m_WorldLayer = leader.layer;
        }
        Place(leader, parent, rememberRotY, playIdle);
        return leader;
    }

    /// <summary>A copy of the player's model under the view's point, as OnCreate3DLeaderPlayer places it.</summary>
    public GameObject OnClone3DLeaderPlayer(Transform parent, float rotY = 180f, float rememberRotY = 180f, bool playIdle = true)
    {
        GameObject leader = GetLeaderActor();
        if (leader == null)
            return null;
        GameObject clone = Object.Instantiate(leader);
        Place(clone, parent, rememberRotY, playIdle);
        return clone;
    }

    private static void Place(GameObject model, Transform parent, float rotY, bool playIdle)
    {
        model.transform.SetParent(parent, false);
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.Euler(0, rotY, 0);
        TeldeRia.Common.GameUtility.ReplaceLayerInChildren(model, LayerMask.NameToLayer("UI"));
        ActorAnimatorController controller = ActorAnimatorController.Get(model);
        if (playIdle && controller != null)
            controller.PlayIdle();
    }

    /// <summary>Puts the lent model back where it stood in the world; playIdle starts it idling there.</summary>
    public void OnSetLeaderModelBack(bool playIdle = true)
    {
        if (m_Leader == null)
            return;
        m_Leader.transform.SetParent(m_WorldParent, false);
        m_Leader.transform.position = m_WorldPosition;
        m_Leader.transform.rotation = m_WorldRotation;
        TeldeRia.Common.GameUtility.ReplaceLayerInChildren(m_Leader, m_WorldLayer);
        ActorAnimatorController controller = ActorAnimatorController.Get(m_Leader);
        if (playIdle && controller != null)
            controller.PlayIdle();
        m_Leader = null;
    }

    public void OnSetLeaderModelBackToWorld()
    {
        OnSetLeaderModelBack(true);
    }
}
