using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.EventSystem;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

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
    /// <summary>The role slots: an account's roles, then one slot that adds a role.</summary>
    public const int RoleSlots = 4;

    /// <summary>The previewed model of the selected role, or null.</summary>
    public GameObject roleModel;
    /// <summary>The selected role's id.</summary>
    public int RoleID;

    private RoleSelectorItem[] items = new RoleSelectorItem[RoleSlots];
    private Button btn_enter;

    private void Awake()
    {
        for (int i = 0; i < RoleSlots; i++)
        {
            items[i] = transform.Find("RoleList/RoleItem" + i).GetComponent<RoleSelectorItem>();
        }
        btn_enter = transform.Find("btn_enter").GetComponent<Button>();
        btn_enter.onClick.AddListener(btnEnterCallBack);
        MonoEventManager.AddServerMsgListener(gameObject, (int)GS2CPackType.RESPONSE_ROLELIST, Res_RoleList);
        MonoEventManager.Subscribe<int>(gameObject, "OpenDeleteRoleWithRoldId", "RoleSelector", OpenDeleteRole);
    }

    /// <summary>
    /// Loads the role scene (RoleCreateManager's) when it is not there yet, then asks the game
    /// server for the account's roles; Res_RoleList shows them.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        if (null == RoleCreateManager.mInstance)
        {
            ChuanJueLoad cj = new GameObject().AddComponent<ChuanJueLoad>();
            cj.CalbackCom = () =>
            {
                RoleCreateManager.mInstance.cjLoad = cj;
                GameNetworkManager.RequireRoleSelectorData();
            };
            return;
        }
        GameNetworkManager.RequireRoleSelectorData();
    }

    /// <summary>
    /// An account with no role goes straight to the role creator, which then leads back to login.
    /// Otherwise each role fills a slot, the next slot adds a role, and the first role is selected.
    /// </summary>
    private void Res_RoleList(NetworkEventArgs e)
    {
        List<RoleDataSelect> roles = e.protoObj as List<RoleDataSelect> ?? new List<RoleDataSelect>();
        if (roles.Count == 0)
        {
            UISystem.Push(new RoleCreatorContext(), false);
            return;
        }
        for (int i = 0; i < RoleSlots; i++)
        {
            items[i].gameObject.SetActive(i <= roles.Count);
            if (i < roles.Count)
            {
                items[i].SetContent(roles[i].RoleID, roles[i].RoleName, roles[i].Level.ToString(), roles[i].Occupation, roles[i].RoleSex, this);
            }
            else if (i == roles.Count)
            {
                items[i].SetAdd();
            }
        }
        LogicEvnetSystem.Publish("RoleItemSelected", "RoleSelector", roles[0].RoleID);
    }

    private void btnEnterCallBack()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
        GameGlobal.Data.CurrentSession.RoleID = RoleID;
        GameNetworkManager.InitPlayGame();
    }

    /// <summary>
    /// The removal is confirmed first; the server answers it with the role list as it then stands.
    /// </summary>
    private void OpenDeleteRole(int rid)
    {
        string[] buttons = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("确定要删除该角色吗？"), buttons, delegate (int index)
        {
            if (index == 2)
            {
                GameNetworkManager.RemoveRole(rid);
            }
        });
    }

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
