using System;
using System.Collections.Generic;
using TeldeRia.Client.Main.UISystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Tool;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Life skills (gathering, fishing, medicine, cooking): the checks before a skill is used, the walk
/// to a gathering or fishing place, the timed action there, and the use request to the server with
/// its reply. Goods lists in the table read "goodsID,count|goodsID,count".
/// </summary>
public static class LifeSkillManager
{
    // What the player does with a life skill now; None when nothing.
    public static LifeSkillCategory curState = LifeSkillCategory.None;

    public static void SetImageGray(Image img, bool isGray)
    {
        img.SetGray(isGray);
    }

    public static void RegisterServerMsgType()
    {
        NetworkEventSystem.RegisterServerMsgType((int)GS2CPackType.RESPONSE_LIFESKILL_USE, null);
    }

    public static void AddServerMsgListener()
    {
        NetworkEventSystem.AddServerMsgListener((int)GS2CPackType.RESPONSE_LIFESKILL_USE, Response_LifeSkillUse);
    }

    /// <summary>False (with a hint) while another timed action runs.</summary>
    public static bool CheckState()
    {
        if (MainUI_ProgressBar.IsPlaying)
        {
            HintMsgView.Hint(GameGlobal.GetLang("正在进行其他操作"));
            return false;
        }
        return true;
    }

    // The player's active points, which life skills spend.
    public static int GetHuoyuLi()
    {
        return PlayerInfo.ActivityValue;
    }

    /// <summary>Walks to the skill's place; on arrival the task manager opens the skill's dialog.</summary>
    public static void StartFishingOrGather(LifeSKData data)
    {
        LifeSkillsSmallCategory small = DataTableManager.Get<ConfigLifeSkill>().GetSkillsSmallCategory(data.lifeSkillID);
        if (small == null)
        {
            return;
        }
        TaskManager.TaskInfo info = new TaskManager.TaskInfo();
        info.mapCode = small.NeedMapId;
        info.targetID = data.lifeSkillID;
        info.actionType = ExtActionTypes.EXTACTION_LifeSkill;
        info.autoFindRoldTargetName = GameGlobal.GetLang(small.SubLifeSkillName);
        // NeedMapPos is "x,y" in thousandths of a unit, as other map positions.
        int[] pos = TeldeRia.Util.NKConvert.String2IntArray(small.NeedMapPos, ',');
        info.point = pos != null && pos.Length >= 2 ? new Vector3(pos[0] / 1000f, 0f, pos[1] / 1000f) : Vector3.zero;
        info.expandObj = data;
        TaskManager.AutoFindRoad(info, 2);
    }

    /// <summary>False (with a hint) while the role's level of the life skill is below the skill's unlock level.</summary>
    public static bool IsCanUseLifeSkill(int lifeSkillID)
    {
        LifeSkillsSmallCategory small = DataTableManager.Get<ConfigLifeSkill>().GetSkillsSmallCategory(lifeSkillID);
        if (small == null)
        {
            return false;
        }
        int level = 0;
        List<LifeSkillData> skills = GameGlobal.Data.roleData.LifeSkillDataList;
        if (skills != null)
        {
            LifeSkillData skill = skills.Find(s => s.SkillId == small.SubLifeSkillId);
            level = skill != null ? skill.SkillLevel : 0;
        }
        if (level < small.LevelUnlock)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("技能等级达到{0}级后开启"), small.LevelUnlock));
            return false;
        }
        return true;
    }

    /// <summary>True when the bag holds the goods of the list for one use.</summary>
    public static bool isFull(string useConsumGoods)
    {
        foreach (KeyValuePair<int, int> goods in GetUseConsumGoodsID(useConsumGoods))
        {
            if (GetGoodsCount(goods.Key) < goods.Value)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>How many uses the player can pay for: by active points and by the goods each use takes.</summary>
    public static int GetMaxCostNumber(int lifeSkillID)
    {
        LifeSkillsSmallCategory small = DataTableManager.Get<ConfigLifeSkill>().GetSkillsSmallCategory(lifeSkillID);
        if (small == null)
        {
            return 0;
        }
        int max = small.CostActivePoint > 0 ? GetHuoyuLi() / small.CostActivePoint : int.MaxValue;
        foreach (KeyValuePair<int, int> goods in GetUseConsumGoodsID(small.UseConsumGoodsID))
        {
            if (goods.Value > 0)
            {
                max = Math.Min(max, GetGoodsCount(goods.Key) / goods.Value);
            }
        }
        return max;
    }

    // The goods ids of a goods list, in its order.
    public static List<int> GetPrizeProbItemID(string goodsList)
    {
        return new List<int>(GetUseConsumGoodsID(goodsList).Keys);
    }

    // goodsID -> count of a "goodsID,count|goodsID,count" list (a missing count is 1).
    public static Dictionary<int, int> GetUseConsumGoodsID(string goodsList)
    {
        Dictionary<int, int> result = new Dictionary<int, int>();
        if (string.IsNullOrEmpty(goodsList))
        {
            return result;
        }
        foreach (string item in goodsList.Split('|'))
        {
            string[] parts = item.Split(',');
            int id, count = 1;
            if (int.TryParse(parts[0], out id) && id > 0 && (parts.Length < 2 || int.TryParse(parts[1], out count)))
            {
                result[id] = count;
            }
        }
        return result;
    }

    public static int GetGoodsCount(int goodsID)
    {
        return GameGlobal.GetTotalGoodsCountByID(goodsID);
    }

    /// <summary>Starts the timed gathering or fishing at the skill's place; the bar sends the use when it completes.</summary>
    public static void StarAction(LifeSKData data)
    {
        LifeSkillsSmallCategory small = DataTableManager.Get<ConfigLifeSkill>().GetSkillsSmallCategory(data.lifeSkillID);
        if (small == null)
        {
            return;
        }
        MainUI_ProgressBar.Par par = new MainUI_ProgressBar.Par
        {
            type = data.category == LifeSkillCategory.Fishing ? MainUI_ProgressBar.BarType.Fishing : MainUI_ProgressBar.BarType.Caiji_1,
            timer = small.UseOneLoadingTime * (small.UseAll == 1 ? 1 : Math.Max(1, data.costCount)),
            param1 = data
        };
        LogicEvnetSystem.Publish(LogicEventName.EVE_ShowProgressBarAndPlay, LogicEventName.GROUP_UI, par);
    }

    public static void Request_LifeSkillUse(LifeSKData data)
    {
        GameNetworkManager.tcpClient.SendData(data.ObjectToTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, (int)GS2CPackType.RESPONSE_LIFESKILL_USE));
    }

    // Reply "result:lifeSkillID:count": 0 is done (the goods come with the bag's own notices),
    // anything else failed and ends the running life-skill action.
    private static void Response_LifeSkillUse(NetworkEventArgs e)
    {
        if (Convert.ToInt32(e.fields[0]) != 0)
        {
            curState = LifeSkillCategory.None;
            HintMsgView.Hint(GameGlobal.GetLang("生活技能使用失败"));
        }
    }
}
