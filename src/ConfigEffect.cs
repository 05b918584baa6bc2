/*
 * At runtime, indexes the serialized effect rows by Code in EffectConfigDict and then drops the
 * serialized array.
 */
using System.Collections.Generic;

public class ConfigEffect : UnityEngine.ScriptableObject, INodeData<EffectNode>, IConfigBaseData
{
    public EffectNode[] _NodeList;

    [UnityEngine.HideInInspector]
    public string _pathAsset;
    /// <summary>
    /// xml 存储表数据
    /// </summary>
    public Dictionary<int, EffectNode> EffectConfigDict = new Dictionary<int, EffectNode>();
    /// <summary>
    /// 是否能够刷新运行时数据
    /// </summary>
    public bool RuntimeInit
    {
        get { return true; }
    }
    /// <summary>
    /// 节点数据对象
    /// </summary>
    public EffectNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    /// <summary>
    /// 获取当前路径.prefab路径
    /// </summary>
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    /// <summary>
    /// 存储路径
    /// </summary>
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Effect.xml"; }
    }
    /// <summary>
    /// Runtime 和 Asset反序列化进来的方法
    /// </summary>
    public void InitConfigData()
    {
        if (UnityEngine.Application.isPlaying)//运行时解析
        {
            EffectNode node = null;
            int key;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = NodeList[i];
                key = node.Code;
                // Dictionary.Add throws ArgumentException on a repeated Code; there is no
                // log-and-overwrite here.
                EffectConfigDict.Add(key, node);
            }
            // Frees the array once it is indexed. From here on NodeList returns null.
            _NodeList = null;
        }
    }
}
