/*
 * A serializable guide condition holding a node ID, a condition type, a needed value that defaults
 * to -1, and an achieved flag stored in a private field.
 */
using System;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using TeldeRia.Common;
using TeldeRia.Common.Manager;

/// <summary>
/// 新手引导的条件节点
/// </summary>
[Serializable]
public class GuideConditionNode
{
	public int nodeID;
	public GuideCondition conditionType;
	public int needValue = -1;
	private bool boooo;
	public bool bArchieve
	{
		get{ return this.boooo;}
		set{ this.boooo = value;}
	}
	
}
