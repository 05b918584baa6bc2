/*
 * Drives an Animator on this object and jitters its child "Camera". A start trigger fires only
 * while idle, and m_isStart blocks any further start until stop is called. matchingStart also runs
 * a per-frame shake around the camera position captured at start. stop ends the shake, fires
 * "Stop" and puts the camera back at that position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaBaCameraAnimator : MonoBehaviour
{
	private Camera m_camera = null;
	private Animator m_animator = null;

	private Coroutine m_coroutineShakeCamera = null;

	private bool m_isStart = false;
	private Vector3 m_cameraInitLocalPos = Vector3.zero;

    void Awake()
	{
		m_animator = GetComponent<Animator>();
		// transform.Find returns null for a missing child, so Awake throws if no child is named
		// "Camera".
		m_camera = transform.Find( "Camera" ).GetComponent<Camera>();
	}

	public void matchingStart()
	{
		// start returns false when a start is already active, so a repeat call cannot launch a
		// second shake coroutine.
		if( false == start( "MatchingStart" ) )
		{
			return;
		}

		m_coroutineShakeCamera = StartCoroutine( coShakeCamera( m_cameraInitLocalPos ) );
	}

	public void stop()
	{
		if( false == m_isStart )
		{
			return;
		}

		m_isStart = false;

		stopShakeCameraCoroutine();

		m_animator.SetTrigger( "Stop" );

		// The shake leaves the camera offset, so the captured position is written back.
		m_camera.transform.localPosition = m_cameraInitLocalPos;
	}

	public void freezeStart()
	{
		start( "FreezeStart" );
	}

	private bool start( string paramName )
	{
		if( m_isStart )
		{
			return false;
		}

		m_isStart = true;

		m_animator.SetTrigger( paramName );

		// Captured before any shake begins, so stop has an unshaken position to return to.
		m_cameraInitLocalPos = m_camera.transform.localPosition;

		return true;
	}

	public void setFreezeEvent()
	{
	}

	public void startFreezeSpinEvent()
	{
	}

	IEnumerator coShakeCamera( Vector3 camLocalPos )
	{
		float shakeAmount = 0.005f;
		while( true )
		{
			// Each frame offsets from the fixed base rather than the last position, so jitter
			// stays within 0.005 units and never drifts.
			m_camera.transform.localPosition = camLocalPos + Random.insideUnitSphere * shakeAmount;
			yield return null;
		}
	}

	private void stopShakeCameraCoroutine()
	{
		if( null != m_coroutineShakeCamera )
		{
			StopCoroutine( m_coroutineShakeCamera );
			// Clearing the handle makes a later call skip StopCoroutine.
			m_coroutineShakeCamera = null;
		}
	}
}
