/*
 * Shows a skill-unlock tip. When the view enters with an UnLockTipsModel, it hides the main UI
 * icons, announces the unlock, and places the tip over the matching skill button. It then starts a
 * one-shot three-second timer that closes the view. The close button closes it early and disposes
 * the timer.
 */
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class UnLockTips : BaseView
{
    private NKTimer timer;
    
    private UnLockTipsModel utm;

    private Transform tip;

    private void Awake()
    {
        var closeGo = transform.Find("Close");
        if (closeGo != null)
        {
            closeGo.GetComponent<Button>().onClick.AddListener(OnClickClose);
        }
        tip = transform.Find("Tip");
    }

    private void OnClickClose()
    {

        if (timer != null)
        {
            timer.Dispose();
        }
        // The open check means a close that comes after the timer has already popped the view does
        // nothing more.
        if (UISystem.IsUIOpen(UIType.UnLockTips)) { UISystem.Pop(UIType.UnLockTips); }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        utm = UItype.Data as UnLockTipsModel;
        // Without a model nothing else runs, so no timer is started and the view stays open until
        // it is closed by hand.
        if (utm == null)
        {
            return;
        }

        LogicEvnetSystem.Publish("SetMainIconShow", "mainui", false, false);
        SkillLogicData sd = null;
        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(utm.skillFull, out sd))
        {
            int index = utm.index;
            int skillId = utm.skillFull;
            LogicEvnetSystem.Publish("even_skill_unlock", LogicEventName.GROUP_UI, index, skillId);

            // The button key is one lower than the model index, so index 3 looks up "Skill2".
            var go = SystemOpenManager.Instance.allSystemBtn["Skill" + (index - 1).ToString()];
            Vector3 Pos = go.transform.position;
            if (tip != null) tip.position = Pos;
        }
        timer = new NKTimer("UnlockSkillTimer");
        timer.Interval = TimeSpan.FromSeconds(3);
        timer.Tick = new DispatcherTimerEventHandler(UnlockSkillTimerTick);
        timer.Times = 1;
        timer.Start();
    }

    void UnlockSkillTimerTick(object sender, EventArgs args)
    {
        if (UISystem.IsUIOpen(UIType.UnLockTips))
        {
            UISystem.Pop(UIType.UnLockTips);
        }
    }
}

public class UnLockTipsModel
{
    public int index{get;set;}
    public int skillFull { get; set; }
}
