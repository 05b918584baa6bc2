using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

#if UNITY_EDITOR
	using UnityEditor;
#endif

using TeldeRia.Common;
using TeldeRia.Common.Data;
using UnityEngine.SceneManagement;
using TeldeRia.Common.Manager;


public class ConfigFxProController : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData 
{ 	
	public ConfigPublicItem[] _NodeList = null;
	[HideInInspector]
	public string _pathAsset = null;
    // 当前配置xml文件路径
	public readonly string configPath = "Config/FxProController.xml";

   #region 各种数据模块的缓存集合
    //运行时环绕   
    private Dictionary<int, ZoomData> m_ZoomCache = new Dictionary<int, ZoomData>(); 
    public List<int> m_ZoomCache_key = new List<int>();
    public List<ZoomData> m_ZoomCache_value = new List<ZoomData>();
	
    //物品闪光
    private Dictionary<int, HighLightData> m_HightCache = new Dictionary<int, HighLightData>(); 
    public List<int> m_HightCache_key = new List<int>();
    public List<HighLightData> m_HightCache_value = new List<HighLightData>();
    //消融特效 
    private Dictionary<int, DissolveData> m_DissolveCache = new Dictionary<int, DissolveData>();
    public List<int> m_DissolveCache_key = new List<int>();
    public List<DissolveData> m_DissolveCache_value = new List<DissolveData>(); 
    //径向模糊
    private Dictionary<int, RadiaBlurNode> m_RadiaBlurCache = new Dictionary<int, RadiaBlurNode>();
    public List<int> m_RadiaBlurCache_key = new List<int>();
    public List<RadiaBlurNode> m_RadiaBlurCache_value = new List<RadiaBlurNode>();

    //屏幕后处理
    private Dictionary<int, SporeBloomData> m_BloomDataCache = new Dictionary<int, SporeBloomData>();
    public List<int> m_BloomDataCache_key = new List<int>();
    public List<SporeBloomData> m_BloomDataCache_value = new List<SporeBloomData>();
    #endregion
    //获取配表   
    public ConfigPublicItem[] NodeList {
		get { return  _NodeList; } 
		set { _NodeList = value; }
	}
	
