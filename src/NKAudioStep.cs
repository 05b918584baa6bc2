/*
 * Plays its clip once, m_StartPlayTime seconds after each time the component is enabled. Update
 * counts the time, and OnPlay fires only while the state is Ready.
 */
using UnityEngine;

public class NKAudioStep : MonoBehaviour 
{
    public enum AudioState
    {
        Ready = 0,
        Played = 1,
        None = 2,
    }
    
    public AudioClip m_AudioSource;
    [Range(0,1000)]
    public int m_StepID;
    [Range(0, 10)]
    public float m_StartPlayTime;

    private AudioSource ASource;
    private float m_curTime = 0;
    private AudioState m_CurState = AudioState.None;

    void Awake()
    {
        InitAudioSource();
    }
	
	void Start ()
    {
	
	}
	
	void Update ()
    {

        // Without a clip the timer does not advance, so the delay only starts counting once a clip
        // is assigned.
        if (m_AudioSource==null)
        {
            return;
        }

        m_curTime += Time.deltaTime;

        if (m_curTime >= m_StartPlayTime && m_CurState == AudioState.Ready)
        {
            OnPlay();
        }
	}
    void OnEnable()
    {
        // Each enable zeroes the timer and re-arms the Ready state, so the clip plays again after
        // every re-enable.
        InitAudioSource();
        ReSetData();
    }
    void OnDisable()
    {
    }

    void InitAudioSource()
    {
        ASource = GetComponent<AudioSource>();

        if (ASource==null)
        {
            ASource = gameObject.AddComponent<AudioSource>();
        }

        ASource.playOnAwake = false;

        if (m_AudioSource != null)
        {
            ASource.clip = m_AudioSource;
        }
    }

    void ReSetData()
    {
        if (ASource == null)
        {
            return;
        }

        m_curTime = 0;

        m_CurState = AudioState.Ready;
    }


    void OnPlay()
    {
        if (ASource == null)
        {
            return;
        }

        m_CurState = AudioState.Played;

        // With game audio closed, the step still counts as played and will not sound until the
        // next enable.
        if (TeldeRia.Common.Data.GameGlobal.Data.SysSetting.CloseGameAudio == false)
        {
            ASource.Play();
        }
    }
}
