/*
 * Drives client-side character behaviour through a state machine. AIStateMachine owns one
 * AIStateBase instance per AIState, registered through CreateState, and forwards Update to
 * whichever state is current. Init must run after the states are created, because it hands each
 * state the character info and a back-reference to the machine and then calls the state's Init.
 * ChangeState ends the current state before beginning the next one. SetFightTarget passes a target
 * and the pointer to the Fight state before switching to it. The patrol and follow states
 * alternate between Idle and Move child states and send destinations to the Agent component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using UnityEngine.Events;
using DG.Tweening;
using System;
using TeldeRia.Client.Kernel;

public class AIStateMachine 
{

    /// <summary>
    /// Holds at most one state per key, because AddState rejects duplicates; Destroy empties it.
    /// </summary>
    private Dictionary<AIState, AIStateBase> _dicAIStates = new Dictionary<AIState, AIStateBase>();
    public NKCharacterInfo m_charInfo;
    /// <summary>
    /// Keeps pointing at the old, already ended state if ChangeState is given a key that was never
    /// created.
    /// </summary>
    public AIStateBase m_currState;
    
    /// <summary>
    /// Only read by SetFightTarget, which copies it into the Fight state.
    /// </summary>
    public AICharacterAgentPoint Pointer;

    public AIStateMachine()
    {

    }

    public virtual void Init(NKCharacterInfo charinfo)
    {
        m_charInfo = charinfo;
        // States created after this call stay without character info and are never initialised.
        foreach (var item in _dicAIStates.Values)
        {
            item.m_charInfo = this.m_charInfo;
            item.m_machine = this;
            item.Init();
        }
    }


    public AIStateBase GetState(AIState state)
    {
        if (_dicAIStates.ContainsKey(state))
        {
            return _dicAIStates[state];
        }
        return null;
    }

    public void ChangeState(AIState state)
    {
        // The old state is ended even when the requested state does not exist, so the machine can
        // be left running an ended state.
        if(m_currState != null)
        {
            m_currState.End();
        }
        AIStateBase stateItem =  GetState(state);
        if(stateItem != null)
        {
            m_currState = stateItem;
            m_currState.Begin();
        }
    }

    /// <summary>
    /// Requires a Fight state to have been created, since the lookup result is used without a null
    /// check. Calls made while no state is active, or while already fighting, are ignored, so an
    /// existing fight target is never replaced here.
    /// </summary>
    public void SetFightTarget(NKCharacterInfo tarinfo)
    {
        if(m_currState == null)
        {
            return;
        }

        if(m_currState.m_AIState == AIState.Fight)
        {
            return;
        }

        AIStateFight aiFight = GetState(AIState.Fight) as AIStateFight;
        aiFight.SetTarInfo(tarinfo);
        aiFight.m_Pointer = this.Pointer;

        ChangeState(AIState.Fight);
        NKDebugTool.LogWarning("SetFightTarget: "+tarinfo.Id);
    }

    public virtual void Update()
    {
        if(m_currState != null)
        {
            m_currState.Update();
        }
    }

    /// <summary>
    /// After this call GetState returns null for every key, and Update still calls the current
    /// state, which has already been destroyed.
    /// </summary>
    public void Destroy()
    {
        foreach (var item in _dicAIStates.Values)
        {
            item.Destroy();            
        }
        _dicAIStates.Clear();
    }

    /// <summary>
    /// Keys not matched here add nothing.
    /// </summary>
    protected void CreateState(AIState state)
    {
        if (state == AIState.Patrol)
        {
            AddState(state, new AIStatePatrol());
            
        }
        else if (state == AIState.Fight)
        {
            AddState(state, new AIStateFight());
           
        }else if(state == AIState.Follow)
        {
            AddState(state, new AIStateFollow()); 
        }else if(state == AIState.SimpleFollow)
        {
            AddState(state, new AIStateSimpleFollow());
        }else if(state == AIState.EndPostion)
        {
            AddState(state,new AIStateSimpleEndPostion());
        }


    }

    private void AddState(AIState state, AIStateBase statebase)
    {
        // On a duplicate key the first instance is kept and the new one is discarded.
        if (_dicAIStates.ContainsKey(state) == false)
        {
            statebase.m_AIState = state;
            _dicAIStates.Add(state, statebase);
        }
        else
        {
            NKDebugTool.LogError("AIStateMachine : AddState has the same state named == "+state);
        }
    }
}

/// <summary>
/// Wanders around the character's current position, switching between an idle wait and a short move
/// to a random nearby point.
/// </summary>
public class AIStatePatrol : AIStateBase
{
    public enum ChildState
    {
        None = 0,
        Idle = 1,
        Move = 2,
    }
    public ChildState m_ChildState;

    private Agent _agent;
    /// <summary>
    /// Seconds spent in the current child state, reset whenever the child state changes.
    /// </summary>
    private float _fStartTime;
    /// <summary>
    /// Random limit for the current child state, between 0.3 and 1.3 times the idle or move time.
    /// </summary>
    private float _fHoldTime;
    public float m_fIdleTime = 2.0f;
    public float m_fMoveTime = 3.0f;
    public float m_fPatrolRadiusMax = 2.0f;
    public float m_fPatrolRadiusMin = 0.5f;

    public float m_fMoveSpeed = 0.8f;

    private Vector3 _tarPos = Vector3.zero;

    public AIStatePatrol()
    {

    }

    public override  void Init()
    {
        base.Init();
        m_ChildState = ChildState.Idle;
        _agent = m_gameObj.GetComponent<Agent>();
    }

    /// <summary>
    /// The agent is fetched again because Init may have run before the components existed. The
    /// monster speed read afterwards replaces the default move speed.
    /// </summary>
    public override void Begin()
    {
        base.Begin();
        if(m_gameObj != null)
        {
            _agent = m_gameObj.GetComponent<Agent>();
        }
        _onIdle();

        NpcInfo npcinfo = m_charInfo.CastNpcInfo();
        if(npcinfo != null)
        {
            if(npcinfo.m_monsterNode != null)
            {
                m_fMoveSpeed = npcinfo.m_monsterNode.MonsterSpeed;
            }
        }
        
    }

    public override void Update()
    {
        if(m_gameObj == null)
        {
            return;
        }

        base.Update();

        switch (m_ChildState)
        {
            case ChildState.Idle:
                _updateIdle();
                break;
            case ChildState.Move:
                _updateMove();
                break;
           
        }
    }

    public override void End()
    {
        base.End();
    }

    public override void Destroy()
    {
        base.Destroy();
    }
    private void _updateMove()
    {
        _fStartTime += Time.deltaTime;
        // Ending the move on time stops the character even when the target point cannot be
        // reached.
        if(_fStartTime > _fHoldTime)
        {
            _onIdle();
        }
        else
        {
            // This is a full 3D distance, so the terrain height of the target point also counts
            // toward the 0.2 threshold.
            float distance = Vector3.Distance(_tarPos, m_gameObj.transform.position);
            if(distance < 0.2f)
            {
                _onIdle();
                // Snaps the last few centimetres so the next patrol starts exactly from the
                // target.
                m_gameObj.transform.position = _tarPos;
            }
            else
            {
                if(_agent != null)
                {
                    if(m_fMoveSpeed > 0)
                    {
                        // The destination is sent again every frame while moving.
                        _agent.SetDestination(_tarPos, false, m_fMoveSpeed, false);
                    }
                    
                }
               
            }
            

        }
    }

    private void _updateIdle()
    {
        _fStartTime += Time.deltaTime;
        if(_fStartTime > _fHoldTime)
        {
            _onMove();
        }
    }

    private void _onIdle()
    {
        m_ChildState = ChildState.Idle;
        if (_agent != null && _agent.enabled)
        {
            _agent.Stop(false, false);
        }
        _fStartTime = 0;
        // For example, with m_fIdleTime at 2.0 the wait lasts between 0.6 and 2.6 seconds.
        _fHoldTime = UnityEngine.Random.Range(0.3f, 1.3f) * m_fIdleTime;
        
    }

    private void _onMove()
    {
        m_ChildState = ChildState.Move;

        float distancex = UnityEngine.Random.Range(m_fPatrolRadiusMin, m_fPatrolRadiusMax);
        float distancez = UnityEngine.Random.Range(m_fPatrolRadiusMin, m_fPatrolRadiusMax);
        // The integer overload excludes the upper bound, so this returns -1 or 0, which then
        // becomes -1 or 1. Both axes share the sign, so moves only go toward +x+z or -x-z.
        int disvai = UnityEngine.Random.Range(-1, 1);
        disvai = disvai >= 0 ? 1 : -1;

        float x , z  ;
        // Example: from (10, y, 10) with offsets 1.2 and 0.7 and sign -1, the target is (8.8,
        // terrain height, 9.3).
        x = m_gameObj.transform.position.x + distancex * disvai;
        z = m_gameObj.transform.position.z + distancez * disvai;

        float y = GameSystem.Instance.SampleTerrainHeight(x, z);
        _tarPos = new Vector3(x, y, z);
        if (_agent != null)
        {
            if(m_fMoveSpeed > 0)
            {
                _agent.SetDestination(_tarPos, false, m_fMoveSpeed, false);
                _agent.agent.enabled = true;
            }
            

        }
        _fStartTime = 0;
        _fHoldTime = UnityEngine.Random.Range(0.3f, 1.3f) * m_fMoveTime;
    }
}

/// <summary>
/// Turns off navigation and places the character at fixed coordinates and a fixed heading.
/// </summary>
internal class AIStateSimpleEndPostion : AIStateBase
{
    private Agent _agent;
    private NavMeshAgent nav;
    public AIStateSimpleEndPostion()
    {

    }

    public override void Init()
    {
        base.Init();
        _agent = m_gameObj.GetComponent<Agent>();
        nav = m_gameObj.GetComponent<NavMeshAgent>();
    }

    public override void Begin()
    {
        base.Begin();
        if (_agent != null)
        {
            // Both navigation components are disabled first, so they do not move the character
            // away from the placed position.
            _agent.enabled = false;
        }
        if (nav != null)
        {
            nav.enabled = false;
        }
        m_gameObj.transform.position = new Vector3(107, 47, 66);
        m_gameObj.transform.eulerAngles = new Vector3(0, 208, 0);

    }

    public override void Update()
    {
        

        if(m_gameObj == null)
        {
            return;
        }
        if (m_charInfo == null)
        {
             return;
        }
        // The base update only runs for a living character.
        if (m_charInfo.IsDead())
        {
             return;
        }
        base.Update();
       
        
    }

    public override void End()
    {
        base.End();
    }

    public override void Destroy()
    {
        base.Destroy();
    }
}

/// <summary>
/// Keeps the character near TargetInfo. It runs toward a point just short of the target, and it
/// teleports there when the target is too far away.
/// </summary>
internal class AIStateSimpleFollow : AIStateBase
{
    public enum ChildState
    {
        None = 0,
        Idle = 1,
        Move = 2,
    }
    public ChildState m_ChildState;

    private Agent _agent;
    private Animator _animator;
    private NKCharacterInfo _targetInfo;
    private float _fHoldTime;
    /// <summary>
    /// Distance from the target, in the horizontal plane, at which the follower stops.
    /// </summary>
    public float m_DistanceMin = 2.0f;
    public float m_fMoveSpeed = 0.5f;
    public float m_fCheckTargetTime = 1.0f;
    /// <summary>
    /// Above this horizontal distance the follower is teleported instead of walking.
    /// </summary>
    public float m_fDistanceMax = 10.0f;

    private Vector3 _tarPos = Vector3.zero;


    public AIStateSimpleFollow()
    {

    }

    /// <summary>
    /// Must be set before Update does anything, because Update returns while no target is set.
    /// </summary>
    public NKCharacterInfo TargetInfo
    {
        get
        {
            return _targetInfo;
        }
        set
        {
            _targetInfo = value;
        }
    }

    public override void Init()
    {
        base.Init();
        m_ChildState = ChildState.Idle;
        _agent = m_gameObj.GetComponent<Agent>();
        // The animator is read from the character's GameObj, while the agent comes from m_gameObj.
        _animator = m_charInfo.GameObj.GetComponent<Animator>();
    }

    public override void Begin()
    {
        base.Begin();

    }

    public override void Update()
    {

        if (_targetInfo == null)
        {
            return;
        }
        if (_targetInfo.GameObj == null)
        {
            return;
        }

        if(m_gameObj == null)
        {
            return;
        }

        if(m_charInfo == null)
        {
            return;
        }

        if (m_charInfo.IsDead())
        {
            return;
        }

        base.Update();
        switch (m_ChildState)
        {
            case ChildState.Idle:
                if (_animator != null)
                {
                    AnimatorStateInfo currInfo = _animator.GetCurrentAnimatorStateInfo(0);
                    // Plays the clip only when layer 0 is not already in it, so the clip is not
                    // restarted every frame.
                    if (!currInfo.IsName("Stand"))
                    {
                        _animator.Play("Stand");
                    }
                }
                _UpdateIdle();
                break;
            case ChildState.Move:
                if (_animator != null)
                {
                    if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
                    {
                        _animator.Play("Run");
                    }
                }
                _UpdateMove();
                break;

        }
    }

    public override void End()
    {
        base.End();
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    private void _UpdateIdle()
    {
        if (NeedMove())
        {
            _OnMove();
        }
    }

    private void _UpdateMove()
    {
        if (!NeedMove())
        {
            _OnIdle();
            return;
        }

        // Once the follower is within m_DistanceMin of its last destination, a new destination is
        // computed from the target's current position.
        if (GetVector2Distance(_tarPos, m_charInfo.GameObj.transform.position) <= m_DistanceMin)
        {
            _OnMove();
        }

    }
    

    private void _OnIdle()
    {
        m_ChildState = ChildState.Idle;
    }
    private void _OnMove()
    {
        m_ChildState = ChildState.Move;
        _tarPos = GetTargetPos();

        if (_agent != null)
        {
            if(m_fMoveSpeed > 0)
            {
                float distance = GetVector2Distance(m_charInfo.GameObj.transform.position, _targetInfo.GameObj.transform.position);
                
                if(distance > m_fDistanceMax)
                {
                    // The navigation agent is switched off before the teleport, so it does not
                    // pull the character back.
                    _agent.agent.enabled = false;
                    m_charInfo.GameObj.transform.position = _tarPos;
                }
                else
                {
                    // Uses the target's speed so the follower keeps pace with it. A role's
                    // MoverSpeed takes precedence.
                    m_fMoveSpeed = _targetInfo.MoveSpeed;
                    if (_targetInfo.CastRoleInfo()!=null)
                    {
                        m_fMoveSpeed = _targetInfo.CastRoleInfo().RoleData.roleProp.MoverSpeed;
                    }
                    _agent.SetDestination(_tarPos, false, m_fMoveSpeed, false);
                    _agent.agent.enabled = true;
                }
            }
            
            

        }
    }





    /// <summary>
    /// Returns a point on the line from the target toward the follower, m_DistanceMin away from the
    /// target. Example: target at the origin and follower at (6, y, 8) give distance 10 and
    /// direction (0.6, 0, 0.8), so the point is (1.2, terrain height, 1.6).
    /// </summary>
    private Vector3 GetTargetPos()
    {
        Vector3 returnvec;
        // The follower is already close enough, so it stays where it is.
        if(GetVector2Distance(m_charInfo.GameObj.transform.position, _targetInfo.GameObj.transform.position) <= m_DistanceMin)
        {
            returnvec = m_charInfo.GameObj.transform.position ;
            return returnvec;
        }
        Ray ray = new Ray(_targetInfo.GameObj.transform.position, m_charInfo.GameObj.transform.position - _targetInfo.GameObj.transform.position);
        // The Ray constructor normalises its direction, so this point lies exactly m_DistanceMin
        // from the target.
        var end = ray.GetPoint(m_DistanceMin);
       
       
        float y = GameSystem.Instance.SampleTerrainHeight(end.x, end.z);
        return new Vector3(end.x, y, end.z);
    }

    private void _OnRotate()
    {
    }
    /// <summary>
    /// Ignores height, so slopes and stairs do not affect the follow distances.
    /// </summary>
    private float GetVector2Distance(Vector3 point1, Vector3 point2)
    {
        Vector2 flat1 = new Vector2(point1.x, point1.z);
        Vector2 flat2 = new Vector2(point2.x, point2.z);

        return Vector2.Distance(flat1, flat2);
    }

    private bool NeedMove()
    {
        if(_targetInfo == null)
        {
            return false;
        }
        if (_targetInfo.GameObj == null)
        {
            return false;
        }
        if (m_charInfo == null)
        {
            return false;
        }
        if (m_charInfo.GameObj == null)
        {
            return false;
        }
        // The extra 0.2 sets a margin above the stopping distance, so the follower does not
        // flicker between Idle and Move. With m_DistanceMin at 2.0, it only moves when the target
        // is more than 2.2 away.
        if (GetVector2Distance(m_charInfo.GameObj.transform.position, _targetInfo.GameObj.transform.position) <= m_DistanceMin + 0.2f)
        {
            return false;
        }
        return true;
    }
}
