/*
 * Describes one phase of a rolling column: its state, initial speed, acceleration and duration. It
 * also links to the next phase and holds start and end callbacks.
 */
using System;
using UnityEngine;

public class LabaColStateNode
{
	public RollColState m_RollState;        //状态名
	public float		m_Duration;         //时长
	public float		m_InitSpeed;        //初始速度
	public float		m_Acceleration;		//加速度 默认0
	public LabaColStateNode m_NextNode;     //后续状态

	public Action<int> OnEnd;
	public Action OnStart;

	/// <summary>
	/// A duration of 0 means LabaCol never ends this phase on its own timer.
	/// </summary>
	public LabaColStateNode(RollColState state,float initSpeed,float acceleration,float duration = 0)
	{
		m_RollState = state;
		m_Duration = duration;
		m_InitSpeed = initSpeed;
		m_Acceleration = acceleration;
	}

}
