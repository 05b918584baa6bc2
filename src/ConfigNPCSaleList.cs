/*
 * Describes NPC shop rows and indexes them by shop ID. In play mode, InitConfigData files each row
 * in SaleDic and expands its Items string into goodInfos through the goods table. Outside play
 * mode, it only derives npcCode and mapCode from the NpcMapcode string. GeySaleIdByNPCId reads
 * SaleDic, so it depends on InitConfigData having run in play mode.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Manager;
using UnityEngine;

[Serializable]
public class NPCSaleData
{
    //商店ID
    public int ID;
    //商店分类
    public int SaleType;
    //NPCID
    public int npcCode;
    //地图ID
    public int mapCode;
    //描述
    public string Description;
    //NPC与地图code
    public string NpcMapcode;
    //物品Id 
    public string Items;

    //物品
    public List<GoodNode> goodInfos = new List<GoodNode>();

    public void setGood()
    {
        string[] strArrOne = null;
        string roleLv = Items;

        if (roleLv == string.Empty || roleLv == null) return;

        // Items holds type,itemId pairs joined by '|'. For example, "2,1001|3,1002" adds two
        // goods, the first fetched by ID 1001 and tagged with NpcSaleId 2. A pair without a comma,
        // or a part that is not a number, throws. Each call appends to goodInfos without clearing
        // it first.
        strArrOne = roleLv.Split('|');
        for (int i = 0; i < strArrOne.Length; i++)
        {
            int type = int.Parse(strArrOne[i].Split(',')[0]);
            string arrId = strArrOne[i].Split(',')[1];
            int itemId = int.Parse(arrId);
            var good = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(itemId);
            good.NpcSaleId = type;
            goodInfos.Add(good);
        }
    }

    public void SetNPCAndMapCode()
    {
        npcCode = 0;
        mapCode = 0;
        // Both codes are reset to 0 first, so an empty string leaves 0,0; "105,3" gives npcCode
        // 105 and mapCode 3.
        if (NpcMapcode != null && NpcMapcode != string.Empty)
        {
            string[] NPCAndMapCodes = NpcMapcode.Split(',');
            npcCode = int.Parse(NPCAndMapCodes[0]);
            mapCode = int.Parse(NPCAndMapCodes[1]);
        }
    }

    /// <summary>
    /// Parses the same way as the parameterless version, but reads the given string instead of
    /// NpcMapcode.
    /// </summary>
    public void SetNPCAndMapCode(string npcInfo)
    {
        npcCode = 0;
        mapCode = 0;
        if (npcInfo != null && npcInfo != string.Empty)
        {
            string[] NPCAndMapCodes = npcInfo.Split(',');
            npcCode = int.Parse(NPCAndMapCodes[0]);
            mapCode = int.Parse(NPCAndMapCodes[1]);
        }
    }
}

public class ConfigNPCSaleList : UnityEngine.ScriptableObject, INodeData<NPCSaleData>, IConfigBaseData
{
    public string NCPSALELIST = "Config/NPCSaleList.xml";
    public Dictionary<int,NPCSaleData> SaleDic = new Dictionary<int, NPCSaleData>();
    public NPCSaleData[] _NodeList;
    public NPCSaleData[] NodeList  {get { return _NodeList;}  set { _NodeList = value; }   }  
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
            return
                "Assets/assetsbundle/config/gameres/" + "Config/NPCSaleList.xml"; ;
        }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
		 NPCSaleData item = null;
        // In play mode npcCode is not recomputed, so later lookups see the values stored in the
        // asset.
        if (Application.isPlaying)
        {
           
            for (int i = 0; i < _NodeList.Length; i++)
            {
                item = _NodeList[i];
                int key = item.ID;
                if (SaleDic.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }

                item.setGood();
                SaleDic[key] = item;
            }
        }
        else
        {
            for (int i = 0; i < _NodeList.Length; i++)
            {
                item = _NodeList[i];
                item.SetNPCAndMapCode();
            }
        }
       
    }

    public int GeySaleIdByNPCId(int npcId)
    {
        int resutl = 0;
        if (SaleDic != null && SaleDic.Count == 0)
        {
            return 0;
        }
        // A matching row yields only the NPC ID itself. The fixed IDs below then override the
        // result regardless of the table.
        foreach (var item in SaleDic.Values)
        {
            if (item.npcCode == npcId)
            {
                resutl = item.npcCode;
            }
        }

        // For example, npcId 113 gives 11 whenever SaleDic is non-empty. An ID with no row and no
        // fixed entry gives 0.
        if (npcId == 113)
        {
            resutl = 11;
        }
        else if (npcId == 114)
        {
            resutl = 21;
        }
        else if (npcId == 115)
        {
            resutl = 41;
        }
        else if (npcId == 105)
        {
            resutl = 31;
        }
        else if (npcId == 128)
        {
            resutl = 61;
        }

        return resutl;
    }
}
