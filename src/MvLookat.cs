/*
 * Turns this object to face target each frame during a window: each enable restarts a wait of
 * m_preTime seconds. Looking then continues until m_preTime + m_holdTime seconds after enabling,
 * because the timer is not reset between the two phases.
 */
using UnityEngine;

public class MvLookat : MonoBehaviour 
{

	public Transform target;

	public float m_holdTime = 0.0f;

	public float m_preTime = 0.0f;

	private float _fCurTime = 0.0f;

	public enum State
	{
		Pre,
		Run,
		Idel,
	}

	public State m_State = State.Idel;

	// Use this for initialization
	void OnEnable () 
	{
		ResetFactor();
		m_State = State.Pre;
	}

	private void ResetFactor()
	{
		m_State = State.Idel;
		_fCurTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_State == State.Pre)
		{
			_fCurTime += Time.deltaTime;
			if(_fCurTime >= m_preTime)
			{
				m_State = State.Run;
			}
		}
		else if(m_State == State.Run)
		{
            transform.LookAt(target);
			_fCurTime += Time.deltaTime;
			if(_fCurTime > (m_holdTime + m_preTime))
			{
				m_State = State.Idel;
			}
		}
	}
}
