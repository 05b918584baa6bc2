/*
 * Turns m_petObj through a list of target quaternions, one segment per duration, and needs its
 * owner to call Update every frame after SetTargeList and StartTask. For each segment, a
 * per-second change of the x, y and z components is worked out from the current rotation to the
 * target. Update adds that change scaled by deltaTime and builds a new quaternion whose w is
 * always 1. When a segment's time runs out, the rate is recomputed toward the next target, and the
 * task stops after the last one. With an empty list nothing is computed and Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetRotationTask
{
	public GameObject m_petObj;

	private List<Quaternion> _rotationTargetList;

	private List<float> _durationList;

	private bool _isTaskStart;

	private int _curIndex;

	private float _curDuration;

	/// <summary>
	/// Per-second change of the x, y and z components for the current segment.
	/// </summary>
	private Quaternion _rotPerSecond;

	public void StartTask()
	{
		this._isTaskStart = true;
		this._curIndex = 0;
		this._curDuration = 0f;
		if (this._rotationTargetList.Count > 0)
		{
			// This is the step per second, worked out by dividing by the duration. Update scales
			// it by deltaTime each frame. A zero duration gives infinite or NaN values.
			this._rotPerSecond.x = (this._rotationTargetList[0].x - this.m_petObj.transform.rotation.x) / this._durationList[0];
			this._rotPerSecond.y = (this._rotationTargetList[0].y - this.m_petObj.transform.rotation.y) / this._durationList[0];
			this._rotPerSecond.z = (this._rotationTargetList[0].z - this.m_petObj.transform.rotation.z) / this._durationList[0];
		}
	}

	public void SetTargeList(List<Quaternion> targetList, List<float> timeList)
	{
		this._rotationTargetList = targetList;
		this._durationList = timeList;
		this._curIndex = 0;
	}

	public void Update()
	{
		if (this.m_petObj != null)
		{
			if (this._rotationTargetList.Count != 0)
			{
				if (this._isTaskStart)
				{
					this._curDuration += Time.deltaTime;
					// For example, a target x of 0.5 from a current 0.1 over 2 s gives 0.2 per
					// second, so a 0.02 s frame adds 0.004.
					this.m_petObj.transform.rotation = new Quaternion(this.m_petObj.transform.rotation.x + this._rotPerSecond.x * Time.deltaTime, this.m_petObj.transform.rotation.y + this._rotPerSecond.y * Time.deltaTime, this.m_petObj.transform.rotation.z + this._rotPerSecond.z * Time.deltaTime, 1f);
					if (this._curDuration >= this._durationList[this._curIndex])
					{
						if (this._curIndex + 1 >= this._rotationTargetList.Count)
						{
							this._isTaskStart = false;
						}
						else
						{
							this._curIndex++;
							this._curDuration = 0f;
							// The next rate is measured from the rotation actually reached, not
							// from the previous target, so an overshoot at the end of a segment
							// carries into the next one.
							this._rotPerSecond.x = (this._rotationTargetList[this._curIndex].x - this.m_petObj.transform.rotation.x) / this._durationList[this._curIndex];
							this._rotPerSecond.y = (this._rotationTargetList[this._curIndex].y - this.m_petObj.transform.rotation.y) / this._durationList[this._curIndex];
							this._rotPerSecond.z = (this._rotationTargetList[this._curIndex].z - this.m_petObj.transform.rotation.z) / this._durationList[this._curIndex];
						}
					}
				}
			}
		}
	}
}
