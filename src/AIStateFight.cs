/*
 * Drives a monster in combat through three child states. Idle checks whether the target is within
 * trace range, Move steers the nav agent toward the target until it is within attack range, and
 * Fight casts a skill chosen by AIFightSkill and then returns to Idle after a timer. Begin reloads
 * speed and ranges from the monster node and turns to face the target. When no target is set,
 * Update counts down a retry timer and then asks the owning machine to target the local player. If
 * the target is outside trace range, a monster that can move hands control back to Patrol.
 */
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Client.Kernel;
using TeldeRia.Client;
using TeldeRia.Common.EvnetSystem;


/// <summary>
/// 战斗状态
/// </summary>
public class AIStateFight : AIStateBase
{
    public enum ChildState
    {
        None,
        Idle,    //闲置
        Move,    //移动
        Fight    //战斗状态
    }

    public ChildState m_ChildState;
    public AICharacterAgentPoint m_Pointer;

    /// <summary>
    /// 跑动间距 
    /// </summary>
    private float m_RuningRadius = 3.8f;
    
    /// <summary>
    /// 减速距离 
    /// </summary>
    private float m_fReduceSpeed = 2.5f;
    
    /// <summary>
    /// 跑动速度
    /// </summary>
    private float m_RuninSpeed = 1;
    
    /// <summary>
    /// 追踪目标距离 
    /// </summary>
    public float m_fTraceRadius = 400f;

    /// <summary>
    /// 攻击距离 
    /// </summary>
    public float m_fAttackRadius = 2f;

    /// <summary>
    /// 攻击间隔 
    /// </summary>
    public float m_fAttackTime = 1f;

    /// <summary>
    /// 追踪移动速度
    /// </summary>
    public float m_fMoveSpeed = 0.8f;

    /// <summary>
    /// AI释放的技能
    /// </summary>
    private int curSkillid = 0;

    /// <summary>
    /// 战斗目标
    /// </summary>
    private NKCharacterInfo _tarInfo;

    /// <summary>
    /// Navigation component on the character's object. It is fetched in Init and again in Begin,
    /// and it may be null, which every use in this class checks.
    /// </summary>
    private Agent _agent;

    /// <summary>
    /// 角度
    /// </summary>
    private float _angle = 10f;

    /// <summary>
    /// 开始时间 
    /// </summary>
    private float _fStartTime;
    /// <summary>
    /// 保持时间 
    /// </summary>
    private float _fHoldTime;

    /// <summary>
    /// 技能系统
    /// </summary>
    private AIFightSkill _skill;

    /// <summary>
    /// 等待时间
    /// </summary>
    private float _fwaitTime;

    /// <summary>
    /// Only stores the target. When Begin runs afterwards, it turns the character toward this
    /// target.
    /// </summary>
    public void SetTarInfo(NKCharacterInfo tarinfo)
    {
        _tarInfo = tarinfo;
    }

    /// <summary>
    /// Uses the m_gameObj set by base.Init, so the character must already have its GameObject or
    /// GetComponent throws.
    /// </summary>
    public override void Init()
    {
        base.Init();

        m_ChildState = ChildState.Idle;
        _agent = m_gameObj.GetComponent<Agent>();
    }

