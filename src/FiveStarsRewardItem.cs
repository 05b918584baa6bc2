/*
 * Shows one reward from a "goodsId,count" string as an icon, a quality frame and a count. Clicking
 * the icon opens a goods tip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UIFramework;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using TeldeRia.Common.EvnetSystem;

public class FiveStarsRewardItem : MonoBehaviour
{
    private Image Icon;
    private Image quality;
    private Text Number;
    private GoodNode goodInfo;
    private bool isGo;
    private string currReward = string.Empty;
    void Awake()
    {
        // isGo is set only here, so if SetData runs before Awake it looks up the child components
        // itself.
        isGo = true;
        SetCompoent();
    }

    void SetCompoent()
    {
        quality = transform.Find("quality").GetComponent<Image>();
        Icon = transform.Find("Icon").GetComponent<Image>();
        Number = transform.Find("Number").GetComponent<Text>();
    }

    #region 设置数据
    public void SetData(string str)
    {
        currReward = str;

        if (currReward == string.Empty)
        {
            return;
        }

        // For example, "1001,5" loads goods 1001 and shows "5"; an empty string or an unknown
        // goods ID leaves the item unchanged.
        string[] data = currReward.Split(',');

        goodInfo = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(data[0]));

        if (goodInfo == null)
        {
            return;
        }

        if (!isGo)
        {
            SetCompoent();
        }
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(Icon, "goods", goodInfo.IconCode, false, false);
        GlobalMethod.GetQualityLine(goodInfo.QualityID, quality);
        Number.text = data[1];
    }
    #endregion
    void Start()
    {
        // The click handler uses goodInfo, so it depends on SetData having succeeded first.
        EventTriggerListener.Get(Icon.gameObject).onClick = OnIconHandle;

    }

    private void OnIconHandle(GameObject go)
    {
        GoodsData goodsData = GlobalMethod.GetDummyGoodsDataMu(goodInfo.ID, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0L);
        UISystem.Push(new TipsContext(new TipsData(goodsData, TipsSender.ShouChong)), false);
    }
}
