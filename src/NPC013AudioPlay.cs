/*
 * Plays a fixed environment clip on the AudioSource of the child named "3dAudio". Start registers
 * PlayAudio with AudioResManager for the file path. The callback assigns the loaded clip, plays
 * it, and stores the path it came from. OnDestroy uses that path to release the bundle load
 * request in low-memory mode. PlaySound replays the assigned clip unless game audio is closed in
 * settings.
 */
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;

public class NPC013AudioPlay :MonoBehaviour
{

    //--- [Private.Member] -------------------------------------

    private AudioSource aSource = null;
    AudioClip clip;
    //音乐包的本地路径
    private string ABpath;
    private readonly string fileName = "gamemusic/env/env_13.mp3";
    
    /// <summary>
    /// 加载音频文件的回调
    /// </summary>
    /// <param name="a"></param>
    public delegate void loadClipComplete(AudioSource a);

    private void Start()
    {
        var fire3dTr = transform.Find("3dAudio");
        if (fire3dTr == null)
        {
            NKDebugTool.LogError("NPC013 not found '3dAudio' gameobject, Please add it.");
            // Without the child, aSource stays null and no load callback is registered.
            return;
        }
        aSource = fire3dTr.GetComponent<AudioSource>();

        AudioResManager.Instance.OnRegistCallBack(fileName, PlayAudio, false);
    }


    private void PlayAudio(AudioClip clip, string path)
    {
        // Kept so that OnDestroy can release the request for this exact path.
        ABpath = path;
        aSource.clip = clip;
        aSource.Play();
    }

    public void PlaySound(int b)
    {
        // If game audio is closed in settings, a clip that was playing is left paused and is not
        // started again below.
        if (aSource.isPlaying)
        {
            aSource.Pause();
        }
        if (aSource.clip == null)
        {
            aSource.clip = clip;
        }

        if (aSource.clip != null)
        {
            if (!GameGlobal.Data.SysSetting.CloseGameAudio)
            {
                aSource.Play();
            }
        }
    }
    /// <summary>
    /// 在载入AB包出来的AudioClip后需要手动释放该AB包
    /// </summary>
    private void OnDestroy()
    {
        // An empty ABpath means PlayAudio never ran, so there is nothing to release.
        if (GameGlobal.ISLowMemory && !string.IsNullOrEmpty(ABpath))
        {
            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABpath);
        }
    }
}
