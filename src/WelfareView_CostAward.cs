/*
 * Shows the spend-reward activity page. StartShow first checks that the activity is open; if it is
 * not, it publishes a ClearSomeonePage event for WelfareView and stops. If it is open, StartShow
 * sets the title and date and parses the state string into awardStates. It then grows the pool of
 * cells to at least one per state, fills each used cell, and hides the rest. This class adds cells
 * but never removes them, so a later, shorter state list reuses the existing pool.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// 消费送礼
/// </summary>
public class WelfareView_CostAward : UnityEngine.MonoBehaviour
{
    Text txt_activityName;

    Text txt_activityDate;

    GameObject awardCell;

    Transform awardCellParent;

    string activityName = string.Empty;

    string activityDate = string.Empty;

    List<CostAwardItem> awards = new List<CostAwardItem>();

    int[] awardStates;


    int curMoney;

    public static bool firstLanding = false;

    private void Awake()
    {
        this.awardCell = base.transform.Find("Cell").gameObject;
        this.awardCellParent = base.transform.Find("Scroll View/Viewport/Content");

        this.txt_activityName = base.transform.Find("Bg/Title").GetComponent<Text>();
        this.txt_activityDate = base.transform.Find("Bg/Date").GetComponent<Text>();

        LanguagesManager.Instance.SetTextsInChildren(base.transform);
    }

    /// <summary>
    /// The order matters: GetShowInfo must set awardStates before the cell pool can be sized or
    /// filled.
    /// </summary>
    public void StartShow(string netMsg, int curMoney)
    {
        if (ConfigNewFanLiGoods.IsOpenActivity() == false)
        {
            TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish("ClearSomeonePage", "WelfareView", true);
            return;
        }

        SetTitle();
        GetShowInfo(netMsg, curMoney);
        GetEnoughAwardCell();
        SetAllAwardCell();
    }

    #region 从外界获取信息
    private void GetShowInfo(string netMsg, int curMoney)
    {
        // Passing -1 keeps the amount from the previous call, so a refresh can update only the
        // states.
        if (curMoney != -1) this.curMoney = curMoney;
        this.awardStates = TeldeRia.Util.NKConvert.String2IntArray(netMsg);
    }
    

    #endregion

    #region 获取足量的奖励物体

    private void GetEnoughAwardCell()
    {
        // If parsing gave null, no cells are added, and SetAllAwardCell then hides every pooled
        // cell.
        if (this.awardStates != null && this.IsEnoughAwardCell() == false)
        {
            this.AddEnoughAwardCell();
        }
    }


    private bool IsEnoughAwardCell()
    {
        // For example, 5 states and 3 cells returns false, and AddEnoughAwardCell then adds 2.
        if (awardStates == null || awardStates.Length > awards.Count)
        {
            return false;
        }
        return true;
    }

    private void AddEnoughAwardCell()
    {
        var addCount = awardStates.Length - awards.Count;
        for (int i = 0; i < addCount; i++)
        {
            var cell = UIUtility.AddCell<CostAwardItem>(this.awardCell, awardCellParent);
            this.awards.Add(cell);
        }
    }
    #endregion

    #region 设置显示信息
    private void SetAllAwardCell()
    {
        if (awardStates == null)
        {
            ResetAllAwardCells();
            return;
        }
        // The loop runs over every pooled cell, not over the states, so leftovers from a longer
        // earlier list get hidden. For example, with 6 cells and 4 states, cells 4 and 5 are
        // turned off.
        for(var i = 0; i < awards.Count; i ++)
        {
            var award = awards[i];
            if (i < awardStates.Length)
            {
                this.SetAwardCell(award, i);
            }
            award.gameObject.SetActive(i < awardStates.Length);
        }
    }

    private void ResetAllAwardCells()
    {
        for(var i = 0; i < awards.Count; i ++)
        {
            awards[i].gameObject.SetActive(false);
        }
    }

    private void SetAwardCell(CostAwardItem award, int configIndex)
    {
        var awardConfigNode = ConfigNewFanLiGoods.GetActionXmlNodeByIndexID(configIndex);
        // State i is paired with the config node at index i.
        var awardState = (CostAwardItem.AwardType)awardStates[configIndex];
        // With no config node, the cell keeps its old content, but SetAllAwardCell still activates
        // it.
        if(awardConfigNode == null)
        {
            return;
        }

        award.SetCostAward(awardConfigNode, awardState, curMoney, configIndex);
    }

    private void SetTitle()
    {
        this.txt_activityName.text = TeldeRia.Common.Data.GameGlobal.GetLang(ConfigNewFanLiGoods.activityName);
        // The date pattern is localized first and then filled with the start and end dates.
        this.txt_activityDate.text = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("{0} 至  {1}"), ConfigNewFanLiGoods.startDate, ConfigNewFanLiGoods.endDate);
    }
    #endregion


    #region 静态方法
    /// <summary>
    /// Returns true only when info is non-empty and every comma-separated entry contains "2". For
    /// example, "2,2" gives true, while "2,1" and "" give false.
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
