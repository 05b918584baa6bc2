/*
 * Tracks special bosses on the client. RefreshSpecialData sorts the role data's boss list into the
 * NPCCaiFu, NPCExp and NPCGold lists by matching each keyID against the ConfigWealthMonsters id
 * lists, and the count methods total those lists. Opening levels and names are read lazily from
 * ConfigActivity rows 8, 10 and 9. GetBackCaiFuBoss turns a result code into a hint and reads
 * spriteKeyId to name the boss. SetNewCaiFuBoss and SetDelCaiFuBoss share keyIdBuffer: the first
 * records a boss's world id, and the second uses that id to remove the boss and publish a map
 * removal.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine;

/// <summary>
/// Class SpecialBossManager.
/// </summary>
public class SpecialBossManager : MonoBehaviour
{
    /// <summary>
    /// 点击时可见玩家(且没有被激活的财富NPC)
    /// </summary>
    public static Dictionary<int, RoleInfo> AllPlayerOfView = new Dictionary<int, RoleInfo>();

    /// <summary>
    /// 保存临时数据,用于检测npc的激活情况,激活才显示
    /// <key=npc.Id,value=显示的玩家唯一Id>
    /// </summary>
    public static Dictionary<int, int> keyIdBuffer = new Dictionary<int, int>();
    /// <summary>
    /// Key of the boss that a GetBackCaiFuBoss result refers to. It is only read here, so it must
    /// be assigned before that call or the hint names no boss.
    /// </summary>
    public static int spriteKeyId;

    #region 特殊boss列表
    /// <summary>
    /// Rebuilt by RefreshSpecialData. A boss goes into at most one list, because CaiFu is checked
    /// first, then Exp, then Gold.
    /// </summary>
    public static List<NPCRole> NPCCaiFu = new List<NPCRole>();
    public static List<NPCRole> NPCExp = new List<NPCRole>();
    public static List<NPCRole> NPCGold = new List<NPCRole>();
    #endregion

    #region 开放等级和名字
    /// <summary>
    /// Zero means the value has not been loaded yet. The getters retry the config lookup on every
    /// read until a non-zero Minlevel is stored.
    /// </summary>
    private static int expBossLevel = 0;
    private static int goldBossLevel = 0;
    private static int caifuLevel = 0;
    public static int caiFuBossLevel
    {
        get
        {
            if (caifuLevel == 0)
            {
                // If the table is not loaded or row 8 is missing, this returns 0 and CaifuName
                // stays unset. The next read tries again.
                if (DataTableManager.Get<ConfigActivity>().dict != null)
                {
                    if (DataTableManager.Get<ConfigActivity>().dict.ContainsKey(8))
                    {
                        caifuLevel = DataTableManager.Get<ConfigActivity>().dict[8].Minlevel;
                        CaifuName = DataTableManager.Get<ConfigActivity>().dict[8].Name;
                    }
                }
            }
            return caifuLevel;
        }
    }
    public static int ExpBossLevel
    {
        get
        {
            if (expBossLevel == 0)
            {
                if (DataTableManager.Get<ConfigActivity>().dict != null)
                {
                    if (DataTableManager.Get<ConfigActivity>().dict.ContainsKey(10))
                    {
                        expBossLevel = DataTableManager.Get<ConfigActivity>().dict[10].Minlevel;
                        ExpName = DataTableManager.Get<ConfigActivity>().dict[10].Name;
                    }
                }
            }
            return expBossLevel;
        }
    }
    public static int GoldBossLevel
    {
        get
        {
            if (goldBossLevel == 0)
            {
                if (DataTableManager.Get<ConfigActivity>().dict != null)
                {
                    if (DataTableManager.Get<ConfigActivity>().dict.ContainsKey(9))
                    {
                        goldBossLevel = DataTableManager.Get<ConfigActivity>().dict[9].Minlevel;
                        GoldName = DataTableManager.Get<ConfigActivity>().dict[9].Name;
                    }
                }
            }
            return goldBossLevel;
        }
    }


    /// <summary>
    /// Filled only as a side effect of the matching level getter, so each name is null until that
    /// getter has found its row.
    /// </summary>
    public static string CaifuName;
    public static string ExpName;
    public static string GoldName;
    #endregion

    public static string skillIcon;

    public static List<GameObject> boosBurnEffect = new List<GameObject>();

    /// <summary>
    /// Refreshes the special data.
    /// 刷新特殊boss数据
    /// </summary>
    public static void RefreshSpecialData()
    {
        List<NPCRole> bosss = GameGlobal.Data.roleData.WealthBossInfor;
        // A null list returns early, before the clears, so the three lists keep their previous
        // contents.
        if (bosss == null)
        {
            return;
        }
        NPCCaiFu.Clear();
        NPCExp.Clear();
        NPCGold.Clear();

        for (int i = 0; i < bosss.Count; i++)
        {
            // The keyID alone picks the category. A boss whose keyID is in none of the three lists
            // is left out of every list.
            int sprite = bosss[i].keyID;
            if (DataTableManager.Get<ConfigWealthMonsters>().caifuList != null)
            {
                if (DataTableManager.Get<ConfigWealthMonsters>().caifuList.Contains(sprite))
                {
                    NPCCaiFu.Add(bosss[i]);
                    continue;
                }
            }
            if (DataTableManager.Get<ConfigWealthMonsters>().expList != null)
            {
                if (DataTableManager.Get<ConfigWealthMonsters>().expList.Contains(sprite))
                {
                    NPCExp.Add(bosss[i]);
                    continue;
                }
            }
            if (DataTableManager.Get<ConfigWealthMonsters>().goldList != null)
            {
                if (DataTableManager.Get<ConfigWealthMonsters>().goldList.Contains(sprite))
                {
                    NPCGold.Add(bosss[i]);
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Gets the count cai fu boss.
    /// 获取财富boss数量
    /// </summary>
    /// <returns>System.Int32.</returns>
    public static int GetCountCaiFuBoss()
    {
        return GetCountSpecialBoss(NPCCaiFu);
    }


    /// <summary>
    /// Gets the count exp boss.
    /// 获取经验boss数量
    /// </summary>
    /// <returns>System.Int32.</returns>
    public static int GetCountExpBoss()
    {
        return GetCountSpecialBoss(NPCExp);
    }


    /// <summary>
    /// Gets the count gold boss.
    /// 获取金币boss数量
    /// </summary>
    /// <returns>System.Int32.</returns>
    public static int GetCountGoldBoss()
    {
        return GetCountSpecialBoss(NPCGold);
    }


    /// <summary>
    /// 获取特殊boss数量
    /// Gets the count special boss.
    /// </summary>
    /// <param name="bosss">The bosss.</param>
    /// <returns>System.Int32.</returns>
    private static int GetCountSpecialBoss(List<NPCRole> bosss)
    {
        // Each boss counts once for every entry in lineID, or once if lineID is empty. Example:
        // bosses with lineID [1,3] and [] give 2 + 1 = 3.
        int count = 0;
        for (int i = 0; i < bosss.Count; i++)
        {
            NPCRole npcRole = bosss[i];
            if (npcRole.lineID.Count == 0)
            {
                count++;
                continue;
            }
            count = count + npcRole.lineID.Count;
        }
        return count;
    }




    /// <summary>
    /// Sprites the alive cai fu boss.
    /// 点击特殊boss
    /// </summary>
    /// <param name="keyId">The key identifier.</param>
    public static void SpriteAliveCaiFuBoss(int keyId)
    {
        // Sends the request to the network layer; the result code is handled later by
        // GetBackCaiFuBoss.
        GameNetworkManager.SpriteAliveCaiFuBoss(keyId);
    }


    /// <summary>
    /// 边框提示群发消息
    /// Gets the back cai fu boss.
    /// </summary>
    /// <param name="ebat">The ebat.</param>
    public static void GetBackCaiFuBoss(int ebat, int activeKeyID = 0)
    {
        // If spriteKeyId is not in WealthDic, or its type is not 28, 29 or 30, the level stays 0
        // and the name stays empty in the hint.
        int level = 0;
        CaiFuBossData caifuData;
        string activeName = string.Empty;
        if (DataTableManager.Get<ConfigWealthMonsters>().WealthDic.TryGetValue(spriteKeyId, out caifuData))
        {
            if (caifuData.types == 28)
            {
                // The level getter has to run before the name is read, because the getter is what
                // fills CaifuName. Reversing these two lines would pass null on first use. The
                // same holds in the two branches below.
                level = caiFuBossLevel;
                activeName = GameGlobal.GetLang(CaifuName);
            }
            else if (caifuData.types == 30)
            {
                level = ExpBossLevel;
                activeName = GameGlobal.GetLang(ExpName);
            }
            else if (caifuData.types == 29)
            {
                level = GoldBossLevel;
                activeName = GameGlobal.GetLang(GoldName);
            }
        }

        // Codes 2 to 9 each show a specific failure hint. Any other value, including 0 and 1,
        // falls through to the success branch.
        if (ebat == 3)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("队伍中存在等级不足{0}级的玩家，无法挑战{1}"), level, activeName));
        }
        else if (ebat == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("挑战失败"));
        }
        else if (ebat == 4)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("您当前没有队伍，无法挑战{0}"), activeName));
        }
        else if (ebat == 5)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("组队中至少有3位成员，才可挑战{0}"), activeName));
        }
        else if (ebat == 6)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("您不是队长，无法挑战{0}"), activeName));
        }
        else if (ebat == 7)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("队伍成员距离您过远，无法挑战{0}"), activeName));
        }
        else if (ebat == 8)//如果当前激活了8号类型的boss,表示没杀死,那么说同团队的boss都不能激活
        {
            CaiFuBossData caifuDataTwo;
            string name = string.Empty;
            // Code 8 names the boss from activeKeyID, the team's still-active boss, not from
            // spriteKeyId. The type checks are the same as above, and the level set here is not
            // used by this message.
            if (DataTableManager.Get<ConfigWealthMonsters>().WealthDic.TryGetValue(activeKeyID, out caifuDataTwo))
            {
                if (caifuDataTwo.types == 28)
                {
                    level = caiFuBossLevel;
                    name = GameGlobal.GetLang(CaifuName);
                }
                else if (caifuDataTwo.types == 30)
                {
                    level = ExpBossLevel;
                    name = GameGlobal.GetLang(ExpName);
                }
                else if (caifuDataTwo.types == 29)
                {
                    level = GoldBossLevel;
                    name = GameGlobal.GetLang(GoldName);
                }
            }

            HintMsgView.Hint(string.Format(GameGlobal.GetLang("您的队伍尚有未被击杀的{0}"), name));
        }
        else if (ebat == 9)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}已经被其他队伍挑战"), activeName));
        }
        else
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("您已成功激活{0}"), activeName));
            // The team id is remembered only when a role exists, so a success result before the
            // role loads just shows the hint.
            if (GameGlobal.IsRoleExist())
            {
                WealthMonstersMemoryMgr.Mgr.RememberTeamId(GameGlobal.Data.roleData.TeamID);
            }
        }
    }


    /// <summary>
    /// Sets the new cai fu boss.
    /// 设置在场景中显示
    /// </summary>
    /// <param name="npcRole">The MSG.</param>
    public static void SetNewCaiFuBoss(NPCRole npcRole)
    {
        // The world id is 1610612736 plus NpcID. For example, NpcID 5 gives 1610612741, and that
        // is the value stored in keyIdBuffer and logged.
        NKDebugTool.Log(npcRole.NpcID.ToString() + "++++通知显示NPC++SetNewNpc++1+++" + (1610612736 + npcRole.NpcID));
        // Keyed by keyID, not NpcID. A second boss with the same keyID overwrites the first one's
        // world id. The entry is written before the spawner gets the npc.
        keyIdBuffer[npcRole.keyID] = 1610612736 + npcRole.NpcID;
        NKRolesSpore.Instance.OnSaveNPCNetData(npcRole);
    }


    /// <summary>
    /// Sets the del cai fu boss.
    /// 删除NPC
    /// </summary>
    /// <param name="npcId">The npc identifier.</param>
    public static void SetDelCaiFuBoss(int npcId)
    {
        int keyId = 0;
        // npcId is looked up as a keyIdBuffer key, so it must be the keyID given earlier to
        // SetNewCaiFuBoss. An unknown key does nothing at all, and no event is published.
        if (keyIdBuffer != null && keyIdBuffer.TryGetValue(npcId, out keyId))
        {
            NpcInfo npc = WorldSystem.Instance.GetNpcInfo(keyId);
            if (npc != null && npc.GameObj != null)
            {
                // The transform effect is created only when HideGameEffect is true. Its holder
                // object is destroyed after 2 seconds.
                if (GameGlobal.Data.SysSetting.HideGameEffect)
                {
                    GameObject effectObj = new GameObject("bianshen");
                    NKEffectLoadMgr.Instance.OnCreateSingleEffect("specialeffect/bianshen.unity3d", effectObj,
                                                            string.Empty,
                                                            npc.GameObj.transform.position.x,
                                                            npc.GameObj.transform.position.y,
                                                            npc.GameObj.transform.position.z, 0, "EffectSingle", null, false);

                    GameObject.Destroy(effectObj, 2f);
                }
            }
            // Removing the entry makes a repeated delete for the same key a no-op until
            // SetNewCaiFuBoss adds it again.
            if (keyIdBuffer.ContainsKey(npcId))
            {
                keyIdBuffer.Remove(npcId);
            }
            // Published with the world id even when WorldSystem no longer has that npc, so map
            // listeners still drop the cell.
            LogicEvnetSystem.Publish("MapCell", "Remove", keyId);
        }

    }
}
