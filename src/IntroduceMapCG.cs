/*
 * Plays the sworn-oath cutscene on the child named "CG". PlayCG starts a coroutine that steps
 * through the current team's roles and calls PlayMasterCG with an empty callback. StartCG pushes
 * the SwornCG view context and hides the UI root. StateChange publishes a fixed story line under
 * "SwornCG" for indices 1 to 3. EndCG stops the cutscene, closes that view, restores the UI root,
 * invokes finishAction and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic; 
using TeldeRia.Common.Data; 
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using UnityEngine;
using CinemaDirector;
using UIFramework; 

public class IntroduceMapCG: MonoBehaviour
{
    Cutscene CG;
    public Action finishAction;
 
    public void Awake()
    {
        CG = transform.Find("CG").GetComponent<Cutscene>();
    }

    static Action bog;
    public void PlayCG()
    {
        StartCoroutine(LoadModels());
        if(CG != null)
            CG.PlayMasterCG(() =>
             {
                 
             });
    }

 

    /// <summary>
    /// Ends at once when there is no current team or role list. Otherwise it waits 0.5 s per
    /// member, so three members take about 1.5 s.
    /// </summary>
    IEnumerator LoadModels()
    {
        TeamData team = GameGlobal.Data.CurrentTeamData;
        if (team == null || team.TeamRoles == null)
        {
            yield break;
        }
        WaitForSeconds waitSec05 = new WaitForSeconds(0.5f);
        for (int i = 0; i < team.TeamRoles.Count; i++)
        {
            TeamMemberData data = team.TeamRoles[i];
            yield return waitSec05;
        }
    }

     
    public void StartCG()
    {
        // The view context is pushed before the UI root is switched off.
        UISystem.Push(new SwornCGContext(new SwornStoryData()));
        UISystem.SwitchRoot(false, true);
    }
    public void EndCG()
    {
        CG.Stop();
        UISystem.CloseView(UIType.SwornCGView, false);
        UISystem.SwitchRoot(true,true);

        // finishAction runs before Destroy is requested. Unity defers the actual destruction to
        // the end of the frame, so the object still exists inside the callback.
        if (finishAction != null)
            finishAction();
        GameObject.Destroy(gameObject);
    }
    public  void AnimChange(int index)
    {
    }


    public void StateChange(int index)
    {
        // Index 0 and any index outside 1 to 3 publish nothing. Each of 1 to 3 publishes a new
        // SwornStoryData carrying one fixed line as the only event argument.
        switch (index)
        {
            case 0:
                break;
            case 1:
                LogicEvnetSystem.Publish("SwornCG", LogicEventName.GROUP_UI, new object[] {
                    (new SwornStoryData() { roleDes = "愿伟大的诸神见证这庄严的宣誓，愿您为您的子嗣降下神圣的祝福。" })
                });
               
                break;
            case 2:
                LogicEvnetSystem.Publish("SwornCG", LogicEventName.GROUP_UI, new object[] {
                    (new SwornStoryData() { roleDes = "我等将在此歃血为盟，缔结友谊的契约。" })
                });
                break;
            case 3:
                LogicEvnetSystem.Publish("SwornCG", LogicEventName.GROUP_UI, new object[] {
                    (new SwornStoryData() { roleDes = "从今以后，生死相托，至死不渝。" })
                });
                break;
        }
    }

 
    /// <summary>
    /// Occupation values 0 to 3 map to fixed prefixes, and any other value maps to an empty string.
    /// </summary>
    string GetOccupationName(int oc)
    {
        switch (oc)
        {
            case 0:
                return "ZS_";
            case 1:
                return "FS_";
            case 2:
                return "GS_";
            case 3:
                return "ZL_";
            default:
                return string.Empty;
        }
    }
}
