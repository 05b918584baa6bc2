/*
 * Holds equipment score ratios keyed by occupation and category. InitConfigData reads only the
 * first serialized ConfigPublicItem. From it, the three named child groups give occupations 0, 1
 * and 2, and each child's ScoreValue is stored under a combined key. GetRatio returns 1 for any
 * pair that has no entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigEquilscore : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
    private Dictionary<int, double> m_EquipLeverRatio = new Dictionary<int, double>();

    public ConfigPublicItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    #region IConfigBaseData

    //目前需要区分平台的需全部设置为true，以后编译是需要调用这个方法
    public bool RuntimeInit { get { return true; } }
    public ConfigPublicItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Roleattribute/Equilscore.xml"; } }

    #endregion

    /// <summary>
    /// The key is category times 100 plus occupation. For example, category 5 with occupation 2
    /// gives 502. Keys stay distinct only while occupation is between 0 and 99.
    /// </summary>
    private int GetKey(int Occupation, int Categoriy)
    {
        return Categoriy * 100 + Occupation;
    }
    public double GetRatio(int Occupation, int Categoriy)
    {
        // 1 is the ratio for any pair not in the table.
        double m_score = 1;
        int m_key = GetKey(Occupation, Categoriy);
        if (m_EquipLeverRatio.ContainsKey(m_key))
        {
            m_score = m_EquipLeverRatio[m_key];
        }
        return m_score;
    }

    //事实装备评分系数
    //Warriorequipment: 战士
    //Mageequipment:法师
    //Assassinequipment:刺客
    public void InitConfigData()
    {
        if (Application.isPlaying == true)
        {
            ConfigPublicItem item = _NodeList[0];
            if (item == null)
                return;

            setRatioItem("Warriorequipment", 0, item);
            setRatioItem("Mageequipment", 1, item);
            setRatioItem("Assassinequipment", 2, item);
        }
    }

    private void setRatioItem(string root, int Occupation, ConfigPublicItem configPublicItem)
    {
        ConfigPublicItem specialItem ;
        // A root that is missing or has no children adds nothing, with no error.
        if (configPublicItem.getItem(root, out specialItem) && specialItem.isExistChild)
        {
            foreach (ConfigPublicItem childItem in specialItem.Child)
            {
                int Categoriy    =  childItem.GetAttributeValue<int>("Categoriy");
                double ScoreValue =  childItem.GetAttributeValue<double>("ScoreValue");
                int m_key = GetKey(Occupation, Categoriy);
                // A repeated category under the same root keeps the last child's ScoreValue.
                m_EquipLeverRatio[m_key] = ScoreValue;
            }
        }
    }

}
