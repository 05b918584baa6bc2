/*
 * Defines a camera-shake row whose amplitude, per-shake time, start speed and decay are float
 * arrays, plus a ScriptableObject table that indexes rows by ID. IsRelativeUser is the stored int
 * flag and _IsRelativeUser is its bool form. CopyFrom sets both when reading XML, and
 * InitConfigData recomputes the bool in play mode before adding each row to _Dict.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;
using TeldeRia.Common.Data;

[System.Serializable]
public class AE_ShakeCameraDataItem
{
    public int ID;
    public int StartTime;
    public int EndTime;
    public int OtherPlayerShake;
    public int IsRelativeUser;
    /// <summary>
    /// NonSerialized means Unity does not save this bool in the asset. Rows loaded from a
    /// serialized NodeList therefore start with false until InitConfigData sets it.
    /// </summary>
    [System.NonSerialized]
    public bool _IsRelativeUser;
    public float[] Amplitude;
    public float[] PerShakeTime;
    public float[] ShakeStartSpeed;
    public float[] AmplitudeDecayPercent;

    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID",-1);
        this.StartTime = GameGlobal.GetXElementAttributeInt(xml, "StartTime",-1);
        this.EndTime = GameGlobal.GetXElementAttributeInt(xml, "EndTime",-1);
        this.OtherPlayerShake = GameGlobal.GetXElementAttributeInt(xml, "OtherPlayerShake",-1);
        this.IsRelativeUser = GameGlobal.GetXElementAttributeInt(xml, "IsRelativeUser",-1);
        // Only exactly 1 maps to true; 0, -1 or any other value gives false.
        if (IsRelativeUser == 1)
        {
            _IsRelativeUser = true;
        }
        else
        {
            _IsRelativeUser = false;
        }
        this.Amplitude = GameGlobal.GetXElementAttributeFloatArra(xml, "Amplitude",',');
        this.PerShakeTime = GameGlobal.GetXElementAttributeFloatArra(xml, "PerShakeTime",',');
        this.ShakeStartSpeed = GameGlobal.GetXElementAttributeFloatArra(xml, "ShakeStartSpeed",',');
        this.AmplitudeDecayPercent = GameGlobal.GetXElementAttributeFloatArra(xml, "AmplitudeDecayPercent",',');
    }
}


//scriptable引用打包(使用new())
public class Config_AE_ShakeCameraDataItem : ScriptableObject, INodeData<AE_ShakeCameraDataItem>, IConfigBaseData
{
    public AE_ShakeCameraDataItem[] _NodeList;
	[HideInInspector]
	public string _pathAsset;
    #region 表的路径
    public string NK_CONFIG_PATH = "Config/AnimationEffect/AE_ShakeCamera.xml";
    #endregion
    //使用直接加载scriptable dictionary 不会预先生成，需要时手动调用init
   public Dictionary<int, AE_ShakeCameraDataItem> _Dict = new Dictionary<int, AE_ShakeCameraDataItem>();
#region INodeData
    public Config_AE_ShakeCameraDataItem()
    {
        
    }
    public bool RuntimeInit { get { return true; } }
    public AE_ShakeCameraDataItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/AnimationEffect/AE_ShakeCamera.xml";}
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
	        AE_ShakeCameraDataItem item = null;
	        for (int i = 0; i < NodeList.Length; i++)
	        {
	            item = NodeList[i];
	            int key = item.ID;
	            // This step is needed because _IsRelativeUser is not serialized. Without it, every
	            // row loaded from the asset would keep false.
	            if (item.IsRelativeUser == 1)
	            {
	                item._IsRelativeUser = true;
	            }
	            else
	            {
	                item._IsRelativeUser = false;
	            }
	            // Add throws on a duplicate ID, and also on a second call, since _Dict is not
	            // cleared.
	            _Dict.Add(key, item);
	        }
	    }
	}
	public void LoadXmlNodes()
	{
	    // On the empty-data returns below, _Dict stays empty after this clear.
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
        AE_ShakeCameraDataItem item = null;
	    for (int index = 0; index < elementList.Count; ++index)
	    {
	        item = new AE_ShakeCameraDataItem();
	        item.CopyFrom(elementList[index]);
	        
	        // CopyFrom has already set _IsRelativeUser, so this path needs no extra conversion. A
	        // repeated ID overwrites the earlier row.
	        _Dict[item.ID] = item;
	    }
	}
	#endregion
}
