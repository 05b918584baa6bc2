/*
 * Plays a short boss-entrance sequence and drives timed scene effects. NKBossSpwanData clones an
 * actor onto layer 26, plays its spawn animation and spawns a camera prefab. Its Update then
 * counts time until the duration passes, and OnClear removes the camera and sets the done flag.
 * SceneEffect registers a load callback for an effect, parents the pooled object under itself, and
 * in Update switches it between an active play phase and an inactive wait phase. OnPlay must come
 * before Update for the boss timer to run, since the state starts as stop.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common;
using TeldeRia.Common.Resource;
using TeldeRia;

// 演对话部分
public class NKMovieActor {}
public class NKBossSpwanData
{
    public int bossID;
    public Vector3 Position = Vector3.zero;
    public float RotationY;
    public string Anim = "Spawn01";
    public string Effect = string.Empty;
    public bool m_bDone = false;
    public enum SpawnState{
        run = 0,
        stop,
    }
    public SpawnState m_state = SpawnState.stop;
    
    /// <summary>
    /// Run time in seconds before OnClear. The check is strict, so with 2.5 and one-second frames
    /// the time goes 0, 1, 2, 3 and clears on the fourth frame.
    /// </summary>
    float _fDuaTime = 2.5f;
    GameObject _gameObj;
    GameObject _camObj;
    float _currTime;
    
    void _onPlayCamera(int id)
    {
        // Camera prefab path comes from the boss id, so id 7 loads "Prefabs/cam-boss-7".
        string strPath = "Prefabs/cam-boss-" + id;
        _camObj = UnityEngine.Object.Instantiate(Resources.Load(strPath)) as GameObject;
        
    }
    public void OnPlay(GameObject actor)
    {
        _gameObj = UnityEngine.Object.Instantiate(actor);
        _gameObj.name = "camboss" + bossID;
        _gameObj.layer = 26;
        _gameObj.transform.eulerAngles = new Vector3(_gameObj.transform.eulerAngles.x, RotationY, _gameObj.transform.eulerAngles.z);
        
        // A zero Position keeps the actor's spot. Otherwise only x and z come from Position, and
        // the height stays the actor's.
        if(Position == Vector3.zero)
            _gameObj.transform.position = actor.transform.position;
        else
            _gameObj.transform.position = new Vector3(Position.x, actor.transform.position.y, Position.z);
        
        // Only direct children move to layer 26; deeper descendants keep their own layer.
        for(int i = 0; i < _gameObj.transform.childCount; ++i){
            Transform obj = _gameObj.transform.GetChild(i);
            obj.gameObject.layer = 26;
        }
        // The clone's root must carry an Animator, and Anim names the state to play.
        Animator anim = _gameObj.GetComponent<Animator>();
        anim.Play(Anim);
        
        _onPlayCamera(bossID);
        m_state = SpawnState.run;
        _currTime = 0;
    }
    public void Update()
    {
        switch (m_state) {
            case SpawnState.run:
                if(_currTime > _fDuaTime){
                    m_state = SpawnState.stop;
                    OnClear();
                }
                else
                    _currTime += Time.deltaTime;
                break;
        }
    }
    /// <summary>
    /// Only the camera object is destroyed here; m_bDone lets a caller see that the sequence
    /// finished.
    /// </summary>
    public void OnClear()
    {
        if(_camObj != null)
            GameObject.Destroy(_camObj);
        m_bDone = true;
    }
}
//剧情系统
public class NKMovieEpisode
{
    
}

namespace TeldeRia.Client
{
    public class NKMovieMgr
    {}
}

public class SceneEffect : MonoBehaviour
{
    /// <summary>
    /// A duration of -1 means the effect never times out, and Update skips the play timer.
    /// </summary>
    private float _duration = -1f;
    private float _interval;
    private bool _isLoop = false;

    private float _curPlayTime = 0;
    private float _curWaitTime = 0;
    private bool _isPlaying = true;
    private bool _isWating = false;

    private string _effectName;
    private GameObject _effectObj;

    /// <summary>
    /// With duration 2, interval 1 and looping, the effect shows for 2s, hides for 1s, then shows
    /// again. Without looping it stays hidden after the first duration.
    /// </summary>
    private void Update()
    {
        if (_effectObj == null)
        {
            return;
        }

        if (_isPlaying == true)
        {
            if (_duration != -1)
            {
                _curPlayTime += Time.deltaTime;

                if (_curPlayTime >= _duration)
                {
                    _effectObj.SetActive(false);

                    _curPlayTime = 0;
                    _curWaitTime = 0;

                    _isPlaying = false;
                    _isWating = true;
                }
            }
        }

        // This runs in the same frame the play phase ended, so waiting starts counting at once.
        if (_isWating == true)
        {
            if (_isLoop == true)
            {
                _curWaitTime += Time.deltaTime;

                if (_curWaitTime >= _interval)
                {
                    _effectObj.SetActive(true);

                    _curPlayTime = 0;
                    _curWaitTime = 0;

                    _isPlaying = true;
                    _isWating = false;
                }
            }
        }
    }

    public void Init(string effectName, float duration = -1, float interval = 0, bool isLoop = false)
    {
        // Loading completes through this callback, but the fields below are set right away. Update
        // returns early while _effectObj is null, so no timing happens before the callback.
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/" + effectName, delegate (NKAssetBundleLoadRequest obj)
        {
            NKPoolObject poolObj = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("CommonObjPool", obj.m_path, obj.m_loadObj as GameObject, duration);
            _effectObj = poolObj.m_object;
            if (_effectObj == null)
            {
                return;
            }

            // Reset the local transform so the effect sits at this object's origin at unit scale.
            _effectObj.transform.SetParent(transform);
            _effectObj.transform.localPosition = Vector3.zero;
            _effectObj.transform.localScale = Vector3.one;
            _effectObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _effectObj.SetActive(true);
        });

        _effectName = effectName;
        _duration = duration;
        _interval = interval;
        _isLoop = isLoop;

        _isPlaying = true;
        _isWating = false;
    }

    /// <summary>
    /// Clearing both phase flags stops all timing until Restart or Init.
    /// </summary>
    public void Stop()
    {
        _isPlaying = false;
        _isWating = false;
        _curPlayTime = 0f;
        _curWaitTime = 0;

        if (_effectObj != null)
        {
            _effectObj.SetActive(false);
        }
    }

    /// <summary>
    /// Deactivating first makes the following SetActive(true) a real re-enable. The wait flag and
    /// wait time are left as they were.
    /// </summary>
    public void Restart()
    {
        if (_effectObj != null)
        {
            if (_effectObj.activeSelf)
            {
                _effectObj.SetActive(false);
            }
            _effectObj.SetActive(true);
        }
        _isPlaying = true;
        _curPlayTime = 0f;
    }

    public void DestroyEffect()
    {
        if (_effectObj != null)
        {
            GameObject.Destroy(_effectObj);
        }
    }
}
