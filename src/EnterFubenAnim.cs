/*
 * Plays an entrance scale effect. StartPlay hides the object, and after delyayTime seconds
 * DelayPlay shows it at scale 8 with the ScaleTween set to 1.05. A one-shot 0.3 s timer then
 * switches the tween to ping-pong at 1.15.
 */
using UnityEngine;
using System;
using TeldeRia.Util;
using TeldeRia.Common;

public class EnterFubenAnim : MonoBehaviour{
	ScaleTween st;
	public float delyayTime = 0.5f;
	void Awake()
	{
		st = GetComponent<ScaleTween> ();
		st.enabled = false;
	}

	public void StartPlay()
	{
		gameObject.SetActive (false);
		Invoke ("DelayPlay", delyayTime);
	}

	public void DelayPlay()
	{
		gameObject.SetActive (true);
		transform.localScale = new Vector3 (8, 8, 8);
		st.m_Scale = 1.05f;
		st.Pingpong = false;
		st.enabled = true;

		NKTimer timer = new NKTimer ("StartPlayScaleTween");
		timer.Interval = TimeSpan.FromSeconds (0.3f);
		timer.Times = 1;
		timer.Tick = StartPlayScaleTweenTick;
		timer.Start ();

		CancelInvoke ("DelayPlay");
	}

	private void StartPlayScaleTweenTick(object sender, EventArgs args)
	{
        // Unity's null check is true once the component is destroyed, so a late tick does nothing.
        if (this == null)
        {
            return;
        }

		st.enabled = false;
		st.m_Scale = 1.15f;
		transform.localScale = new Vector3 (1.05f, 1.05f, 1.05f);
		st.Pingpong = true;
		st.enabled = true;
	}
}
