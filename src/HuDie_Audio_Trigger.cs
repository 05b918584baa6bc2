/*
 * Plays one environment clip through a NetAudioSrc added to this object, once when a Leader-tagged
 * collider enters the trigger and again when it leaves. The source is set to fully 3D sound with
 * linear falloff between 0 and 80 units.
 */
using UnityEngine;
using TeldeRia.Common;

public class HuDie_Audio_Trigger : MonoBehaviour {

    private bool isEnter = false;
    private NetAudioSrc Hudie_Audio;
    void Awake()
    {
        // Awake runs before Start, so the source exists by the time InitAudio configures it.
        Hudie_Audio = this.gameObject.AddComponent<NetAudioSrc>();
    }
	// Use this for initialization
	void Start () {
        InitAudio();
	}

    void InitAudio()
    {
        if (null == Hudie_Audio){
            return;
        }
        Hudie_Audio._AudioSource.minDistance = 0f;
        Hudie_Audio._AudioSource.maxDistance = 80f;
        Hudie_Audio._AudioSource.volume = 1f;
        // A value of 1 makes the sound fully positional, so the distance range and linear rolloff
        // above take effect.
        Hudie_Audio._AudioSource.spatialBlend = 1f;
        Hudie_Audio._AudioSource.rolloffMode = AudioRolloffMode.Linear;//AudioRolloffMode
    }

    // Update is called once per frame
    void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
         if (col.gameObject.CompareTag("Leader"))
        {
            Hudie_Audio.PlayAudio("gamemusic/env/hudie1.mp3", false, false, 0, 1f);
        }
    }

    void OnTriggerStay(Collider col)
    {
       
    }

    void OnTriggerExit(Collider col)
    {
        if (null == Hudie_Audio){
            return;
        }
        if (col.gameObject.CompareTag("Leader"))
        {          
            Hudie_Audio.PlayAudio("gamemusic/env/hudie1.mp3", false, false, 0, 1f);
        }
    }

}
