/*
 * Plays a one-off voice clip when the "Leader"-tagged collider enters this trigger while the
 * role's transfiguration ID is 6, and only if the game language is ChineseSimplified. Start adds a
 * NetAudioSrc to this object for PlayAudio to use, and isPlay keeps later entries silent.
 */
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Data;

public class DancerAudioPlayer : MonoBehaviour
{    
    private NetAudioSrc Dancer_Audio;
    private bool isPlay;
    private string audio_Path = "gamemusic/npc/task_01_33_xiandianshicong_02.mp3";

    void Start()
    {
        InitAudio();
    }

    private void InitAudio()
    {
        Dancer_Audio = gameObject.AddComponent<NetAudioSrc>();
    }

    void Update()
    {
        
    }

    private void PlayAudio()
    {
        if (GameGlobal.currentLanguage != "ChineseSimplified")
        {
            return;
        }
        // Volume follows BGMVolume; it is 1 if the key was never saved.
        Dancer_Audio.PlayAudio(audio_Path, false, false, 0, PlayerPrefs.GetFloat("BGMVolume", 1f));
    }

    private void OnTriggerEnter(Collider col)
    {
        if (GameGlobal.Data.roleData.Transfiguration != null && col.gameObject.CompareTag("Leader") && GameGlobal.Data.roleData.Transfiguration.ID == 6 && isPlay ==false)
        {
            PlayAudio();
            // Set even when PlayAudio returned early for another language, so this object never
            // tries the clip again.
            isPlay = true;
        }
    }
}
