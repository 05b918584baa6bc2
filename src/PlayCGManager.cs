/*
 * Plays a full-screen video through a persistent object named PlayCG and picks a video scene by
 * sex and occupation. PlayCG restarts ePlayCG, which finds or instantiates the template, clones it
 * as a DontDestroyOnLoad player routed to its AudioSource, and destroys the template. A logic
 * event is published each time playback reaches the end. StartLoadVedio2 must run before
 * LoadScene2, because it sets the scene name that Load opens. Instance is assigned in Awake, so it
 * points to the most recently awakened manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class PlayCGManager : MonoBehaviour
{
    private void Awake()
    {
        PlayCGManager.Instance = this;
    }

    public void CloseCG()
    {
        NKSporeMgr.Instance.OnCloseCG();
    }

    public void PlayCG(bool isLoop)
    {
        this._IsLoop = isLoop;
        // Starting by name lets StopCoroutine stop a still-running ePlayCG from an earlier call.
        base.StopCoroutine("ePlayCG");
        base.StartCoroutine("ePlayCG");
    }

    public void StopCG()
    {
        GameObject playCGObj = GameObject.Find("PlayCG");
        if (playCGObj != null)
        {
            playCGObj.GetComponent<VideoPlayer>().Pause();
            playCGObj.GetComponent<VideoPlayer>().enabled = false;
            playCGObj.GetComponent<AudioSource>().Pause();
            playCGObj.GetComponent<AudioSource>().enabled = false;
        }
    }

    private void StopAudio()
    {
    }

    private IEnumerator ePlayCG()
    {
        // Resets the keep-alive tick to -1 before the video starts.
        RoleSelectorView.lastReceiveKeepAliveTick = -1L;
        // GameObject.Find only sees active objects, so an inactive PlayCG is not reused and a new
        // one is created from UI resources.
        this._videoObj = GameObject.Find("PlayCG");
        if (this._videoObj == null)
        {
            this._videoObj = UnityEngine.Object.Instantiate(GameUtility.UIResources("PlayCG"));
        }
        // Stops a previous playback coroutine so that only one clone is being set up at a time.
        if (this.corCG_Play != null)
        {
            base.StopCoroutine(this.corCG_Play);
        }
        this.corCG_Play = base.StartCoroutine(this.PlayVideoClip());
        yield return null;
        yield break;
    }

    private void PlayLoopCall()
    {
        TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_VIDEO_PLAY_END, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_VIDEO, new object[0]);
    }

    private IEnumerator PlayVideoClip()
    {
        // The clone, not the found or loaded object, becomes the playing video; it survives scene
        // loads and is kept in _PlayCG.
        GameObject videoClone = UnityEngine.Object.Instantiate(this._videoObj);
        videoClone.name = "PlayCG";
        UnityEngine.Object.DontDestroyOnLoad(videoClone);
        this._PlayCG = videoClone;

        var video = videoClone.GetComponent<VideoPlayer>();

        video.audioOutputMode = VideoAudioOutputMode.AudioSource;
        // Audio track 0 is sent to the clone's own AudioSource, which is enabled just before Play.
        video.IsAudioTrackEnabled(0);
        video.SetTargetAudioSource(0, video.GetComponent<AudioSource>());
        video.isLooping = this._IsLoop;
        video.playOnAwake = true;
        video.enabled = true;
        video.GetComponent<AudioSource>().enabled = true;
        video.Play();

        // loopPointReached fires at the end of each pass, so a looping video publishes the end
        // event once per loop.
        video.loopPointReached += delegate (VideoPlayer videoClip)
        {
            this.PlayLoopCall();
        };
        if (this._videoObj != null)
        {
            // Destroys the object that was cloned, so a later call finds the current clone by name
            // and replaces it the same way.
            UnityEngine.Object.Destroy(this._videoObj);
        }
        yield return null;
        yield break;
    }

    private void Start()
    {
        // Keys are "sex_occupation", with sex 0 or 1 and occupation 0 to 2, giving six scene
        // names.
        this.cgsDic["0_0"] = "cg_nan_zhanshi";
        this.cgsDic["0_1"] = "cg_nan_fashi";
        this.cgsDic["0_2"] = "cg_nan_cike";
        this.cgsDic["1_0"] = "cg_nv_zhanshi";
        this.cgsDic["1_1"] = "cg_nv_fashi";
        this.cgsDic["1_2"] = "cg_nv_cike";
    }

    public void StartLoadVedio2(int sex, int occ)
    {
        this.cgSceneName = string.Empty;
        // For example, sex 1 and occupation 2 make the key "1_2". An unknown pair leaves the scene
        // name empty and clears isNeedPlayVideo.
        string key = string.Concat(new object[] { sex, "_", occ });
        if (this.cgsDic.ContainsKey(key))
        {
            this.cgSceneName = this.cgsDic[key];
        }
        if (this.cgSceneName != string.Empty)
        {
            this.isNeedPlayVideo = true;
        }
        else
        {
            this.isNeedPlayVideo = false;
        }
        NKDebugTool.Log("++++StartLoadVedio2++sceneName++" + this.cgSceneName);
    }

    public void LoadScene2(RoleData roledata)
    {
        // Map code, position and direction are stored here, but only MapCode is used later, in
        // PlayCom's log line.
        this.MapCode = roledata.MapCode;
        this.PosX = roledata.PosX;
        this.PosY = roledata.PosY;
        this.RoleDirection = roledata.RoleDirection;
        base.StartCoroutine(this.Load());
    }

    public void PlayCom()
    {
        NKDebugTool.LogError(this.MapCode + "++++视频播放完成+++PlayCom++");
    }

    private IEnumerator Load()
    {
        UISystem.CloseView(UIFramework.UIType.RoleCreator);

        LoadingGameView.SetText(GameGlobal.GetLang("正在加载视频, 请稍候..."));

        LoadingGameView.SetPercent(80);
        // Loads the scene chosen by StartLoadVedio2 in place of the current scenes, after closing
        // the role creator and setting the loading text to 80%.
        AsyncOperation async = SceneManager.LoadSceneAsync(this.cgSceneName);
        yield return async;
        NKDebugTool.Log("++++场景加载完成++cgSceneName+++" + this.cgSceneName);
        // isNeedPlayVideo is cleared only after the scene load finishes.
        this.isNeedPlayVideo = false;
    }

    private Coroutine corCG;

    private Coroutine corCG_Play;

    private GameObject _videoObj;

    private GameObject _videoClone;

    [SerializeField]
    private RawImage _CGDis;

    public static PlayCGManager Instance;

    private bool _IsLoop;

    public GameObject _PlayCG;

    private string cgSceneName = string.Empty;

    public bool isNeedPlayVideo;

    private Dictionary<string, string> cgsDic = new Dictionary<string, string>();

    private int MapCode;

    private int PosX;

    private int PosY;

    private int RoleDirection;
}
