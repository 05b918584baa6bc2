/*
 * Fills one spending-reward row from a NewFanLiGoodsNode. SetCostAward hides the old goods cells,
 * parses the node's goods string and threshold into fields, then draws the goods cells, the title,
 * and either the take button or a progress slider from those fields. Goods cells are children of
 * the Goods transform; they are reused by position and added from the GoodsCell template when
 * there are too few. The static currentMoney is shared by every row, so one call with a
 * non-negative amount feeds the slider of later rows called with a negative one. Clicking the
 * button sends a request carrying the index stored by the last SetCostAward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class CostAwardItem : MonoBehaviour
{
    /// <summary>
    /// 奖励父节点
    /// </summary>
    GameObject costAwardCell;

    Transform cellsParent;
    Text costAwardTitle;
    Text getAwardText;
    Button getCostAward;
    Slider moneySlider;
    Text moneyText;

    /// <summary>
    /// Goods entries from GoodsIDs split on '|'. Each entry is comma-separated, with the id first,
    /// the count second and an optional effect state eighth.
    /// </summary>
    List<string> m_awardIds;
    string m_AwardTitle = string.Empty;
    public AwardType m_Money;
    private float m_SliderValue;
    private string m_txtValue = string.Empty;
    /// <summary>
    /// -1 means there is no award index, and ClickGetCostAward sends nothing while it holds.
    /// </summary>
    private int awardIndex = -1;

    /// <summary>
    /// Shared by all rows and overwritten only by non-negative amounts; it stays -1 until one
    /// arrives.
    /// </summary>
    public static float currentMoney = -1;

    /// <summary>
    /// Sets the row's look: NotEnough shows the slider, CanTake shows a button that can be pressed,
    /// and Taked shows a button that cannot be pressed.
    /// </summary>
    public enum AwardType
    {
        NotEnough,
        CanTake,
        Taked,
    }

    void Awake()
    {
        //找到奖励父节点
        costAwardCell = transform.Find("GoodsCell").gameObject;
        cellsParent = transform.Find("Goods");

        costAwardTitle = transform.Find("Title").GetComponent<Text>();
        getCostAward = transform.Find("GetReward").GetComponent<Button>();
        getAwardText = transform.Find("GetReward/CouldGet").GetComponent<Text>();
        moneySlider = transform.Find("MoneySlider").GetComponent<Slider>();
        moneyText = transform.Find("MoneySlider/Money").GetComponent<Text>();

        getCostAward.onClick.AddListener(ClickGetCostAward);
        // SetIconAndClick later reads this component from each cell with GetComponent.
        costAwardCell.AddComponent<CostAwardCell>();

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    /// <summary>
    /// 设置奖励
    /// </summary>
    /// <param name="awardNode"></param>
    /// <param name="award"></param>
    /// <param name="awardIndex"></param>
    public void SetCostAward(NewFanLiGoodsNode awardNode, AwardType award, float curMoney, int awardIndex)
    {
        // Order matters: the reset hides cells before they are refilled, and the later steps read
        // the fields that SetItemInfo writes.
        ResetCostAward();
        SetItemInfo(awardNode, award, curMoney, awardIndex);
        SetAwardGoods();
        SetTitle();
        SetButtonState();
    }

    /// <summary>
    /// 重置Cell显示
    /// </summary>
    void ResetCostAward()
    {
        for (int i = 0; i < cellsParent.childCount; i++)
        {
            cellsParent.GetChild(i).gameObject.SetActive(false);
        }
        awardIndex = -1;
    }

    /// <summary>
    /// 设置奖励物品
    /// </summary>
    void SetAwardGoods()
    {
        // Null until a SetItemInfo call has parsed a goods string.
        if (m_awardIds == null)
            return;

        for (int i = 0; i < m_awardIds.Count; i++)
        {
            // Example: GoodsIDs "1001,5|1002,2,0,0,0,0,0,1" gives two cells, item 1001 x5 with no
            // effect and item 1002 x2 with effect state 1.
            GameObject goodsObj = GetGoodObj(i);
            SetGood(m_awardIds[i], goodsObj);
        }
    }

    /// <summary>
    /// 设置按钮状态
    /// </summary>
    void SetButtonState()
    {
        // Runs on every SetCostAward, so the sound plays each time a row is filled.
        GlobalMethod.PlayUISound("ui_5", "ui");
        bool isalive = IsAliveBtn();
        SetButtonAlive(isalive);

        if (!isalive)
        {
            // Only the slider needs stored values; the button path uses m_Money alone.
            SetAwardSlider();
        }
    }

    /// <summary>
    /// 设置物品信息
    /// </summary>
    /// <param name="awardNode"></param>
    private void SetItemInfo(NewFanLiGoodsNode awardNode, AwardType award, float curMoney, int awardIndex)
    {
        // With a null node nothing is written, so the fields keep whatever the previous call left.
        if (awardNode == null)
            return;
        // Any exception ends the method silently, and the fields written before it stay in place.
        try
        {
            // A negative curMoney keeps the shared amount from an earlier call.
            if (curMoney >= 0)
                currentMoney = curMoney;
            this.awardIndex = awardIndex;
            m_awardIds = awardNode.GoodsIDs.Split('|').ToDynList();
            m_AwardTitle = string.Format(GameGlobal.GetLang("充值达到{0}元可领取"), awardNode.MinRMB);
            m_Money = award;
            if (award == AwardType.NotEnough)
            {
                // Example: currentMoney 30 and MinRMB 100 give a slider value of 0.3 and the text
                // "30/100". For the other states the old slider values stay, but the slider is
                // hidden.
                m_SliderValue = currentMoney / awardNode.MinRMB;
                m_txtValue = currentMoney.ToString() + "/" + awardNode.MinRMB.ToString();
            }
        }
        catch
        {
            return;
        }
    }

    private void SetAwardSlider()
    {
        moneySlider.value = m_SliderValue;
        moneyText.text = m_txtValue;
    }

    /// <summary>
    /// 获取奖励Cell
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    GameObject GetGoodObj(int index)
    {
        GameObject cellObj = null;
        // Reuses the child at this position when one exists and adds a cell otherwise. The cells
        // therefore grow to the longest goods list seen, and ResetCostAward hides the surplus.
        if (cellsParent.childCount < index + 1)
        {
            cellObj = AddGoodObj();
        }
        else
        {
            cellObj = cellsParent.GetChild(index).gameObject;
        }
        return cellObj;
    }

    /// <summary>
    /// 增加一个奖励Cell
    /// </summary>
    /// <returns></returns>
    GameObject AddGoodObj()
    {
        CostAwardCell cell = costAwardCell.AddCell<CostAwardCell>(cellsParent);
        // The PackItem goes under the cell itself and becomes its first child, so it is drawn
        // before the cell's other children such as Count and Effect.
        cell.CreateCell(cell.transform);
        return cell.gameObject;
    }

    /// <summary>
    /// 设置一个Cell信息
    /// </summary>
    /// <param name="goodInfo"></param>
    /// <param name="go"></param>
    void SetGood(string goodInfo, GameObject go)
    {
        // Empty entries, such as the one after a trailing '|', leave their cell hidden.
        if (string.IsNullOrEmpty(goodInfo)) return;

        int goodId = 0;
        int count = 0;
        int effectState = 0;
        go.SetActive(true);
        GetIdAndCount(goodInfo, ref goodId, ref count, ref effectState);//返回 物品ID，个数 和 物品特效状态
        SetIconAndClick(go, goodId, count, effectState);//设置物品图标和点加事件
    }

    /// <summary>
    /// 获取物品Id和数量
    /// </summary>
    /// <param name="goodConfig"></param>
    /// <param name="goodId"></param>
    /// <param name="goodCount"></param>
    void GetIdAndCount(string goodConfig, ref int goodId, ref int goodCount, ref int effectState)
    {
        string[] goodInfo = goodConfig.Split(',');
        if (goodInfo == null || goodInfo.Length == 0)
            return;
        goodId = int.Parse(goodInfo[0]);
        goodCount = int.Parse(goodInfo[1]);
        // The effect state is read only when the entry has at least eight fields; otherwise it
        // stays 0.
        if (goodInfo.Length >= 8)
        {
            effectState = int.Parse(goodInfo[7]);
        }
    }

    /// <summary>
    /// 设置物品图标和点击事件
    /// </summary>
    /// <param name="goodObj"></param>
    /// <param name="goodId"></param>
    /// <param name="count"></param>
    void SetIconAndClick(GameObject goodObj, int goodId, int count, int effectState)
    {
        GoodNode goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodId);

        // An id missing from ConfigGoods stops here after the cell was already activated, so its
        // icon and count keep their earlier values.
        if (goodsNode == null)
            return;

        GoodsData goodsData = GlobalMethod.GetDummyGoodsDataMu(goodId);

        CostAwardCell costCell = goodObj.GetComponent<CostAwardCell>();
        Text countText = goodObj.transform.Find("Count").GetComponent<Text>();

        costCell.SetCell(goodsData);
        costCell.SetEffect(effectState);
        countText.text = count.ToString();
    }

    /// <summary>
    /// 设置奖励标题
    /// </summary>
    void SetTitle()
    {
        costAwardTitle.text = m_AwardTitle;
    }

    /// <summary>
    /// 根据奖励状态，判断按钮激活
    /// </summary>
    bool IsAliveBtn()
    {
        if (m_Money == AwardType.CanTake || m_Money == AwardType.Taked)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 设置按钮激活
    /// </summary>
    /// <param name="state"></param>
    void SetButtonAlive(bool state)
    {
        //按钮状态显示
        getCostAward.gameObject.SetActive(state);
        moneySlider.gameObject.SetActive(!state);
        // Only CanTake leaves the button pressable; a Taked button is shown but disabled.
        getCostAward.interactable = (m_Money == AwardType.Taked) ? false : state;//控制可点击状态
        // CanTake gets the take label. Taked, and the hidden NotEnough button, get the
        // already-taken label.
        getAwardText.text = (m_Money == AwardType.Taked || !state) ? GameGlobal.GetLang("已领取") : GameGlobal.GetLang("领取");
    }
    void ClickGetCostAward()
    {
        if (awardIndex == -1)
            return;
        GameNetworkManager.GetChongZhiJiangLi(GameGlobal.Data.roleData.RoleID, 44, awardIndex);
    }
}
