/*
 * Rotates a 3D transform or a UI RectTransform from m_From to m_Target Euler angles over
 * _DurationTime seconds, after a delay of _StartTime seconds, each time it is enabled. OnEnable
 * resolves the transform and the start angles, then enters Pre. Update counts the delay and calls
 * OnPlay, which starts the Vector3Ani coroutine. After the duration Update calls OnStop, which
 * stops the coroutine; disabling also stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeldeRiaObjectRotating : MonoBehaviour
{
    private enum PlayAniState
    {
        None,
        Pre,
        Play,
        Stop,
    }

    public enum GameObjectType
    {
        UI_2D,
        Model_3D,
    }

    private PlayAniState m_curPlaytState = PlayAniState.None;

    public float _StartTime;
    public float _DurationTime;
    public Vector3 m_Target = new Vector3();
    /// <summary>
    /// When true, m_From is read from the current local angles, and this happens only on the first
    /// enable.
    /// </summary>
    public bool m_UseThisTranformForForm = true;

    [HideInInspector]
    public Vector3 m_From = new Vector3();

    public GameObjectType m_GameObjectType = GameObjectType.Model_3D;
    private Transform m_TargetTransForm;


        //current  Play Time
    private float _TempTime = 0.0f;

    private Coroutine m_curPlayCor;
    
	// Use this for initialization
	void Awake () {
	   
	}

    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (m_curPlaytState == PlayAniState.Pre)
        {
            _TempTime += Time.deltaTime;
            if (_TempTime >= _StartTime)
            {
                _TempTime = 0.0f;
                OnPlay();
            }
        }
        else if (m_curPlaytState == PlayAniState.Play)
        {
            _TempTime += Time.deltaTime;
            if (_TempTime >= _DurationTime)
            {
                _TempTime = 0.0f;
                OnStop();
            }
        }
	}

    void OnEnable()
    {
        // Resolved once: later enables reuse this transform and the m_From captured the first
        // time.
        if (m_TargetTransForm == null)
        {
            if (this.m_GameObjectType == GameObjectType.Model_3D)
            {
                m_TargetTransForm = this.transform;
            }
            else if (this.m_GameObjectType == GameObjectType.UI_2D)
            {
                m_TargetTransForm = this.gameObject.GetComponent<RectTransform>().transform;
            }
            if (m_UseThisTranformForForm && m_TargetTransForm != null)
            {
                m_From = m_TargetTransForm.localEulerAngles;
            }
        }
        ReSetData();
        OnPre();
    }

    void OnDisable()
    {
        m_curPlaytState = PlayAniState.None;
        ReSetData();
    }

    public void OnPre()
    {
        m_curPlaytState = PlayAniState.Pre;
    }

    public void OnPlay()
    {
        m_curPlaytState = PlayAniState.Play;
        // Stops any running coroutine so that two never write the rotation at once.
        if (m_curPlayCor != null)
        {
            StopCoroutine(m_curPlayCor);
        }
        m_curPlayCor = StartCoroutine(Vector3Ani());
    }

    public void OnStop()
    {
        m_curPlaytState = PlayAniState.Stop;
        ReSetData();
    }


    private void ReSetData()
    {
        _TempTime = 0.0f;
        if (m_curPlayCor != null)
        {
            StopCoroutine(m_curPlayCor);
        }

    }

    IEnumerator Vector3Ani()
    {
        // With zero duration nothing rotates, and Update calls OnStop on the next frame.
        if (_DurationTime <= 0.0f)
        {
            yield break;
        }

        float t = 0.0f;
        while (t <= _DurationTime)
        {
            t += Time.deltaTime;
            // Interpolates the raw Euler numbers rather than taking the shortest turn. Example:
            // (0,0,0) to (0,270,0) over 2 seconds reaches (0,135,0) at 1 second. Lerp clamps past
            // 1, so the last frame lands exactly on m_Target.
            m_TargetTransForm.localRotation = Quaternion.Euler(Vector3.Lerp(m_From,m_Target,t/_DurationTime));
            yield return null;
        }
        yield return null;
    }
}
