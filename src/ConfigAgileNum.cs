using System.Collections.Generic;
using TeldeRia.Common.Manager;
using UnityEngine;

/// <summary>
/// Random attribute counts, keyed "kind/quality/refine level".
/// </summary>
public class ConfigAgileNum : ScriptableObject, INodeData<AgileNumNode>, IConfigBaseData
{
    public AgileNumNode[] _NodeList;

    public Dictionary<string, AgileNumNode> AgileNumDic = new Dictionary<string, AgileNumNode>();

    public AgileNumNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/SuccinctEquipment/AgileNum.xml"; } }

    public bool RuntimeInit { get { return true; } }

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            foreach (AgileNumNode node in _NodeList)
            {
                AgileNumDic[node.Type + "/" + node.QualityID + "/" + node.RefineLv] = node;
            }
        }
    }

    /// <summary>
    /// An item's attributes can be redrawn when its quality and refine level give it random attributes of either kind.
    /// </summary>
    public bool CanDrawIceByGoodsId(int goodsId)
    {
        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsId);
        return node != null && (AgileNumDic.ContainsKey("1/" + node.QualityID + "/" + node.FabaoRefineLv)
            || AgileNumDic.ContainsKey("2/" + node.QualityID + "/" + node.FabaoRefineLv));
    }
}
