/*
 * Holds the sworn-brother settings as one Unity asset: integer limits and costs plus two reward
 * tables, all kept in serialized fields. InitConfigData runs only outside play mode. It reads each
 * value by key name from the first entry of _NodeList, then drops the node array. At runtime the
 * getters and GetSwornColor read only the stored fields and lists, so the values seen in play mode
 * are the ones saved in the asset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;

public class ConfigSworn : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
    /// <summary>
    /// Relative form of the file that PathXML names in full.
    /// </summary>
    public readonly string fileName = "Config/SwornBrother.xml";
    public int _MinTeamMember;
    public int _Needlevel;
    public int _MinTeamFriendValue;
    public int _NeedGoodsId;
    public int _SwornNPC;
    public int _PersonalComsume;
    public int _CommonComsume;
    public List<FriendValueAward> friendValueAwardList = new List<FriendValueAward>();
    public List<ExpAward> expAwardList = new List<ExpAward>();
    public ConfigPublicItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public ConfigPublicItem[] NodeList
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

    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/SwornBrother.xml";
        }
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

    /// <summary>
    /// Requires _NodeList to hold at least one element, since index 0 is read without a length
    /// check; a null first entry ends the method with nothing changed. A key missing from the node
    /// leaves its field untouched. A value that is present but not an integer sets the field to 0,
    /// as int.TryParse does on failure.
    /// </summary>
    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            ConfigPublicItem items = _NodeList[0];
            if (items == null)
                return;
            ConfigPublicItem _item;
            //最低入队人数限制
            if (items.getItem("MinTeamMember", out _item))
                int.TryParse(_item["value"], out _MinTeamMember);

            //达到的等级
            if (items.getItem("Needlevel", out _item))
                int.TryParse(_item["value"], out _Needlevel);

            //建立队伍最低好友度
            if (items.getItem("MinTeamFriendValue", out _item))
                int.TryParse(_item["value"], out _MinTeamFriendValue);

            //需要的物品id
            if (items.getItem("NeedGoodsId", out _item))
                int.TryParse(_item["value"], out _NeedGoodsId);

            //结拜的npc
            if (items.getItem("SwornNPC", out _item))
                int.TryParse(_item["value"], out _SwornNPC);

            //个人消耗设置
            if (items.getItem("PersonalComsume", out _item))
                int.TryParse(_item["value"], out _PersonalComsume);

            //公会消耗设置
            if (items.getItem("CommonComsume", out _item))
                int.TryParse(_item["value"], out _CommonComsume);

            //好友度奖励
            if (items.getItem("FriendValueAward", out _item) && _item.isExistChild)
            {
                // Each child row becomes one FriendValueAward. Rows are appended without clearing
                // the list first, so the list grows on every run of this method. BuffId and title
                // are copied as raw strings.
                for (int i = 0; i < _item.Child.Length; i++)
                {
                    FriendValueAward fv = new FriendValueAward();
                    ConfigPublicItem fvItem = _item.Child[i];
                    int.TryParse(fvItem["MinFriendValue"], out fv.MinFriendValue);
                    int.TryParse(fvItem["MaxFriendValue"], out fv.MaxFriendValue);
                    int.TryParse(fvItem["NameColor"], out fv.NameColor);
                    int.TryParse(fvItem["BuffRate"], out fv.BuffRate);
                    fv.BuffId = fvItem["BuffId"];
                    int.TryParse(fvItem["ExpAwardRate"], out fv.ExpAwardRate);
                    int.TryParse(fvItem["BuffCD"], out fv.BuffCD);
                    int.TryParse(fvItem["Expup"], out fv.Expup);
                    fv.title = fvItem["title"];
                    friendValueAwardList.Add(fv);
                }
            }
            //经验奖励
            if (items.getItem("ExpAward", out _item) && _item.isExistChild)
            {
                // Each child row gives a member count and its experience rate, appended the same
                // way as the friendship rows.
                for (int i = 0; i < _item.Child.Length; i++)
                {
                    ExpAward ep = new ExpAward();
                    ConfigPublicItem fvItem = _item.Child[i];
                    int.TryParse(fvItem["MemberCount"], out ep.MemberCount);
                    int.TryParse(fvItem["AwardExpRate"], out ep.AwardExpRate);
                    expAwardList.Add(ep);
                }
            }
            // Releases the node array once its values are copied, so the data lives only in the
            // fields and lists above.
            NodeList = null;
        }
    }

    /// <summary>
    /// Each getter returns its stored field unchanged; nothing is parsed at call time.
    /// </summary>
    public int MinTeamMember()
    {
        return _MinTeamMember;
    }

    public int Needlevel()
    {
        return _Needlevel;
    }

    public int MinTeamFriendValue()
    {
        return _MinTeamFriendValue;
    }

    public int NeedGoodsId()
    {
        return _NeedGoodsId;
    }

    public int SwornNPC()
    {
        return _SwornNPC;
    }

    public int CommonComsume()
    {
        return _CommonComsume;
    }

    public int PersonalComsume()
    {
        return _PersonalComsume;
    }


    [Serializable]
    public class FriendValueAward
    {
        public int MinFriendValue;//最低值
        public int MaxFriendValue;//最大值
        public int NameColor;     //名字颜色
        public int BuffRate;      //buff增益
        public string BuffId;     //buff特效ID;
        public int ExpAwardRate;  //经验增益
        public int BuffCD;		 //获得Buff的cd时间
        public int Expup;			//当前称号下经验上限
        public string title;       //称号
    }

    /// <summary>
    /// Returns the live list, not a copy, so changes made by callers alter the asset's data.
    /// </summary>
    public List<FriendValueAward> GetFriendValueAward()
    {
        return friendValueAwardList;
    }

    [Serializable]
    public class ExpAward
    {
        public int MemberCount;     //人员数量
        public int AwardExpRate;    //对应经验加成
    }

    public List<ExpAward> GetExpAward()
    {
        return expAwardList;
    }

    /// <summary>
    /// Maps a color value to the title of a friendship row: values 1 to 4 pick rows 0 to 3, and
    /// anything else falls back to row 0. For example, color 3 returns
    /// friendValueAwardList[2].title, and color 0 or 7 returns [0].title. A uint above int.MaxValue
    /// turns negative in the cast and also falls back. The list must hold more rows than the chosen
    /// index.
    /// </summary>
    public string GetSwornColor(uint color)
    {
        int c = (int)color;
        if (c < 1 || c > 4)
        {
            c = 1;
        }

        return friendValueAwardList[c - 1].title;
    }
}
