/*
 * Keeps per-boss spawn presentation data (position, Y rotation, animation name, effect name) keyed
 * by ID and drives it every frame. Update fills the table with four hard-coded entries whenever it
 * is empty, then calls Update on every entry. OnCheckStartBossSpawn maps a world NPC object ID to
 * its monster node's ID and plays that entry with the given actor unless the entry is marked done.
 * Destroy clears every entry and empties the table, so the next Update fills it again.
 */
using System;
using ScriptableData;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Gameplay.Camera;
using TeldeRia.Common.Resource;
using TeldeRia.Util;

using TeldeRia;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;

using TeldeRia.Common.Enum;

public class NKMovieBossSpawn
{
    static NKMovieBossSpawn _instance;
    private Dictionary<int, NKBossSpwanData> _dicNKBossSpwanDatas = new Dictionary<int, NKBossSpwanData>();


    public void AddBossSpawnData(int id, Vector3 pos, float rotY, string anim, string effect)
    {
        // The first data added for an ID wins; later calls with the same ID are ignored.
        if (_dicNKBossSpwanDatas.ContainsKey(id))
            return;

        NKBossSpwanData bossdata = new NKBossSpwanData();
        bossdata.bossID = id;
        bossdata.Position = pos;
        bossdata.RotationY = rotY;
        bossdata.Anim = anim;
        bossdata.Effect = effect;

        _dicNKBossSpwanDatas.Add(id, bossdata);
    }

    public NKBossSpwanData GetNKBossSpwanData(int id)
    {
        if (_dicNKBossSpwanDatas.ContainsKey(id))
            return _dicNKBossSpwanDatas[id];
        else
            return null;
    }

    public static NKMovieBossSpawn Instance
    {
        get
        {
            if (_instance == null)
            { 
                _instance = new NKMovieBossSpawn();
            }
            return _instance;
        }
    }

    public void Init()
    {
        AddBossSpawnData(2100, new Vector3(45.85f, 53.6f, 18.85f), -61f, "Spawn01", string.Empty);
        AddBossSpawnData(20100, new Vector3(14, 58f, 18f), 113.27f, "Spawn01", string.Empty);
        AddBossSpawnData(21100, new Vector3(21f, 50f, 21f), 135f, "Spawn01", string.Empty);
        AddBossSpawnData(1100, new Vector3(55f, 55.5f, 51f), -130f, "Spawn01", string.Empty);
    }

    public void Update()
    {
        // Lazy fill. After Destroy empties the table, the next Update runs Init again.
        if (_dicNKBossSpwanDatas.Count < 1)
            Init();

        Dictionary<int, NKBossSpwanData>.Enumerator em = _dicNKBossSpwanDatas.GetEnumerator();
        // Entry updates must not add or remove table entries during this loop, because the
        // Dictionary enumerator throws once the collection changes.
        while (em.MoveNext())
        {
            em.Current.Value.Update();            
        }
    }

    /// <summary>
    /// 这个方法用来全局清理，游戏中所有的boss的开场动画对象时调用
    /// </summary>
    public void Destroy()
    {
        foreach (NKBossSpwanData spawnNode in _dicNKBossSpwanDatas.Values)
        {
            // Each entry gets its OnClear clean-up before the table drops its references.
            spawnNode.OnClear();  
        }

        _dicNKBossSpwanDatas.Clear(); 
    }

    public void OnPlayBossSpawn(int id, GameObject actor)
    {
        NKBossSpwanData spawnNode = GetNKBossSpwanData(id);
        if (spawnNode == null)
            return;

        // Entries whose m_bDone flag is set are not played again.
        if (spawnNode.m_bDone == false)
            spawnNode.OnPlay(actor);
    }

    public void OnClearBossSpawn(int id)
    {
        NKBossSpwanData spawnNode = GetNKBossSpwanData(id);
        if (spawnNode == null)
            return;

        // Unlike Destroy, this leaves the entry in the table.
        spawnNode.OnClear(); 
    }

    //客户端与Npc刷新同步检查;
    public bool OnCheckStartBossSpawn(int objId, GameObject actor)
    {
        //开始对当前的刷新器收到通知并进行检查;
        NpcInfo tNpc = WorldSystem.Instance.GetNpcInfo(objId);
        if (tNpc != null)
        {
            MonsterNode mn = tNpc.m_monsterNode;
            if (mn != null)
            {
                // The entry is chosen by the monster node's ID, not by objId. The method returns
                // true whenever the node exists, even when no entry matches or the entry is
                // already done.
                OnPlayBossSpawn(mn.ID, actor);
                return true;
            }
        }
        return false;
    }

    

}
