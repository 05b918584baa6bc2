/*
 * Loads a prefab through MeltaZoLoadAysnMgr, parents the copy under this object, then alternates
 * it between shown for m_fHoldTime seconds and hidden for m_fIntervalTime seconds. OnEnable
 * restarts in the shown phase, sharing _currTime across both phases.
 */
using UnityEngine;

public class NKSimpleVisible : MonoBehaviour
{
    private enum VisState
    {
        Play,
        Stop
    }
    


	public GameObject m_visObj;

	public string m_path = string.Empty;
	
	public float m_fHoldTime = 15f;
	
	public float m_fIntervalTime = 60f;

	private float _currTime;

	private VisState _state = VisState.Stop;


    private void Start()
    {
        // Start overwrites any inspector value of m_path before the load request.
        m_path = "Prefabs/Rain";
        if (m_visObj == null)
        {
            MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2(m_path, ShowCallBack, null, null, null, true);
        }
    }

    public void ShowCallBack(MeltaZoLoadAysnReq req)
    {
        m_visObj = Instantiate(req.m_loadObj) as GameObject;
        // Zeroed local position and rotation keep the copy at this object's origin.
        m_visObj.transform.parent = this.gameObject.transform;
        m_visObj.transform.localPosition = Vector3.zero;
        m_visObj.transform.localEulerAngles = Vector3.zero;
    }

	private void OnEnable()
	{
		_state = VisState.Play;
		_currTime = 0f;
		if (m_visObj != null)
		{
			m_visObj.SetActive(true);
		}
	}

	private void OnDisable()
	{
        if (m_visObj != null)
        {
            m_visObj.SetActive(false);
        }
	}

	private void Update()
	{
		// With defaults 15 and 60, the object shows just over 15 s, then hides just over 60 s,
		// since each switch waits for the time to exceed its limit.
		if (_state == VisState.Stop)
		{
			_currTime += Time.deltaTime;
			if (_currTime > m_fIntervalTime)
			{
				_state = VisState.Play;
				_currTime = 0f;
				if (m_visObj != null)
				{
					m_visObj.SetActive(true);
				}
			}
		}
		else if (_state == VisState.Play)
		{
			_currTime += Time.deltaTime;
			if (_currTime > m_fHoldTime)
			{
				_state = VisState.Stop;
				_currTime = 0f;
				if (m_visObj != null)
				{
					m_visObj.SetActive(false);
				}
			}
		}
	}
}
