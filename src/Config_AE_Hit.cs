/*
 * Defines a hit row and a ScriptableObject table that keys these rows by ID. Several raw fields
 * have derived twins: RangeType feeds the HitRangeType enum, and the pipe-separated Effect,
 * BloodEffect1 and BloodEffect2 strings feed the _Effect, _BloodEffect1 and _BloodEffect2 arrays.
 * CopyFrom fills both sets when reading XML. InitConfigData recomputes the twins from the
 * serialized raw values outside play mode, and during play it only builds the ID dictionary.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;
using TeldeRia.Common.Data;

[System.Serializable]
public class AE_HitDataItem
{
    public int ID;
    public int StartTime;
    public int EndTime;
    public int TakeEffectToPlayer;
    public int CameraEffect;
    public float EffectRcycleTime;
    public int RangeType;

    /// <summary>
    /// Derived from RangeType and kept in step by CopyFrom and by the editor branch of
    /// InitConfigData.
    /// </summary>
    public HitRangeType HitRangeType;
    public float[] Center;
    public float BanJing;
    public float[] Box;
    public float Degree;
    public string Parent;
    public string Mp3;
    public string Effect;
    /// <summary>
    /// Holds the split pieces of Effect. An empty Effect gives a one-element array holding an empty
    /// string, not an empty array.
    /// </summary>
    public string[] _Effect;
    public float Mp3Volume;
    public float HitRimPower;
    public float[] HitRimColor;

    public int UseBloodEffect;
    public float BloodLine;
    public string BloodEffect1 = string.Empty;
    public string[] _BloodEffect1;
    public string BloodEffect2 = string.Empty;
    public string[] _BloodEffect2;
    public float LineUpWeight;
    public float LineDownWeight;
    
    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID",-1);
        this.StartTime = GameGlobal.GetXElementAttributeInt(xml, "StartTime",-1);
        this.EndTime = GameGlobal.GetXElementAttributeInt(xml, "EndTime",-1);
        this.TakeEffectToPlayer = GameGlobal.GetXElementAttributeInt(xml, "TakeEffectToPlayer",-1);
        this.CameraEffect = GameGlobal.GetXElementAttributeInt(xml, "CameraEffect",-1);
        this.EffectRcycleTime = GameGlobal.GetXElementAttributeFloat(xml, "EffectRcycleTime",-1);
        this.RangeType = GameGlobal.GetXElementAttributeInt(xml, "RangeType",-1);
        // Casting an int to an enum does no range check, so a RangeType with no named HitRangeType
        // member still yields that numeric value.
        this.HitRangeType = (HitRangeType)RangeType;
        this.Center=GameGlobal.GetXElementAttributeFloatArra(xml, "Center",',');
        this.Parent=GameGlobal.GetXElementAttributeStr(xml, "Parent",string.Empty);
        this.BanJing = GameGlobal.GetXElementAttributeFloat(xml, "BanJing",-1f);
        this.Box = GameGlobal.GetXElementAttributeFloatArra(xml, "Box",',');
        this.Degree = GameGlobal.GetXElementAttributeFloat(xml, "Degree",-1);
        this.Mp3=GameGlobal.GetXElementAttributeStr(xml, "Mp3",string.Empty);
        this.Effect = GameGlobal.GetXElementAttributeStr(xml, "Effect", string.Empty);
        // Example: "a|b" splits into "a" and "b", while "a|b|" adds a third, empty entry.
        _Effect = Effect.Split('|');
        this.Mp3Volume = GameGlobal.GetXElementAttributeFloat(xml, "Mp3Volume",-1);
        this.HitRimPower = GameGlobal.GetXElementAttributeFloat(xml, "HitRimPower",-1);
        this.HitRimColor = GameGlobal.GetXElementAttributeFloatArra(xml, "HitRimColor",',');
        this.UseBloodEffect = GameGlobal.GetXElementAttributeInt(xml, "UseBloodEffect",-1);
        this.BloodLine = GameGlobal.GetXElementAttributeFloat(xml, "BloodLine",-1);
        BloodEffect1 = GameGlobal.GetXElementAttributeStr(xml, "BloodEffect1",string.Empty);
        _BloodEffect1 = BloodEffect1.Split('|');
        BloodEffect2 = GameGlobal.GetXElementAttributeStr(xml, "BloodEffect2",string.Empty);
        _BloodEffect2 = BloodEffect2.Split('|');
        this.LineUpWeight = GameGlobal.GetXElementAttributeFloat(xml, "LineUpWeight",-1);
        this.LineDownWeight = GameGlobal.GetXElementAttributeFloat(xml, "LineDownWeight",-1);
    }
}



//scriptable引用打包(使用new())
public class Config_AE_HitDataItem : ScriptableObject, INodeData<AE_HitDataItem>, IConfigBaseData
{
    public AE_HitDataItem[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
    #region 表的路径
    public string NK_CONFIG_PATH = "Config/AnimationEffect/AE_Hit.xml";
    #endregion
    //使用直接加载scriptable dictionary 不会预先生成，需要时手动调用init
   public Dictionary<int, AE_HitDataItem> _Dict = new Dictionary<int, AE_HitDataItem>();
#region INodeData
    public Config_AE_HitDataItem()
    {
        
    }
    public bool RuntimeInit { get { return true; } }
    public AE_HitDataItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/AnimationEffect/AE_Hit.xml";}
    }

	public string PathAsset
	{
		get { return _pathAsset; }
		set { _pathAsset = value; }
	}
	public void InitConfigData()
	{
        // Outside play mode only the derived fields are rebuilt from the serialized raw ones.
        // Edits to RangeType or the effect strings in the asset therefore show up in HitRangeType
        // and the split arrays, and _Dict is left empty.
        if (!Application.isPlaying)
        {
            AE_HitDataItem item = null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                item = NodeList[i];
                item.HitRangeType = (HitRangeType)(item.RangeType);
                item._Effect = item.Effect.Split('|');
                item._BloodEffect1 = item.BloodEffect1.Split('|');
                item._BloodEffect2 = item.BloodEffect2.Split('|');
            }
        }
	    else if (Application.isPlaying)
	    {
            AE_HitDataItem item = null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                item = NodeList[i];
                int key = item.ID;
                _Dict.Add(key, item);
            }
	    }
	}

	public void LoadXmlNodes()
	{
	    // _Dict is cleared but not refilled when the XML or its Item list is missing.
	    _Dict.Clear();
	    XElement element = GameGlobal.GetGameXml(NK_CONFIG_PATH);
	    if (element == null)
	    {
	        NKDebugTool.LogError("������Ϊ��");
	        return;
	    }
	    List<XElement> elementList = GameGlobal.GetXElementList(element, "Item");
	    if (elementList == null || elementList.Count <= 0)
	    {
	        NKDebugTool.LogError("������Ϊ��");
	        return;
	    }
        AE_HitDataItem item = null;
	    for (int index = 0; index < elementList.Count; ++index)
	    {
	        item = new AE_HitDataItem();
	        item.CopyFrom(elementList[index]);
	        // A later row with the same ID replaces the earlier one.
	        _Dict[item.ID] = item;
	    }
	}
	#endregion
}
