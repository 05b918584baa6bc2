/*
 * Runs a timed client trigger event that transforms the player's character and later reverts it.
 * Start puts the event in the check state, and Update then polls the trigger until the player
 * enters; CallWait can force entry instead. Entry applies the transformation and starts the
 * countdown. When the countdown passes zero, End reverts the figure, removes the event from
 * ClientEventMgr and calls the next event if one is set. The transform id and duration come from
 * the event node given to the constructor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Client.Scene;
using TeldeRia.Util;

public class TransFigureClientEvent : ClientEvent
{
    protected bool _isTriggered = false;
    /// <summary>
    /// Seconds left, taken from data.targetID in the constructor and counted down in updateUpdate.
    /// </summary>
    protected float time = 10;
    private int transId = 0;

    public TransFigureClientEvent(ClientTriggerEventNode data)
        : base(data)
    {
        time = data.targetID;
        int[] datas = NKConvert.String2IntArray(data.targetValue, ',');
        // targetValue holds comma-separated transform ids, and RoleSex indexes into them; with
        // fewer than two ids, transId stays 0.
        if (datas != null && datas.Length >= 2)
        {
            transId = datas[GameGlobal.Data.roleData.RoleSex];
        }
    }

    public bool IsTriggered
    {
        get { return _isTriggered; }
    }

    public override void Start()
    {
        // Returns early when data is null or the event has already ended.
        if (checkEvent())
            return;
        if (IsTriggered)
        {
            End();
            return;
        }
        state = ClientTriggerState.CHECK;
    }

    public override void Update()
    {
        if (checkEvent())
            return;

        if (state == ClientTriggerState.CHECK)
            updateCheck();
        else if (state == ClientTriggerState.UPDATE)
            updateUpdate();
    }


    public override void End()
    {
        onTransFigureBack();
        state = ClientTriggerState.END;
        ClientEventMgr.Mgr.Remove(this);
        if (data.NextId > 0)
        {
            ClientEventMgr.Mgr.CallNext(data.NextId);
        }
    }

    private void updateCheck()
    {
        if (trigger != null && trigger.CheckOnEnter())
        {
            onTransFigureEnter();
        }
    }

    private void updateUpdate()
    {
        time -= Time.deltaTime;
        if (time < 0)
        {
            End();
        }
    }

    private void onTransFigureEnter()
    {
        JoyStickInput.StopAgentAndInput();
        ClientEventMgr.Mgr.CheckForNewBeeFight(data);
        // Switching to UPDATE starts the countdown on the following Update.
        state = ClientTriggerState.UPDATE;
        LogicEvnetSystem.Publish("HideXunlu", "Showxunlu");
        if (WorldSystem.Instance.PlayerSelf != null && 
            WorldSystem.Instance.PlayerSelf.GameObj != null)
        {
            WorldSystem.Instance.PlayerSelf.SkillController.ForceInterruptCurSkill();
            // m_TransFigureNow stays true for 2 seconds and is cleared, together with the blur, in
            // the delayed action below.
            GameGlobal.Data.m_TransFigureNow = true;
            TransfigueNode node = DataTableManager.Get<ConfigTransfigure>().GetTransfigureNodeByID(transId);
            GameGlobal.Data.roleData.Transfiguration = getTransFigura(node, true);
            if (node != null)
            {
                GlobalMethod.PlayUISound(node.AudioTo, "effect");
                if (node.IsBeShake)
                {
                    GlobalMethod.DelayAct(0.8f, () =>
                    {
                        GlobalMethod.ShakeMainUI(0.6f);
                    });
                    GlobalMethod.SetOnlyLeaderBlur(true, 0.4f, 1.75f);
                }
            }
            //新手教程中不能自动寻路
            HouseView.DownHorse(false);
            GlobalMethod.StartAutoFight(false);
            WorldSystem.Instance.ReCreateSelf(true);
            GlobalMethod.DelayAct(2f, () =>
            {
                GameGlobal.Data.m_TransFigureNow = false;
                GlobalMethod.SetOnlyLeaderBlur(false, 0.4f, 1.75f);
            });

            if (node != null)
            {
                // The skill string is "1," followed by the node's SkillSet, sent with the
                // skill-set event.
                string cd = "1," + node.SkillSet;
                LogicEvnetSystem.Publish(LogicEventName.EVE_NewBeeFightSetSkill, LogicEventName.GROUP_UI, cd, false);
            }
        }
        // Runs whether or not the player object exists.
        ClientEventMgr.Mgr.CheckBeginListener(data.ID);
    }

    private TransfigurationClientData getTransFigura(TransfigueNode node, bool start)
    {
        if (node == null) return null;
        // Remaintime is the countdown truncated to whole seconds when start is true (for example,
        // 9.7 gives 9) and 0 otherwise; Type is always 1.
        TransfigurationClientData oData = new TransfigurationClientData {
            ID = node.ID, RoleID = GameGlobal.Data.RoleID,
            Type = 1, 
            bStart = start,
            Remaintime= (!start ? 0 : (int)time), 
        };
        return oData;
    }

    private void onTransFigureBack()
    {
        string audio = string.Empty;
        // Used when no transform node is found for transId; otherwise the node's EffectBack and
        // AudioBack replace these defaults.
        int effect = 15002;
        TransfigueNode node = DataTableManager.Get<ConfigTransfigure>().GetTransfigureNodeByID(transId);
        GameGlobal.Data.roleData.Transfiguration = getTransFigura(node, true);
        if (node != null)
        {
            audio = node.AudioBack;
            effect = node.EffectBack;
        }

        GameGlobal.Data.roleData.Transfiguration = null;
        if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
        {
            GlobalMethod.StartAutoFight(false);
            WorldSystem.Instance.PlayerSelf.SkillController.ForceInterruptCurSkill();
            GameGlobal.Data.m_TransFigureNow = true;
            GameGlobal.AddEffectToRole(WorldSystem.Instance.PlayerSelf.GameObj, effect, 1f, true, true, true, "EffectSingle", false);
            if (!string.IsNullOrEmpty(audio))
            {
                GlobalMethod.PlayUISound(audio, "effect");
            }
            // After 0.1 seconds the character cross-fades into the end state; after 0.8 seconds
            // the flag is cleared and the character is rebuilt.
            GlobalMethod.DelayAct(0.1f, () =>
            {
                var go = WorldSystem.Instance.PlayerSelf.GameObj;
                if (go != null)
                {
                    var ani = go.GetComponent<Animator>();

                    if (ani != null)
                    {
                        ani.CrossFade("end", 0.5f);
                    }
                }
                
                WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTransFigure = true;
            });
           
            GlobalMethod.DelayAct(0.8f, () =>
            {
                GameGlobal.Data.m_TransFigureNow = false;
                WorldSystem.Instance.ReCreateSelf(true);
            });                      
            NewBeeFightMgr.Mgr.Monsters.SetCurSkillIcon();
        }
    }

    protected override bool checkEvent()
    {
        return data == null || state == ClientTriggerState.END;
    }

    /// <summary>
    /// Enters the transformation directly, without waiting for the trigger check.
    /// </summary>
    public override void CallWait()
    {
        onTransFigureEnter();
    }
}