    public override void Begin()
    {
        base.Begin();

        // Each entry into the Fight state starts from Idle, with the agent stopped and the timer
        // reset.
        _onIdle();

        NKDebugTool.LogWarning("AIStateFight: begin!");

        //初始化技能列表
        var skillList = m_charInfo.SkillStateInfo.GetAllSkill();
        // The skill picker is built once, from the skills held at the first Begin, and is reused
        // on every later entry.
        if (_skill == null)
        {
            _skill = new AIFightSkill();
            _skill.Init(skillList, 600);
        }
        //更新寻路对象
        if (m_gameObj != null)
        {
            _agent = m_gameObj.GetComponent<Agent>();
        }
        var npcInfo = m_charInfo.CastNpcInfo();
        // Values from the monster table replace the field defaults for speed, attack range and
        // trace range.
        if (npcInfo != null && npcInfo.m_monsterNode != null)
        {
            m_fMoveSpeed = npcInfo.m_monsterNode.MonsterSpeed;
            m_fAttackRadius = npcInfo.m_monsterNode.AttackRange;
            m_fTraceRadius = npcInfo.m_monsterNode.SeedRange;
        }
        //朝向目标
        if (_tarInfo != null && _tarInfo.GameObj != null)
        {
            Vector3 tarPos = _tarInfo.GameObj.transform.position;
            // Keeping the character's own height means LookAt only turns it around the vertical
            // axis and never tilts it toward a taller or shorter target.
            Vector3 lookatPos = new Vector3(tarPos.x, m_charInfo.GameObj.transform.position.y, _tarInfo.GameObj.transform.position.z);
            m_charInfo.GameObj.transform.LookAt(lookatPos);
        }
    }

