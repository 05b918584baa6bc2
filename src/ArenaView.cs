/*
 * Shows the role's own rank and remaining challenges, a pooled list of challengers and a pooled
 * ranking list. OnEnter sends two requests, and the replies come back as the two subscribed events
 * handled by ShowDetail and ShowRank, so either list is redrawn whenever a new reply arrives. Both
 * lists reuse their row objects across replies and only hide the surplus, so the pools never
 * shrink while the view lives.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arena: on opening it asks the server for the role's arena details (its rank, the challenges left today and the
/// roles it may challenge, "EVE_GetArenaDetails") and for the ranking ("ShowArenaRank", ArenaRankItem rows). A
/// challenger's fight button asks the server for the challenge; the answer closes the view or hints why not.
/// </summary>
public class ArenaView : BaseView
{
    private Text txtMyRank, txtTimes;
    private Transform challengerContent, rankContent;
    private GameObject challengerItem;
    /// <summary>
    /// Pool of challenger rows, where row i draws reply entry i; rows past the current reply are
    /// kept but hidden.
    /// </summary>
    private readonly List<GameObject> challengers = new List<GameObject>();
    private readonly List<ArenaRankItem> ranks = new List<ArenaRankItem>();

    private void Awake()
    {
        transform.Find("bg/btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.ArenaView);
        });
        txtMyRank = transform.Find("Left/txt_myRank").GetComponent<Text>();
        txtTimes = transform.Find("Left/txt_times").GetComponent<Text>();
        challengerContent = transform.Find("Challengers/Viewport/Content");
        challengerItem = challengerContent.Find("ChallengerItem").gameObject;
        challengerItem.SetActive(false);
        rankContent = transform.Find("Rank/Scroll View/Viewport/Content");
        MonoEventManager.Subscribe<JingJiDetailData>(gameObject, LogicEventName.EVE_GetArenaDetails, LogicEventName.GROUP_UI, ShowDetail);
        MonoEventManager.Subscribe<ArenaRequestItem>(gameObject, LogicEventName.EVE_ShowArenaRank, LogicEventName.GROUP_UI, ShowRank);
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        GameNetworkManager.SpriteJingJiDetailCmd(0);
        GameNetworkManager.RequestArenaRank(new ArenaRequestItem());
    }

    private void ShowDetail(JingJiDetailData data)
    {
        if (data == null)
        {
            return;
        }
        txtMyRank.text = string.Format(GameGlobal.GetLang("我的排名：{0}"), data.ranking);
        txtTimes.text = string.Format(GameGlobal.GetLang("今日剩余挑战次数：{0}"), data.freeChallengeNum);
        // A missing challenger list counts as empty, which hides every pooled row in the loop
        // below.
        List<ArenaRankData> rows = data.beChallengerData ?? new List<ArenaRankData>();
        for (int i = 0; i < rows.Count; i++)
        {
            // The pool grows by one row at a time, so a clone is made only when i reaches its
            // size. For example, with a pool of 5 and a reply of 6 rows, rows 0 to 4 are reused
            // and one clone is added for row 5.
            if (i == challengers.Count)
            {
                // The clone copies the template that was hidden in Awake, which is why
                // SetActive(true) follows; passing false to SetParent keeps the local layout
                // instead of the world position.
                GameObject row = Instantiate(challengerItem);
                row.transform.SetParent(challengerContent, false);
                challengers.Add(row);
            }
            ArenaRankData d = rows[i];
            Transform item = challengers[i].transform;
            item.gameObject.SetActive(true);
            item.Find("name").GetComponent<Text>().text = d.RoleName;
            item.Find("level").GetComponent<Text>().text = d.level.ToString();
            item.Find("rank").GetComponent<Text>().text = d.totalRank.ToString();
            Button fight = item.Find("btn_fight").GetComponent<Button>();
            // A reused button still holds the listener from an earlier reply; without this clear,
            // one click would send challenges for both the old role and the new one.
            fight.onClick.RemoveAllListeners();
            // d is declared inside the loop body, so each lambda keeps its own row's RoleID and
            // totalRank.
            fight.onClick.AddListener(() => GameNetworkManager.SpriteRequestJingJiChallengeCmd(d.RoleID, d.totalRank));
        }
        // Hides the leftovers: a pool of 5 with a reply of 3 hides rows 3 and 4.
        for (int i = rows.Count; i < challengers.Count; i++)
        {
            challengers[i].SetActive(false);
        }
    }

    private void ShowRank(ArenaRequestItem data)
    {
        // A null reply or a null rankList counts as empty and hides all rank rows.
        List<ArenaRankData> rows = data == null || data.rankList == null ? new List<ArenaRankData>() : data.rankList;
        for (int i = 0; i < rows.Count; i++)
        {
            if (i == ranks.Count)
            {
                ranks.Add(UIManager.Instance.LoadUiGameObject("View/ArenaRankItem", rankContent).GetComponent<ArenaRankItem>());
            }
            ranks[i].gameObject.SetActive(true);
            // The rank shown is the row's position in rankList plus one, so the server's order
            // sets the numbering.
            ranks[i].ShuaXin(rows[i], i + 1);
            ranks[i].PlayAnim();
        }
        for (int i = rows.Count; i < ranks.Count; i++)
        {
            ranks[i].gameObject.SetActive(false);
        }
    }
}
