using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ranking boards: a two-level board list on the left (DoubleToggle) and the chosen board's
/// rows (PaiHangItem) with the player's own place, filled from the server's rank data
/// ("PaiHangBangListData" / "PaiHangBangSelf"). The boards come from Config/PaiHangBang.xml; choosing one
/// asks the server for its ranks. Clicking a row selects it.
/// </summary>
public class PaiHangBangView : BaseView
{
    /// <summary>Whether row clicks play their sound.</summary>
    public static bool PaihangPlaySound = true;

    /// <summary>The left board list's rect; DoubleToggle sizes it to the open entries.</summary>
    public RectTransform DoubleToggle;
    /// <summary>True while a guild board is shown: rows then open the guild panel.</summary>
    public bool IsSelectGuid;

    private ScrollRect leftScroll, listScroll;
    private Transform listContent;
    private GameObject guildPanel;
    private Text txtGuildName, txtMyRank;
    private readonly List<PaiHangItem> items = new List<PaiHangItem>();
    // The board list as DoubleToggle takes it: "name|id" of each top board (ids 1, 2, ...) to its boards' "name|id".
    private readonly Dictionary<string, string[]> boards = new Dictionary<string, string[]>();
    private PaiHangItem selected;

    private void Awake()
    {
        transform.Find("bg/btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.PaiHangBangView);
        });
        leftScroll = transform.Find("Left/Scroll View").GetComponent<ScrollRect>();
        DoubleToggle = transform.Find("Left/Scroll View/Viewport/DoubleToggle").GetComponent<RectTransform>();
        DoubleToggle.GetComponent<DoubleToggle>().setPrevView(this);
        listScroll = transform.Find("Right/Scroll View").GetComponent<ScrollRect>();
        listContent = transform.Find("Right/Scroll View/Viewport/Content");
        txtMyRank = transform.Find("Right/txt_myRank").GetComponent<Text>();
        guildPanel = transform.Find("GuildPanel").gameObject;
        txtGuildName = transform.Find("GuildPanel/txt_name").GetComponent<Text>();
        transform.Find("GuildPanel/btn_close").GetComponent<Button>().onClick.AddListener(() => isShowGuild(false, null));
        MonoEventManager.Subscribe<RankDataMinInfor>(gameObject, "PaiHangBangListData", "PaiHangBang", ShowList);
        MonoEventManager.Subscribe<RankDataMinInfor>(gameObject, "PaiHangBangSelf", "PaiHangBang", ShowSelf);
        foreach (XElement board in GameGlobal.GetXElementList(GameGlobal.GetGameResXml("Config/PaiHangBang.xml"), "PaiHang"))
        {
            boards[board.GetXElementAttributeStr("Name") + "|" + board.GetXElementAttributeInt("ID")] = GameGlobal.GetXElementList(board, "Type").ConvertAll(type => type.GetXElementAttributeStr("Name") + "|" + type.GetXElementAttributeInt("ID")).ToArray();
        }
        DoubleToggle.GetComponent<DoubleToggle>().Init(boards, AskRanks, 1, 1, true);
    }

    // The chosen board (the place of the top board and the place of its own board under it) asks the server for its ranks
    // by the two boards' ids.
    private void AskRanks(int top, int place, string topName, string name)
    {
        string topBoard = boards.Keys.ElementAt(top - 1);
        int board = int.Parse(boards[topBoard][place - 1].Split('|')[1]);
        GameNetworkManager.SpriteGetPullrankList(new RankDataMinInfor { roleID = GameGlobal.Data.RoleID, types = new baseTypeCharts { Maintypes = int.Parse(topBoard.Split('|')[1]), types = board } });
    }

    private void ShowList(RankDataMinInfor data)
    {
        List<RankData> rows = data == null || data.Val1 == null || data.Val1.Val1 == null ? new List<RankData>() : data.Val1.Val1;
        SelectItem(null);
        for (int i = 0; i < rows.Count; i++)
        {
            if (i == items.Count)
            {
                items.Add(UIManager.Instance.LoadUiGameObject("View/PaiHangItem", listContent).GetComponent<PaiHangItem>());
            }
            items[i].gameObject.SetActive(true);
            items[i].InitItem(this, i);
            items[i].RefurbishItem(rows[i], null, IsSelectGuid, false);
        }
        for (int i = rows.Count; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
        TopTglGroupPosRefurbish();
    }

    private void ShowSelf(RankDataMinInfor data)
    {
        RankData me = data == null ? null : data.myself;
        txtMyRank.text = me != null && me.rank > 0 ? me.rank.ToString() : GameGlobal.GetLang("未上榜");
    }

    /// <summary>Marks item as the selected row (null: none).</summary>
    public void SelectItem(PaiHangItem item)
    {
        if (selected != null && selected != item)
        {
            selected.ShowSelect(false);
        }
        selected = item;
    }

    /// <summary>Shows or hides the guild panel for a row's guild.</summary>
    public void isShowGuild(bool show, PaiHangItem item)
    {
        guildPanel.SetActive(show);
        if (show && item != null && item.curdata != null)
        {
            txtGuildName.text = GameGlobal.GetLang(item.curdata.bhName);
        }
    }

    /// <summary>A row's value: Val1 over the divisor Val3, with up to two decimals when Val3 is not 1.</summary>
    public string CalculateLongValue(long val1, int val3)
    {
        return val3 == 1 ? val1.ToString() : (val1 / (double)val3).ToString("0.##");
    }

    /// <summary>Scrolls the rank rows back to the top (a new board was chosen).</summary>
    public void TopTglGroupPosRefurbish()
    {
        listScroll.verticalNormalizedPosition = 1f;
    }

    /// <summary>Scrolls the board list back to the top after it was resized.</summary>
    public void LeftListScrollRefurbish()
    {
        leftScroll.verticalNormalizedPosition = 1f;
    }
}
