/*
 * Shows an effect at each new touch that lands on a UI element, then hides it shortly after. Tick
 * finds the touches, and ShowTouchEffect places an effect: it loads the template on first use,
 * creates up to four instances, then reuses hidden ones from a queue. TryHideTouchEffect returns
 * shown effects to that queue once the shared timer runs out. init must run before Tick, because
 * showing an effect adds to the list it creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using TeldeRia.Common;
using TeldeRia.Common.Resource;
using UnityEngine.EventSystems;

public class TouchEffectMgr
{
    static TouchEffectMgr _instance;
    GameObject _TouchEffect;
    GameObject _LastTouchEffect;
    Queue<GameObject> _TouchEffects;
    List<GameObject> _WillToHideEffects;
    /// <summary>
    /// Counts the instances created so far, which caps Instantiate calls at _TouchEffectMaxNums.
    /// </summary>
    int _TouchEffectNums = 0;
    const int _TouchEffectMaxNums = 4;

    float lifeTime = 0.3f;

    /// <summary>
    /// Time of the most recent effect shown; all pending effects share this one value.
    /// </summary>
    float currentTime = 0;

    public static TouchEffectMgr Instance
    {
        get 
        {
            if (_instance == null)
            {
                _instance = new TouchEffectMgr();
            }
            return _instance;
        }
    }

    public void init()
    {
        InitObjectPool();
    }


    public void Tick()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                // Only touches over a UI element produce an effect.
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.phase == TouchPhase.Began)
                    {
                        ShowTouchEffect(Input.GetTouch(i).position);
                    }
                }
            }
        }
    }


    /// <summary>
    /// 初始化特效池
    /// </summary>
    void InitObjectPool()
    {
        if (null == _TouchEffects)
        {
            _TouchEffects = new Queue<GameObject>();
        }
        if (null == _WillToHideEffects)
        {
            _WillToHideEffects = new List<GameObject>();
        }
    }

    /// <summary>
    /// 点击特效
    /// </summary>
    void ShowTouchEffect(Vector3 pos)
    {
        pos = MainGame.currentMainGame.UICamera.ScreenToWorldPoint(pos);

        if (null == _TouchEffect)
        {
            // The template is not loaded yet, so this touch only requests it and shows nothing.
            NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/dianji_pingmu.unity3d"
                        , (NKAssetBundleLoadRequest obj) =>
                        {
                            _TouchEffect = obj.m_loadObj as GameObject;
                        }
                        , false, null, false, true);
        }
        else
        {
            if (_TouchEffectNums < _TouchEffectMaxNums)
            {
                _LastTouchEffect = GameObject.Instantiate(_TouchEffect);
                GameObject.DontDestroyOnLoad(_LastTouchEffect);
                _TouchEffectNums++;
            }
            else
            {
                // All four instances exist, so reuse comes only from the queue; if every instance
                // is still visible, this returns null and no effect is shown.
                _LastTouchEffect = TouchEffectSpwner();
            }
            if (null != _LastTouchEffect)
            {
                _WillToHideEffects.Add(_LastTouchEffect);

                _LastTouchEffect.SetActive(true);
                _LastTouchEffect.transform.localPosition = pos;

                currentTime = Time.time;
            }
        }
    }

    public void TryHideTouchEffect()
    {
        if (null == _WillToHideEffects || 0 >= _WillToHideEffects.Count) return;
        int currTouchEffectNum = _WillToHideEffects.Count;
        // Iterating backward keeps the indices valid while Remove shortens the list.
        for (int i = currTouchEffectNum - 1; i >= 0; i--)
        {
            var touchObj = _WillToHideEffects[i];
            // Because currentTime is shared, pending effects hide together: for touches at 1.0 s
            // and 1.2 s, both stay until Time.time passes 1.5 s.
            if (currentTime + lifeTime < Time.time)
            {
                RecycleTouchGround(touchObj);
                _WillToHideEffects.Remove(touchObj);
            }
        }
    }

    void RecycleTouchGround(GameObject go)
    {
        if (null != go)
        {
            go.SetActive(false);
            _TouchEffects.Enqueue(go);
        }
    }

    GameObject TouchEffectSpwner()
    {
        if (_TouchEffects.Count > 0)
        {
            return _TouchEffects.Dequeue();
        }
        return null;
    }
}
