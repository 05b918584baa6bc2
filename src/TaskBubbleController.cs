/*
 * Shows a speech bubble over the player, and over the pet when one is owned, once the player
 * stands on the target map of the current step of the main task _aimTaskId. Init reads the task
 * id, the duration in seconds and the text from one pipe-separated config entry. CheckShowBubble
 * applies the gates and publishes the UI events, and SpriteShowBubble sets the role's
 * TaskPetBubble flag and tells the server, so later checks return early.
 */
using System;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;

using TeldeRia.Util;
using TeldeRiaServer.Tools;
using TeldeRia.Network;
using TeldeRia.Network.Core;

using TeldeRia.Client.Scene;



public class TaskBubbleController
{
    private static TaskBubbleController instance;
    private string _aimBubbleText = string.Empty;
    private Boolean isInit = false;
    /// <summary>
    /// These defaults hold until the config is read; a failed TryParse sets the field to 0 instead
    /// of keeping the default.
    /// </summary>
    private int _aimTaskId = 1310;

    private float time = 10;

    public TaskBubbleController()
    {
        
    }

    public static TaskBubbleController Instance
    {
        get {
            if (instance == null)
            {
                instance = new TaskBubbleController();
            }
            return instance;
        }
    }
    private void Init()
    {
        if (isInit)
            return;
        _aimBubbleText = GameGlobal.GetLang("黑皇真不靠谱");
        if(DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("heihuangTaskQiPao"))
        {
            string value = DataTableManager.Get<ConfigSystemParams>().Dict["heihuangTaskQiPao"].Value;
            string[] values = value.Split('|');
            // With fewer than three fields all defaults stay, and fields after the third are
            // ignored; "200|5|Hello" gives task 200, 5 seconds and the text Hello.
            if (values.Length >= 3)
            {
                int.TryParse(values[0], out _aimTaskId);
                float.TryParse(values[1], out time);
                _aimBubbleText = values[2];
            }

        }
    }
    public void CheckShowBubble()
    {
        Init();
        if (!GameGlobal.IsRoleExist())
            return;
        if(WorldSystem.Instance.PlayerSelf == null || WorldSystem.Instance.PlayerSelf.GameObj == null)
            return;
        // A positive value means the bubble was already shown.
        if(GameGlobal.Data.roleData.TaskPetBubble > 0)
            return;
        TaskData data = TaskManager.GetTaskData(TaskClasses.Main,_aimTaskId);
        if (data == null)
            return;
        TaskNode curTaskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(data.DoingTaskID);
        if (curTaskNode == null)
            return;
        int targetID = TaskManager.GetTargetID(curTaskNode);
        //目标地图
        int curTargetVal = TaskManager.GetTargetMapCode(targetID, curTaskNode);
        // The bubble appears only while the role is on the map that the current step targets.
        if (GameGlobal.Data.roleData.MapCode != curTargetVal)
            return;
        int roleId = GameGlobal.Data.RoleID;
        LogicEvnetSystem.Publish(LogicEventName.EVE_RoleBubble,
            LogicEventName.GROUP_UI, roleId,  _aimBubbleText, time,0);
        if(GameGlobal.Data.roleData.PetDbID > 0)
        {
            // The pet bubble takes milliseconds, so a time of 10 gives a SurvivalTime of 10000.
            var bubble = new PetBubbleData()
            {
                PetID = WorldSystem.Instance.PetSelfID,
                StartTime = TimeManager.GetCorrectLocalTimeTick(),
                SurvivalTime = (int)(this.time * 1000),
                m_BubbleText = _aimBubbleText
            };
            LogicEvnetSystem.Publish(LogicEventName.EVE_PetBubbleCreate,
                LogicEventName.GROUP_UI, bubble);
        }
        SpriteShowBubble();
    }
    static public void SpriteShowBubble()
    {
        if (!GameGlobal.Data.PlayGame)
            return;
        string tempStr=string.Empty;
        // The flag is set locally before sending, so a repeated CheckShowBubble stops at the
        // TaskPetBubble check without waiting for the server.
        GameGlobal.Data.roleData.TaskPetBubble = 1;
        // The packet payload is the role id as text.
        tempStr = StringUtil.substitute("{0}", GameGlobal.Data.roleData.RoleID);

        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, tempStr, (int)TCPServerCmds.CMD_SPR_SHOW_PET_BUBBLE));
    }
}
