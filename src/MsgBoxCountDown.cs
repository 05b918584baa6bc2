/*
 * Counts down a message box's seconds and appends a red rounded-seconds suffix to its first child
 * Text each frame. At zero it either strips the suffix and re-enables the target's Button
 * (auto-close mode) or invokes whichever callbacks were set. SetContent or SetContent2 must be
 * called first to start the countdown, and RefreshTime resets the remaining time.
 */
using TeldeRia.Common.Data;
using System;
using UnityEngine;
using UnityEngine.UI;


public class MsgBoxCountDown : MonoBehaviour
{
    private Text txt;
    private float cd;
    private UnityEngine.Events.UnityAction callback;

    private Action<GameObject> callback2;
    private GameObject callback2_args;
    private bool bStart = false;

    private bool isAutoClose;
    private GameObject target;

    /// <param name="go">需要监听的的消息框GameObject</param>
    /// <param name="c">时间</param>
    /// <param name="ua">回调函数</param>
    public void SetContent(GameObject go, int c, UnityEngine.Events.UnityAction ua)
    {
        bStart = true;
        this.txt = go.GetComponentInChildren<Text>();
        this.cd = c;
        this.callback = ua;
    }

    public void SetContent2(GameObject go, int c, Action<GameObject> ua, GameObject obj, bool _isAutoClose = false)
    {
        bStart = true;
        this.txt = go.GetComponentInChildren<Text>();
        this.cd = c;
        this.callback2_args = obj;
        this.callback2 = ua;
        this.isAutoClose = _isAutoClose;
        target = go;
    }

	public void RefreshTime(int time)
	{
		cd = time;
	}

    void Update()
    {
        if (!bStart)
            return;

        cd -= Time.deltaTime;

        if(cd <= 0)
        {
            bStart = false;

            if (isAutoClose)
            {
                string content = this.txt.text;
                // Splitting at '<' drops the colour suffix, so the base text must not contain '<'.
                content = content.Split('<')[0];
                this.txt.text = content;
                Button button = target.transform.GetComponent<Button>();
                button.enabled = true;
                // Returning here skips both callbacks and keeps the suffix from being rewritten.
                return;
            }

            if (callback != null)
            {
                callback();
            }

            if (callback2 != null)
            {
                callback2(callback2_args);
            }
        }

        string txt = this.txt.text;
        // Rounds to the nearest second: cd 2.4 gives (int)2.9 = 2, and cd 2.6 gives 3.
        txt = txt.Split('<')[0] + "<color=#ff0000>(" + ((int)(cd+0.5f)) + ")</color>";
        this.txt.text = txt;
    }
}
