/*
 * Plays a clip on a timer, driven by Update through a small state machine. In Ready, m_curTime
 * grows until it reaches m_Firetime; then OnPlay switches to Played and starts the source. In
 * Played, m_curPlayedTime grows until it reaches m_Duration, and SetStop ends playback. With
 * m_IsRunMusic set, every m_IntervalTime seconds of Played a random clip from m_AudioClipList is
 * played as a step. The global CloseGameAudio setting only skips the Play calls; states and timers
 * still advance.
 */
using UnityEngine;
using System.Collections.Generic;

public class NKAudioPlay : MonoBehaviour {
    public enum AudioState
    {
        Ready = 0,
        Stop = 1,
        Played = 2,
        None = 3,
    }
    public int m_stepID = 0;
    public float m_Duration = 1.0f;
    public float m_Firetime = 0;
    public AudioClip m_AudioClip;
    public bool m_Loop;
    public bool m_IsRunMusic;//是否是跑步声
    public float m_IntervalTime = 0.2f;//一步与下一步间隔
    public bool isEidtor = false;
    public List<AudioClip> m_AudioClipList = new List<AudioClip>();

    private float m_curTime = 0;
    private float m_curPlayedTime = 0;
    private float m_curIntervalTime = 0;
    /// <summary>
    /// Starting at None keeps Update idle until SetReady is called or OnEnable runs with isEidtor
    /// set.
    /// </summary>
    private AudioState m_CurState = AudioState.None;
    private AudioSource ASource;


    void Awake()
    {
        InitAudioSource();
    }

    void Start () {

    }
    void OnEnable()
    {
        // Outside editor mode, enabling neither arms playback nor resets the timers.
        if (isEidtor == false)
        {
            return;
        }
        SetCurState(AudioState.Ready);
        InitAudioSource();
        ReSetData();
    }
    void Update()
    {

        if (ASource==null || m_AudioClip == null)
        {
            return;
        }

        if (m_CurState == AudioState.Ready)
        {
            m_curTime += Time.deltaTime;
        }

        if (m_curTime >= m_Firetime && m_CurState == AudioState.Ready)
        {
            OnPlay();
        }

        if (m_CurState == AudioState.Played)
        {
            m_curPlayedTime += Time.deltaTime;
        }

        // Example: with m_Firetime 0.5 and m_Duration 1, the sound starts about 0.5 s after Ready
        // and is stopped about 1 s later, even when m_Loop is set.
        if (m_curPlayedTime >= m_Duration && m_CurState == AudioState.Played)
        {
            SetStop();
        }

        if (m_IsRunMusic && m_CurState == AudioState.Played)
        {            
            PlayRunMusic();
        }
    }

    void PlayRunMusic()
    {
        m_curIntervalTime += Time.deltaTime;

        if (m_IsRunMusic==false)
        {
            return;
        }

        if (m_curIntervalTime < m_IntervalTime)
        {
            return;
        }

        if (m_CurState != AudioState.Played)
        {
            return;
        }

        if (ASource == null)
        {
            return;
        }

        // Random steps need at least two clips; otherwise only the clip started by OnPlay sounds.
        if (m_AudioClipList==null || m_AudioClipList.Count<=1)
        {
            return;
        }

        // The int overload excludes the upper bound, so with 3 clips the index is 0, 1 or 2.
        int randomNum = UnityEngine.Random.Range(0, m_AudioClipList.Count);

        if (m_AudioClipList[randomNum]!=null)
        {
            ASource.clip = m_AudioClipList[randomNum];
        }
        m_curIntervalTime = 0;
        if (TeldeRia.Common.Data.GameGlobal.Data.SysSetting.CloseGameAudio == false)
        {
            ASource.Play();
        }

        
    }

    void InitAudioSource()
    {
        ASource = GetComponent<AudioSource>();

        if (ASource==null)
        {
            ASource = gameObject.AddComponent<AudioSource>();
        }

        if (ASource == null)
        {
            return;
        }
        ASource.playOnAwake = false;
        ASource.loop = m_Loop;
        ASource.rolloffMode = AudioRolloffMode.Custom;
        ASource.maxDistance = 1000;

        if (m_AudioClip != null)
        {
            ASource.clip = m_AudioClip;
        }
       
    }

    void OnPlay()
    {
        if (ASource == null)
        {
            return;
        }
        m_CurState = AudioState.Played;
        // Re-applies the loop flag and m_AudioClip, which also undoes any clip swapped in by
        // earlier run steps.
        InitAudioSource();
        if (TeldeRia.Common.Data.GameGlobal.Data.SysSetting.CloseGameAudio == false)
        {
            ASource.Play();
        }
    }

    void SetCurState(AudioState state)
    {
        m_CurState = state;
    }
    public void SetReady()
    {
        SetCurState(AudioState.Ready);
    }

    public void SetStop()
    {
        SetCurState(AudioState.Stop);

        if (ASource!=null)
        {
            ASource.Stop();
        }
    }
    void ReSetData()
    {
        m_curTime = 0;
        m_curPlayedTime = 0;
        m_curIntervalTime = 0;
    }
}