	public string PathXML {
		get { return "Assets/assetsbundle/config/gameres/" + configPath; }
	}
    public string PathAsset {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
	public bool RuntimeInit {
        get { return true; }
    }
    #region 解析XML 
    //Zoom缓存数据
    private void initZoomDatas(XElement xml)
    {
        XElement rsNode = xml.GetXElement("NKCameraZoom");
        List<XElement> rsItems = rsNode.GetXElementList("Item");
        if (rsItems == null || rsItems.Count <= 0) return;
        for (int i = 0; i < rsItems.Count; i++)
        {
            ZoomData node = new ZoomData();
            node.CopyFrom(rsItems[i]);
            m_ZoomCache_key.Add(node.ID);
            m_ZoomCache_value.Add(node);
        }
    }
    //Dissolve缓存数据
    private void initDissolveDatas(XElement xml)
    {
        XElement rsNode = xml.GetXElement("TransferDissolve");
        List<XElement> rsItems = rsNode.GetXElementList("Item");
        if (rsItems == null || rsItems.Count <= 0) return;
        for (int i = 0; i < rsItems.Count; i++)
        {
            DissolveData node = new DissolveData();
            node.CopyFrom(rsItems[i]);
            m_DissolveCache_key.Add(node.ID);
            m_DissolveCache_value.Add(node);
        }
    }
    //径向模糊
    private void initRadiaBlurs(XElement xml)
    {
        XElement rsNode = xml.GetXElement("RadiaBlurEffect");
        List<XElement> rsItems = rsNode.GetXElementList("RadiaBlur");
        if (rsItems == null || rsItems.Count <= 0) return;
        for (int i = 0; i < rsItems.Count; i++)
        {
            RadiaBlurNode node = new RadiaBlurNode();
            node.CopyFrom(rsItems[i]);
            m_RadiaBlurCache_key.Add(node.ID);
            m_RadiaBlurCache_value.Add(node);
        }
    }
    //Hight缓存数据
    private void initHightLightDatas(XElement xml)
    {
        XElement rsNode = xml.GetXElement("TransparentLightting");
        List<XElement> rsItems = rsNode.GetXElementList("Item");
        if (rsItems == null || rsItems.Count <= 0) return;
        for (int i = 0; i < rsItems.Count; i++)
        {
            HighLightData node = new HighLightData();
            node.CopyFrom(rsItems[i]);
            m_HightCache_key.Add(node.ID);
            m_HightCache_value.Add(node);
        }
    }
    //屏幕后处理数据
    private void initSporeDatas(XElement xml)
    {
        XElement rsNode = xml.GetXElement("SporeBloom");
        List<XElement> rsItems = rsNode.GetXElementList("Item");
        if (rsItems == null || rsItems.Count <= 0) return;
        for (int i = 0; i < rsItems.Count; i++)
        {
            SporeBloomData node = new SporeBloomData();
            node.CopyFrom(rsItems[i]);
            m_BloomDataCache_key.Add(node.ID);
            m_BloomDataCache_value.Add(node);
        }
    }
    #endregion

    #region 获取数据
    private int GetId(int type)
    {
        if (!GameGlobal.Data.PlayGame)
        {
            return -1;
        }
        if (type == 1)
        {   //只有主相机环绕
            type = type * 100;
            type = type + GameGlobal.Data.roleData.Occupation * 10;
            type = type + GameGlobal.Data.roleData.RoleSex;
        }
        return type;
    }
    /// <summary>
    /// 环绕数据
    /// </summary>
    public ZoomData GetZoomData(int type)
    {
        int id = GetId(type);
        ZoomData current = null;
        m_ZoomCache.TryGetValue(id, out current);
        return current;
    }
    /// <summary>
    /// 物体闪光
    /// </summary>
    public HighLightData GetHighLightData(int type)
    {
        int id = GetId(type);

        HighLightData current = null;
        m_HightCache.TryGetValue(id, out current);
        return current;
    }
    /// <summary>
    /// 消融特效
    /// </summary>
    public DissolveData GetDissolveData(int type)
    {
        int id = GetId(type);
        DissolveData current = null;
        m_DissolveCache.TryGetValue(id, out current);
        return current;
    }
    //径向模糊
    public RadiaBlurNode GetRadiaBlurNode(int id)
    {
        RadiaBlurNode current = null;
        m_RadiaBlurCache.TryGetValue(id, out current);
        return current;
    }
    //获取Bloom数据
    public SporeBloomData GetSporeBloomData(int ID)
    {
        SporeBloomData current = null;
        m_BloomDataCache.TryGetValue(ID, out current);
        return current;
    }

    #endregion  

    public void InitConfigData() {
        if (!Application.isPlaying)
        {
            if (m_ZoomCache.Count > 0) return;
            XElement xml = GameGlobal.GetGameXml(configPath);
            if (xml == null) return;
            initZoomDatas(xml);  //初始化缓存
            initDissolveDatas(xml);
            initHightLightDatas(xml);
            initRadiaBlurs(xml);
            initSporeDatas(xml);
            _NodeList = null; //解析出来的数据无用
        }
        else {
            for (int i = 0; i < m_ZoomCache_key.Count; i++)
            {
                m_ZoomCache[m_ZoomCache_key[i]] = m_ZoomCache_value[i];
            }
            for (int i = 0; i < m_HightCache_key.Count; i++)
            {
                m_HightCache[m_HightCache_key[i]] = m_HightCache_value[i];
            }
            for (int i = 0; i < m_DissolveCache_key.Count; i++)
            {
                m_DissolveCache[m_DissolveCache_key[i]] = m_DissolveCache_value[i];
            }
            for (int i = 0; i < m_RadiaBlurCache_key.Count; i++)
            {
                m_RadiaBlurCache[m_RadiaBlurCache_key[i]] = m_RadiaBlurCache_value[i];
            }
            for (int i = 0; i < m_BloomDataCache_key.Count; i++)
            {
                m_BloomDataCache[m_BloomDataCache_key[i]] = m_BloomDataCache_value[i];
            }
        }
    }
}

//摄像机二段运动
[Serializable]
public class ZoomData {
    public int ID;
    public float ViewSize;
    public float Holdtime;
    public float Speed;
    public float SpeedAdd;

