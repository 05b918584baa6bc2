/*
 * Loads skill logic configuration for a fixed set of skill IDs. Each ID's SkillLogicData is
 * cached, and its scriptable data file is handed to SkillConfigManager. PreLoadingSkillAll runs
 * PreLoadingSkill for each ID and only then initializes TeldeRiaObjectPoolMgr, so pool setup
 * follows every load. GetRoleSkillLogic reads the cache, and Clear empties it so that later
 * PreLoadingSkill calls load again. IsMustPlay checks membership in a separate, lazily filled
 * list, and the Instance property gives callers one shared copy of all this state.
 */
using System;
using TeldeRia;
using UnityEngine;
using System.Collections.Generic;

using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Gameplay.Camera;
using TeldeRia.Util;

using SkillSystem;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;

using ScriptableData;


public class NDKSporeSkill
{

    /// <summary>
    /// Created on the first read of Instance, but the public constructor still allows other
    /// instances, each with its own cache and must-play list.
    /// </summary>
    private static NDKSporeSkill _instance;
    private string filePath = string.Empty;
    /// <summary>
    /// Overwritten on every load with the file name of the latest skill's logic data file.
    /// </summary>
    private string filename = string.Empty;

    /// <summary>
    /// Keyed by skill ID. An entry's presence makes PreLoadingSkill skip a repeated ID, and the
    /// entry is what GetRoleSkillLogic returns.
    /// </summary>
    private Dictionary<int, TeldeRia.Common.Data.SkillLogicData> _dicSkillLogicDatas = new Dictionary<int, TeldeRia.Common.Data.SkillLogicData>();

    public NDKSporeSkill()
    {
    }
    public static NDKSporeSkill Instance
    { 
        get
        {
            if (_instance == null)
                _instance = new NDKSporeSkill();
            return _instance;
        }
    }


    /// <summary>
    /// Left empty at construction and filled on the first IsMustPlay call.
    /// </summary>
    private List<int> _lstMustPlaySkillEffect = new List<int>();



    //预加载技能池; 预加载完成的话NKGameObjectPoolMgr.Instance.Init();
    public void PreLoadingSkillAll()
    {
        //预加载全部技能;
        PreLoadingSkill(1001001);
        PreLoadingSkill(1002001);
        PreLoadingSkill(1003001);
        PreLoadingSkill(1004001);
        PreLoadingSkill(1005001);
        PreLoadingSkill(1014001);
        PreLoadingSkill(1011001);
        PreLoadingSkill(1008001);
        PreLoadingSkill(1017001);
        PreLoadingSkill(1020001);

        PreLoadingSkill(1101001);
        PreLoadingSkill(1102001);
        PreLoadingSkill(1103001);
        PreLoadingSkill(1104001);
        PreLoadingSkill(1105001);
        PreLoadingSkill(1108001);
        PreLoadingSkill(1111001);
        PreLoadingSkill(1114001);
        PreLoadingSkill(1117001);
        PreLoadingSkill(1120001);

        PreLoadingSkill(1201001);
        PreLoadingSkill(1202001);
        PreLoadingSkill(1203001);
        PreLoadingSkill(1204001);
        PreLoadingSkill(1205001);
        PreLoadingSkill(1208001);
        PreLoadingSkill(1211001);
        PreLoadingSkill(1214001);
        PreLoadingSkill(1217001);
        PreLoadingSkill(1220001);

        // The object pool is set up only after all of the loads above. Any ID that is already
        // cached is skipped, so a second call still runs Init again.
        PreLoadingSkill(6001001);

        //初始化技能池;
        TeldeRiaObjectPoolMgr.Instance.Init();
        NKDebugTool.LogWarning("NDKSporeSkill: TeldeRiaObjectPoolMgr.Instance.Init!");
    }


    //检查强制要播放的技能特效;
    public bool IsMustPlay(int id)
    {
        // The list is filled only while it is empty, so the twelve IDs are added once. Clear does
        // not touch this list.
        if(_lstMustPlaySkillEffect.Count < 1)
        { 
            _lstMustPlaySkillEffect.Add(1001);
            _lstMustPlaySkillEffect.Add(1002);
            _lstMustPlaySkillEffect.Add(1003);
            _lstMustPlaySkillEffect.Add(1004);

            _lstMustPlaySkillEffect.Add(1101);
            _lstMustPlaySkillEffect.Add(1102);
            _lstMustPlaySkillEffect.Add(1103);
            _lstMustPlaySkillEffect.Add(1104);

            _lstMustPlaySkillEffect.Add(1201);
            _lstMustPlaySkillEffect.Add(1202);
            _lstMustPlaySkillEffect.Add(1203);
            _lstMustPlaySkillEffect.Add(1204);
        }

        // Example: IsMustPlay(1102) returns true and IsMustPlay(1005) returns false.
        if(_lstMustPlaySkillEffect.Contains(id))
        {
            return true;
        }
        return false;
    }


    public void PreLoadingSkill(int skillId)
    {
        // The duplicate guard also keeps the Add at the end from throwing on a key that is already
        // present.
        if (_dicSkillLogicDatas.ContainsKey(skillId))
            return;

        // The cast uses as, so a missing entry or one of another type yields null. In that case
        // the error is logged, nothing is cached, and a later call tries again.
        SkillLogicData roleSkillLogicData = DataTableManager.Get<ConfigSkill>().ExtractData(SkillConfigType.SCT_SKILL, skillId) as SkillLogicData;
        if (roleSkillLogicData != null)
        {
            string fullPath_Game = GamePathUtility.FileSteamingAssetsPath("Config/SkillDsl/" + roleSkillLogicData.LogicDataFile);
            AssetBundle bagGameRes = GameAssetBundleManager.GetAssetBundle("GameRes");
            // Scriptable data is read only when the GameRes bundle is found, but the logic data is
            // cached either way. A skill cached while the bundle is absent therefore never gets
            // its scriptable data on later calls, because the guard above returns early.
            if (bagGameRes != null)
            {
                filename = GamePathUtility.GetOnlyFileName(roleSkillLogicData.LogicDataFile);
                // The stream is looked up by the bare file name, with the directory part of
                // LogicDataFile removed.
                System.IO.Stream stream = GameGlobal.GetGameStream(filename);
                ScriptableDataFile scriptableDataFile = new ScriptableDataFile();
                scriptableDataFile.ReadDataFromStream(new System.IO.BinaryReader(stream));
                // The whole file is read through the BinaryReader before being registered with
                // SkillConfigManager under the same skillId.
                SkillConfigManager.Instance.LoadSkillScriptableDataFile(skillId, scriptableDataFile);
            }
            _dicSkillLogicDatas.Add(skillId, roleSkillLogicData);
        }
        else
        {
            LogSystem.Error("Can't find skill config, skill:{0} !", skillId);
        }
    }


    public TeldeRia.Common.Data.SkillLogicData GetRoleSkillLogic(int skillid)
    {
        // Returns null for IDs that were never preloaded, failed to load, or were removed by
        // Clear.
        if (_dicSkillLogicDatas.ContainsKey(skillid))
        { 
            return _dicSkillLogicDatas[skillid];
        }
        else
        {
            return null;
        }
    }


    public void Clear()
    {

        // Empties only the cache. It does not undo anything already passed to SkillConfigManager
        // and does not reset the must-play list.
        _dicSkillLogicDatas.Clear();
    }

    #region Weapon

    public void PreLoadHitEffectDone(NKAssetBundleLoadRequest req)
    {
    }

    #endregion


}
