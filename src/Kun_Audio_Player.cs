/*
 * Plays the kun1, kun2 and kun3 clips in turn as 2D sound, with random gaps timed each frame in
 * Update. The timer and the play counter keep advancing when game music is switched off; only the
 * playback is skipped.
 */
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Data;

public class Kun_Audio_Player : MonoBehaviour {

    private NetAudioSrc Kun_Audio;
    private float timeSec = 0;
    private float ChangeTime = 0;
    private float PlayCount = 0;
    private string AudioRes;


	// Use this for initialization
	void Start () {
        InitAudio();
    }
	
	// Update is called once per frame
	void Update () {
        PlayAudio();
    }

   void InitAudio()
    {
        Kun_Audio = this.gameObject.AddComponent<NetAudioSrc>();
        if (null != Kun_Audio)
        {
            Kun_Audio._AudioSource.minDistance = 0f;
            Kun_Audio._AudioSource.maxDistance = 80f;
            Kun_Audio._AudioSource.volume = 1f;
            // At 0 the sound is 2D, so the distance and rolloff values above do not change how
            // loud it is.
            Kun_Audio._AudioSource.spatialBlend = 0f;//3D 2D
            Kun_Audio._AudioSource.rolloffMode = AudioRolloffMode.Linear;//AudioRolloffMode
            // The int overload of Range excludes its top value, so the first clip waits 3 to 6
            // whole seconds and later clips wait 5 to 9.
            ChangeTime = Random.Range(3, 7);
        }
    }
    void PlayAudio()
    {
        timeSec += Time.deltaTime;
        if (timeSec >= ChangeTime && null!= Kun_Audio)
        {
            timeSec = 0;
            ChangeTime = Random.Range(5, 10);
            // Incremented before GetClip, so the clips play in the order kun2, kun3, kun1, kun2
            // and so on.
            PlayCount += 1;
            if (!GameGlobal.Data.SysSetting.CloseGameMusic)
            {
                Kun_Audio.PlayAudio(GetClip(), false, false, 0, PlayerPrefs.GetFloat("BGMVolume", 1f));
            }
        }
    }

    string GetClip()
    {
        if ((PlayCount % 3) == 0){
            AudioRes = "gamemusic/env/kun1.mp3";
        }
        else if ((PlayCount % 3) == 1){
            AudioRes = "gamemusic/env/kun2.mp3";
        }
        else if ((PlayCount % 3) == 2){
            AudioRes = "gamemusic/env/kun3.mp3";
        }
        return AudioRes;
    }
}
