/*
 * Holds the player occupation table. In play mode InitConfigData indexes every
 * PlayerOccupationNode row by its Occupation in OccupationXmlNodeDict and clears NodeList, and
 * GetPlayerOccupation reads that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
namespace TeldeRia.Common.Config
{
    public class ConfigPlayerOccupation : ScriptableObject, INodeData<PlayerOccupationNode>, IConfigBaseData
    {
        public PlayerOccupationNode[] _NodeList;

        //文件路径
        public string NK_CONFIG_PLAYER0_FILE = "Config/PlayerOccupation.xml";

        public Dictionary<int, PlayerOccupationNode> OccupationXmlNodeDict = new Dictionary<int, PlayerOccupationNode>();

        #region INodeData<PlayerOccupationNode> 成员

        public bool RuntimeInit
        {
            get
            {
                return true;
            }
        }

        public PlayerOccupationNode[] NodeList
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

        #endregion

        #region file
        public string PathXML
        {
            get { return "Assets/assetsbundle/config/gameres/Config/Player/PlayerOccupation.xml"; }
        }

        [HideInInspector]
        public string _pathAsset;
        public string PathAsset
        {
            get
            {
                return _pathAsset;
            }
            set
            {
                _pathAsset = value;
            }
        }
        #endregion

        #region IScriptableObjectData 成员

        public void InitConfigData()
        {
            if (!Application.isPlaying)
                return;
            PlayerOccupationNode Node = null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                Node = NodeList[i];
                int key = Node.Occupation;
                // A repeated Occupation is logged as an error but not rejected. The later row
                // replaces the earlier one, so one row remains per occupation.
                if (OccupationXmlNodeDict.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                OccupationXmlNodeDict[key] = Node;
            }
            // After this the rows can be reached only through the dictionary, and a second call
            // would find NodeList null.
            NodeList = null;
        }

        #endregion

        public PlayerOccupationNode GetPlayerOccupation(int Occupation, int level)
        {
            PlayerOccupationNode result;
            // Returns the row for Occupation, or null when none was loaded, which includes any
            // call before InitConfigData has run in play mode.
            if (this.OccupationXmlNodeDict.TryGetValue(Occupation, out result))
            {
                return result;
            }
            return null;
        }
    }
}
