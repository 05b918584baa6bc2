/*
 * Shows a scrollable list of battle sessions fetched from the server, lets the player refresh it,
 * and reports the outcome of an apply attempt. Entering the view or pressing refresh calls
 * GameNetworkManager.GetAncientBattleInfo. Server message 1251 then delivers a list, which
 * refreshContent sorts and lays out as pooled AncientBattleItem rows. Server message 1252 carries
 * an apply result code, which applyResult turns into a hint before requesting the list again.
 * Awake caches the child controls that StartEx and the callbacks use later.
 */
using System;
using System.Collections.Generic;
using TeldeRia;
using TeldeRia.Network;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

public class AncientBattleView : BaseView
{
    Button btn_close;
    Button btn_refresh;
    ScrollRect scl_content;
    Text txt_des;
    /// <summary>
    /// Hidden template row under the view's root; refreshContent clones it and activates each
    /// clone.
    /// </summary>
    GameObject prefabAncientBattleItem;

    /// <summary>
    /// Row pool that refreshContent grows and never shrinks; rows beyond the current list length
    /// are only deactivated.
    /// </summary>
    List<AncientBattleItem> lstItems = new List<AncientBattleItem>();
    void Awake()
    {
        btn_close = transform.Find("bg/btn_close").GetComponent<Button>();
        btn_close.onClick.AddListener(btnCloseCallback);
        btn_refresh = transform.Find("bg/btn_refresh").GetComponent<Button>();
        btn_refresh.onClick.AddListener(btnRefreshCallback);
        scl_content = transform.Find("bg/scl_content").GetComponent<ScrollRect>();
        prefabAncientBattleItem = transform.Find("AncientBattleItem").gameObject;
        txt_des = transform.Find("bg/txt_des").GetComponent<Text>();
        initialText();
    }

    void initialText()
    {
        transform.Find("bg/title").GetComponent<Text>().text = GameGlobal.GetLang("仙域战场报名");
        transform.Find("bg/changci").GetComponent<Text>().text = GameGlobal.GetLang("场次");
        transform.Find("bg/baomingshijian").GetComponent<Text>().text = GameGlobal.GetLang("报名时间");
        transform.Find("bg/kaishishijian").GetComponent<Text>().text = GameGlobal.GetLang("开始时间");
        transform.Find("bg/btn_refresh/Text").GetComponent<Text>().text = GameGlobal.GetLang("刷新");
    }

    public override void StartEx()
    {
        base.StartEx();
        txt_des.text = GameGlobal.GetLang(AncientBattleManager.Instance.Describe);

        // Both listeners are tied to this gameObject; the replies to the requests sent from
        // OnEnter and from refresh arrive here.
        MonoEventManager.AddServerMsgListener(gameObject, 1251, refreshContent);
        MonoEventManager.AddServerMsgListener(gameObject, 1252, applyResult);
    }
    void btnCloseCallback()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop(UIType.AncientBattle);
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        GameNetworkManager.GetAncientBattleInfo();
    }
    void btnRefreshCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        GameNetworkManager.GetAncientBattleInfo();
    }
    /// <summary>
    /// Orders entries in four groups: activestate 2 with myselfapplystate 0 first, then activestate
    /// 2 with myselfapplystate 1, then activestate 0, then activestate 3. Example: x is (2,1) and y
    /// is (0,0), so the second block returns -1 and x sorts ahead. Pairs that match no branch, such
    /// as any other activestate, fall through to 0 and compare as equal.
    /// </summary>
    int SortApplyInfo(PalaeoidApplyNotify x, PalaeoidApplyNotify y)
    {
        if (x.activestate == 2 && x.myselfapplystate == 0)
        {
            if (y.activestate == 2 && y.myselfapplystate == 0)
            {
                return 0;
            }
            if (y.activestate == 2 && y.myselfapplystate == 1)
            {
                return -1;
            }
            if (y.activestate == 0)
            {
                return -1;
            }
            if (y.activestate == 3)
            {
                return -1;
            }
        }
        if (x.activestate == 2 && x.myselfapplystate == 1)
        {
            if (y.activestate == 2 && y.myselfapplystate == 0)
            {
                return 1;
            }
            if (y.activestate == 2 && y.myselfapplystate == 1)
            {
                return 0;
            }
            if (y.activestate == 0)
            {
                return -1;
            }
            if (y.activestate == 3)
            {
                return -1;
            }
        }
        // This block needs x.myselfapplystate to be 0; an x with activestate 0 and state 1 matches
        // no block and returns 0 against everything.
        if (x.activestate == 0 && x.myselfapplystate == 0)
        {
            if (y.activestate == 2 && y.myselfapplystate == 0)
            {
                return 1;
            }
            if (y.activestate == 2 && y.myselfapplystate == 1)
            {
                return 1;
            }
            if (y.activestate == 0)
            {
                return 0;
            }
            if (y.activestate == 3)
            {
                return -1;
            }
        }
        if (x.activestate == 3)
        {
            if (y.activestate == 2 && y.myselfapplystate == 0)
            {
                return 1;
            }
            if (y.activestate == 2 && y.myselfapplystate == 1)
            {
                return 1;
            }
            if (y.activestate == 0)
            {
                return 1;
            }
            if (y.activestate == 3)
            {
                return 0;
            }
        }

        return 0;
    }

    /// <summary>
    /// Sorts the received list in place, then fills rows by position, so row i shows entry i with
    /// rank i + 1. Example: with 5 pooled rows and 3 entries, rows 0 to 2 are updated and rows 3
    /// and 4 are hidden. With 7 entries, rows 5 and 6 are cloned and added to the pool.
    /// </summary>
    void refreshContent(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        List<PalaeoidApplyNotify> lst = e.protoObj as List<PalaeoidApplyNotify>;
        lst.Sort(SortApplyInfo);

        for (int i = 0; i < lst.Count; i++)
        {
            if (i >= lstItems.Count)
            {
                GameObject go = Instantiate(prefabAncientBattleItem);
                go.SetActive(true);
                // Passing false keeps the clone's local layout instead of its world position when
                // it is parented under the scroll content.
                go.transform.SetParent(scl_content.content, false);
                AncientBattleItem itm = go.AddComponent<AncientBattleItem>();
                itm.SetContent(i + 1, lst[i]);
                lstItems.Add(itm);
            }
            else
            {
                AncientBattleItem itm = lstItems[i];
                itm.gameObject.SetActive(true);
                itm.SetContent(i + 1, lst[i]);
            }
        }
        for (int i = lst.Count; i < lstItems.Count; i++)
        {
            lstItems[i].gameObject.SetActive(false);
        }
    }

    void applyResult(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        // The code is read from the second field; code 3 also closes the view, and codes not
        // listed show nothing.
        int result = Convert.ToInt32(e.fields[1]);
        switch (result)
        {
            case 5:
                HintMsgView.Hint(GameGlobal.GetLang("今日报名已达上限"));
                break;
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("等级未达到"));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("本场仙域战场已经结束"));
                UISystem.Pop(UIType.AncientBattle);
                break;
            case 4:
                HintMsgView.Hint(GameGlobal.GetLang("已经报名过"));
                break;
            default:
                break;
        }

        // Runs for every code, so the list always shows the state after the attempt.
        GameNetworkManager.GetAncientBattleInfo();
    }
}
