/*
 * Shows a list of GameObjects one at a time, each for its own duration, hiding each one as the
 * next appears; the owner must call Update every frame. SetEffectList gives parallel object and
 * duration lists. StartTask needs at least one object, because it activates entry 0 at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetEffectTask
{
	private List<GameObject> _effectList;

	private List<float> _durationList;

	private float _curDuration;

	private int _curIndex;

	private bool _isTaskStart;

	public void SetEffectList(List<GameObject> effectList, List<float> durationList)
	{
		this._effectList = effectList;
		this._durationList = durationList;
	}

	public void StartTask()
	{
		this._curDuration = 0f;
		this._curIndex = 0;
		this._isTaskStart = true;
		this._effectList[0].SetActive(true);
	}

	public void Update()
	{
		if (this._effectList != null)
		{
			if (this._isTaskStart)
			{
				if (this._effectList.Count != 0)
				{
					this._curDuration += Time.deltaTime;
					// With durations 2, 2.5 and 2, the first object hides at about 2 s, the second
					// at 4.5 s and the last at 6.5 s, when the task stops. A negative duration is
					// not a hold here and ends on the next frame.
					if (this._curDuration >= this._durationList[this._curIndex])
					{
						this._effectList[this._curIndex].gameObject.SetActive(false);
						if (this._curIndex + 1 < this._effectList.Count)
						{
							this._curIndex++;
							this._effectList[this._curIndex].SetActive(true);
							this._curDuration = 0f;
						}
						else
						{
							this._isTaskStart = false;
						}
					}
				}
			}
		}
	}
}
