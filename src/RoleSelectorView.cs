using System;
using UIFramework;
using UnityEngine;

/// <summary>
/// The role selection screen. It keeps the login server connection alive with the same static
/// timer as RoleCreatorView, so the timer carries over between the two screens.
/// </summary>
public class RoleSelectorView : BaseView
{
    /// <summary>The occupation the role creator starts on; -1 for none (the creator picks one).</summary>
    public static int defaultOccups = -1;
    /// <summary>When the last keep-alive reply came, in ms; -1 while keep-alive is off, 0 until the first reply.</summary>
    public static long lastReceiveKeepAliveTick = -1;
    public static float keepAliveNow;
    /// <summary>Seconds between keep-alives, half the 10 s after which a missing reply counts as lost.</summary>
    public static float keepAliveInterval = 5f;

    /// <summary>The previewed model of the selected role, or null.</summary>
    public GameObject roleModel;
    /// <summary>The selected role's id.</summary>
    public int RoleID;

    private void Update()
    {
        keepAliveNow += Time.deltaTime;
        if (keepAliveNow > keepAliveInterval)
        {
            keepAliveNow = 0;
            GameNetworkManager.LoginKeepAlive();
        }
        long now = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        if (lastReceiveKeepAliveTick <= 0)
        {
            lastReceiveKeepAliveTick = now;
        }
        else if (lastReceiveKeepAliveTick < now - 10000)
        {
            GameSceneNode.Instance.BackToLogin();
        }
    }
}
