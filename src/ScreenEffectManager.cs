/*
 * Hides the UI root, loads an effect asset through the asset-bundle loader and shows it under the
 * UI camera for a set delay. CreateEffectAndShutUI passes the delay and the finish action on the
 * load request, and loadEffectDone reads them back, takes an instance from the object pool and
 * starts a one-shot timer that carries them in pintu01_2TimerArgs. EndCallback runs the action,
 * reopens the UI, destroys the effect and removes the load request. One static timer is shared, so
 * each new effect overwrites the reference the skip button disposes.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using TeldeRia.Util;
using System;
using UnityEngine;
using UnityEngine.UI;


public class ScreenEffectManager : MonoBehaviour
{
    /// <summary>
    /// Holds only the most recently started timer, which OnClickSkip disposes.
    /// </summary>
    private static NKTimer timer;

    // 这是一个自定义的时间参数类
    public class pintu01_2TimerArgs : EventArgs
    {
        /// <summary>
        /// 效果播完后调用
        /// </summary>
        public Action act;
        /// <summary>
        /// 叠加的特效Obj
        /// </summary>
        public GameObject effectObj;

        /// <summary>
        /// 资源对象，用于做移除销毁用途
        /// </summary>
        public NKAssetBundleLoadRequest req;
    }

    /// <summary>
    /// loadEffectDone reads m_sysUser as the delay and m_sysUser1 as the action, matching the order
    /// in which delayTime and act are passed here.
    /// </summary>
    public static void CreateEffectAndShutUI(string path, float delayTime, Action act)
    {
        //关闭ui
        UISystem.SwitchRoot(false, true);

        //播放特效
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack(
            path, 
            loadEffectDone, 
            delayTime, 
            act, 
            null, 
            null, 
            false, 
            true);
    }

    private static void loadEffectDone(NKAssetBundleLoadRequest req)
    {
        if (req.m_loadObj == null)
            return;

        GameObject loadObj = req.m_loadObj as GameObject;
        // Unboxing cast; it throws unless m_sysUser holds a boxed float.
        float delayTime = (float)req.m_sysUser;
        Action act = req.m_sysUser1 as Action;

        NKPoolObject poolObj = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("CommonObjPool", req.m_path, req.m_loadObj as GameObject, -1);
        GameObject obj = poolObj.m_object;

        if (obj == null)
        {
            return;
        }

        obj.SetActive(true);

        var skip = obj.transform.Find("Image/Skip");
        if (skip != null)
        {
            //跳过按钮点击
            skip.GetComponent<Button>().onClick.AddListener(OnClickSkip);
        }

        //NKTimer 回调时变量传递的自定义类
        var args = new pintu01_2TimerArgs();
        args.act = act;
        args.effectObj = obj;
        args.req = req;

        obj.transform.SetParent(GameGlobal.UICamera.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.rotation = Quaternion.Euler(Vector3.zero);
        obj.transform.localScale = Vector3.one;

        timer = new NKTimer("pintu01_2Timer");
        // Times of 1 with an interval of the delay, for example 2.5 seconds, set up a single
        // 2.5-second wait, and Args hands the state to EndCallback.
        timer.Times = 1;
        timer.Interval = TimeSpan.FromSeconds(delayTime);
        timer.Tick = TickCallback;
        timer.EndCallBack = EndCallback;
        timer.Args = args;
        timer.Start();
    }

    /// <summary>
    /// Left empty; the work is done in EndCallback.
    /// </summary>
    private static void TickCallback(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// 执行结束关闭计时器
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private static void EndCallback(object sender, EventArgs args)
    {
        // Args of any other type do nothing, so the UI stays closed.
        var timerArgs = args as pintu01_2TimerArgs;
        if (timerArgs != null)
        {
            if (timerArgs.act != null)
            {
                timerArgs.act();
            }
            //开启ui
            UISystem.SwitchRoot(true, true);
            if (timerArgs.effectObj != null)
                GameObject.Destroy(timerArgs.effectObj);
            //移除  移除特效加载时使用的 req, 否则对象池无法移除
            if (timerArgs.req != null)
                NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(timerArgs.req.m_path);
        }
    }

    /// <summary>
    /// Clearing the field makes a second click find null and do nothing.
    /// </summary>
    private static void OnClickSkip()
    {
        if (timer != null) { timer.Dispose(); timer = null; }
    }
}
