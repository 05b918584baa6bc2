/*
 * Controls one row of the daily recharge panel: its target price, progress bar, reward goods and
 * claim button. SetTransformMessage derives the row state from the recharged amount and the list
 * of claimed reward IDs, then lays out the goods across two lines and styles the button. The click
 * handler set in Start reads that state, so it acts on the data from the most recent call.
 */
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


// 每日充值每一项子项控制器~/~
public class RechargePanelItem : MonoBehaviour{
    private Text TxtValue;
    private Image Bar;
    private Text TxtDiamond;
    private Button BtnReward;
    private Image ImgBtn;
    private Text TxtBtn;
    private Transform PaneGoodslList;
    private Transform PanelGoods;
    private Transform ImgRedPoint;
    private Transform PanelList1;
    private Transform PanelList2;
    /// <summary>
    /// Reward ID sent when claiming, taken from the data of the most recent call.
    /// </summary>
    private int cmdID;
    private int startType;//1、可领取，2已领取，3，可充值
    private bool is_bool; // 已领取改变过字体颜色~/~

    private void Awake() {
        TxtValue = transform.Find("TxtValue").GetComponent<Text>();
        Bar = transform.Find("ImgBarBg/ImgBar").GetComponent<Image>();
        TxtDiamond = transform.transform.Find("ImgBarBg/TxtDiamond").GetComponent<Text>();
        BtnReward = transform.Find("BtnReward").GetComponent<Button>();
        ImgRedPoint = transform.Find("BtnReward/ImgRedPoint");
        ImgBtn = transform.Find("BtnReward").GetComponent<Image>();
        TxtBtn = BtnReward.transform.Find("TxtBtn").GetComponent<Text>();
        PaneGoodslList = transform.Find("PaneGoodslList");
        PanelGoods = transform.Find("PanelGoods");
        PanelList1 = transform.Find("PaneGoodslList/PanelList1");
        PanelList2 = transform.Find("PaneGoodslList/PanelList2");
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    private void Start(){
        // State 1 sends the claim and state 3 opens the shop's recharge tab; claimed rows do
        // nothing and are also non-interactable.
        BtnReward.onClick.AddListener(delegate() {
            if (startType == 1) {
			    Singleton<GameNetworkManager>.Instance.CMD_SendSprRechargeGetReward((cmdID));
            }else if (startType == 3) {
                UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi, 0), false);
            }
        });
    }

    // 设置每一项UI item,参数依次为：数据库数据，已经领取的奖励列表(已领取的需置灰), 当前已充值金额, 充值比率~/~~/~
    public void SetTransformMessage(DailyRechargeData itemData, List<int> rewardList, int newValue, int chargeRate) {
        int rechargeValue = newValue;
        int rate = chargeRate;
        PanelGoods.gameObject.SetActive(false);
        string price = String.Empty;
        // costNum is stored in the smallest unit, and rate units make one display unit. With rate
        // 100, 1234 shows as "12.34" and 1205 shows as "12.05" because the remainder is zero
        // padded.
        if(itemData.costNum % rate == 0) {
            int temp = itemData.costNum / rate;
            price = temp.ToString();
        } else {
            price = string.Format("{0}.{1}", itemData.costNum / rate, (itemData.costNum % rate).ToString().PadLeft((rate - 1).ToString().Length, '0'));
        }
       
        TxtValue.text = string.Format(GameGlobal.GetLang("<color=#FFFFFF>今日充值</color><color=#FFF06E>{0}{1}</color>"), itemData.CurrencySymbol, price);
        List<string> consumeGoodsList = new List<string>();
        string[] goodsList = itemData.costReward.Split('|');
        foreach (string item in goodsList) {
            consumeGoodsList.Add(item);
        }
        // Defaults to rechargeable, becomes claimable once the target is reached, and a matching
        // ID in rewardList makes it claimed, which overrides both.
        startType = 3;
        if (rechargeValue >= itemData.costNum) {
            startType = 1;
        }
        for (int i = 0; i < rewardList.Count; i++) { 
            if (rewardList[i] == itemData.id) {
                startType = 2;
                break;
            }
        }

        is_bool = false;
        string text = string.Empty;
        switch (startType) {
            case 1:
                text = GameGlobal.GetLang("领取");
                is_bool = false;
                break;
            case 2:
                text = GameGlobal.GetLang("已领取");
                is_bool = true;
                break;
            case 3:
                text = GameGlobal.GetLang("充值");
                is_bool = false;
                break;
        }
        // The red dot appears only while a reward is waiting to be claimed.
        ImgRedPoint.gameObject.SetActive(startType == 1);
        InitConsumeList(consumeGoodsList);
        // Progress is not capped here, e.g. 1500 of 1000 gives 1.5; the Image clamps fill to 1.
        float progress = rechargeValue / (float)itemData.costNum;
        Bar.fillAmount = progress;
        int tempValue = newValue;
        // The shown amount is capped at the target, so with rate 100, 1500 recharged against a
        // 1000 target reads "10".
        if(newValue >= itemData.costNum) {
            tempValue = itemData.costNum;
        }
        string amountText = string.Empty;
        if (tempValue % rate == 0) {
            amountText = (tempValue / rate).ToString();
        } else {
            amountText = string.Format("{0}.{1}", tempValue / rate,  (tempValue % rate).ToString().PadLeft((rate - 1).ToString().Length, '0'));
        }
        TxtDiamond.text = GameGlobal.GetLang(string.Format("{0}{1}", itemData.CurrencySymbol, amountText));
        TxtBtn.text = text;
        BtnReward.interactable = startType != 2;
        SetImageGray(ImgBtn, startType == 2);
        cmdID = itemData.id;
    }


    // 设置消耗品~/~
    private void InitConsumeList(List<string> itemList) {
        // costReward is split on '|' without removing empty entries, so the count below includes
        // blanks.
        List<string> aLlineList = new List<string>();
        List<string> bLLineList = new List<string>();
        // With exactly four entries the first non-empty one goes alone on the top line, e.g.
        // "a|b|c|" puts a on top and b, c below; otherwise up to three go on top and the rest
        // below.
        if (itemList.Count == 4) {
            int temp = 1;
            foreach (var item in itemList) {
                if (string.IsNullOrEmpty(item)) {
                    continue;
                }
                if (temp == 1) {
                    aLlineList.Add(item); 
                } else {
                    bLLineList.Add(item);
                }
                temp++;
            }
        } else {
            int temp = 1;
            foreach (var item in itemList) {
                if (string.IsNullOrEmpty(item)) {
                    continue;
                }
                if (temp <= 3 ) {
                    aLlineList.Add(item);
                } else {
                    bLLineList.Add(item);
                }
                temp++;
            }
        }

        SetGoodsMsg(aLlineList, PanelList1);
        SetGoodsMsg(bLLineList, PanelList2);
    }

    // 设置子节点正常物品的信息~/~~/~
    private void SetGoodsMsg(List<string> goodsList, Transform parentTransform) {
        // An empty list hides its whole line; all slots are hidden first so only slots used this
        // call end up visible.
        parentTransform.gameObject.SetActive(goodsList.Count > 0); 
        for(int i = 0; i < parentTransform.childCount; i++) {
            parentTransform.GetChild(i).gameObject.SetActive(false);
        }
        int count = 0;
        Transform t = null;
        foreach (string item in goodsList) {
            if (count < parentTransform.childCount) {
                t = parentTransform.GetChild(count);
            } else {
                // When the line runs out of slots, a copy of the PanelGoods template is parented
                // under it.
                t = Instantiate(PanelGoods, parentTransform);
            }
            if(t == null) {
                return;
            }
            count++;
            t.gameObject.SetActive(true);
            string[] goods = item.Split(',');
            if (goods.Length < 2) {
                continue;
            }
            GoodNode gn = null;
           
            // A non-numeric ID or failed lookup leaves gn null, and that entry is skipped.
            try {
                gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(goods[0]));
            } catch {
            }
            if (gn == null) {
                continue;
            }
            // Adds the component if the slot lacks it; is_bool lets claimed rows style their goods
            // differently.
            ConsumeGoodsItem csItem = t.GetComponent<ConsumeGoodsItem>();
            if(csItem == null) {
                csItem = t.gameObject.AddComponent<ConsumeGoodsItem>();
            }
            csItem.SetGoodsItemMsg(gn, is_bool, goods[1]);
        }
    }

    // 图片置灰~/~
    private void SetImageGray(Image img, bool isSetGray = false) {
        if (isSetGray ) {
            // Gray look comes from a new material with this shader, using the image's own texture;
            // passing false restores the default material.
            Material mat = new Material(Shader.Find("SelneVo/UI/Default-Gray"));
            mat.mainTexture = img.mainTexture;
            img.material = mat;
        } else {
            img.material = null;
        }
    }
}
