/*
 * Parses animation-queue rows whose packed string fields hold lists of segments, and keeps them in
 * a ScriptableObject table indexed by ID. AnimationQueue is split on '|' into names. PauseFrame is
 * split on '|' into groups of three comma-separated floats. AnimationPlayTime is split on '|' into
 * pairs of comma-separated ints. The parsed arrays are wrapped in PauseFrameData and
 * AnimationPlayTimeData so Unity can serialize lists of them. CopyFrom does this parsing when
 * reading XML, and InitConfigData repeats it on the serialized array outside play mode. During
 * play, InitConfigData only indexes the rows, and LoadXmlNodes rebuilds the index from the XML
 * file.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UnityEngine;

/// <summary>
/// 动作段集合
/// </summary>
[System.Serializable]
public class AnimationPlayTimeData
{
    /// <summary>
    /// One AnimationPlayTime segment; the parsers fill it with exactly two ints, for example
    /// [0,500] from "0,500".
    /// </summary>
    public int[] arr;
}

/// <summary>
/// 暂停段集合
/// </summary>
[System.Serializable]
public class PauseFrameData
{
    /// <summary>
    /// One PauseFrame segment; the parsers fill it with exactly three floats taken from one
    /// comma-separated group.
    /// </summary>
    public float[] arr;
}

#region 所有动作打包
/// <summary>
/// The serialized strings AnimationQueue, PauseFrame and AnimationPlayTime are the source; the
/// underscore-prefixed fields hold their parsed forms.
/// </summary>
[System.Serializable]
public class AE_AnimationQueueDataItem
{
    /// <summary>
    /// ID标识
    /// </summary>
    public int ID;
    /// <summary>
    /// 动作段组
    /// </summary>
    public string AnimationQueue;
    /// <summary>
    /// 分割的动作段组
    /// </summary>
    public string[] _AnimationQueue;
    /// <summary>
    /// 动作播放的时间组
    /// </summary>
    public string AnimationPlayTime;
    /// <summary>
    /// 分割动作时间组数据
    /// </summary>
    public List<AnimationPlayTimeData> _AnimationPlayTime = new List<AnimationPlayTimeData>();
    /// <summary>
    /// 动作开始播放时间点
    /// </summary>
    public int StartTime;
    /// <summary>
    /// 动作速度
    /// </summary>
    public float Speed;
    /// <summary>
    /// 暂停时间组
    /// </summary>
    public string PauseFrame;
    /// <summary>
    /// 分割暂停时间点组数据
    /// </summary>
    public List<PauseFrameData> _PauseFrame = new List<PauseFrameData>();
    /// <summary>
    /// 动作融合时间
    /// </summary>
    public float FadeTime;
    /// <summary>
    /// 是否开启色像调整
    /// </summary>
    public int UseCameraBlur;
    /// <summary>
    /// 色像调整开启时间点
    /// </summary>
    public int CameraBlurStartTime;
    /// <summary>
    /// 色像调整关掉时间点
    /// </summary>
    public int CameraBlurEndTime;
    /// <summary>
    /// 是否开启移动灵敏度调整
    /// </summary>
    public int CanMove;
    /// <summary>
    /// 恢复灵敏度时间点
    /// </summary>
    public int StartMove;
    /// <summary>
    /// 灵敏度调整时间点
    /// </summary>
    public int EndMove;
    /// <summary>
    /// 阻挡移动的距离
    /// </summary>
    public float CantMoveDistance;
    /// <summary>
    /// 是否开启摄像头放大缩小调整
    /// </summary>
    public int UseCameraZoom;
    /// <summary>
    /// 开启摄像头放大缩小调整的时间点
    /// </summary>
    public int CameraZoomStartTime;
    /// <summary>
    /// 摄像头放大缩小调整的结束点
    /// </summary>
    public int CameraZoomEndTime;
    /// <summary>
    /// 摄像头放大缩小的速度
    /// </summary>
    public int ZoomSpeed;
    /// <summary>
    /// 摄像头放大缩小每段缓动时间
    /// </summary>
    public int ZoomAddSpeed;


    /// <summary>
    /// Both parsed lists are cleared first, so calling CopyFrom again on the same row replaces its
    /// segments instead of appending.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        _PauseFrame.Clear();
        _AnimationPlayTime.Clear();
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        AnimationQueue = GameGlobal.GetXElementAttributeStr(xml, "AnimationQueue");
        // Split on a non-null string always returns at least one element, so the guard passes even
        // for an empty attribute, which yields a single empty name.
        string[] arr = AnimationQueue.Split('|');
        if (arr != null && arr.Length > 0)
        {
            _AnimationQueue = new string[arr.Length];
            _AnimationQueue = arr;
        }
        StartTime = GameGlobal.GetXElementAttributeInt(xml, "StartTime");
        Speed = GameGlobal.GetXElementAttributeFloat(xml, "Speed");
        PauseFrame = GameGlobal.GetXElementAttributeStr(xml, "PauseFrame");
        // Each '|' group needs exactly three comma parts. For example, "0.1,0.5,2|0.3,0.2,1" gives
        // two entries. A group with any other count is skipped with a logged error; an empty
        // attribute splits into one empty group and so takes that branch.
        string[] arrPauseFrames = PauseFrame.Split('|');
        if(arrPauseFrames != null && arrPauseFrames.Length > 0)
        {
            for (int i = 0; i < arrPauseFrames.Length; i++)
            {
                string[] arrPauseFrame = arrPauseFrames[i].Split(',');
                if (arrPauseFrame.Length == 3)
                {
                    float[] arr0 = new float[3];
                    // InvariantCulture fixes '.' as the decimal separator, so "0.5" parses the
                    // same on every device locale.
                    arr0[0] = float.Parse(arrPauseFrame[0], CultureInfo.InvariantCulture);
                    arr0[1] = float.Parse(arrPauseFrame[1], CultureInfo.InvariantCulture);
                    arr0[2] = float.Parse(arrPauseFrame[2], CultureInfo.InvariantCulture);
                    PauseFrameData dataItem = new PauseFrameData();
                    dataItem.arr = arr0;
                    _PauseFrame.Add(dataItem);
                }
                else
                {
                    NKDebugTool.LogError("AE_AnimationQueue.xml PauseFrame 格式配置错误(可以不填充)");
                }
            }
        }
        AnimationPlayTime = GameGlobal.GetXElementAttributeStr(xml, "AnimationPlayTime");
        // Each group needs exactly two parts; "0,300|300,800" yields [0,300] and [300,800].
        // int.Parse uses the current culture and, like float.Parse above, throws on non-numeric
        // text, which ends CopyFrom for this row.
        string[] arrPlayTimes = AnimationPlayTime.Split('|');
        if (arrPlayTimes != null && arrPlayTimes.Length > 0)
        {
            for (int i = 0; i < arrPlayTimes.Length; i++)
            {
                string[] arr1 = arrPlayTimes[i].Split(',');
                if (arr1.Length == 2)
                {
                    int[] arr0 = new int[2];
                    arr0[0] = int.Parse(arr1[0]);
                    arr0[1] = int.Parse(arr1[1]);
                    AnimationPlayTimeData obj = new AnimationPlayTimeData();
                    obj.arr = arr0;
                    _AnimationPlayTime.Add(obj);
                }
                else
                {
                    NKDebugTool.LogError("AE_AnimationQueue.xml AnimationPlayTime 格式配置错误");
                }
            }
        }

        // The remaining attributes are plain scalars read straight from the element.
        FadeTime = GameGlobal.GetXElementAttributeFloat(xml, "FadeTime");
        UseCameraBlur = GameGlobal.GetXElementAttributeInt(xml, "UseCameraBlur");
        CameraBlurStartTime = GameGlobal.GetXElementAttributeInt(xml, "CameraBlurStartTime");
        CameraBlurEndTime = GameGlobal.GetXElementAttributeInt(xml, "CameraBlurEndTime");

        UseCameraZoom = GameGlobal.GetXElementAttributeInt(xml, "UseCameraZoom");
        CameraZoomStartTime = GameGlobal.GetXElementAttributeInt(xml, "CameraZoomStartTime");
        CameraZoomEndTime = GameGlobal.GetXElementAttributeInt(xml, "CameraZoomEndTime");
        ZoomSpeed = GameGlobal.GetXElementAttributeInt(xml, "ZoomSpeed");
        ZoomAddSpeed = GameGlobal.GetXElementAttributeInt(xml, "ZoomAddSpeed");

        CanMove = GameGlobal.GetXElementAttributeInt(xml, "CanMove");
        StartMove = GameGlobal.GetXElementAttributeInt(xml, "StartMove");
        EndMove = GameGlobal.GetXElementAttributeInt(xml, "EndMove");
        // MoveSpeed is declared after this method but read here along with the other movement
        // values.
        MoveSpeed = GameGlobal.GetXElementAttributeFloat(xml, "MoveSpeed");
        CantMoveDistance = GameGlobal.GetXElementAttributeFloat(xml, "CantMoveDistance");
    }

    /// <summary>
    /// 主要是调整总的相机动作的时间
    /// </summary>
    public float MoveSpeed;
}
#endregion

/// <summary>
/// The table for animation-queue rows, with the same two fill paths as the other animation-effect
/// tables.
/// </summary>
public class Config_AE_AnimationQueueDataItem : ScriptableObject, INodeData<AE_AnimationQueueDataItem>, IConfigBaseData
{
    public AE_AnimationQueueDataItem[] _NodeList;

    public AE_AnimationQueueDataItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset;
    /// <summary>
    /// Relative path, used by PathXML with the editor prefix and by LoadXmlNodes as is.
    /// </summary>
    public string NK_CONFIG_PATH = "Config/AnimationEffect/AE_AnimationQueue.xml";

    public bool RuntimeInit { get { return true; } }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/" + NK_CONFIG_PATH; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    public void InitConfigData()
    {
        AE_AnimationQueueDataItem node = null;
        // The editor branch clears _PauseFrame and _AnimationPlayTime before refilling them,
        // so running it twice does not double those lists. Unlike CopyFrom, it skips malformed segments
        // without logging them.
        for (int i = 0; i < this.NodeList.Length; i++)
        {
            node = this.NodeList[i];
            int id = node.ID;
            // Outside play mode the packed strings are parsed again into the serialized lists.
            // During play the rows are only indexed, and their lists are used as stored in the
            // asset.
            if (!Application.isPlaying)
            {
                string[] arr = node.AnimationQueue.Split('|');
                if (arr != null && arr.Length > 0)
                {
                    node._AnimationQueue = new string[arr.Length];
                    node._AnimationQueue = arr;
                }
                
                node._PauseFrame.Clear();
                node._AnimationPlayTime.Clear();
                string[] arrPauseFrames = node.PauseFrame.Split('|');
                if (arrPauseFrames != null && arrPauseFrames.Length > 0)
                {
                    for (int z = 0; z < arrPauseFrames.Length; z++)
                    {
                        string[] arrPauseFrame = arrPauseFrames[z].Split(',');
                        if (arrPauseFrame.Length == 3)
                        {
                            float[] arr0 = new float[3];
                            arr0[0] = float.Parse(arrPauseFrame[0], CultureInfo.InvariantCulture);
                            arr0[1] = float.Parse(arrPauseFrame[1], CultureInfo.InvariantCulture);
                            arr0[2] = float.Parse(arrPauseFrame[2], CultureInfo.InvariantCulture);
                            PauseFrameData dataItem = new PauseFrameData();
                            dataItem.arr = arr0;
                            node._PauseFrame.Add(dataItem);
                        }
                    }
                }

                string[] arrPlayTimes = node.AnimationPlayTime.Split('|');
                if (arrPlayTimes != null && arrPlayTimes.Length > 0)
                {
                    for (int j = 0; j < arrPlayTimes.Length; j++)
                    {
                        string[] arr1 = arrPlayTimes[j].Split(',');
                        if (arr1.Length == 2)
                        {
                            int[] arr0 = new int[2];
                            arr0[0] = int.Parse(arr1[0]);
                            arr0[1] = int.Parse(arr1[1]);
                            AnimationPlayTimeData obj = new AnimationPlayTimeData();
                            obj.arr = arr0;
                            node._AnimationPlayTime.Add(obj);
                        }
                    }
                }
            }
            else
            {
                // Add rejects a repeated ID; LoadXmlNodes uses the indexer instead, so there a
                // later row wins.
                _Dict.Add(id, node);
            }

        }
    }

    public Dictionary<int, AE_AnimationQueueDataItem> _Dict = new Dictionary<int, AE_AnimationQueueDataItem>();

    /// <summary>
    /// Rebuilds _Dict from the XML file: it clears the dictionary, reads the "Item" children, and
    /// parses each one through CopyFrom into a new row. A missing file or an empty list logs an
    /// error and leaves the dictionary empty.
    /// </summary>
    public void LoadXmlNodes()
    {
        _Dict.Clear();
        XElement xml = GameGlobal.GetGameXml(NK_CONFIG_PATH);
        if (xml == null)
        {
            NKDebugTool.LogError("配置数据为空");
            return;
        }

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Item");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
        {
            NKDebugTool.LogError("配置数据为空");
            return;
        }

        AE_AnimationQueueDataItem dataItem = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            dataItem = new AE_AnimationQueueDataItem();
            dataItem.CopyFrom(xmlNodeList[i]);
            // Indexer assignment lets a later row with the same ID replace an earlier one.
            _Dict[dataItem.ID] = dataItem;
        }
    }
}
