/*
 * Turns the serialized NodeRoleInfo array into a private ID-keyed dictionary at play time and
 * serves single lookups through GetNode. InitConfigData must run in play mode before GetNode can
 * find anything, and it then clears NodeList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




//服务器需要的配置表
public class ConfigRoleInfo : UnityEngine.ScriptableObject, INodeData<NodeRoleInfo>, IConfigBaseData
{
    public NodeRoleInfo[] _NodeList = null;

    
 

    // INodeData chufashuju
    public bool RuntimeInit
    {
        get { return true; }

    }

    public NodeRoleInfo[] NodeList
    {
        get
        {
            return _NodeList;


        }
        set
        {
            _NodeList = value;
        }

    }

    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/RoleInfo.xml";
        }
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

    /// <summary>
    /// Private, so GetNode is the only way to read the built table.
    /// </summary>
    private Dictionary<int, NodeRoleInfo> Datas = new Dictionary<int, NodeRoleInfo>();
     

    public void InitConfigData()
    {
        if(!Application.isPlaying)
        {
            return;
        }

        NodeRoleInfo roleInfo = null;
        for (int i = 0; i < NodeList.Length; i++)
        {
            roleInfo = NodeList[i];
            // A duplicate ID logs an error, and the later record replaces the earlier one.
            if (Datas.ContainsKey(roleInfo.ID))
            {
                NKDebugTool.LogError("存在相同键值，key:" + roleInfo.ID);
            }
            Datas[roleInfo.ID] = roleInfo;
        }


        NodeList = null;
      
    }

    public NodeRoleInfo GetNode(int ID)
    {
        NodeRoleInfo node = null ;
        // TryGetValue leaves node null for an unknown ID. That case logs an error through Unity's
        // Debug and still returns null, so callers must check the result.
        Datas.TryGetValue(ID,out node);
        if(node == null)
        {
            Debug.LogError("Can Not GetNode in NodeRoleInfo:"+ID);
        }
        return node;
    }


}

//服务器需要的配置表  配置表元素
[Serializable]
public class NodeRoleInfo
{


    public int ID;
    public string Des;
    public string Occupation;
    public string CGname;
    public float CGTime;

}
