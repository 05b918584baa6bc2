/*
 * Schedules scripted speech-bubble lines and draws each one on screen. PlotBubble holds a talk's
 * lines and decides when each is due, measured from its start time. It hands each due line to
 * SpeechBubbleManager.single.playOneBubbles together with a flag marking the last line.
 * CheckNextBubble only advances when it is called, so it has to be polled for lines to come out.
 * SpeechBubbleUI wraps and localises one line, follows a transform and hides itself once its
 * duration runs out. When the flagged last line of a matching talker team expires, it also clears
 * NpcType 1 NPCs and notifies the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

using TeldeRia.Client.GameObjects;
using TeldeRia.Util;
using TeldeRia.Common.Data;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using Spine.Unity;
using Spine;
using TeldeRia.Common.Config;
using DG;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRia.Client;
using TeldeRia.Common.Manager;

public class PlotBubble
{
    /// <summary>
    /// 气泡配置内容
    /// </summary>
    List<BubbleTalk> BubbleTalkList; 
    /// <summary>
    /// 气泡顺序计数器
    /// </summary>
    int step;
    
    /// <summary>
    /// 开始时间
    /// </summary>
    float startTime;

    public TalkTeam talkTeam;//气泡配表数据

    /// <summary>
    /// One flag per line, true while that line is still due in the current pass. A flag goes false
    /// once its line is handed over, and every flag is set back to true when a cooled-down pass
    /// restarts.
    /// </summary>
    public bool[] isPlayBubblelist;
    public bool isStop;
    public PlotBubble(List<BubbleTalk> plot,TalkTeam talkset)
    {
        step = 0;
        talkTeam = talkset;
        isStop = false;

        // Time origin of the current pass; each line's BeginTime is measured from it.
        startTime = Time.time;

        BubbleTalkList = plot;
        isPlayBubblelist = new bool[BubbleTalkList.Count];
        for (int i = 0; i < isPlayBubblelist.Length; i++)
        {
            isPlayBubblelist[i] = true;
        }
    }
    //此句话是否结束
    public bool TheSpeechIsEnd()
    {
        // With ColdDown 0 the talk plays once, and this turns true after the last line. With a
        // positive ColdDown the talk restarts, so this never reports an end.
        if (step >= BubbleTalkList.Count && talkTeam.ColdDown == 0)//说完这段话气泡内容结束，且不是循环播放
        {
            return true;
        }
        return false;
    }
    //检查该显示那句话了
    public void CheckNextBubble()
    {
        // While bubbles are hidden, neither step nor the flags move. Lines that fell due in the
        // meantime all play on the first call after the setting is cleared.
        if (GameGlobal.Data.SysSetting.HideChatPopupWin)
            return;

        if (isStop)
            return;

        // Random mode ignores BeginTime. Each time ColdDown seconds pass, one random line plays
        // with the end flag false. With ColdDown 0 nothing ever plays in this mode.
        if (talkTeam.PlayType == 2)//随机播放
        {
            if (talkTeam.ColdDown > 0)//有冷却时间
            {
                if (startTime + talkTeam.ColdDown < Time.time)
                {
                    startTime = Time.time;
                    step++;
                    PlayRandomPlot();
                }
                
            }
        }
        else//原来的播放模式
        {
            //全部播放完毕 且 时间到了
            if (step >= BubbleTalkList.Count && talkTeam.ColdDown > 0)
            {
                step = 0;
                // Pushing startTime ColdDown seconds into the future keeps Time.time - startTime
                // negative, so no line is due until the cooldown has passed. For example, with
                // ColdDown 5 a line with BeginTime 1 replays about 6 s after the reset.
                startTime = talkTeam.ColdDown + Time.time;
                for (int i = 0; i < isPlayBubblelist.Length; i++)
                {
                    isPlayBubblelist[i] = true;
                }
            }

            // Every due line that has not played yet goes out in the same call, so several can
            // play in one frame. step is raised before TheSpeechIsEnd is evaluated, so with
            // ColdDown 0 the line that brings step up to the list count carries the end flag true.
            for (int i = 0; i < BubbleTalkList.Count; i++)
            {
                if (isPlayBubblelist[i] && BubbleTalkList[i].BeginTime < Time.time - startTime)
                {
                    step++;
                    PlayPlot(BubbleTalkList[i], TheSpeechIsEnd());
                    isPlayBubblelist[i] = false;
                }
            }
        }

    }

    /// <summary>
    /// 播放气泡内容
    /// </summary>
    public void PlayPlot(BubbleTalk bubbleTalk,bool IsEnd)
    {
        SpeechBubbleManager.single.playOneBubbles( bubbleTalk, IsEnd);

    }
    /// <summary>
    /// 播放随机气泡内容
    /// </summary>
    public void PlayRandomPlot()
    {
        // The integer Random.Range excludes its maximum, so the index runs from 0 to Count - 1.
        PlayPlot(BubbleTalkList[UnityEngine.Random.Range(0, BubbleTalkList.Count)], false);
    }

}

public class NpcBubbleData
{
    public Transform tranNpc;
    public int TalkTeam;
    public int distance;
}

public class RoleBubbleData
{
    public int RoleID;
    public string text;
    public float durationtime;
    public RoleBubbleData()
    {
        RoleID = 0;
        text = null;
        durationtime = 2;
    }
    /// <summary>
    /// Restores the constructor defaults: no role, no text and a 2-second duration.
    /// </summary>
    public void ReSet()
    {
        RoleID = 0;
        text = null;
        durationtime = 2;
    }
}
  
public class SpeechBubbleUI : MonoBehaviour
{
    /// <summary>
    /// 气泡显示的TEXT
    /// </summary>
    private LinkImageText showText;
    /// <summary>
    /// 气泡ID
    /// </summary>
    public int SpeechID;
    /// <summary>
    /// 持续显示时间
    /// </summary>
    private float DurationTime;
    /// <summary>
    /// 开始时间
    /// </summary>
    public float StartTime;
    /// <summary>
    /// 挂的模型
    /// </summary>
    private Vector3 hangPointLocalPostion;

    /// <summary>
    /// 文字所占行数
    /// </summary>
    public int LineNum;

    /// <summary>
    /// 当前气泡的角色ID
    /// </summary>
    public int RoleId;

    private Transform target; 

    bool isEnd;
    Camera UICamera;

    Image bg;
    GameObject TextObj;

    /// <summary>
    /// The setter runs the value through emoji formatting with true; the getter returns the already
    /// formatted text.
    /// </summary>
    public string ShowText
    {
        get 
        {
            return showText.text;
        }
        set
        {
            showText.text = GameChatLogic.GetEmojiFormatText(  value  , true);
        }
    }
    /// <summary>
    /// Needs a child named "Text" carrying LinkImageText and an Image on this object.
    /// </summary>
    void Awake()
    {
        showText = transform.Find("Text").GetComponent<LinkImageText>();
        bg = gameObject.GetComponent<Image>();
        TextObj = transform.Find("Text").gameObject;
    }

    /// <summary>
    /// Once DurationTime seconds have passed since StartTime, this hides the bubble and returns
    /// true. Later calls do the same again, since nothing here moves StartTime.
    /// </summary>
    public bool Jugdelifetime()
    { 
        if ((StartTime + DurationTime) < Time.time)
        {
            ShowTimeOver();
            return true;
        }
        return false;
    }

    public float offset = 2.0f;
    public float poxlOffetPerCentage = 0.02f;
    /// <summary>
    /// 显示时间到，该隐藏气泡
    /// </summary>
    public void ShowTimeOver()
    {
        target = null;
        
        // Cleanup runs only for a bubble shown as the last line whose SpeechID passes
        // JudgeSpeechIDisBaoTu. Every NpcType 1 NPC is removed and its object destroyed, then the
        // server is told. Clearing isEnd limits this to once per InitShow.
        if (isEnd)
        {
            if (SpeechBubbleManager.single.JudgeSpeechIDisBaoTu(SpeechID))
            {
                Dictionary<int, NpcInfo> npcs = WorldSystem.Instance.Npcs;
                // The list comes from ListCache and is given back at the Release call after the
                // loop.
                List<NpcInfo> values = npcs.GetValues(ListCache<NpcInfo>.Acquire());
                for (int i = 0, imax = values.Count; i < imax; ++i)
                {
                    NpcInfo npc = values[i];
                    if (npc.NpcType == 1)
                    {
                        WorldSystem.Instance.NpcMgr.RemoveNpc(npc.Id);
                        GameSystem.DestroyGameObject(npc.Id);
                    }
                }
                ListCache<NpcInfo>.Release(ref values);

                GameNetworkManager.SpriteSpeechBubbleEnd(SpeechID);//气泡结束，通知服务器
                isEnd = false;
            }

        }
        HideOrShow(false);
    }
    /// <summary>
    /// 初始化要显示的内容
    /// </summary>
    public void InitShow(Transform t,BubbleTalk bubbleTalk,bool isEnd)
    {
        ShowText = string.Empty;
        string tmpText = GameGlobal.GetLang( bubbleTalk.Bubble );
        string str = GameChatLogic.GetEmojiFormatText( tmpText, false );
        // Only the plain text before the first '<' is wrapped. sArray[1] keeps everything from
        // the first '<' onward, later tags included, and is appended unwrapped.
        int index = str.IndexOf('<');
        string tagText =string.Empty;
        if (index != -1)
        {
            string[] sArray = str.Split(new char[] { '<' }, 2);
            str = sArray[0];
            tagText = sArray[1].Insert(0, "<");
        }
        // Inserts a break every 15 characters of the tag-free prefix. A 20-character text gets one
        // break after the 15th, and an exactly 15-character text gets none. The positions are
        // counted in the string as it grows, so breaks already inserted count toward the next 15.
        int lineLength = str.Length / 15;//每行字数
        for (int i = 0; i <= lineLength; i++)
        {
            if (i == 0)
                continue;
            if (str.Length != i * 15)
            {
                str = str.Insert(i * 15, "\n");
            }
        }
        if (index != -1)
        {
            str += tagText;
        }
        // The rebuilt text goes through GetLang again and then through the setter's emoji
        // formatting.
        ShowText = GameGlobal.GetLang(str);
        
        target = t;
        this.showText.gameObject.transform.localPosition = new Vector3(0, 0, -0.1f);
        // EndTime is used as a duration counted from StartTime, not as an absolute time.
        DurationTime = bubbleTalk.EndTime;
        StartTime = Time.time;
        SpeechID = bubbleTalk.TalkerTeam;
        RoleId = bubbleTalk.TalkID;
        UICamera = SpeechBubbleManager.single.uiCam;

        // The follow component is reused when the same bubble is initialised again.
        UIFollowTarget follow = gameObject.GetComponent<UIFollowTarget>();
        if (follow == null)
            follow = gameObject.AddComponent<UIFollowTarget>();

        follow.Target = t;
        follow.pixelOffetPercentage = 0.08f;
        this.isEnd = isEnd; 
        HideOrShow( true);
    }

    /// <summary>
    /// Shows and hides by scale, so the object stays active. SetAsLastSibling draws a shown bubble
    /// above its siblings.
    /// </summary>
    public void HideOrShow(bool isshow)
    {
        if (isshow)
        {
            gameObject.transform.SetAsLastSibling();
            gameObject.transform.localScale = Vector3.one;
        }
        else
        {
            gameObject.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Unity renderer visibility callbacks; they reuse the same scale toggle.
    /// </summary>
    private void OnBecameInvisible()
    {
        HideOrShow( false);
    }
    void OnBecameVisible()
    {
        HideOrShow( true);
    }

}
