using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The list of guilds, opened from guild creation or the member tab. Its button creates a guild
/// for a player without one and leaves (or, for the leader, disbands) the player's guild otherwise.
/// </summary>
public class GuildListPage : MonoBehaviour
{
    /// <summary>How many guilds one list request asks for.</summary>
    private const int PageSize = 50;

    public Action closeGuildListPage;
    public Action createOrQuitGuild;

    private Text txtCreateOrQuit;
    private GameObject _guildItem;
    private readonly List<GameObject> _guildItems = new List<GameObject>();

    void Awake()
    {
        txtCreateOrQuit = transform.Find("Btn_CreateOrQuit/Text").GetComponent<Text>();
        _guildItem = transform.Find("GuildListScroll/Viewport/Content/Item").gameObject;
        _guildItem.SetActive(false);
        MonoEventManager.Subscribe<BangHuiListData>(gameObject, LogicEventName.EVE_GetGuildList, LogicEventName.GROUP_UI, RefreshGuildList);
        transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            if (closeGuildListPage != null)
            {
                closeGuildListPage();
            }
        });
        transform.Find("Btn_CreateOrQuit").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (createOrQuitGuild != null)
            {
                createOrQuitGuild();
            }
        });
    }

    /// <summary>Labels the button for the player's guild state and, when asked, requests the guild list.</summary>
    public void RefreshGuildListPage(bool request)
    {
        txtCreateOrQuit.text = GameGlobal.GetLang(GameGlobal.Data.CurrentSession.roleData.Faction > 0 ? "离开公会" : "创建公会");
        if (request)
        {
            GameNetworkManager.SpriteGetBangHuiListData(0, 0, PageSize);
        }
    }

    /// <summary>A row for each guild of the server's list: its name, leader and members, and its button applies to join it.</summary>
    void RefreshGuildList(BangHuiListData data)
    {
        foreach (GameObject item in _guildItems) Destroy(item);
        _guildItems.Clear();
        if (data.BangHuiItemDataList == null)
        {
            return;
        }
        foreach (BangHuiItemData guild in data.BangHuiItemDataList)
        {
            GameObject newItem = UIUtility.AddCell(_guildItem, _guildItem.transform.parent);
            newItem.SetActive(true);
            _guildItems.Add(newItem);
            newItem.transform.Find("GuildName").GetComponent<Text>().text = guild.BHName;
            newItem.transform.Find("Leader").GetComponent<Text>().text = guild.BZRoleName;
            newItem.transform.Find("Num").GetComponent<Text>().text = guild.TotalNum.ToString();
            newItem.transform.Find("Btn_Apply").GetComponent<Button>().onClick.AddListener(() =>
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
                GameNetworkManager.SpriteApplyToBHMember(guild.BHID, guild.BHName);
            });
        }
    }

    /// <summary>Asks to confirm, then disbands the guild (leader, BHZhiWu 1) or leaves it.</summary>
    public void LeaveGuild()
    {
        string msg = GameGlobal.Data.roleData.BHZhiWu == 1 ? "您确定要解散公会吗？" : "您确定要离开公会吗？";
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang(msg), new string[] { GameGlobal.GetLang("确认"), GameGlobal.GetLang("取消") }, i =>
        {
            if (i != 1)
            {
                return;
            }
            int faction = GameGlobal.Data.CurrentSession.roleData.Faction;
            if (GameGlobal.Data.roleData.BHZhiWu == 1)
            {
                GameNetworkManager.SpriteDestroyBangHui(faction);
            }
            else
            {
                GameNetworkManager.SpriteQuitFromBangHui(faction);
            }
        });
    }
}
