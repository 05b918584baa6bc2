/*
 * Builds an ID index of the answer nodes deserialized into _NodeList. In play mode it hands that
 * index to ConfigExaminations through its static TeacherAnswerXmlNodeDict.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigTeacherAnswerQuestion : ScriptableObject, INodeData<TeacherAnswerNode>,IConfigBaseData
{

    public TeacherAnswerNode[] _NodeList;
    /// <summary>
    /// Private, so other code reaches these nodes through the static field on ConfigExaminations.
    /// </summary>
    private Dictionary<int, TeacherAnswerNode> TeacherAnswerXmlNodeDict = new Dictionary<int, TeacherAnswerNode>();
    public bool RuntimeInit
    {
        get { return true; }
    }
    /// <summary>
    /// xml 解卸后信息
    /// </summary>
    public TeacherAnswerNode[] NodeList
    {

        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public string PathXML
    {

        get { return "Assets/assetsbundle/config/gameres/Config/ExaminationsIused.xml"; }
    }
    /// <summary>
    /// assets 信息
    /// </summary>
    [HideInInspector]
    public string _pathAsset;
    public string PathAsset
    {
        set { _pathAsset = value; }
        get { return _pathAsset; }
    }

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            int id;
            TeacherAnswerNode item=null;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                item = _NodeList[i];
                id = item.ID;
                if (TeacherAnswerXmlNodeDict.ContainsKey(id))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + id);
                    continue;
                }
                // A repeat ID is logged and skipped, so the rest of the table is still
                // loaded.
                TeacherAnswerXmlNodeDict.Add(id, item);
            }
            // Assigns the dictionary reference itself, so ConfigExaminations reads the same
            // instance this class filled. Outside play mode the static field is left unchanged.
            ConfigExaminations.TeacherAnswerXmlNodeDict = TeacherAnswerXmlNodeDict;
        }
    }
}
