/*
 * Plays and removes a CG video while keeping a play or idle flag that decides which one
 * OnForcePlayCG does. Playing reuses a scene object found by name or instantiates the PlayCG
 * resource, then plays its VideoPlayer on the main camera. Stopping destroys that object.
 * Backspace in Update and OnplayCG_Handheld change only the flag, so the next forced call follows
 * the new flag.
 */
using UnityEngine;
using UnityEngine.Video;
using System.Collections;
using TeldeRia.Common;

using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRia.Common.Data;

public class NKSporeVideo : MonoBehaviour {
    private enum eVideoState
    {
        idle,
        play,
        stop
    }
    Coroutine corCG;

    private GameObject _videoObj;

    GameObject _fsObj;
    GameObject _gsObj;

    eVideoState _state = eVideoState.idle;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        // Backspace toggles only the flag, so after a press the next OnForcePlayCG stops when it
        // would have played, and plays when it would have stopped.
        if (_state == eVideoState.idle)
        {
            if(Input.GetKeyDown(KeyCode.Backspace))
                _state = eVideoState.play;

        }
        else if (_state == eVideoState.play)
        {
            if (Input.GetKeyDown(KeyCode.Backspace))
                _state = eVideoState.idle;

        }

    }

    public void OnForcePlayCG()
    {
        if (_state == eVideoState.idle)
        {
            OnPlayCG_VideoPlayer();
        }
        else if (_state == eVideoState.play)
        {
            OnStopCG_VideoPlayer();
        }
    }

    public void OnPlayCG_VideoPlayer()
    {
        // Any running play coroutine is stopped first, so corCG tracks only the latest one.
        if(null != corCG)
            StopCoroutine(corCG);
        corCG = StartCoroutine(ePlayCG());
        
        _state = eVideoState.play;

    }

    IEnumerator ePlayCG()
    {

        // "(Clone)" is the suffix Unity adds to instantiated copies, so a video object left by an
        // earlier play is reused.
        _videoObj = GameObject.Find("PlayCG(Clone)");
        if( null == _videoObj)
            _videoObj = GameObject.Instantiate(GameUtility.UIResources("PlayCG", true));
        var video = _videoObj.GetComponent<VideoPlayer>();

        video.targetCamera = GameGlobal.MainCamera;

        video.Play();
        yield return null;
    }

    public void OnStopCG_VideoPlayer()
    {
        // With no video object the flag is left as it is.
        if(_videoObj != null)
        {
            GameObject.Destroy(_videoObj);
            _videoObj = null;
            _state = eVideoState.idle;
        }

    }

    public void OnplayCG_Handheld()
    {
        _state = eVideoState.play;
        return;
       
    }
}