    public ZoomData() { }
    public void CopyFrom(XElement xml)
    {
        ID = xml.GetXElementAttributeInt("ID", -1, false);
        ViewSize = xml.GetXElementAttributeFloat("ViewSize", -1, false);
        Holdtime = xml.GetXElementAttributeFloat("Holdtime", -1, false);
        Speed = xml.GetXElementAttributeFloat("Speed", -1, false);
        SpeedAdd = xml.GetXElementAttributeFloat("SpeedAdd", -1, false);
    }
}

//透明高光
[Serializable]
public class HighLightData {
    public int ID;
    public float PreTime;
    public float TotalTime;
    public Color StartColor;
    public Color EndColor;
    public HighLightData() { }
    public void CopyFrom(XElement xml)
    {
        ID = xml.GetXElementAttributeInt("ID", -1, false);
        PreTime = xml.GetXElementAttributeFloat("PreTime", -1, false);
        TotalTime = xml.GetXElementAttributeFloat("TotalTime", -1, false);
        //开始颜色
        string startValue = xml.GetXElementAttributeStr("StartColor", string.Empty, false);
        uint startArgb = Convert.ToUInt32(startValue, 16);
        StartColor = NKColor.ParseArgb(startArgb);
        //结束颜色
        string endValue = xml.GetXElementAttributeStr("EndColor", string.Empty, false);
        uint endArgb = Convert.ToUInt32(endValue, 16);
        EndColor = NKColor.ParseArgb(endArgb);
    }
}

[Serializable]
public class DissolveData {
    public int ID;    //ID
    public float PreTime; //过度时间
    public float TotalTime; //一次完全过度时间
    public float ColorFactor; //颜色因子
    public float DissolveEdge;    //溶解边缘宽度
    public float DissolveThreshold; //溶解阀值
    public float BeginDissolveThreshold; //渐变溶解阀值
    public Color DiffuseColor;  //漫反射颜色
    public Color DissolveColor; //溶解的颜色
    public Color DissolveEdgeColor; //溶解的边缘颜色
    public DissolveData() { }
    public void CopyFrom(XElement xml)
    {
        ID = xml.GetXElementAttributeInt("ID", -1, false);
        PreTime = xml.GetXElementAttributeFloat("PreTime", -1, false);
        TotalTime = xml.GetXElementAttributeFloat("TotalTime", -1, false);
        ColorFactor = xml.GetXElementAttributeFloat("ColorFactor", -1, false);
        DissolveEdge = xml.GetXElementAttributeFloat("DissolveEdge", -1, false);
        DissolveThreshold = xml.GetXElementAttributeFloat("DissolveThreshold", -1, false);
        BeginDissolveThreshold = xml.GetXElementAttributeFloat("BeginDissolveThreshold", -1, false);
        //漫反射颜色
        string diffuColor = xml.GetXElementAttributeStr("DiffuseColor", string.Empty, false);
        uint diffuArgb = Convert.ToUInt32(diffuColor, 16);
        DiffuseColor = NKColor.ParseArgb(diffuArgb);
        //溶解颜色 
        string disColor = xml.GetXElementAttributeStr("DissolveColor", string.Empty, false);
        uint disArgb = Convert.ToUInt32(disColor, 16);
        DissolveColor = NKColor.ParseArgb(disArgb);
        //渐变边缘颜色
        string disEdgeColor = xml.GetXElementAttributeStr("DissolveEdgeColor", string.Empty, false);
        uint disArgbEdge = Convert.ToUInt32(disEdgeColor, 16);
        DissolveEdgeColor = NKColor.ParseArgb(disArgbEdge);
    }
}

[Serializable]
public class RadiaBlurNode
{
    public int ID;    //ID
    public List<RadiaBlurData> datas = new List<RadiaBlurData>();
    public RadiaBlurNode() { }
    public void CopyFrom(XElement xml)
    {
        ID = xml.GetXElementAttributeInt("ID", -1, false);
        string value = xml.GetXElementAttributeStr("Value", string.Empty, false);
        string[] infos = value.Split('|');
        if (infos != null)
        {
            for (int i = 0; i < infos.Length; i++)
            {
                RadiaBlurData radiaBlurData = new RadiaBlurData();
                radiaBlurData.InitData(infos[i]);
                datas.Add(radiaBlurData);
            }
        }
    }
}
[Serializable]
public class RadiaBlurData
{
    public float totalTime;
    public float startBlurFactor;  //模糊程度
    public float endBlurFactor;  //模糊程度
    public float startLerpFactor; //渐变因子0-1
    public float endLerpFactor; //渐变因子0-1
    public RadiaBlurData() { }
    public void InitData(string dataInfo)
    {
        if (string.IsNullOrEmpty(dataInfo)) return;
        string[] infos = dataInfo.Split(',');
        startBlurFactor = float.Parse(infos[0]);
        endBlurFactor = float.Parse(infos[1]);
        startLerpFactor = float.Parse(infos[2]);
        endLerpFactor = float.Parse(infos[3]);
        totalTime = float.Parse(infos[4]);
    }
}


[Serializable]
public class SporeBloomData
{
    public int ID;
    public int Quality;
    public bool ColorEffectsEnabled = false;
    public bool ChromaticAberration = false;
    public bool LensCurvatureEnabled = false;
    public float FilmGrainIntensity;
    public float FilmGrainTiling;
    public float LensDirtIntensity;

