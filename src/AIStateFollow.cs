/*
 * Keeps a pet near its target by picking random points on a ring around the target and sending the
 * nav agent to them. In Idle the pet waits and then patrols, in Move it re-picks points while the
 * target is farther than the patrol radius, and in Patrol it wanders briefly. Run sends configured
 * pets to a point at a fixed faster speed for a limited time, triggered at random by NeedRun.
 * _fHoldTime is a per-state timer shared by the child states and reset on most transitions. Update
 * hides the pet whenever its target is missing or inactive, and the run distance, run chance and
 * runnable pet list are read lazily from ConfigSystemParams and cached.
 */
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using System;
using System.Collections.Generic;
using TeldeRia.Common.Manager;

/// <summary>
/// 跟随状态
/// </summary>
public class AIStateFollow : AIStateBase
{
    public enum ChildState
    {
        None,
        Idle, //闲置
        Move, //移动
        Patrol, //巡逻
        Rotate, //旋转
        Run //跑动
    }

    /// <summary>
    /// 闲置时间
    /// </summary>
    public float m_fIdleTime = 6f;

    /// <summary>
    /// 巡逻时间
    /// </summary>
    public float m_fPatrolTime = 2f;

    /// <summary>
    /// 跑动时间
    /// </summary>
    public float m_fRunTime = 2f;

    /// <summary>
    /// 最大巡逻
    /// </summary>
    public float m_fPatrolRadiusMax = 2f;

    /// <summary>
    /// 最小巡逻
    /// </summary>
    public float m_fPatrolRadiusMin = 0.5f;

    /// <summary>
    /// 跑步检查间隔
    /// </summary>
    public float m_fRunInterval = 3f;

    /// <summary>
    /// 检查目标间隔
    /// </summary>
    public float m_fCheckTargetInterval = 0.5f;

    /// <summary>
    /// 移动距离
    /// </summary>
    public float m_fDistanceMax = 10f;

    /// <summary>
    /// 跑动距离
    /// </summary>
    private float _fDistanceRun = -1f;

    /// <summary>
    /// Reads the config value once and caches it, with -1 marking "not read yet". An empty value
    /// falls back to 3, and a non-numeric one makes float.Parse throw.
    /// </summary>
    public float m_fDistanceRun
    {
        get
        {
            if (_fDistanceRun == -1f)
            {
                string param = DataTableManager.Get<ConfigSystemParams>().GetValueByName("fangunjuli");
                if (param != string.Empty)
                {
                    _fDistanceRun = float.Parse(param);
                }
                else
                {
                    _fDistanceRun = 3f;
                }
            }
            return _fDistanceRun;
        }
    }

    /// <summary>
    /// 跑动概率
    /// </summary>
    private float _needRunProb = -1f;

    /// <summary>
    /// Same lazy read as m_fDistanceRun. NeedRun compares the cached value against a uniform roll,
    /// so 0.2 means about one run in five eligible checks.
    /// </summary>
    public float m_NeedRunProb
    {
        get
        {
            if (_needRunProb == -1f)
            {
                string param = DataTableManager.Get<ConfigSystemParams>().GetValueByName("fangungailv");
                if (param != string.Empty)
                {
                    _needRunProb = float.Parse(param);
                }
                else
                {
                    _needRunProb = 0.2f;
                }
            }
            return _needRunProb;
        }
    }

    /// <summary>
    /// 状态机
    /// </summary>
    public ChildState m_ChildState;

    /// <summary>
    /// 跟随目标
    /// </summary>
    public NKCharacterInfo TargetInfo
    {
        get { return _targetInfo; }
        set
        {
            _targetInfo = value;
        }
    }

    /// <summary>
    /// 移动速度
    /// </summary>
    public float m_fMoveSpeed;

    /// <summary>
    /// Time of the last run aim; _UpdateRun aims again once m_fCheckTargetInterval has passed since
    /// this time.
    /// </summary>
    public float m_fLastCheckTargetTime;

    private Agent _agent;

