/*
 * Holds equipment enhancement success-rate rows and answers rate lookups. In play mode
 * InitConfigData copies the serialized _NodeList into FightingmarkXmlNodeDict and drops the array;
 * lookups then scan that list.
 */
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;

/// <summary>
/// 装备强化成功率marktable表
/// </summary>
public class ConfigPartpercent : ScriptableObject, INodeData<PartpercentNode>, IConfigBaseData
{
    public PartpercentNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public string NK_CONFIG_Partpercent_FILE = "Config/Roleattribute/partpercent.Xml";
    public List<PartpercentNode> FightingmarkXmlNodeDict = new List<PartpercentNode>();

    public bool RuntimeInit { get { return true; } }

    #region INodeData成员

    public PartpercentNode[] NodeList
    {
        set { _NodeList = value; }
        get { return _NodeList; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Roleattribute/partpercent.Xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            // Requires _NodeList to be non-null; after this call the list, not the array, holds
            // the data.
            FightingmarkXmlNodeDict = new List<PartpercentNode>(_NodeList);
            //释放
            _NodeList = null;
        }
    }


    #endregion


    /// <summary>
    /// Scans the list in order and returns the first row that matches both the category and the
    /// main professional, or 0 when none matches or the list is empty. Example: rows (2,1,0.5) and
    /// (2,1,0.8) with the query (2,1) give 0.5.
    /// </summary>
    public float GetValueByCategoriyAndMainProfessional(int categoriy, int mainprofessional)
    {
        if (FightingmarkXmlNodeDict.Count > 0)
        {
            foreach (PartpercentNode node in FightingmarkXmlNodeDict)
            {
                if (node.Categoriy == categoriy && node.MainProfessional == mainprofessional)
                {
                    return node.ValuePercent;
                }
            }
        }
        return 0;
    }
}
