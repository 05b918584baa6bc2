/*
 * Displays one drug entry, extending PackItem. The isItem flag picks the layout. When it is set,
 * Awake also finds the description and name texts, and SetItemInfos fills them and registers a
 * red-dot callback for the blood or magic list. Otherwise SetItemInfos loads the goods icon sprite
 * and quality line. Both paths finish by writing the held count.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;
using UnityEngine.UI;

public class AutoUserPackItem : PackItem
{
    /// <summary>
    /// Chooses which tip SetItemInfos registers for the red dot: the blood item tip when true, the
    /// magic item tip when false.
    /// </summary>
    public bool isBloodItem = false;
    private Text text_dec;
    private Text text_name;
    private Text text_count;
    /// <summary>
    /// Read in Awake, so it must already be set on the prefab or before Awake runs; when false,
    /// text_dec and text_name stay null and SetItemInfos takes the icon branch.
    /// </summary>
    public bool isItem = false;
    private UnityEngine.GameObject g_Icon;    
    private UnityEngine.GameObject redPoint;//红点
    protected override void Awake()
    {
        base.Awake();
        this.text_count = base.transform.Find("Count").GetComponent<Text>();
        this.g_Icon = base.transform.Find("Icon").gameObject;
        this.redPoint = base.transform.Find("ActivityTipIcon").gameObject;

        if (this.isItem)
        {
            this.text_dec = base.transform.Find("Dec").GetComponent<Text>();
            this.text_name = base.transform.Find("NameNew").GetComponent<Text>();
        }
    }

    protected override void SetItemInfos()
    {
        base.SetItemInfos();        
        // Total held count for this goods id, captured once here and used by the red-dot callbacks
        // registered below, so they see the count as of this call.
        int count = GameGlobal.GetTotalGoodsCountByID(base.GoodInfo.GoodsID);
        if (this.isItem)
        {
            if (isBloodItem)
            {
                GameActivityTipsManager.RegActivityTipItem((int)ActiveTipDef.ACTIVETIP_AUTOUSEGOODSITEM_BLOOD_ITEM, (s, e) =>
                {
                    if (this.redPoint != null)
                    {
                        GoodsData goodsData = null;
                        //血槽设置信息
                        if (GameGlobal.Data.roleData.SettingParmDict != null)
                        {
                            if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(4))
                            {
                                int goodID = GameGlobal.Data.roleData.SettingParmDict[4];//药品用
                                goodsData = GameGlobal.GetGoodsDataByID(goodID);
                            }
                        }
                        // The dot shows only when the tip is active, no drug found by
                        // GetGoodsDataByID is set under key 4, this entry's count is nonzero, and
                        // the entry is the first child of its list; the second entry in a list,
                        // for example, never shows it.
                        if (e.IsActive && goodsData == null && count != 0 && this.redPoint.transform.parent.GetSiblingIndex() == 0)//有红点的状态要设置
                        {
                            this.redPoint.SetActive(e.IsActive);
                        }
                        else
                        {
                            this.redPoint.SetActive(false);
                        }
                    }
                }, false);
            }
            else
            {
                //蓝槽的红点
                GameActivityTipsManager.RegActivityTipItem((int)ActiveTipDef.ACTIVETIP_AUTOUSEGOODSITEM_MAGIC_ITEM, (s, e) =>
                 {
                     if (this.redPoint != null)
                     {
                         // Same rule as the blood dot but without any check of the configured
                         // drug.
                         if (e.IsActive && count != 0&& this.redPoint.transform.parent.GetSiblingIndex() == 0)//有红点的状态要设置
                         {
                             this.redPoint.SetActive(e.IsActive);
                         }
                         else
                         {
                             this.redPoint.SetActive(false);
                         }
                     }
                 }, false);

            }
            ConfigGoods configGoodsMgr = DataTableManager.Get<ConfigGoods>();
            GoodNode goodNode = configGoodsMgr.GetGoodsXmlNodeByID(GoodInfo.GoodsID);
            // Escaped \r\n sequences in the localized description become real line breaks; the
            // name is wrapped in a rich-text color tag built from GoodsColor.
            this.text_dec.text = GameGlobal.GetLang(goodNode.Description).Replace(@"\r\n", "\r\n");
            this.text_name.text = string.Format("<color=#{0}>{1}</color>", goodNode.GoodsColor, GameGlobal.GetLang(goodNode.Title));
        }
        else
        {
            ConfigGoods configGoodsMgr = DataTableManager.Get<ConfigGoods>();
            GoodNode goodNode = configGoodsMgr.GetGoodsXmlNodeByID(GoodInfo.GoodsID);
            this.g_Icon.gameObject.SetActive(true);
            // Loads the goods sprite by IconCode into the Icon image, then shows the quality line
            // for the item's QualityID.
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(this.g_Icon.GetComponent<Image>(), "goods", goodNode.IconCode, false, false);
            string qualityName = GlobalMethod.GetTipsQualityBgName(goodNode.QualityID);
            GlobalMethod.GetQualityLine(goodNode.QualityID, this._qualityLine);
            this._qualityLine.gameObject.SetActive(true);
        }

        // The count text shows the number when nonzero; a zero count shows nothing in the isItem
        // layout and "0" in the icon layout.
        if (count != 0f)
        {
            this.text_count.text = count.ToString();
        }
        else if (this.isItem)
        {
            this.text_count.text = string.Empty;
        }
        else
        {
            this.text_count.text = "0";
        }
    }
}
