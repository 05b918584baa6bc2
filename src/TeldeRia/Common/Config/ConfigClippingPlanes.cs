/*
 * Keeps clipping-plane nodes in a dictionary keyed by scene ID and performance type joined with a
 * hyphen. InitConfigData fills it from serialized nodes at play time, and
 * PreCacheClippingPlaneXmlNodes fills it from XML as a coroutine. Both use the same key, so
 * GetClippingPlaneNodeBySceneID works after either one.
 */
using TeldeRia.Common.Data;
using TeldeRia.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace TeldeRia.Common.Config
{
	public class ConfigClippingPlanes : ScriptableObject, INodeData<ClippingPlaneNode>, IConfigBaseData
	{
		public string NK_CONFIG_CLIPPINGPLANE_FILE = "Config/ClippingPlanes.xml";
		public Dictionary<string, ClippingPlaneNode> ClippingPlaneXmlNodeDict = new Dictionary<string, ClippingPlaneNode>();
		public ClippingPlaneNode[] _NodeList;
		[HideInInspector]
		public string _pathAsset;
		public bool RuntimeInit
		{
			get
			{
				return true;
			}
		}
		public ClippingPlaneNode[] NodeList
		{
			get
			{
				return this._NodeList;
			}
			set
			{
				this._NodeList = value;
			}
		}
		public string PathXML
		{
			get
			{
				return "Assets/assetsbundle/config/gameres/Config/ClippingPlanes.xml";
			}
		}
		public string PathAsset
		{
			get
			{
				return this._pathAsset;
			}
			set
			{
				this._pathAsset = value;
			}
		}
		/// <summary>
		/// Uses Add, so two nodes with the same scene and performance type throw ArgumentException
		/// here; on the XML path the later node overwrites instead.
		/// </summary>
		public void InitConfigData()
		{
			if (Application.isPlaying)
			{
				ClippingPlaneNode clippingPlaneNode = null;
				for (int i = 0; i < this.NodeList.Length; i++)
				{
					clippingPlaneNode = this.NodeList[i];
					clippingPlaneNode.InitConfigItem();
					string key = clippingPlaneNode.SceneID + "-" + clippingPlaneNode.PerformanceType;
					this.ClippingPlaneXmlNodeDict.Add(key, clippingPlaneNode);
				}
			}
		}
		/// <summary>
		/// Scene 12 with performance type 2 looks up "12-2"; a scene ID of zero or less returns
		/// null without a lookup.
		/// </summary>
		public ClippingPlaneNode GetClippingPlaneNodeBySceneID(int SceneID, int PerformanceType)
		{
			if (SceneID <= 0)
			{
				return null;
			}
			ClippingPlaneNode result = null;
			if (this.ClippingPlaneXmlNodeDict.TryGetValue(SceneID + "-" + PerformanceType, out result))
			{
				return result;
			}
			return null;
		}
		public IEnumerator PreCacheClippingPlaneXmlNodes()
		{
			// Skipped once the dictionary holds anything, so it does not reload after
			// InitConfigData or an earlier run.
			if (this.ClippingPlaneXmlNodeDict.Count <= 0)
			{
				float startTime = Time.realtimeSinceStartup;
				NKLog.Debug("PreCacheClippingXmlNodes start...", new object[0]);
				XElement xml = GameGlobal.GetGameResXml(this.NK_CONFIG_CLIPPINGPLANE_FILE);
				if (xml != null)
				{
					List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Clipping");
					if (xmlNodeList != null && xmlNodeList.Count > 0)
					{
						ClippingPlaneNode clippingNode = null;
						for (int i = 0; i < xmlNodeList.Count; i++)
						{
							clippingNode = new ClippingPlaneNode();
							clippingNode.CopyFrom(xmlNodeList[i]);
							this.ClippingPlaneXmlNodeDict[clippingNode.SceneID + "-" + clippingNode.PerformanceType] = clippingNode;
							// Yields a frame at the first node and then after every
							// LoadConfgRunCount nodes, spreading the parse over several frames.
							if (i % Helper.LoadConfgRunCount == 0)
							{
								yield return null;
							}
						}
						NKLog.Debug("PreCacheClippingXmlNodes end, used: " + (Time.realtimeSinceStartup - startTime) + ", Item count=" + xmlNodeList.Count, new object[0]);
					}
				}
			}
			yield break;
		}
	}
}
