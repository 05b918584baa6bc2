/*
 * Polls on a 0.2 s timer while the follow-leader flag is set, asking the server for the team
 * leader's position. It turns the flag off when this client is itself the leader.
 */
using UnityEngine;
using TeldeRia.Client.Scene;
using TeldeRia.Util;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia;

public class MainUI_IsRoadAutoFinding : MonoBehaviour
{
    public static MainUI_IsRoadAutoFinding shared;
    private TeldeRia.Util.NKTimer Timer;

    public void Awake()
    {
        // Awake both publishes this instance through shared and starts polling.
        shared = this;
        StartTimer();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void StopTimer()
    {
        if (Timer != null)
        {
            // Detaches the handler, stops the timer and drops it, so StartTimer can create a fresh
            // one.
            Timer.Tick = null;
            Timer.Stop();
            Timer = null;
        }
    }

    void StartTimer()
    {
        // This guard keeps a second call from starting another timer.
        if (Timer != null)
            return;
        Timer = new NKTimer("ActivitySchedule_Timer");
        Timer.Interval = System.TimeSpan.FromSeconds(0.2f);
        Timer.Tick += new DispatcherTimerEventHandler(Timer_Tick);
        Timer.Start();
    }

    void Timer_Tick(object sender, object e)
    {
        if (GameGlobalData.IsToFollowLeader)
        {
            if (TeamManager.MyIsLeader()) //如果自己是队长的话	- 则不需要继续获得远程队长信息
            {
                GameGlobalData.IsToFollowLeader = false;
                return;
            }

            // The request is sent only while team data exists, and the flag stays set so polling
            // keeps trying.
            if (GameGlobal.Data.CurrentTeamData != null)
            {
                GameNetworkManager.S_GetRolePos(GameGlobal.Data.CurrentTeamData.LeaderRoleID);
            }
        }


    }

}
