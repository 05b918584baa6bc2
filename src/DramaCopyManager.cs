/*
 * Handles entering and leaving a special drama map and its scene decoration, through a singleton
 * reached via Share. GoToFishDrama stops auto pathfinding and may play a camera drama chosen from
 * config by the role's occupation and sex. It then asks the server to move the role and
 * repositions the camera. LeaveFishDrama does the same move and camera step when the old map is
 * 2111, taking the target from the current map's text config. CheckLoadFish loads an effect root
 * on map 1111 and caches it in fishPoint.
 */
using System;
using TeldeRia.Client.Scene;

using UnityEngine;
using TeldeRia.Common;

using TeldeRia.Common.Data;
using TeldeRia.Network.Core;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;

public class DramaCopyManager
{
    /// <summary>
    /// Created on the first read of Share; the private constructor leaves Share as the only way to
    /// get an instance.
    /// </summary>
    private static DramaCopyManager share;
    /// <summary>
    /// Once the loader callback assigns this, later loadFish calls return without loading again.
    /// </summary>
    GameObject fishPoint;
    private ClientDrama clientDrama = new ClientDrama();

    int _fishDramaMapCode = 2111;

    private DramaCopyManager() { }

    public static DramaCopyManager Share {
        get {
            if (share == null) {
                share = new DramaCopyManager();
            }

            return share;
        }
    }

    public int FishDramaMapCode { get { return _fishDramaMapCode; } }

    public void Init()
    {
    }

    /// <summary>
    /// 进入鱼背战斗
    /// </summary>
    public void GoToFishDrama(TaskNode taskNode, string aimPosX, string animPoxY)
    {
        if (taskNode == null)
        {
            NKDebugTool.LogError("------------进入鱼背战斗失败 任务数据不存在");
            return;
        }

        if (!GameGlobal.IsRoleExist())
        {
            NKDebugTool.LogError("------------进入鱼背战斗失败 主角不存在");
            return;
        }

        // The role's ID and current PosX/PosY become the start of the move message.
        RoleData rd = GameGlobal.Data.roleData;

        WorldSystem.Instance.StopAutoFindRoad(true);

        //play camera
        if (NKPerformanceControl.PerformanceType != PerformanceTypes.LowUsage)
        {
            // The key joins occupation and sex with no separator, e.g. occupation 2 and sex 1 give
            // "21".
            string str = string.Format("{0}{1}", GameGlobal.Data.roleData.Occupation, GameGlobal.Data.roleData.RoleSex);
            // The value holds '|'-separated "key,drama" pairs; the first matching pair's second
            // field is played and the loop stops, so later entries with the same key are ignored.
            // For example, "21,camA|10,camB" with key "21" plays camA.
            string[] dramalist = DataTableManager.Get<ConfigSystemParams>().GetValueByName("JingtoumoveSex").Split('|');
            foreach (string dramastr in dramalist)
            {
                string[] temp = dramastr.Split(',');
                if (temp[0] == str)
                {
                    DramaManager.Share.StartPlay(new ClientDrama(), false, DramaManager.Share.dramaCamera, temp[1], null, null);
                    break;
                }
            }
        }

        SpriteMovePos(rd.RoleID, rd.PosX, rd.PosY, aimPosX, animPoxY);

        MainGame.currentMainGame.CameraControll.SetCameraToForward2(18, 12, new Vector3(20, -120, 0), 30, 1, false);
    }

    /// <summary>
    /// 剧情播放完成
    /// </summary>
    private void playCallBack(EventArgs arg)
    {
        GameModule.Skill.GameSkillSystem.Instance.StopAttack(true, true);
        TaskNode taskNode = GameGlobal.Data.selectTargetTask;
        if (taskNode != null)
        {
            // Re-applies the selected task, then resumes auto pathfinding with 2000 and publishes
            // the target name to the UI group.
            TaskManager.SetTaskInfo(taskNode);
            TaskManager.AutoFindRoad(null, 2000);
            LogicEvnetSystem.Publish(LogicEventName.EVE_ShowXunluTag,
                LogicEventName.GROUP_UI,
                TaskManager.taskInfo.autoFindRoldTargetName,false);
        }
    }

    public void CheckLoadFish()
    {
        if (!GameGlobal.IsRoleExist()) { return; }

        if (GameGlobal.Data.roleData.MapCode == 1111)
        {
            loadFish();
        }
    }

    public void LeaveFishDrama(int oldMapCode)
    {
        if (!GameGlobal.IsRoleExist())
        {
            NKDebugTool.LogError("------------离开鱼背战斗失败 主角不存在");
            return;
        }

        RoleData rd = GameGlobal.Data.roleData;

        // The move applies only when the map being left is 2111; otherwise nothing is sent.
        if (oldMapCode == 2111)
        {
            // The target is read for the map the role is now on.
            string point = SenceTextManager.Instance.GetTextConfigXelement(GameGlobal.Data.roleData.MapCode, 8, "TargetPoint");
            if (string.IsNullOrEmpty(point))
            {
                return;
            }

            // At least three comma fields are needed; the first is X, the third is Y, and the
            // second is skipped, e.g. "100,0,200" gives X 100 and Y 200.
            string[] points = point.Split(',');
            if (points.Length < 3)
            {
                return;
            }

            SpriteMovePos(rd.RoleID, rd.PosX, rd.PosY, points[0], points[2]);//nTargetPosX, nTargetPosY
          
            MainGame.currentMainGame.CameraControll.SetCameraToForward2(18, 12, new Vector3(20, -120, 0), 30, 1, false);
        }
    }

    private void loadFish()
    {
        if (null != fishPoint)
        {
            return;
        }

        // The callback runs when the bundle finishes loading, so fishPoint stays null until then.
        GameUtility.GetEmptyLoader("fishPointObj", "specialeffect/fishdramaroot.unity3d", false, false, null, null, -1, new AssetbundleLoaderComplete((ABLoaderData l, GameObject go) =>
        {
            fishPoint = go;
            fishPoint.transform.position = Vector3.zero;
            fishPoint.transform.rotation = Quaternion.identity;

            Transform fl = fishPoint.transform.GetChild(0);
            if (fl != null)
            {
                // Each child of the first child gets a random Animator speed between 0.8 and 1.4,
                // so their animations drift out of step.
                for (int i = 0; i < fl.childCount; i++)
                {
                    Transform child = fl.GetChild(i);
                    Animator ator = child.GetComponent<Animator>();
                    ator.speed = UnityEngine.Random.Range(0.8f, 1.4f);
                }
            }
        }), -1, 1, true, false, 1, true, false);
    }

    /// <summary>
    /// 发送消息。副本中角色移动
    /// </summary>
    public void SpriteMovePos(int roleId, int startPosx, int startPosy, string endPosx, string endPosy)
    {
        // Nothing is sent unless PlayGame is set.
        if (!GameGlobal.Data.PlayGame) { return; }

        // The fields are joined with colons, e.g. role 7 moving from 10,20 to "100","200" gives
        // "7:10:20:100:200".
        string args = string.Format("{0}:{1}:{2}:{3}:{4}", roleId, startPosx, startPosy, endPosx, endPosy);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, args, (int)TCPServerCmds.CMD_SPR_BEGIN_CHANGE_POS));//network  
    }

    /// <summary>
    /// Wraps a TaskNode as EventArgs so it can travel with an event.
    /// </summary>
    public class NodeTaskArg : EventArgs
    {
        public TaskNode taskNode;
    }
}
