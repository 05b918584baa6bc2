/*
 * Holds the plot dialogue table. PlotdialogueDataItem is one line of dialogue whose Choice text is
 * parsed into parallel ChoiceContent and ChoiceIndex arrays, and ConfigPlotdialogueData is the
 * asset of those lines. Outside play mode InitConfigData only parses every line's Choice. In play
 * mode it indexes lines by Id and groups them by GroupId without parsing again, so the choice
 * arrays at play time are those the rows already carry. GetGroupByGroupId returns one group's
 * lines in NodeList order.
 */
using TeldeRia.Common.Data;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlotdialogueDataItem
{
    public int Id;
    public int GroupId;
    public int Order;
    public string Content;
    public int NextOrder;
    public int LeftNpcId;
    public int RightNpcId;
    public int Talk;
    public string Audio;
    public string Choice;
    public string[] ChoiceContent;
    public int[] ChoiceIndex;
    public string animation;
    public int ShowScene;
    /// <summary>
    /// Choice "0" means no choices and leaves both arrays as they are. Otherwise entries are split
    /// on '|' and each entry on ','; for example "Go,3|Stay,5" gives ChoiceContent ["Go","Stay"]
    /// and ChoiceIndex [3,5]. Each entry needs a comma followed by an integer, or the indexing or
    /// int.Parse throws.
    /// </summary>
    public void InitConfigItem()
    {
        if (Choice != "0")
        {
            string[] strList = Choice.Split('|');
            ChoiceContent = new string[strList.Length];
            ChoiceIndex = new int[strList.Length];
            for (int i = 0; i < strList.Length; ++i)
            {
                string[] conList = strList[i].Split(',');
                ChoiceContent[i] = conList[0];
                ChoiceIndex[i] = int.Parse(conList[1]);
            }
        }
    }
}


public class ConfigPlotdialogueData : ScriptableObject, INodeData<PlotdialogueDataItem>, IConfigBaseData
{
    public PlotdialogueDataItem[] _NodeList;
    //文件路径
    public string NK_CONFIG_PlotdialogueData_FILE = "Config/Plotdialogue.Xml";
    [HideInInspector]
    public string _pathAsset;

    public Dictionary<int, PlotdialogueDataItem> PlotdialogueDataItemDic = new Dictionary<int, PlotdialogueDataItem>();
    public Dictionary<int, List<PlotdialogueDataItem>> PlotdialogueGroup = new Dictionary<int, List<PlotdialogueDataItem>>();


    #region INodeData<PlotdialogueDataItem> 成员

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public PlotdialogueDataItem[] NodeList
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

    #endregion

    #region file
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Plotdialogue.Xml"; }
    }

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
    #endregion

    #region IScriptableObjectData 成员

    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            PlotdialogueDataItem Node = null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                Node = NodeList[i];
                Node.InitConfigItem();
            }
            return;
        }

        PlotdialogueDataItem Item = null;
        for (int i = 0; i < NodeList.Length; i++)
        {
            Item = NodeList[i];
            int key = Item.Id;
            // Add throws ArgumentException on a repeated Id, which stops the loop before NodeList
            // is cleared.
            PlotdialogueDataItemDic.Add(key, Item);
            setPlotdialogueGroup(Item);
        }
        NodeList = null;
    }

    /// <summary>
    /// Appends the item to the list for its GroupId and creates that list on first use. Lines keep
    /// NodeList order and are not sorted by Order.
    /// </summary>
    void setPlotdialogueGroup(PlotdialogueDataItem plotdialogueDataItem)
    {
        if (PlotdialogueGroup.ContainsKey(plotdialogueDataItem.GroupId))
        {
            PlotdialogueGroup[plotdialogueDataItem.GroupId].Add(plotdialogueDataItem);
        }
        else
        {
            List<PlotdialogueDataItem> PlotdialogueList = new List<PlotdialogueDataItem>();
            PlotdialogueList.Add(plotdialogueDataItem);
            PlotdialogueGroup.Add(plotdialogueDataItem.GroupId, PlotdialogueList);
        }
    }

    //根据组id获取剧情对话
    public List<PlotdialogueDataItem> GetGroupByGroupId(int groupId)
    {
        // Returns null for an unknown group, and otherwise the stored list itself, so any change a
        // caller makes to it alters the cached group.
        List<PlotdialogueDataItem> dialogueList = null;
        if (PlotdialogueGroup.ContainsKey(groupId))
        {
            dialogueList = PlotdialogueGroup[groupId];
        }
        return dialogueList;
    }
    #endregion
}
