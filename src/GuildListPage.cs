using System;
using TeldeRia.Common.Data;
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

    void Awake()
    {
        txtCreateOrQuit = transform.Find("Btn_CreateOrQuit/Text").GetComponent<Text>();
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
