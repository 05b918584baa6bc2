/*
 * Chooses which skill an AI character casts next, keeping a ready tick for each skill in _ticks,
 * parallel to _skillids. Init loads the skill ids with every skill ready. Each CheckSkill call
 * returns at most one ready skill and then blocks all casting for a random pause.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Util;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class AIFightSkill
{
	long _intervalTick = 0;
	long m_fInterval = 3000;
	List<long> _ticks = new List<long>();
	List<int> _skillids = new List<int>();

	public AIFightSkill()
	{

	}

	public void Init(List<SkillInfo> skillInfos, long interval = 600)
	{
		_clear();

		interval = m_fInterval;

		if(null == skillInfos || skillInfos.Count == 0)
			return;

		for(int i = 0;i < skillInfos.Count;i++)
		{
			_ticks.Add(0);
			SkillInfo info = skillInfos[i];
			_skillids.Add(info.SkillId);
		}
	}

	public bool CheckSkill(ref int skillId)
	{
		bool ret = false;
		
		long ctick= TimeManager.GetCorrectLocalTimeTick();

		if (ctick < _intervalTick)
			return ret;

		for(int i = 0; i < _ticks.Count;i++)
		{
			if(_skillids.Count > 1 && skillId == _skillids[i])
				continue;
			
			if(ctick > _ticks[i])
			{
				skillId = _skillids[i];
				_ticks.RemoveAt(i);
				
				// Range(1,3) on ints yields 1 or 2, so the shared pause is 3000 or 6000 ticks.
				_intervalTick = ctick + m_fInterval * UnityEngine.Random.Range(1,3);
				
				SkillLogicData logicData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(skillId);
				ctick += (long)logicData.CD;
				_ticks.Insert(i, ctick);
				
				ret = true;
				break;
			}
		}
		
		return ret;
	}

	public void _clear()
	{
		_ticks.Clear();
		_skillids.Clear();
	}
}
