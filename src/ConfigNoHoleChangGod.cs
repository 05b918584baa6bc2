/*
 * Holds gem-hole rows by ID for lookup at runtime. In play mode, InitConfigData copies the
 * serialized array into NoholechangegodXmlDic and then releases the array.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class NoholechangegodNode
{
    public int ID;
    public int Minlevel;
    public int Maxlevel;
    public int[] Material;
}

public class ConfigNoholechangegod : UnityEngine.ScriptableObject, INodeData<NoholechangegodNode>, IConfigBaseData
{
   private string Noholechangegod = "Config/GemHole/Noholechangegod.xml";
    public Dictionary<int, NoholechangegodNode> NoholechangegodXmlDic = new Dictionary<int, NoholechangegodNode>();
    public NoholechangegodNode[] _NodeList;
    public NoholechangegodNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    [HideInInspector]
    public string _pathAsset;

    public bool RuntimeInit
    {
        get { return true; }
    }

    public string PathXML
    {
        get
        {
            // Resolves to Assets/assetsbundle/config/gameres/Config/GemHole/Noholechangegod.xml.
            return
                "Assets/assetsbundle/config/gameres/" + "Config/GemHole/Noholechangegod.xml";
        }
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
            NoholechangegodNode item = null;

            for (int i = 0; i < NodeList.Length; i++)
            {
                item = NodeList[i];
                int key = item.ID;
                if (NoholechangegodXmlDic.ContainsKey(key))
                {
                    // A duplicate is logged but still replaces the earlier row, so the last one
                    // wins.
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }

                NoholechangegodXmlDic[key] = item;
            }

            // Because the array is released, InitConfigData must run only once per play session; a
            // second call would read Length on null. Outside play mode nothing runs and the array
            // is kept.
            NodeList = null;
        }
    }
}
