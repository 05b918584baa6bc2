/*
 * Moves the object from one point to another over totalTime seconds, shaped by animationCurve,
 * then calls an optional callback. Play sets positions and callback and starts the clock; Update
 * drives each frame.
 */
using UnityEngine;
using System;

public class MoveAnimCurve : MonoBehaviour
{
	[SerializeField]
	public AnimationCurve animationCurve;
	
	public float totalTime = 2f;
	
	int length;
	Keyframe[] keyframs;
	float timeValue;
	
	float fmidValue = 0f;
	Vector3 initPos;
	Vector3 midTarget = Vector3.zero;
	
	bool start = false;
	Transform trans;
    
    public Vector3 targetPos;
    public Vector3 startPos;
	
	System.Action complete = null;

	bool IsUI = false;
	void Awake()
	{
		trans = this.GetComponent<Transform>();
		keyframs = animationCurve.keys;
		length = animationCurve.length;
	}
	
	void Update()
	{
		if(!start) return;
		// With no keys, Update returns early, so the move never ends.
		if (keyframs.Length <= 0) return;
		
		if(timeValue < totalTime)
		{
			timeValue += Time.deltaTime;
			// Time is scaled to the last key's time: with totalTime 2 and last key at 1, after 1 s
			// the curve is read at 0.5.
			fmidValue = animationCurve.Evaluate(timeValue / totalTime * keyframs[length - 1].time);
			midTarget = (initPos + (targetPos - initPos) * fmidValue);
            
			// Covers half the remaining distance each frame, so the object trails the curve point.
			trans.position = Vector3.Lerp(trans.position, midTarget, 0.5f);

			if(IsUI)
			{
				Vector3 temp = this.GetComponent<RectTransform>().anchoredPosition3D;
				this.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3(temp.x, temp.y, 0);
			}
		}
		else
		{
			// Snaps to the last computed point, which is targetPos only if the curve ends at 1.
			trans.position = midTarget;
			start = false;
			
			if(complete != null)
				complete();
		}
	}
	
	public void Play(Vector3 pos1, Vector3 pos2, Action finish = null, bool isUI = true)
	{
		this.transform.position = pos1;
		initPos = this.transform.position;
        
        startPos = pos1;
        targetPos = pos2;
		
		complete = finish;
		
		timeValue = 0f;
		
		IsUI = isUI;

		start = true;
	}
}
