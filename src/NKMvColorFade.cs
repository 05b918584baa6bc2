/*
 * Runs a camera fade for as long as this component is enabled. Enabling clears the fade, hands it
 * the NKCameraBasic on the same object and starts it. Update advances it each frame, and disabling
 * clears it again.
 */
using UnityEngine;


public class NKMvColorFade : MonoBehaviour
{
    private NKCameraBasic _camBasic;
    public NKCameraFade m_Fafe = new NKCameraFade();
    private FadeState _State = FadeState.idle;
    public enum FadeState
    {
        idle,
        run,
        stop
    }

    void Start()
    {
    }

    void Update()
    {
        if (_State == FadeState.run && m_Fafe != null)
        {
            m_Fafe.OnUpdate();
        }
    }

    void OnEnable()
    {
        // The camera lookup is done once and reused across re-enables.
        if (_camBasic == null)
        {
            _camBasic = this.gameObject.GetComponent<NKCameraBasic>();
        }
        OnReset();
        OnPlay();
    }

    public void OnReset()
    {
        OnClear();      
        m_Fafe.SetCamBasic(_camBasic);
    }

    public void OnPlay()
    {
        _State = FadeState.run;
        m_Fafe.OnStart();
    }

    public void OnClear()
    { 
        m_Fafe.OnClear();
    }

    void OnDisable()
    {
        _State = FadeState.idle;
        OnClear();
    }
}