    private Animator _animator;

    private NKCharacterInfo _targetInfo;

    /// <summary>
    /// Seconds spent in the current child state; each update handler adds deltaTime and most
    /// transitions reset it.
    /// </summary>
    private float _fHoldTime;

    /// <summary>
    /// 可以跑步的宠物列表
    /// </summary>
    private List<int> petIdList;

    /// <summary>
    /// Point currently being walked or run to, always taken from RandomCircle around the target.
    /// </summary>
    private Vector3 _tarPos = Vector3.zero;

    /// <summary>
    /// Time stamp that NeedRun uses for its rate limit; after a successful roll it is moved ahead
    /// by m_fRunTime.
    /// </summary>
    private float _lastTryRunTime;

    /// <summary>
    /// Depends on base.Init having found the character's GameObject; _agent and _animator are
    /// looked up once, here.
    /// </summary>
    public override void Init()
    {
        base.Init();

        m_ChildState = ChildState.Idle;

        _agent = m_gameObj.GetComponent<Agent>();
        _animator = m_gameObj.GetComponent<Animator>();
    }

    public override void Begin()
    {
        base.Begin();
    }

    public override void Update()
    {
        if (m_charInfo == null)
        {
            return;
        }

        if (m_charInfo.IsDead())
        {
            return;
        }

        if (m_gameObj == null)
        {
            return;
        }

        // A missing or hidden target hides the pet itself and stops all AI;
        // AIPetStateMachine.SetFollowTarget shows the pet again.
        if (_targetInfo == null ||
            _targetInfo.GameObj == null ||
            _targetInfo.GameObj.activeInHierarchy == false)
        {
            if (m_gameObj.activeSelf)
            {
                m_gameObj.SetActive(false);
            }

            return;
        }

        base.Update();

        // No case handles Rotate, and no method in this class switches to it.
        switch (m_ChildState)
        {
            case ChildState.Idle:
                _UpdateIdle();
                break;
            case ChildState.Move:
                _UpdateMove();
                break;
            case ChildState.Patrol:
                _UpdatePatrol();
                break;
            case ChildState.Run:
                _UpdateRun();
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

    #region 切换当前状态
    private void _UpdateIdle()
    {
        // Run is tried before Move, so a listed pet can break into a run even when it is far
        // enough to walk. Otherwise Idle lasts m_fIdleTime (6 s by default) before a short patrol.
        if (NeedRun())
        {
            _fHoldTime = 0;
            _OnRun();
            return;
        }
        else if (NeedMove())
        {
            _OnMove();
            return;
        }

        _fHoldTime += Time.deltaTime;
        if (_fHoldTime >= m_fIdleTime)
        {
            _OnPatrol();
        }
    }

    private void _UpdateMove()
    {
        if (NeedRun())
        {
            _fHoldTime = 0;
            _OnRun();
            return;
        }

        if (!NeedMove())//移动过程中已在移动范围内
        {
            _OnIdle();
        }
        else 
        {
            // Getting within m_fPatrolRadiusMin of the picked point picks a new one, so the pet
            // keeps closing in while the target is still farther than m_fPatrolRadiusMax.
            if (GetVector2Distance(_tarPos, m_gameObj.transform.position) <= m_fPatrolRadiusMin)//到达目标点追踪
            {
                _OnMove();
            }
            // Only _OnMove resets _fHoldTime, so once the interval has passed, the drift test
            // below runs every frame until a new point is picked.
            _fHoldTime += Time.deltaTime;
            if (_fHoldTime >= m_fCheckTargetInterval)//目标离开目标点过远时重新选择目标点
            {
                if (GetVector2Distance(_targetInfo.GameObj.transform.position, _tarPos) > m_fPatrolRadiusMax)
                {
                    _OnMove();
                }
            }
        }
    }

    private void _UpdatePatrol()
    {
        if (NeedRun())
        {
            _fHoldTime = 0;
            _OnRun();
            return;
        }

        if (NeedMove())
        {
            _OnMove();
            return;
        }

        // Patrol ends after m_fPatrolTime and returns to Idle, which waits its full time again
        // before the next patrol.
        _fHoldTime += Time.deltaTime;
        if (_fHoldTime >= m_fPatrolTime)
        {
            _OnIdle();
        }
    }

    private void _UpdateRotate()
    {
    }

    /// <summary>
    /// A run ends in one of three ways: the pet gets within m_fPatrolRadiusMax and goes Idle, or
    /// m_fRunTime passes and it switches to walking. Otherwise, every m_fCheckTargetInterval it
    /// picks a fresh run point.
    /// </summary>
    private void _UpdateRun()
    {
        if (!NeedMove())
        {
            _OnIdle();
            return;
        }

        _fHoldTime += Time.deltaTime;
        if (_fHoldTime >= m_fRunTime)
        {
            _OnMove();
            return;
        }

        //修正方向
        if (Time.time - m_fLastCheckTargetTime >= m_fCheckTargetInterval)
        {
            // _OnRun does not reset _fHoldTime, so aiming again does not extend the run past
            // m_fRunTime.
            _OnRun();
        }
    }
    #endregion
    
    #region 状态改变 更新动作
    private void _OnIdle()
    {
        m_ChildState = ChildState.Idle;
        _fHoldTime = 0;

        // The inner agent is switched back on here because _OnMove turns it off when it places the
        // pet directly.
        _agent.agent.enabled = true;
        _agent.Stop(true, false);
    }

    private void _OnMove()
    {
        m_ChildState = ChildState.Move;
        _fHoldTime = 0;

        // A new ring point is picked on every call, which is how Move re-targets.
        _tarPos = RandomCircle();

        if (_agent != null)
        {
            // With m_fMoveSpeed at 0 or below, the pet stays where it is but remains in Move.
            if (m_fMoveSpeed > 0)
            {
                float distance = GetVector2Distance(m_gameObj.transform.position, _targetInfo.GameObj.transform.position);
                // Example with the default m_fDistanceMax of 10: a pet 12 units from its target is
                // placed straight onto the ring point, while one 8 units away walks there at
                // m_fMoveSpeed.
                if (distance > m_fDistanceMax)//传送
                {
                    _agent.agent.enabled = false;
                    m_gameObj.transform.position = _tarPos;
                    m_charInfo.MovementStateInfo.MovementMode = MovementMode.Walk;
                }
                else
                {
                    m_charInfo.MovementStateInfo.MovementMode = MovementMode.Walk;
                    _agent.SetDestination(_tarPos, false, m_fMoveSpeed, false);
                    _agent.agent.enabled = true;
                }
            }
        }
    }

    private void _OnPatrol()
    {
        m_ChildState = ChildState.Patrol;
        _fHoldTime = 0;

        _tarPos = RandomCircle();

        if (_agent != null)
        {
            if (m_fMoveSpeed > 0f)
            {
                m_charInfo.MovementStateInfo.MovementMode = MovementMode.Walk;
                _agent.SetDestination(_tarPos, 
                    false, m_fMoveSpeed, false);
                _agent.agent.enabled = true;
            }
        }
    }

    private void _OnRun()
    {
        m_fLastCheckTargetTime = Time.time;
        m_ChildState = ChildState.Run;

        _tarPos = RandomCircle();

        if (_agent != null)
        {
            if (m_fMoveSpeed > 0)
            {
                m_charInfo.MovementStateInfo.MovementMode = MovementMode.Run;
                // Run uses a fixed speed of 1.2 instead of m_fMoveSpeed, together with
                // MovementMode.Run.
                _agent.SetDestination(_tarPos, false, 1.2f, false);
                _agent.agent.enabled = true;
            }
        }
    }

    /// <summary>
    /// 在范围内随机一个点
    /// </summary>
    /// <returns></returns>
    private Vector3 RandomCircle()
    {
        // A sample from insideUnitCircle is scaled by the ring width and pushed outward by
        // m_fPatrolRadiusMin, giving a distance from the target in [0.5, 2) with the defaults. For
        // example, (0.4, 0) scales to (0.6, 0) and becomes (1.1, 0). A zero sample normalizes to
        // zero and gives the target's own x and z. The height comes from the terrain under the
        // point, not from the target.
        Vector2 cir = UnityEngine.Random.insideUnitCircle;
        cir *= (m_fPatrolRadiusMax - m_fPatrolRadiusMin);

        Vector2 p = cir.normalized * (m_fPatrolRadiusMin + cir.magnitude);
        float y = GameSystem.Instance.SampleTerrainHeight(_targetInfo.GameObj.transform.position.x + p.x,
                                                          _targetInfo.GameObj.transform.position.z + p.y);
        return new Vector3(_targetInfo.GameObj.transform.position.x + p.x,
                            y, _targetInfo.GameObj.transform.position.z + p.y);
    }

    private void _OnRotate()
    {
    }
    #endregion

    /// <summary>
    /// 两点的平面距离
    /// </summary>
    private float GetVector2Distance(Vector3 point1, Vector3 point2)
    {
        //先去除高度的不同，再计算两点距离
        Vector2 v1 = new Vector2(point1.x, point1.z);
        Vector2 v2 = new Vector2(point2.x, point2.z);
        return Vector2.Distance(v1, v2);
    }

    /// <summary>
    /// 是否需要移动
    /// </summary>
    private bool NeedMove()
    {
        // Uses the flat distance, so a pet standing directly below or above its target counts as
        // close; anything beyond m_fPatrolRadiusMax (2 by default) needs a move.
        if (_targetInfo == null || _targetInfo.GameObj == null ||
            m_charInfo == null || m_gameObj == null)
        {
            return false;
        }

        float distance = GetVector2Distance(m_gameObj.transform.position, _targetInfo.GameObj.transform.position);
        if (distance > m_fPatrolRadiusMax)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 可以跑步的宠物列表
    /// </summary>
    /// <returns></returns>
    private List<int> GetPetIdList()
    {
        // Parsed once from a comma-separated config value of pet link ids. An empty value leaves
        // the list empty, so no pet runs, and int.Parse throws on any entry that is not an
        // integer.
        if (petIdList == null)
        {
            petIdList = new List<int>();
            string param = DataTableManager.Get<ConfigSystemParams>().GetValueByName("fangunpet");
            if (param != string.Empty)
            {
                string[] strList = param.Split(',');
                for (int i = 0; i < strList.Length; ++i)
                {
                    petIdList.Add(int.Parse(strList[i]));
                }
            }
        }
        return petIdList;
    }

    /// <summary>
    /// 是否需要跑步
    /// </summary>
    /// <returns></returns>
    private bool NeedRun()
    {
        // Only role pets whose LinkId is in the configured list can run.
        if (m_charInfo.CastRolePetInfo() == null)
        {
            return false;
        }

        if (!GetPetIdList().Contains(m_charInfo.CastRolePetInfo().LinkId))
        {
            return false;
        }

        // Rate limit: at most one roll per m_fRunInterval.
        if (Time.time - _lastTryRunTime < m_fRunInterval)
        {
            return false;
        }

        float distance = GetVector2Distance(m_gameObj.transform.position, _targetInfo.GameObj.transform.position);
        // Running is only considered between m_fDistanceRun and m_fDistanceMax; pets farther away
        // end up placed directly by _OnMove instead.
        if (distance < m_fDistanceRun || distance > m_fDistanceMax)
        {
            return false;
        }
        // The stamp is taken before the roll, so a failed roll still waits a full m_fRunInterval.
        // For example, with the defaults a success at t=10 moves the stamp to 12, so the next roll
        // can come at t=15 at the earliest.
        _lastTryRunTime = Time.time;

        float prob = UnityEngine.Random.Range(0f, 1f);
        if (prob <= m_NeedRunProb)
        {
            _lastTryRunTime = Time.time + m_fRunTime;
            return true;
        }
        return false;
    }
}