    public override void Update()
    {
        if (m_charInfo == null)
        {
            return;
        }

        if (m_gameObj == null)
        {
            return;
        }

        // When the target is lost, 2.5 seconds of deltaTime (about 150 frames at 60 fps) pass
        // before SetFightTarget is called on the frame where the timer crosses zero. The child
        // state update below still runs during the countdown.
        if (_fwaitTime > 0f)
        {
            _fwaitTime -= Time.deltaTime;
            if (_fwaitTime <= 0f)
            {
                m_machine.SetFightTarget(WorldSystem.Instance.PlayerSelf);
            }
        }
        else if (_tarInfo == null)//目标不存在直接返回
        {
            _fwaitTime = 2.5f;//2.5秒后重新以玩家为战斗目标
            return;
        }
        if (m_charInfo.IsDead())//死亡中不执行以下逻辑
        {
            return;
        }

        base.Update();

        // Child state changes happen inside these handlers, so each frame runs exactly one of
        // them.
        switch (m_ChildState)
        {
            case ChildState.Idle:
                _updateIdle();
                break;
            case ChildState.Move:
                _updateMove();
                break;
            case ChildState.Fight:
                _updateFight();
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

    #region 状态切换 Begin
    private void _onIdle()
    {
        m_ChildState = ChildState.Idle;

        if (_agent != null)
        {
            _agent.Stop(false, false);
        }
        _fStartTime = 0;
    }

    /// <summary>
    /// setTargetPos only acts on every tenth frame, so entering Move may not issue a destination
    /// until a later frame; _updateMove keeps calling it until then.
    /// </summary>
    private void _onMove()
    {
        m_ChildState = ChildState.Move;

        if (m_fMoveSpeed > 0)
        {
            //移动到目标
            setTargetPos();
        }

        _fStartTime = 0;
    }

    private void _onFight()
    {
        m_ChildState = ChildState.Fight;
        _fStartTime = 0;
        if (_agent != null)
        {
            _agent.Stop(false, false);       
        }
        // CheckSkill writes the chosen id into curSkillid through ref. When it returns false, no
        // skill is cast, but the Fight child state still runs its timer back to Idle.
        if (_skill.CheckSkill(ref curSkillid))
        {
            //技能释放
            if (m_gameObj != null)
            {
                AIStateInterface.OnStartSkill(m_charInfo, curSkillid, _tarInfo);
            }
        }
    }
    #endregion 状态切换 End

    #region 状态更新 Begin
    /// <summary>
    /// Outside m_fTraceRadius, a monster that can move returns the machine to Patrol, while one
    /// with zero speed stays in Idle.
    /// </summary>
    private void _updateIdle()
    {
        //如果处于追踪范围则切换到跑动
        if (CheckTrace())
        {
            _onMove();
        }
        else
        {
            if (m_fMoveSpeed > 0)
            {
                m_machine.ChangeState(AIState.Patrol);
            }
        }
    }

    private void _updateMove()
    {
        //如果处在攻击范围切换到攻击状态
        if (CheckAttack())
        {
            _onFight();
        }
        else
        {
            //继续朝目标点移动
            if (m_fMoveSpeed > 0)
            {
                setTargetPos();
            }
            else
            {
                //不移动时永远朝向目标
                if (m_fMoveSpeed == 0 && _tarInfo != null && _tarInfo.GameObj != null)
                {
                    m_charInfo.GameObj.transform.LookAt(_tarInfo.GameObj.transform);
                }
            }
        }
    }

    /// <summary>
    /// Once the elapsed time exceeds _fHoldTime, the cycle restarts at Idle. Idle leads through
    /// Move back to Fight, and to another cast, for as long as the target stays in range.
    /// </summary>
    private void _updateFight()
    {
        _fStartTime += Time.deltaTime;
        if (_fStartTime > _fHoldTime)
        {
            _onIdle();
        }
    }
    #endregion 状态更新 End

    /// <summary>
    /// 检查是否在攻击范围
    /// </summary>
    private bool CheckAttack()
    {
        // Uses the full 3D distance, height included, with a strict comparison, so a target
        // exactly at m_fAttackRadius counts as out of range.
        if (_tarInfo != null && _tarInfo.GameObj != null)
        {
            float dis = Vector3.Distance(m_charInfo.GameObj.transform.position, _tarInfo.GameObj.transform.position);
            if (dis < m_fAttackRadius)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检查是否在追踪范围
    /// </summary>
    /// <returns><c>true</c>, if trace was checked, <c>false</c> otherwise.</returns>
    private bool CheckTrace()
    {
        // Same 3D strict test as CheckAttack, but against m_fTraceRadius, which Begin may take
        // from the monster node.
        if (_tarInfo != null && _tarInfo.GameObj != null)
        {
            float dis = Vector3.Distance(m_charInfo.GameObj.transform.position, _tarInfo.GameObj.transform.position);
            if (dis < m_fTraceRadius)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 移动到战斗目标位置
    /// </summary>
    private void setTargetPos()
    {
        // Acts only on frames whose count is a multiple of 10, which limits how often a
        // destination is sent.
        if (Time.frameCount % 10 != 0)
        {
            return;
        }
        if (_agent == null || _tarInfo == null || _tarInfo.GameObj == null)
        {
            return;
        }
        float dis = Vector3.Distance(m_charInfo.GameObj.transform.position, _tarInfo.GameObj.transform.position);

        if (dis < m_fAttackRadius)//攻击范围内不移动
        {
            return;
        }
        Vector3 tarPos = _tarInfo.GameObj.transform.position;
        // Beyond m_RuningRadius, the destination is pushed past the target by the whole
        // monster-to-target vector, rotated by getRot. For example, with a target 6 units along +x
        // and an angle of 0, the destination is 12 units along +x from the monster. Within that
        // radius, the target's own position is used.
        if (dis > m_RuningRadius)
        {
            Vector3 direction = _tarInfo.GameObj.transform.position - m_charInfo.GameObj.transform.position;
            Vector3 newPos = Quaternion.Euler(0f, getRot(), 0f) * direction;
            tarPos = tarPos + newPos;
        }
        _agent.SetDestination(tarPos, false, m_RuninSpeed, false);
        _agent.enabled = true;
    }

    /// <summary>
    /// 根据角色ID取角度
    /// </summary>
    /// <returns></returns>
    private float getRot()
    {
        // Example: Id 37 gives 7, which is odd, so -7 and -70 degrees; Id 24 gives 40 degrees.
        // Positive ids give -90 to 80 degrees in 10-degree steps, and a negative Id such as -37
        // gives 70.
        int id = m_charInfo.Id % 10;
        int mod = id % 2;
        if (mod != 0)
        {
            id = -id;
        }
        float angle = _angle * id;
        return angle;
    }
}
