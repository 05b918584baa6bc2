using System;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The revive window opened when the role dies (DieViewContext: "reliveTime|killMonsterID|killerObjID|reliveType").
/// It names the monster that killed the role and counts the seconds down; the role comes back where it fell, or at the
/// revival point of its map (ReliveMap.Xml), which the countdown's end chooses. The server's revival closes it.
/// SetCameraColorToGray turns the main camera's colour grading to grey (saturation 0) while the role is dead, and back off.
/// </summary>
public class DieView : BaseView
{
    private Text txt_killer, txt_time;
    private GameObject btn_here;
    private int timeLeft;

    private void Awake()
    {
        txt_killer = transform.Find("txt_killer").GetComponent<Text>();
        txt_time = transform.Find("txt_time").GetComponent<Text>();
        btn_here = transform.Find("btn_here").gameObject;
        btn_here.GetComponent<Button>().onClick.AddListener(GlobalMethod.RelifeOnOriginalPoint);
        transform.Find("btn_home").GetComponent<Button>().onClick.AddListener(RelifeAtHome);
        MonoEventManager.AddServerMsgListener(gameObject, (int)GS2CPackType.CMD_SPR_REALIVE, e =>
        {
            MonsterRealiveData realive = e.protoObj as MonsterRealiveData;
            if (realive != null && realive.RoleID == GameGlobal.Data.RoleID)
            {
                UISystem.Pop(UIType.DieView);
            }
        });
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        string[] info = ((string)UItype.Data).Split('|');
        timeLeft = Convert.ToInt32(info[0]);
        MonsterNode killer = DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(Convert.ToInt32(info[1]));
        txt_killer.text = killer == null ? string.Empty : string.Format(GameGlobal.GetLang("你被{0}击败了"), GameGlobal.GetLang(killer.SName));
        // A role that may only come back at home gets no button for here.
        btn_here.SetActive(Convert.ToInt32(info[3]) != (int)RoleReliveTypes.Home);
        ShowTime();
        InvokeRepeating("CountDown", 1f, 1f);
        SetCameraColorToGray(true);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        CancelInvoke("CountDown");
        SetCameraColorToGray(false);
    }

    private void CountDown()
    {
        timeLeft--;
        ShowTime();
        if (timeLeft <= 0)
        {
            CancelInvoke("CountDown");
            RelifeAtHome();
        }
    }

    private void ShowTime()
    {
        txt_time.text = string.Format(GameGlobal.GetLang("{0}秒后回城复活"), Mathf.Max(timeLeft, 0));
    }

    /// <summary>Back at the revival point of the map the role died on.</summary>
    private void RelifeAtHome()
    {
        NodeReliveMap node = DataTableManager.Get<ConfigReliveMap>().GetReliveMapNodeByDeadMapCode(GameGlobal.Data.roleData.MapCode);
        if (node != null)
        {
            GameNetworkManager.SpriteRealive(node.RelivePosX, node.RelivePosY, GameGlobal.Data.roleData.RoleDirection);
        }
    }

    public static void SetCameraColorToGray(bool gray)
    {
        ColorCorrectionCurves curves = GameGlobal.MainCamera == null ? null : GameGlobal.MainCamera.GetComponent<ColorCorrectionCurves>();
        if (curves != null)
        {
            curves.saturation = gray ? 0f : 1f;
            curves.enabled = gray;
        }
    }
}
