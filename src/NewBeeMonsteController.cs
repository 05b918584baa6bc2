/*
 * Spawns the tutorial's monster waves in configured order. Init builds one NewBeeMonsters per
 * config entry and CreateMonsters takes the next one. Waves 1 and 2 spawn at once, while later
 * waves queue as long as any tracked monster lives. MonsterDie drops dead ids from _dbIds and,
 * when none remain, starts a 2.5-second timer that Update counts down before releasing the first
 * queued wave. _curIndex holds the last spawned wave's Id, which picks the skill icon.
 */
using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.ResManager;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.Enum;
using TeldeRia.Util;
using UnityEngine;

public class NewBeeMonsteController {
    /// <summary>
    /// Once below zero, Update skips everything until MonsterDie sets a new delay.
    /// </summary>
    float _fTime;

    List<NewBeeMonsters> _monstersList = new List<NewBeeMonsters>();
    List<NewBeeMonsters> _waitList = new List<NewBeeMonsters>();
    List<int> _dbIds = new List<int>();
    int _curIndex;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        _curIndex = 0;
        NewBeeMonsters._dbId = 100;
        // MonstersDic needs every key from 1 to Count; three entries mean keys 1, 2 and 3, queued
        // in that order.
        for (int i = 1; i <= ConfigNewBeeFight.MonstersDic.Count; i++)
        {
            NewBeeFightNode node = ConfigNewBeeFight.MonstersDic[i];
            NewBeeMonsters monsters = new NewBeeMonsters(node);
            _monstersList.Add(monsters);
        }
    }

    /// <summary>
    /// 逻辑更新
    /// </summary>
    public void Update()
    {
        if (_fTime < 0) return;
        _fTime -= Time.deltaTime;

        // Only one queued wave is released per countdown; the next waits for _dbIds to empty
        // again.
        if (_fTime < 0 && _waitList.Count > 0)
        {
            NewBeeMonsters monsters = _waitList[0];
            _waitList.Remove(monsters);
            createMonster(monsters);
        }
    }

    /// <summary>
    /// 泡出怪物
    /// </summary>
    public void CreateMonsters()
    {
        if (_monstersList.Count == 0) return;
        NewBeeMonsters monsters = _monstersList[0];
        _monstersList.Remove(monsters);
        if (monsters.Node.Id <= 2)
        {
            createMonster(monsters);
            return;
        }
        // A later wave waits in the queue while any spawned monster is still alive or an earlier
        // wave is still queued.
        if (_dbIds.Count > 0 || _waitList.Count > 0)
        {
            _waitList.Add(monsters);
            return;
        }
        createMonster(monsters);
    }

    void createMonster(NewBeeMonsters data)
    {
        if (data != null)
        {
            // Each wave's ids start at 100 + Id * 10, so wave 3 gives 130, 131 and on, and waves
            // keep apart while each holds ten or fewer monsters.
            NewBeeMonsters._dbId = 100 + data.Node.Id * 10;
            data.SetMonsters(ref _dbIds);
            _curIndex = data.DozenIndex;
            SetCurSkillIcon();
        }
    }

    public void SetCurSkillIcon()
    {
        NewBeeFightNode node = null;
        // A _curIndex with no entry, such as 0 before any wave spawns, publishes null with true
        // instead of a skill.
        if (ConfigNewBeeFight.MonstersDic.TryGetValue(_curIndex, out node))
            LogicEvnetSystem.Publish(LogicEventName.EVE_NewBeeFightSetSkill, LogicEventName.GROUP_UI, node.GetShowSkill(), false);
        else LogicEvnetSystem.Publish(LogicEventName.EVE_NewBeeFightSetSkill, LogicEventName.GROUP_UI, null, true);
    }

    /// <summary>
    /// 怪物死亡
    /// </summary>
    /// <param name="monster"></param>
    public void MonsterDie(NpcInfo monster)
    {
        if (monster == null) return;
        if (_dbIds.Contains(monster.Id))
        {
            _dbIds.Remove(monster.Id);
        }

        if (monster.GameObj != null)
        {
            CharacterController ccr = monster.GameObj.GetComponent<CharacterController>();
            if (ccr != null)
            {
                ccr.enabled = false;
            }
        }

        if (_dbIds.Count == 0)
        {
            NewBeeFightNode node = ConfigNewBeeFight.MonstersDic[_curIndex];
            _fTime = 2.5f;
        }

        if (monster.GuideObj != null)
        {
            GameObject.Destroy(monster.GuideObj);
            monster.GuideObj = null;
        }
    }

    /// <summary>
    /// 清空怪物
    /// </summary>
    public void Clear()
    {
        _dbIds.Clear();
        for (int i = 0; i < _monstersList.Count; i++)
        {
            _monstersList[i].Reset();
        }
        // Init adds to _monstersList again, so clearing here keeps waves from doubling on a later
        // run.
        _monstersList.Clear();
        for (int i = 0; i < _waitList.Count; i++)
        {
            _waitList[i].Reset();
        }
        _waitList.Clear();
    }
}
