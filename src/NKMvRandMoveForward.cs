/*
 * Moves a child visual object along a wavering forward path, then restarts. On enable, _reset
 * builds evenly spaced world waypoints ahead of this object and creates the child once. Update
 * waits m_fPreTime, then steers the child toward the current waypoint each frame, using
 * alternating random angle offsets. After m_fHoldTime, OnStop hides the child and resets, so the
 * cycle repeats.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


//这是一种运动方式，表现为追击，随机飘忽不定的移动等。
public class NKMvRandMoveForward : MonoBehaviour
{	
	public int				m_nStepCount = 1;		//方向改变几次。
	public float			m_fDistance = 10;		//方向改变的总距离，这个会平均分到每一段。
	public float			m_fMinAngle;        	//偏转角度（最小）
	public float			m_fMaxAngle;        	//偏转角度（最大）
	public float			m_fSpeed;				//移动速度。
	public float			m_fAddSpeed;			//换方向后，会增减的移动速度。
	public float			m_fHoldTime = 1.5f;		//停留多长时间 在结束此运动方式之前。
	public float			m_fPreTime;				//开始之前等待的时间。
	
	
	public string[]			m_MoveAnimArr = new string[3];//移动状态数组
	public string			m_DefaultAnim = string.Empty;	//待机动作
	public float			m_fAnimStepTime = 1.5f;			//播放几次就换下一个动作
	public float			m_fAnimRandTime = 0.1f;			//随机时间，在上面的步长上会偏移范围在此 加或减的值
	
	public float			m_fSpeedScale = 2;		//动作的倍率
	
	
	private float			_speedAll;				//移动速度的举例中间变量
	private Vector3			_tarpos = Vector3.zero;	//目标移动节点
	private float			_fAngleX;				//偏转角度X
	private float			_fAngleY;				//偏转角度Y
	private float			_fAngleZ;				//偏转角度Z
	private float			_fAddSpeed;				//增减速度
	private float			_currTime;				//当前状态的执行时间
	private int				_nCurrStepIndex;		//当前指向的步长索引
	private Vector3			_vfaceDir = Vector3.zero;		//朝向
	
	
	private float			_animTime;			//持续多少时间。
	private float			_currAnimtime;		//当前动作了的时间。
	
	
	
	private GameObject		_gameObj;
	private Animator		_animator;
	private List<Vector3>	_lstDisPos = new List<Vector3>();	//计算好的每一步要走的距离。
	
	private Animation   	_anim;
	
	private enum MoveState : int
	{
		Pre = 0,
		Run = 1,
		Stop = 2,
	}
	private MoveState		_state;
	
	public string		m_resName = string.Empty;
	public float		m_fResScale = 1;	
	
	void Start ()
	{

	}
	
	void OnEnable ()
	{
		_reset();
	}
	/// <summary>
	/// The waypoints are world positions taken from the transform at this moment, so later moves of
	/// this object do not shift them.
	/// </summary>
	private void _reset()
	{
		_lstDisPos.Clear();
		enabled = true;
		for (int i = 0; i < m_nStepCount; i++)
		{
			// Waypoint i sits (i+1)/n of the way along the start forward direction: with n = 4 and
			// distance 10 the points are 2.5, 5, 7.5 and 10 ahead, so the last target is the full
			// distance.
			float fDis = (i + 1) / (float)m_nStepCount* m_fDistance;
			Vector3 vPos = transform.position+ transform.forward* fDis;
			_lstDisPos.Add(vPos);
		}
		
		_state = MoveState.Pre;
		_speedAll 	= m_fSpeed;
		_fAngleX 	= 0;
		_fAngleY 	= 0;
		_fAngleZ 	= 0;
		_fAddSpeed 	= 0;
		_currTime 	= 0;
		_tarpos = Vector3.zero;
		_nCurrStepIndex = 0;
		
		_animTime 	= 0;
		_currAnimtime = 0;
		
		// The child is created only on the first reset. Later resets reuse it and only fetch its
		// Animation and Animator again.
		if (_gameObj == null)
		{
			_gameObj = NKMvResMgr.Instance.CreateResObj(m_resName);
			_gameObj.name = m_resName;
			_gameObj.transform.parent = this.gameObject.transform;
			_gameObj.transform.localPosition = Vector3.zero;
			_gameObj.transform.localEulerAngles = Vector3.zero;
			_gameObj.transform.localScale = new Vector3(m_fResScale,m_fResScale,m_fResScale);
		}
		
		_anim = _gameObj.GetComponent<Animation>();
		_animator = _gameObj.GetComponent<Animator>();
		_vfaceDir = this.transform.forward;//朝向
		
		_resetStep();
	}
	
	
	void _resetStep()			//重置步长
	{
		// Once past the last waypoint, the target stays on the final one, and the child keeps
		// snapping to it until the hold time ends.
		if (_nCurrStepIndex >= _lstDisPos.Count)
		{
			return;
		}
		
		_tarpos = _lstDisPos[_nCurrStepIndex];
		
		//===== 随机移动速度：
		_fAddSpeed = UnityEngine.Random.Range(-m_fAddSpeed, m_fAddSpeed);
		// The speed change compounds from step to step. With speed 4 and m_fAddSpeed 0.25, the
		// factor is between 0.75 and 1.25, so after one step the speed is 3 to 5.
		_speedAll *= (1 + _fAddSpeed);
		
		//===== 随机移动方向：
		if (_fAngleX < 0)
		{
			_fAngleX = UnityEngine.Random.Range(m_fMinAngle, m_fMaxAngle);
		}else{
			_fAngleX = -UnityEngine.Random.Range(m_fMinAngle, m_fMaxAngle);
		}
		
		
		// As with X, each new Y angle takes the opposite sign of the previous one. Both start at 0
		// after a reset, so the first step turns by a negative angle.
		if (_fAngleY < 0)
		{
			_fAngleY = UnityEngine.Random.Range(m_fMinAngle, m_fMaxAngle);
		}
		else
		{
			_fAngleY = -UnityEngine.Random.Range(m_fMinAngle, m_fMaxAngle);
		}
		_nCurrStepIndex ++;
	}
	
	
	void _resetAnimStep()		// 重设动画
	{
		_currAnimtime = 0f;		
		_animTime = m_fAnimStepTime +  UnityEngine.Random.Range(-m_fAnimRandTime, m_fAnimRandTime);		//动画播放多少时间			
		//===== 随机移动动作：
		int i = UnityEngine.Random.Range(0, m_MoveAnimArr.Length);		
		// Range with integers excludes its upper bound, so any entry of m_MoveAnimArr can be
		// chosen.
		string ani = m_MoveAnimArr[i];		//播放此动作
		if (_anim != null)
		{
			_anim.CrossFade(ani, 0.2f);
			_anim.wrapMode = WrapMode.Loop;
			_anim[ani].speed = m_fSpeedScale;
		}
		
		if (_animator != null)
		{
			_animator.CrossFade(ani, 0.2f);
		}
	}
	
	void Update ()
	{
		if (_state == MoveState.Pre)
		{
			_currTime += Time.deltaTime;
			if (_currTime > m_fPreTime)
			{
				_currTime = 0;
				_state = MoveState.Run;
				if (!_gameObj.active)
				{
					_gameObj.SetActive(true);
				}
				
				_gameObj.transform.localPosition = Vector3.zero;
				_gameObj.transform.localEulerAngles = Vector3.zero;

			}		
		}	
		else if(_state == MoveState.Run)
		{
			_currTime += Time.deltaTime;
			if (_currTime > m_fHoldTime)
			{
				OnStop();
			}
			else
			{
				UpdatePara(_gameObj.transform, _tarpos,0.1f);
		
				_currAnimtime += Time.deltaTime;		//动画执行时间		
				// _animTime is 0 after a reset, so the first Run frame already picks a move
				// animation.
				if (_currAnimtime > _animTime)
				{
					_resetAnimStep();
				}
			}
		}
		
	}
	
	public bool UpdatePara(Transform trans, Vector3 tarPos, float minDis, float distanceToTarget = 1)	
	{
		float distance = Vector3.Distance(trans.position, tarPos);
		if (distance < minDis)		//到达一个步长的终点。
		{
			//做相关操作然后重置
			trans.position = tarPos;
			_resetStep();
			return true;
		}
		trans.LookAt(tarPos);
		// The offset shrinks as the target gets closer. With _fAngleX -30, speed 5 and 2 units
		// left, x is 30 × 0.4 = 12 degrees. At 5 units or more it is the full angle, so the path
		// bends away and then straightens onto the waypoint.
		float x = -_fAngleX * Mathf.Min(1, Vector3.Distance(trans.position, tarPos) / _speedAll);
		float y = -_fAngleY * Mathf.Min(1, Vector3.Distance(trans.position, tarPos) / _speedAll);
		float z = -_fAngleZ * Mathf.Min(1, Vector3.Distance(trans.position, tarPos) / _speedAll);

		
		trans.rotation = trans.rotation * Quaternion.Euler(Mathf.Clamp(x, -90, 90), 0, 0);
		trans.rotation = trans.rotation * Quaternion.Euler(0, Mathf.Clamp(y, -90, 90), 0);
		trans.rotation = trans.rotation * Quaternion.Euler(0, 0, Mathf.Clamp(z, -90, 90));



		// The speed change is applied once per direction change, when the step is reset.
		// The move is capped at the remaining distance, so one frame never carries past the
		// target.
		trans.Translate(Vector3.forward * Mathf.Min(_speedAll * Time.deltaTime, distance));
		return false;
	}
	
	
	void OnStop()
	{
		_state = MoveState.Stop;
		// _reset rebuilds the list from the current transform and leaves the state at Pre rather
		// than Stop.
		_lstDisPos.Clear();
		if (_gameObj != null)
		{
			_gameObj.SetActive(false);
		}			
		//重置掉
		_reset();		
	}
}
