/*
 * Plays a timed sequence of clips on the child model that shares this object's name, then switches
 * that model to a fallback clip. On enable the model is located, the list is parsed into a queue
 * behind a zero-length placeholder, and the timers reset. Update then waits m_fPreTime (Pre),
 * steps through the queue while counting to m_fHoldTime (Run), and at Stop cross-fades to
 * m_defaultAnim. Clips go to a legacy Animation when one exists, otherwise to an Animator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common;

public class NKMvAction : MonoBehaviour
{
    [ContextMenuItem("RePlay", "ReplayAction")]
    public bool m_bEdit = false;

    private NKMvActor _actor; 
    public float m_fPreTime = 0;
    public float m_fHoldTime = 0;
    /// <summary>
    /// Each entry is read as "clip;seconds", and the float after the ';' is how long that clip
    /// holds before the next starts: "Attack;1.5" holds 1.5 s. An entry with no ';' is skipped with
    /// a log message.
    /// </summary>
    [Tooltip("同种动画播放1次：animName 同种动画播放n次：animName;n")]    
    public List<string> m_Animations = new List<string>();
    public bool m_bLoopDefault = true;
    public string m_defaultAnim = string.Empty;
    Queue<MvAction> _animQueue = new Queue<MvAction>();
    private float _fCurrTime = 0;
    NKCameraBasic _moveAction;
    GameObject _gameObj;
    Animator _animator;
    Animation _anim;
    AcitonState _state = AcitonState.Pre;
    private float _curAnimTime = 0;

    void OnEnable()
    {
        // Both branches run the same reset steps. NKMvActor clears m_bEdit and re-enables this
        // component once its model is parented, so the reset reruns with the model in place.
        if (m_bEdit)
        {
            OnResetEdit();
        }
        else
        {
            OnReset();
        }
    }

    void OnReset()
    {
        _state = AcitonState.Pre;
        _checkSetActor();
        _setActionsInfo();
        // Any value above zero passes the placeholder's zero length, so the first Run frame
        // dequeues it and cross-fades to the first listed clip.
        _curAnimTime = 100;
        _fCurrTime = 0;
    }

    void OnResetEdit()
    {
        _state = AcitonState.Pre;
        _checkSetActor();
        _setActionsInfo();
        _curAnimTime = 100;
   
        _fCurrTime = 0;
    }

    void Update()
    {
        if (_state == AcitonState.Pre)
        {
            updatePre();
        }
        else if (_state == AcitonState.Run)
        {
            updateRun();
            updateAnimQueue();
        }
    }

    private void updatePre()
    {
        _fCurrTime += Time.deltaTime;
        // The comparison is strict. Resetting the timer to 0 makes m_fHoldTime count from the
        // start of Run.
        if (_fCurrTime > m_fPreTime)
        {
            _state = AcitonState.Run;
            _fCurrTime = 0;
        }
    }

    private void updateAnimQueue()
    {
        _curAnimTime += Time.deltaTime;
        if (_animQueue.Count > 0)
        {
            if (_curAnimTime > _animQueue.Peek().length)
            {
                _animQueue.Dequeue();
                _curAnimTime = 0;
                if (_animQueue.Count > 0)
                {
                    // When a legacy Animation exists, the Animator branch repeats the same
                    // Animation check. The Animator is therefore driven only when no Animation
                    // component is present.
                    if (_anim)
                    {
                        if (_checkAnimName(_animQueue.Peek().name))
                        {
                            _anim.CrossFade(_animQueue.Peek().name, 0.2f);
                            return;
                        }
                    }

                    if (_animator)
                    {
                        if (_checkAnimName(_animQueue.Peek().name))
                        {
                            _animator.CrossFade(_animQueue.Peek().name, 0.2f);
                        }
                    }
                }
            }
        }
    }

    private void updateRun()
    {
        _fCurrTime += Time.deltaTime;
        // Run ends after m_fHoldTime however much of the queue has played. After that
        // updateAnimQueue is no longer called, so unplayed entries are dropped.
        if (_fCurrTime > m_fHoldTime)
        {
            _state = AcitonState.Stop;
            //表演结束了 就加载默认动画
            if (m_defaultAnim != string.Empty)
            {
                // Both components get the fallback clip if both exist. The loop or once wrap mode
                // applies only to the legacy Animation.
                if (_animator != null )
                {
                    if (_checkAnimName(m_defaultAnim))
                    {
                        _animator.CrossFade(m_defaultAnim, 0.2f);
                    }
                }
                if (_anim != null)
                {
                    if (_checkAnimName(m_defaultAnim))
                    {
                        _anim.CrossFade(m_defaultAnim, 0.2f);
                        if (m_bLoopDefault)
                        {
                            _anim.wrapMode = WrapMode.Loop;
                        }
                        else
                        {
                            _anim.wrapMode = WrapMode.Once;
                        }
                    }
                }
            }
        }
    }

    void _setActionsInfo()
    {
        // A null or empty list returns before Clear, so any queue left from a previous enable
        // stays in place.
        if (!this.listIsRight(m_Animations))
        {
            return;
        }

        _animQueue.Clear();

        // This placeholder is never cross-faded to, because updateAnimQueue starts an entry only
        // after dequeuing the entry before it.
        _animQueue.Enqueue(new MvAction("default", 0));
        for (int i = 0; i < m_Animations.Count; i++)
        {
            _setActionInfo(m_Animations[i]);
        }
    }

    void _setActionInfo(string animName)
    {
        if (string.IsNullOrEmpty(animName))
        {
            return;
        }

        string[] strsInfos = animName.Split(';');
        if (strsInfos == null || strsInfos.Length <= 1)
        {
            NKDebugPath.DebugAndPath(transform, "+++++++NKMvAction动画机没有有效动画：" + animName);
            return;
        }

        // The invariant culture makes "1.5" parse the same on every locale. A non-numeric field
        // throws, which stops the rest of the list from loading. Only the first two ';' fields are
        // used.
        float length = float.Parse(strsInfos[1], CultureInfo.InvariantCulture);
        MvAction action = new MvAction(strsInfos[0], length);
        _animQueue.Enqueue(action);
    }

    /// <summary>
    /// With a legacy Animation this returns the named clip's length. With an Animator it searches
    /// only the clips now playing on layer 0 and returns 0 if the name is not among them.
    /// </summary>
    float _getAnimLength(string anim)
    {
        float length = 0;
        if (_anim)
        {
            AnimationClip clip = _anim.GetClip(anim);
            length = clip.length;
        }
        else if (_animator)
        {
            AnimatorClipInfo[] clips = _animator.GetCurrentAnimatorClipInfo(0);
            if (clips == null || clips.Length == 0)
            {
                return length;
            }
            for (int i = 0; i < clips.Length; i++)
            {
                if (clips[i].clip.name == anim)
                {
                    length = clips[i].clip.length;
                    break;
                }
            }
        }

        return length;
    }

    void _checkSetActor()
    {
        // Only direct children are searched, and the first whose name equals this object's wins.
        // NKMvActor renames a loaded model to that name before parenting it here.
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            GameObject child = this.gameObject.transform.GetChild(i).gameObject;
            if (child.name == this.gameObject.name)
            {
                _gameObj = child;
                _animator = _gameObj.GetComponent<Animator>();
                _anim = _gameObj.GetComponent<Animation>();
                return;
            }
        }

        _actor = this.gameObject.GetComponent<NKMvActor>();
    }

    bool _checkAnimName(string animName)
    {
        //检查动画名字是否都对    
        bool bRight = true;
        // The Animation check takes priority, and with neither component present any name passes.
        // An Animator with no controller or no clips logs the message, but the name still passes.
        if (_anim)
        {
            if (_anim.GetClip(animName) == null)
            {
                bRight = false;
            }
  
        }
        else if (_animator)
        {
            // For an Animator the name must match a clip of its controller, playing now or not.
            AnimationClip[] clips = _animator.runtimeAnimatorController != null ? _animator.runtimeAnimatorController.animationClips : null;
            if (clips != null && clips.Length > 0)
            {
                var animList = KGFUtility.ToDynList(clips);
                bRight =
                    animList.Exists(
                        q =>
                        {
                            if (q.name == animName)
                            {
                                return true;
                            }
                            return false;
                        });
            }
            else
            {
                NKDebugPath.DebugAndPath(transform, "+++++++NKMvAction动画机没有有效动画：" + animName);
            }
        }

        if (!bRight)
        {
            NKDebugPath.DebugAndPath(transform, "+++++++NKMvAction动画设置错误：" + animName);
        }

        return bRight;
    }

    bool listIsRight<T>(List<T> list)
    {
        if (null != list && list.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The state moves only forward from Pre to Run to Stop. Only OnEnable sets it back to Pre.
    /// </summary>
    enum AcitonState
    {
        Pre,
        Run,
        Stop
    }

    struct MvAction
    {
        public MvAction(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
        public float length;
        public string name;
    }
}
