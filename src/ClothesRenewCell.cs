/*
 * Shows one clothes item with up to two renewal options as toggles and reports the chosen option.
 * Assigning GoodsData looks up the clothes config node by goods ID, sets the name and reveals the
 * options that node lists. Switching a toggle, directly or through its paired button, stores the
 * matching days and diamond cost. One frame later it publishes an option event carrying the toggle
 * id and the goods Id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using System.Collections;
using UnityEngine.UI;

public class ClothesRenewCell : MonoBehaviour
{
    #region 字段
    /// <summary>
    /// Cost and days of the selected option: -1 until a toggle first changes, and 0 after the
    /// selected one is switched off.
    /// </summary>
    private int m_DiamondNums = -1;
    private int m_Days = -1;

    Text txtName;
    GoodsData m_GoodsData;
    ClothesNode m_ClothesNode;
    long m_DbID;
    Dictionary<int, Toggle> m_Toggles;

    #endregion

    #region 属性

    public int DiamonNums { get { return m_DiamondNums; } }
    public long DBID { get { return m_DbID; } }
    public int Days { get { return m_Days; } }

    public GoodsData GoodsData
    {
        get { return m_GoodsData; }
        // Needs a non-null value, since value.Id is read at once, and relies on Awake having
        // already filled txtName and m_Toggles.
        set
        {
            m_GoodsData = value;
            m_DbID = value.Id;
            m_ClothesNode = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(value.GoodsID);
            SetUpGoodInfo();
        }
    }
    #endregion

    void Awake()
    {
        m_Toggles = new Dictionary<int, Toggle>();
        txtName = transform.Find("ToggleRoot/TextName").GetComponent<Text>();
        InitToggles();
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    void InitToggles()
    {
        m_Toggles.Clear();
        // Only two option slots exist, Toggle1/Button1 and Toggle2/Button2, and each starts hidden
        // until ShowOptions reveals it.
        for (int i = 1; i <= 2; i++)
        {
            //初始化单选
            string togName = "ToggleRoot/Toggle" + i.ToString();
            Toggle tog = transform.Find(togName).GetComponent<Toggle>();
            tog.gameObject.SetActive(false);
            int savei = i;
            tog.onValueChanged.AddListener((bool isOn) => { OnClickToggles(isOn, savei); });
            m_Toggles[i] = tog;
            //点击对应的按钮也能触发toggle选项
            string btnName = "ToggleRoot/Button" + i.ToString();
            Button btn = transform.Find(btnName).GetComponent<Button>();
            btn.onClick.AddListener(() => { OnBtnOnToggleClick(savei); });
        }
    }

    //已经售完不让选
    private void OnBtnOnToggleClick(int index)
    {
        Toggle tog = null;
        GlobalMethod.PlayUISound("ui_10", "ui");
        if (m_Toggles.TryGetValue(index, out tog))
        {
            // The button flips the toggle only while the mall still sells that option; otherwise a
            // hint shows and the toggle is left unchanged.
            if (DataTableManager.Get<ConfigClothes>().GetIsSoldInMall(m_ClothesNode, index))
                tog.isOn = !tog.isOn;
            else
                HintMsgView.Hint(GameGlobal.GetLang("商城中已不再出售此商品！"));
        }
    }

    private void ShowOptions()
    {
        if (m_ClothesNode == null)
            return;
        List<int> renewOptions = m_ClothesNode.RenewOptions;
        int i = 0;
        if (renewOptions == null || renewOptions.Count <= 0)
            return;
        int firstSoldIndex = DataTableManager.Get<ConfigClothes>().GetFirstSoldIndex(m_ClothesNode.GoodsId);
        // i counts only options that matched a toggle, so firstSoldIndex is a position among shown
        // options. With RenewOptions {1, 2} and firstSoldIndex 1, toggle 2 is switched on; a value
        // matching no position leaves every toggle off.
        foreach (int id in renewOptions)
        {
            Toggle tog = null;
            if (m_Toggles.TryGetValue(id, out tog))
            {
                tog.gameObject.SetActive(true);
                if (firstSoldIndex == i)
                {
                    // Switching on fires onValueChanged, so OnClickToggles runs here and sets days
                    // and cost.
                    tog.isOn = true;
                }
                i++;
            }
        }
    }

    private void OnClickToggles(bool isOn, int togID)
    {
        // Toggle numbers start at 1 while RenewDays and DiamondNums start at 0, so toggle 2 reads
        // RenewDays[1] and DiamondNums[1].
        int i = togID - 1;

        if (isOn)
        {
            m_Days = DataTableManager.Get<ConfigClothes>().RenewDays[i];
            m_DiamondNums = m_ClothesNode.DiamondNums[i];
        }
        else
        {
            m_Days = 0;
            m_DiamondNums = 0;
        }

        StartCoroutine(DelayUpdateDiamods(isOn, togID, m_GoodsData.Id));
    }

    IEnumerator DelayUpdateDiamods(bool isOn, int togID, long dbID)
    {
        yield return null;
        LogicEvnetSystem.Publish(LogicEventName.EVE_MOD_DRESS_OPTION_ADD_TIME, LogicEventName.GROUP_UI, isOn, togID, m_GoodsData.Id);
    }

    private void SetUpGoodInfo()
    {
        SetUpClothesNode();
        ShowOptions();
    }

    private void SetUpClothesNode()
    {
        if (m_ClothesNode != null)
        {
            txtName.text = GameGlobal.GetLang(m_ClothesNode.Name);
        }

    }
}
