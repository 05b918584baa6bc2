/*
 * Holds mail templates. In the editor, InitConfigData parses each mail element of a parsed XML
 * tree into a NodeMailData, splits its attachment string into BaseItemData rewards, and stores the
 * results in a serialized list. At play time the same method indexes that list by ID so GetNode
 * can fetch a template. The editor pass must have filled the list first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NodeMailData
{
    public int ID;
    /* 邮件标题 */
    public string MailTitle;
    /* 邮件内容 */
    public string MailContents;
    /* 附件道具字符串 */
    public string PrizeItemStr;
    /* 道具 */
    public BaseItemData Reward;
    /** 附件道具 */
    public List<BaseItemData> Rewards;
    public NodeMailData() { }
}


[Serializable]
public class BaseItemData
{
    /// <summary>
    /// Both fields are private but marked for Unity serialization, so a mail's reward list survives
    /// saving the asset even though only getters are exposed.
    /// </summary>
    [SerializeField]
    private int m_ID;               //道具id
    [SerializeField]
    private int m_Count;            //道具使用数量
    public BaseItemData(int ID, int count)
    {
        m_ID = ID;
        m_Count = count;
    }

    public int ID
    {
        get { return m_ID; }
    }

    public int Count
    {
        get { return m_Count; }
    }

    /// <summary>
    /// Compares by value on both ID and Count. Equals and GetHashCode are not overridden, so
    /// collections that rely on Equals still compare by reference.
    /// </summary>
    public static bool operator ==(BaseItemData left, BaseItemData right)
    {
        if (left.m_Count == right.m_Count && left.m_ID == right.m_ID)
        {
            return true;
        }
        return false;
    }

    public static bool operator !=(BaseItemData left, BaseItemData right)
    {
        if (left.m_ID != right.m_ID || left.m_Count != right.m_Count)
        {
            return true;
        }
        return false;
    }

}



/// <summary>
/// 邮件配置
/// </summary>
public class ConfigMailData : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
    public ConfigPublicItem[] _NodeList;

    //配置文件路径
    private string ConfigFileName = "Config/Mail/Mail.xml";

    [HideInInspector]
    public string _pathAsset = null;

    [SerializeField, HideInInspector]
    private List<NodeMailData> dataList = new List<NodeMailData>();

    /// <summary>
    /// Rebuilt from dataList at play time because Unity does not serialize Dictionary fields. A
    /// later duplicate ID replaces the earlier mail.
    /// </summary>
    private Dictionary<int, NodeMailData> Datas = new Dictionary<int, NodeMailData>(); //key = ID

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }
    #region INodeData
    /// <summary>
    /// 用于从XML初始化时存储的数据
    /// </summary>
    public ConfigPublicItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Mail/Mail.xml"; }
    }

    /// <summary>
    /// 配置数据路径
    /// </summary>
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }


    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                Datas[dataList[i].ID] = dataList[i];
            }
            return;
        }
        // Editor mode needs at least one element in _NodeList, the first being the XML root.
        // Parsed mails are appended to dataList.
        ConfigPublicItem root = _NodeList[0];
        if (root == null)
            return;
        ConfigPublicItem itemList;
        if (root.getItem("Mails", out itemList) && itemList.isExistChild)
        {
            for (int i = 0; i < itemList.Child.Length; i++)
            {
                NodeMailData node = new NodeMailData();
                ConfigPublicItem _item = itemList.Child[i];
                node.ID = _item.GetAttributeValue<int>("ID");
                node.MailTitle = _item.GetAttributeValue<string>("MailTitle");
                node.MailContents = _item.GetAttributeValue<string>("MailContents");
                node.PrizeItemStr = _item.GetAttributeValue<string>("PrizeItemStr");
                node.Rewards = new List<BaseItemData>();
                // PrizeItemStr holds "itemId,count" pairs joined by '|'. For example,
                // "2001,3|2002,1" yields rewards (2001, 3) and (2002, 1).
                string[] arrary = node.PrizeItemStr.Split('|');
                if (arrary.Length > 0)
                {
                    foreach (string item in arrary)
                    {
                        string[] params1 = item.Split(',');
                        // Pieces with no comma are skipped, including the single empty piece an
                        // empty string splits into, so an empty PrizeItemStr yields no rewards.
                        // Non-numeric values throw FormatException.
                        if (params1.Length < 2) continue;
                        int gid = Convert.ToInt32(params1[0]);
                        int count = Convert.ToInt32(params1[1]);
                        BaseItemData data = new BaseItemData(gid, count);
                        node.Rewards.Add(data);
                    }
                }

                dataList.Add(node);
            }
        }
        NodeList = null;
    }

    public NodeMailData GetNode(int ID)
    {
        NodeMailData node = null;
        // Returns null for an unknown ID or before the play-mode index is built.
        Datas.TryGetValue(ID, out node);
        return node;
    }
    #endregion
}
