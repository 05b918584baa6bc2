/*
 * Plays a list of Animator states one after another, each for its own number of seconds, and needs
 * its owner to call Update every frame. SetAnimationList supplies parallel name and duration
 * lists, then StartTask plays the first state. With durations 2, 2.5 and 2, the switches fall at
 * about 2 s and 4.5 s and "Stand" plays at about 6.5 s.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetAnimationTask
{
	public string m_animationName;

	public Animator m_petAnimator;

	public float m_duration = -1f;

	private List<string> _animationNameList;

	private List<float> _durationList;

	private float _curDuration;

	private bool _isTaskStart;

	private int _curIndex;

	/// <summary>
	/// SetAnimationList must run first with at least one name, because the first state is played at
	/// once.
	/// </summary>
	public void StartTask()
	{
		this._isTaskStart = true;
		this._curIndex = 0;
		this._curDuration = 0f;
		this.m_petAnimator.Play(this._animationNameList[0]);
	}

	public void SetAnimationList(List<string> nameList, List<float> durationList)
	{
		this._animationNameList = nameList;
		this._durationList = durationList;
	}

	public void Update()
	{
		if (this.m_petAnimator != null)
		{
			if (this._animationNameList.Count != 0)
			{
				if (this._isTaskStart)
				{
					this._curDuration += Time.deltaTime;
					// Time in the current state is checked against its own duration; the clock
					// restarts at zero on each step, so a frame's overshoot is dropped.
					if (this._curDuration >= this._durationList[this._curIndex])
					{
						// After the last entry the animator goes back to "Stand" and the task
						// stops.
						if (this._curIndex + 1 >= this._animationNameList.Count)
						{
							this._isTaskStart = false;
							this.m_petAnimator.Play("Stand");
						}
						else
						{
							this._curIndex++;
							this.m_petAnimator.Play(this._animationNameList[this._curIndex]);
							this._curDuration = 0f;
							// A negative duration marks a state to hold: it is played, then the
							// task stops and stays in it.
							if (this._durationList[this._curIndex] < 0f)
							{
								this._isTaskStart = false;
							}
						}
					}
				}
			}
		}
	}
}
