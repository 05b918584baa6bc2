/*
 * Assigns up to nine slot ids around one character and turns each id into a world point beside it,
 * alternating left and right. GetTargetPos caches each point, and reuses the cached one once the
 * character has no game object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;

public class AICharacterAgentPoint
{
	private NKCharacterInfo playerInfo;
	private int maxCount = 9;
	private float weight = 1.2f;
	private List<int> posIds = new List<int>();
	private Dictionary<int, Vector3> posCache = new Dictionary<int, Vector3>();
	public AICharacterAgentPoint(NKCharacterInfo playerInfo)
	{
		this.playerInfo = playerInfo;
	}
	
	/// <summary>
	/// Claims the lowest id from 0 to 8 that is not in use. When all nine are taken, it returns 0
	/// without recording it.
	/// </summary>
	public int GetNewPosId()
	{
		for(int i = 0; i < maxCount; ++i)
		{
			if(!posIds.Contains(i))
			{
				posIds.Add(i);
				return i;
			}
		}
		return 0;
	}

	public void RemovePosById(int id)
	{
		if(posIds.Contains(id))
			posIds.Remove(id);
	}

	/// <summary>
	/// 获取固定一个点
	/// </summary>
	public Vector3 GetTargetPos(int posId)
	{
		Vector3 pos = Vector3.zero;
		if(null != playerInfo && playerInfo.GameObj == null)
		{
			if(posCache.ContainsKey(posId))
			{
				return posCache[posId];
			}
		}
		else
		{
			pos = getPosById(posId);
		}
		posCache[posId] = pos;
		return pos;
	}
	/// <summary>
	/// 根据id获得一个新的位置
	/// </summary>
	private Vector3 getPosById(int posId)
	{
		int index = GetRealPos(posId);
		Vector3 pos = playerInfo.GameObj.transform.right * index * weight;
   		pos += playerInfo.GameObj.transform.position;
		return pos;
	}

	/// <summary>
	/// Spreads slots outward from the centre, one side at a time: ids 0, 1, 2, 3, 4 map to 0, 1,
	/// -1, 2, -2. getPosById scales this by 1.2 along transform.right, so id 3 lands 2.4 units to
	/// the right.
	/// </summary>
	public int GetRealPos(int posId)
	{
		int realIndex = 0;
		if(posId % 2 == 0)
		{
			realIndex = -(posId / 2);
		}
		else
		{
			realIndex = (posId + 1) / 2;
		}
		return realIndex;
	}
}
