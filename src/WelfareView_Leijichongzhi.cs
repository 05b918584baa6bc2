/*
 * Shows the cumulative-recharge page as a strip of reward tiers that pages sideways. StartShow
 * stores the states and money, picks the starting tier, and sets the title and claim button. It
 * then starts a coroutine that fills pooled cells a few per frame, snaps the strip to that tier
 * without animation, and reveals the strip and arrows. The arrows change curAward and tween the
 * content to curAward × -540 on X; when the tween ends, every cell's effect is refreshed against
 * the focused cell. Judging by the button texts, tier state 0 means recharge, 1 means claimable
 * and 2 means claimed.
 */
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 累积充值
/// </summary>
public class WelfareView_Leijichongzhi : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// One tier is 540 units wide, so tier 3 puts the content at X = -1620.
	/// </summary>
	readonly float objCellLength = -540;

	GameObject objCell;

	Transform objCellParent;

	Transform btnsParent;

	Button btn_MoveToLeft;

	Button btn_MoveToRight;

	Button btn_GetAward;

	GameObject btn_getEffect;

	Text txt_GetAward;

	Text pageTitle;

	List<LeijichongzhiItem> objCells = new List<LeijichongzhiItem>();

	/// <summary>
	/// This is true when StartShow got -1, meaning the stored money was left unchanged.
	/// </summary>
	bool isRefresh = false;

	Dictionary<int, LeiJiChongZhiNode> cache;

	int[] getAwardInfos;

	float curMoney;

	/// <summary>
	/// Index of the focused tier, used for both getAwardInfos and objCells.
	/// </summary>
	int curAward;

	/// <summary>
	/// The running strip tween; while it plays, arrow clicks and animated moves are ignored.
	/// </summary>
	Tweener move;

	public static bool firstLanding = false;

    /// <summary>
    /// 请求回来的数据解析错误，不能显示
    /// </summary>
    bool InfoIsWrong
    {
        get
        {
            return getAwardInfos == null || getAwardInfos.Length == 0;
        }
    }

    private void Awake()
    {
		this.objCell = base.transform.Find("Cell").gameObject;
		this.btnsParent = base.transform.Find("Btns");
		this.objCellParent = base.transform.Find("Scroll View/Viewport/Content");
		// The button under "Btns/Right" runs MoveToLeft, which moves to the next tier (curAward +
		// 1), and "Btns/left" runs MoveToRight, which moves back.
		this.btn_MoveToLeft = base.transform.Find("Btns/Right").GetComponent<Button>();
		this.btn_MoveToRight = base.transform.Find("Btns/left").GetComponent<Button>();
		this.btn_GetAward = base.transform.Find("GetReward").GetComponent<Button>();
		this.txt_GetAward = base.transform.Find("GetReward/Text").GetComponent<Text>();
		this.btn_getEffect = base.transform.Find("GetReward/fulichongzji_anniu").gameObject;
		this.pageTitle = base.transform.Find("Bg/Title").GetComponent<Text>();

		this.btn_MoveToLeft.onClick.AddListener(this.MoveToLeft);
		this.btn_MoveToRight.onClick.AddListener(this.MoveToRight);
		this.cache = DataTableManager.Get<ConfigLeiJiChongZhi>().PintuXmlDic;
		this.btn_GetAward.onClick.AddListener(ClickGetAward);

		LanguagesManager.Instance.SetTextsInChildren(base.transform);
	}

    private void OnDisable()
    {
        // Strip and arrows stay hidden until the next SetSells finishes and turns them back on.
        this.btnsParent.gameObject.SetActive(false);
        this.objCellParent.gameObject.SetActive(false);
    }

    public void StartShow(string awardInfo, float curMoney)
	{
		this.SetPageData(awardInfo, curMoney);
		// StartShow stops here when parsing produced nothing, so no tier is chosen and no cells
		// are filled.
		if (this.InfoIsWrong)
		{
			return;
		}
		this.curAward = this.GetStartShowCurAward();
		this.Refresh();
		// Move2Award is the completion callback; SetSells calls it with false, so the first
		// positioning is instant.
		base.StartCoroutine (this.SetSells(this.Move2Award));
	}



	#region 播放前的数据准备
	private void SetPageData(string awardInfo, float curMoney)
	{
        if(DataTableManager.Get<ConfigLeiJiChongZhi>().IsOpenActivity() == false)
        {
            //活动未开启则关闭此页面
            TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish("ClearSomeonePage", "WelfareView", true);
            return;
        }

        this.getAwardInfos = NKConvert.String2IntArray(awardInfo);
		// -1 means "keep the stored money" and marks the call as a refresh.
		if (curMoney != -1)
		{
			this.curMoney = curMoney;
			this.isRefresh = false;
		}
		else
		{
			this.isRefresh = true;
		}
	}
	#endregion

	#region 设置cell的值

	/// <summary>
	/// All pooled cells are hidden first, so only those refilled for the current states show. The
	/// strip and arrows are revealed only after the snap, and only when a callback was given.
	/// </summary>
	private IEnumerator SetSells(Action<bool> complete)
	{
        if (this.InfoIsWrong)
        {
            yield break;
        }

        this.SetCellsUnAlive();
		yield return this.RefreshCells();

		if (complete != null)
        {
            complete(false);
            objCellParent.gameObject.SetActive(true);
            btnsParent.gameObject.SetActive(true);
        }
	}

    private IEnumerator RefreshCells()
    {
        // The pool grows on demand. The coroutine yields after cells 0, 4, 8 and so on, so the
        // frames set {0}, then {1..4}, then {5..8}.
        for(var cell = 0; cell < getAwardInfos.Length; cell ++)
        {
            if(this.objCells.Count <= cell)
            {
                this.AddCell();
            }

            var objCell = this.objCells[cell];
            // Tier i uses the config node at the same index.
            var node = DataTableManager.Get<ConfigLeiJiChongZhi>().getNodeByIndex(cell);
            this.SetCellInfo(node, objCell, getAwardInfos[cell]);

            if (cell % 4 == 0)
            {
                yield return null;
            }
        }
    }

    private void SetCellInfo(LeiJiChongZhiNode mode, LeijichongzhiItem objCell, int awardState)
    {
        objCell.gameObject.SetActive(true);
        objCell.SetItemShow(mode, this.curMoney, (LeijichongzhiItem.AwardType)awardState);
    }
    #endregion

    #region 刷新描述
    private void SetGetAwardState()
    {
        LeiJiChongZhiNode node = DataTableManager.Get<ConfigLeiJiChongZhi>().getNodeByIndex(this.curAward);
        // Descriptions hold a literal backslash-n, which is turned into a real line break.
        this.pageTitle.text = node.Description.Replace("\\n", "\n");
    }
    #endregion

    #region 领取
    private void SetBtnGetAward()
    {
        // Unlisted states leave the text and effect as they were, with the button still clickable.
        int state = this.getAwardInfos[this.curAward];
        this.btn_GetAward.interactable = true;
        switch (state)
        {
            case 0:
                this.btn_getEffect.SetActive(true);
                this.txt_GetAward.text = GameGlobal.GetLang("充值");
                break;

            case 1:
                this.btn_getEffect.SetActive(true);
                this.txt_GetAward.text = GameGlobal.GetLang("领取");
                break;

            case 2:
                this.btn_GetAward.interactable = false;
                this.btn_getEffect.SetActive(false);
                this.txt_GetAward.text = GameGlobal.GetLang("已领取");
                break;
        }
    }
    #endregion

    #region 刷新cell中effect的状态
    private void SetEffectState()
    {
        // Each cell's RefreshEffect is given the focused cell.
        LeijichongzhiItem bayonetCell = this.objCells[this.curAward];
        for (int i = 0; i < this.objCells.Count; i++)
        {
            this.objCells[i].RefreshEffect(bayonetCell);
        }
    }

    /// <summary>
    /// Picks the first claimable tier, otherwise the first unreached one, otherwise 0. For example,
    /// [2,1,0,1] gives 1, [2,2,0] gives 2 and [2,2] gives 0.
    /// </summary>
    private int GetStartShowCurAward()
    {
        for (var i = 0; i < this.getAwardInfos.Length; i++)
        {
            if (getAwardInfos[i] == 1)
            {
                return i;
            }
        }
        for (var i = 0; i < this.getAwardInfos.Length; i++)
        {
            if (getAwardInfos[i] == 0)
            {
                return i;
            }
        }
        return 0;
    }
    #endregion

    #region  领取奖励
    private void ClickGetAward()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // State 0 opens the recharge shop, state 1 sends the claim request with 38 and the tier
        // index, and state 2 does nothing.
        int state = this.getAwardInfos[this.curAward];
        if (state == 0)
        {
            UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi), false);
        }
        else if (state == 1)
        {
            GameNetworkManager.GetChongZhiJiangLi(GameGlobal.Data.roleData.RoleID, 38, this.curAward);
        }
    }
    #endregion

    #region 左右按钮控制

    private void Refresh()
    {
        this.SetGetAwardState();
        this.SetBtnGetAward();
    }

    private void MoveToLeft()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (this.move != null && this.move.IsPlaying())
        {
            return;
        }

        // The old cell's effect is cleared before moving; SetEffectState restores effects once the
        // strip arrives.
        this.objCells[this.curAward].RefreshEffect(null);
        this.curAward++;
        // Clamped to the last tier of the current state list, which can be shorter than
        // objCells.Count if an earlier list was longer.
        this.curAward = this.curAward <= this.getAwardInfos.Length - 1 ? this.curAward : this.getAwardInfos.Length - 1;

        this.Move2Award();
    }

    private void MoveToRight()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (this.move != null && this.move.IsPlaying())
        {
            return;
        }

        this.objCells[this.curAward].RefreshEffect(null);
        this.curAward--;
        // This stops at the first tier.
        this.curAward = this.curAward >= 0 ? this.curAward : 0;

        this.Move2Award();
    }

    private void Move2Award(bool useAnimation = true)
    {
        this.MoveToTargetAward(this.curAward, useAnimation);
        this.SetBtnMoveToLeft();
        this.SetBtnMoveToRight();
        this.Refresh();
    }

    private void SetBtnMoveToLeft()
    {
        // Shown only while a pooled cell exists beyond the focused one.
        bool active = this.objCells.Count > 1 && this.curAward < this.objCells.Count - 1;
        this.btn_MoveToLeft.gameObject.SetActive(active);
    }

    private void SetBtnMoveToRight()
    {
        bool active = this.curAward > 0;
        this.btn_MoveToRight.gameObject.SetActive(active);
    }
    private void MoveToTargetAward(int targetAward, bool useAnimation = true)
    {
		if (useAnimation)
		{
			// A move asked for mid-tween is dropped, but Move2Award still updates the arrows and
			// button for the new curAward.
			if (this.move != null && this.move.IsPlaying())
			{
				return;
			}

            // A 0.5-second tween on X; effects are refreshed only when it completes.
            move = this.objCellParent.DOLocalMoveX(targetAward * objCellLength, 0.5f).OnComplete(() => this.SetEffectState());
		}
		else
		{
			// The instant path keeps the current y and z and refreshes effects right away.
			var pos = new Vector3(targetAward * objCellLength, this.objCellParent.localPosition.y, this.objCellParent.localPosition.z);
			this.objCellParent.localPosition = pos;
            this.SetEffectState();
        }
    }
    #endregion


    #region 减少gc和优化性能
    private void AddCell()
    {
        // Clones the template cell under the scrolling content.
        var cell = UIUtility.AddCell<LeijichongzhiItem>(this.objCell, objCellParent);
        this.objCells.Add(cell);
    }

    private void SetCellsUnAlive()
    {
        for(var i = 0; i < objCells.Count; i ++)
        {
            objCells[i].gameObject.SetActive(false);
        }
    }
    #endregion

    #region  通用
    /// <summary>
    /// Same rule as the cost-award page: true only if info is non-empty and every comma-separated
    /// entry contains "2".
    /// </summary>
    public static bool HadWholeAwards(string info)
    {
        bool hadWholeAwards = false;
        if (!string.IsNullOrEmpty(info))
        {
            hadWholeAwards = true;
            string[] state = info.Split(',');
            for (int i = 0; i < state.Length; i++)
            {
                if (!state[i].Contains("2"))
                {
                    hadWholeAwards = false;
                    break;
                }
            }
        }
        return hadWholeAwards;
    }
    #endregion
}
