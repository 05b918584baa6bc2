/*
 * Runs the sworn cutscene for the current team. PlayCG hides the ShadowPorject object, starts a
 * coroutine that builds one model per member at Roles_Pos and starts the Cutscene child CG. Models
 * are created half a second apart, and their Animators and occupations are collected in paired
 * lists for AnimChange. StateChange publishes localized lines to the UI, and EndCG restores the
 * scene, calls finishAction and destroys the object.
 */
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CinemaDirector;
using TeldeRia.Common.EvnetSystem;

public class SwornCG : MonoBehaviour
{
    public Transform[] Roles_Pos;
    /// <summary>
    /// Filled in callback order together with R_Occupation, so index i of both lists describes the
    /// same model.
    /// </summary>
    List<Animator> R_Anim = new List<Animator>(5);
    List<int> R_Occupation = new List<int>(5);
    Cutscene CG;
    public Action finishAction;

    private GameObject m_ShadowObj;

    public void Awake()
    {
        CG = transform.Find("CG").GetComponent<Cutscene>();
        m_ShadowObj = GameObject.Find("ShadowPorject");
    }

    // 播放cg
    public void PlayCG()
    {
        HideNPC(true);
        HideShadow(true);
        StartCoroutine(LoadModels());
        if (CG != null)
        {
            CG.PlayMasterCG(() =>
            {
                //播放完成后
            });
        }
        if (WorldSystem.Instance.TragetCharInfo != null)
        {
            WorldSystem.Instance.ClearTargetCharInfo();
        }
    }

    void HideNPC(bool state)
    {
    }

    /// <summary>
    /// Only the first SwornPlayManager.memCount roles get a model: with memCount 3 and five roles,
    /// slots 0 to 2 are built with three half-second waits, and the rest are skipped without
    /// waiting. Roles_Pos needs at least that many entries.
    /// </summary>
    private IEnumerator LoadModels()
    {
        TeamData team = GameGlobal.Data.CurrentTeamData;
        if (team == null || team.TeamRoles == null)
        {
            yield break;
        }
        R_Anim.Clear();
        // One WaitForSeconds instance is reused for every wait.
        var waitSec05 = new WaitForSeconds(0.5f);
        for (int i = 0; i < team.TeamRoles.Count; i++)
        {
            if (i > SwornPlayManager.Instance.memCount - 1)
            {
                continue;
            }
            var data = team.TeamRoles[i];
            var openDressList = GameGlobal.GetOpenClothesByGoodsData(data.DressList, data.DressShowList);
            GlobalMethod.CreatePlayer3dModel(data.Occupation, data.RoleSex, Roles_Pos[i], data.GoodsData, data.WingData, openDressList, 1f, (GameObject go) =>
            {
                if (go != null)
                {
                    go.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    var anim = go.GetComponent<Animator>();
                    R_Anim.Add(anim);
                    R_Occupation.Add(data.Occupation);
                    GlobalMethod.HideWuqi(anim.gameObject);
                }
            }, NDKRoleSpore.AniControllerName.Other);

            yield return waitSec05;
        }
    }

    /// <summary>
    /// Closes all views, pushes the SwornCGContext view, switches the UI root and publishes
    /// EVE_MoveMainCityLotus with a zero vector.
    /// </summary>
    public void StartCG()
    {
        UISystem.PopAllView(true);
        UISystem.Push(new SwornCGContext(new SwornStoryData()), false);
        UISystem.SwitchRoot(false, true);
        LogicEvnetSystem.Publish(LogicEventType.EVE_MoveMainCityLotus, Vector3.zero);
    }

    /// <summary>
    /// Shows the shadow and weapons, closes SwornCGView and switches the root back; finishAction
    /// runs before Destroy, which only takes effect at frame end.
    /// </summary>
    public void EndCG()
    {
        CG.Stop();
        HideNPC(false);
        HideShadow(false);
        foreach (var anim in R_Anim)
        {
            GlobalMethod.ShowWuqi(anim.gameObject);
        }
        UISystem.CloseView(UIFramework.UIType.SwornCGView, false);
        UISystem.SwitchRoot(true,true);

        if (finishAction != null)
        {
            finishAction();
        }
        Destroy(gameObject);
    }

    public void AnimChange(int index)
    {
        // Skips when the two lists are out of step, so no Animator is paired with another model's
        // occupation.
        if (R_Occupation.Count != R_Anim.Count)
        {
            return;
        }
        switch (index)
        {
            case 0:
                break;
            case 1:
                for (int i = 0; i < R_Occupation.Count; i++)
                {
                    if (R_Anim[i] != null)
                    {
                        R_Anim[i].Play(GetOccupationName(R_Occupation[i]) + "Jiebai");
                    }
                }
                break;
        }
    }

    public void StateChange(int index)
    {
        // Indexes 1 to 3 each publish one localized line from GetLang to UI listeners; other
        // indexes do nothing.
        switch (index)
        {
            case 0:
                break;
            case 1:
                LogicEvnetSystem.Publish("SwornCG", LogicEventName.GROUP_UI, new SwornStoryData() { roleDes = GameGlobal.GetLang("愿伟大的诸神见证这庄严的宣誓，愿您为您的子嗣降下神圣的祝福。") });
                break;
            case 2:
                LogicEvnetSystem.Publish("SwornCG", LogicEventName.GROUP_UI, new SwornStoryData() { roleDes = GameGlobal.GetLang("我等将在此歃血为盟，缔结友谊的契约。") });
                break;
            case 3:
                LogicEvnetSystem.Publish("SwornCG", LogicEventName.GROUP_UI, new SwornStoryData() { roleDes = GameGlobal.GetLang("从今以后，生死相托，至死不渝。") });
                break;
        }
    }

    private string GetOccupationName(int oc)
    {
        switch (oc)
        {
            case 0: return "ZS_";
            case 1: return "FS_";
            case 2: return "GS_";
            case 3: return "ZL_";
            default: return string.Empty;
        }
    }

    /// <summary>
    /// true deactivates the shadow object and false reactivates it; returns false when Awake found
    /// no ShadowPorject.
    /// </summary>
    bool HideShadow(bool state = true)
    {
        if (m_ShadowObj != null)
        {
            m_ShadowObj.gameObject.SetActive(!state);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns off player control and registers this object with SwornPlayManager as soon as it
    /// starts.
    /// </summary>
    void Start()
    {
        MainGame.currentMainGame.EnableAllControl = false;
        SwornPlayManager.Instance.swornCGObj = gameObject;
    }

    void OnDestroy()
    {
    }
}
