/*
 * Base for all AI states: each state holds its character, its owning machine and its state id.
 * Init caches the character's GameObject for use by the Begin, Update, End and Destroy hooks that
 * subclasses override.
 */
using UnityEngine;
using TeldeRia.Client.GameObjects;

public class AIStateBase
{
    /// <summary>
    /// AI状态
    /// </summary>
    public AIState m_AIState;
    
    /// <summary>
    /// 角色
    /// </summary>
    public NKCharacterInfo m_charInfo;
    
    /// <summary>
    /// 状态机
    /// </summary>
    public AIStateMachine m_machine;

    /// <summary>
    /// 角色游戏对象
    /// </summary>
    protected GameObject m_gameObj;

    public virtual void Init()
    {
        if (m_charInfo != null)
        {
            m_gameObj = m_charInfo.GameObj;
        }
    }

    public virtual void Begin()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void End()
    {
    }

    public virtual void Destroy()
    {
    }
}
