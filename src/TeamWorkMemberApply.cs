/*
 * Shows pending team applications four per page, using a fixed pool of four cells created once in
 * Awake and keyed 1 to 4. OnEnable and the team-apply refresh event reload the list from
 * TeamWorkManager, recompute the page count, clamp the current page and redraw. The page buttons
 * change currIndex and refresh only when the page actually moved. The confirm and clear buttons
 * send an apply reply with different codes, and the toggle stores the notification-shake setting.
 */
using TeldeRia.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;

public class TeamWorkMemberApply : MonoBehaviour
{
    Toggle ToggleHint;
    Button BtnClose;
    Button BtnLast;
    Button BtnNext;
    Button BtnSure;
    Button BtnClear;
    Transform TxtDescribe;
    Transform MemberList;
    Transform MemberItem;

    int maxIndex = 0;

    /// <summary>
    /// Replaced on each OnEnable with the manager's current applicant list. Pages follow its value
    /// enumeration order.
    /// </summary>
    Dictionary<int, TeamMemberData> memberApplyList = new Dictionary<int, TeamMemberData>();
    List<TeamMemberData> currMemberList = new List<TeamMemberData>();
    /// <summary>
    /// Current page, starting at 1; it persists across enables and is clamped there.
    /// </summary>
    int currIndex = 1;
    int maxValue = 4;	

    Dictionary<int, TeamWorkApplyCell> memberTransform = new Dictionary<int, TeamWorkApplyCell>();

    void Awake()
    {
        ToggleHint = transform.Find("ToggleHint").GetComponent<Toggle>();
        BtnClose = transform.Find("BtnClose").GetComponent<Button>();
        BtnLast = transform.Find("BtnLast").GetComponent<Button>();
        BtnNext = transform.Find("BtnNext").GetComponent<Button>();
        BtnSure = transform.Find("BtnSure").GetComponent<Button>();
        BtnClear = transform.Find("BtnClear").GetComponent<Button>();
        TxtDescribe = transform.Find("TxtDescribe");
        MemberList = transform.Find("MemberList");
        MemberItem = transform.Find("MemberItem");
        MemberItem.gameObject.SetActive(false);
        for (int i = 1; i <= maxValue; i++)
        {
            Transform member = UnityEngine.Object.Instantiate(MemberItem);
            member.gameObject.SetActive(false);
            member.SetParent(MemberList);
            member.localScale = Vector3.one;
            member.localPosition = Vector3.zero;
            TeamWorkApplyCell tCell = member.GetComponent<TeamWorkApplyCell>();
            memberTransform.Add(i, tCell);
        }
        ToggleHint.isOn = TeamWorkManager.GetApplyTeamWorkShake();

    }

    void OnEnable()
    {
        memberApplyList = TeamWorkManager.GetApplyMemberList();
        // Page count is the applicant count divided by four, rounded up, with at least one page: 9
        // applicants give 3 pages, 0 gives 1.
        maxIndex = Mathf.Max(Mathf.CeilToInt((float)memberApplyList.Count / maxValue), 1);
        currIndex = Mathf.Min(currIndex, maxIndex);
        RefreshList();
    }

    void Start()
    {
        ToggleHint.onValueChanged.AddListener(OnBtnToggleHintHandle);
        BtnClose.onClick.AddListener(OnBtnCloseHandle);
        BtnLast.onClick.AddListener(OnBtnLastHandle);
        BtnNext.onClick.AddListener(OnBtnNextHandle);
        BtnSure.onClick.AddListener(OnBtnSureHandle);
        BtnClear.onClick.AddListener(OnBtnClearHandle);

        MonoEventManager.Subscribe(gameObject, TeldeRia.Common.EvnetSystem.LogicEventType.EVE_TeamWorkTeamApplyRefresh, Refresh);
    }

    /// <summary>
    /// Reuses OnEnable, so a refresh keeps the current page unless the list shrank below it.
    /// </summary>
    void Refresh(TeldeRia.Common.EvnetSystem.LogicEventType e, object[] T)
    {
        OnEnable();
    }

    void RefreshList()
    {
        currMemberList.Clear();

        // Picks 1-based entries minCount to maxCount. On page 3 of 9 applicants, this is entry 9
        // only.
        int minCount = Mathf.Max((currIndex - 1) * maxValue + 1, 1);
        int maxCount = Mathf.Min(currIndex * maxValue, memberApplyList.Count);

        int index = 0;
        foreach (TeamMemberData info in memberApplyList.Values)
        {
            index++;
            if (minCount <= index && index <= maxCount)
            {
                currMemberList.Add(info);
            }
        }

        // Cells with no applicant on this page are hidden rather than cleared.
        for (int i = 1; i <= maxValue; i++)
        {
            TeamWorkApplyCell tCell;
            if (memberTransform.TryGetValue(i, out tCell))
            {
                if (i <= currMemberList.Count)
                    tCell.Refresh(currMemberList[i - 1]);
                tCell.gameObject.SetActive(i <= currMemberList.Count);
            }
        }

        // The description text appears only when there are no applicants at all.
        TxtDescribe.gameObject.SetActive(memberApplyList.Count == 0);

        SetBtnInteractable();
    }

    void OnBtnToggleHintHandle(bool isOn)
    {
        TeamWorkManager.SetApplyTeamWorkShake(isOn);
    }

    void OnBtnCloseHandle()
    {
        transform.gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);
    }

    void OnBtnLastHandle()
    {
        // Going below page 1 is clamped, and the list is redrawn only when the page changed.
        currIndex--;
        if (currIndex < 1)
        {
            currIndex = 1;
        }
        else
        {
            RefreshList();
        }

        SetBtnInteractable();
    }

    void OnBtnNextHandle()
    {
        currIndex++;
        if (currIndex > maxIndex)
        {
            currIndex = maxIndex;
        }
        else
        {
            RefreshList();
        }

        SetBtnInteractable();
    }

    void SetBtnInteractable()
    {
        BtnLast.interactable = currIndex > 1;
        BtnNext.interactable = currIndex < maxIndex;
    }

    void OnBtnSureHandle()
    {
        // Nothing is sent when there are no applicants.
        if (memberApplyList.Count <= 0)
            return;

        TeamWorkManager.SendTeamWorkApplyReply(GameGlobal.Data.roleData.RoleID, 0, 5);
    }

    void OnBtnClearHandle()
    {
        if (memberApplyList.Count <= 0)
            return;

        TeamWorkManager.SendTeamWorkApplyReply(GameGlobal.Data.roleData.RoleID, 0, 4);

    }
}