    public bool BloomEnabled = false;
    public float BloomParamsBloomThreshold;
    public float BloomParamsBloomIntensity;
    public Color BloomParamsBloomBloomTint = Color.white;
    public float BloomParamsBloomSoftness;

    public float FocalLengthMultiplier;
    public bool DOFEnabled = false;
    public bool VisualizeCOC = false;
    public bool VisualizeBloom = false;

    public SporeBloomData() { }
    public void CopyFrom(XElement xml)
    {
        ID = xml.GetXElementAttributeInt("ID", -1, false);
        Quality = xml.GetXElementAttributeInt("Quality", -1, false);
        ColorEffectsEnabled = xml.GetXElementAttributeBool("ColorEffectsEnabled", false,false);
        ChromaticAberration = xml.GetXElementAttributeBool("ChromaticAberration", false,false);
        LensCurvatureEnabled = xml.GetXElementAttributeBool("LensCurvatureEnabled", false,false);
        FilmGrainIntensity = xml.GetXElementAttributeFloat("FilmGrainIntensity", -1,false);
        FilmGrainTiling = xml.GetXElementAttributeFloat("FilmGrainTiling", -1, false);
        LensDirtIntensity = xml.GetXElementAttributeFloat("LensDirtIntensity", -1, false);

        BloomEnabled = xml.GetXElementAttributeBool("BloomEnabled", false, false);
        BloomParamsBloomThreshold = xml.GetXElementAttributeFloat("BloomParamsBloomThreshold", -1, false);
        BloomParamsBloomIntensity = xml.GetXElementAttributeFloat("BloomParamsBloomIntensity", -1, false);
        BloomParamsBloomSoftness = xml.GetXElementAttributeFloat("BloomParamsBloomSoftness", -1, false);

        FocalLengthMultiplier= xml.GetXElementAttributeFloat("FocalLengthMultiplier", -1, false);
        DOFEnabled = xml.GetXElementAttributeBool("DOFEnabled", false, false);
        VisualizeCOC = xml.GetXElementAttributeBool("VisualizeCOC", false, false);
        VisualizeBloom = xml.GetXElementAttributeBool("VisualizeBloom", false, false);
        //Bloom颜色
        string color = xml.GetXElementAttributeStr("BloomParamsBloomBloomTint", string.Empty, false);
        uint argb = Convert.ToUInt32(color, 16);
        BloomParamsBloomBloomTint = NKColor.ParseArgb(argb);
    }

}
