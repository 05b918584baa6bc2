/*
 * Drives the online-time reward list: rows are built from configured reward nodes and each row's
 * claim button follows the player's current online-time record. StartShow must run its three steps
 * in order: getTimeList fills bufferList with the nodes still to show, SetCommonInfo sizes the
 * scroll content and clones enough rows from the template, and SetOnlinePage fills, shows or hides
 * each row, with an optional staggered scale-in. Claiming checks free bag slots before sending the
 * request. The layout depends on the child paths looked up in Awake and on goods strings of the
 * form "id,count|id,count".
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using UnityEngine.Events;


// 在线奖励页面控制类~/~
public class OnlineAward:MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static OnlineAward instance;

    /// <summary>
    /// Replaced in Awake by the configured list; every row lookup goes through it.
    /// </summary>
    private List<OnlineAwardNode> OnlineXML = new List<OnlineAwardNode>();
    /// <summary>
    /// The player's current online-time record; when it is null, getTimeList leaves bufferList
    /// empty, so SetOnlinePage hides every row and never reaches SetButtonClick, which reads this
    /// field unchecked.
    /// </summary>
    private OnlineTimeClientData OnlineTimeItem;
    private Transform theParent;
    /// <summary>
    /// Template row, itself a child of the content transform, so it is counted among the rows and
    /// reused as the first one.
    /// </summary>
    private GameObject objItem;
    private RectTransform rectParent;

    /// <summary>
    /// Nodes to display, in config order; its count sets both the content height and how many rows
    /// stay active.
    /// </summary>
    private List<OnlineAwardNode> bufferList = new List<OnlineAwardNode>();

    /// <summary>
    /// When false, rows are shown at whatever scale they already have, with no tween.
    /// </summary>
    public bool isPlay = true;

    /// <summary>
    /// Duration, in seconds, of each row's scale-up tween.
    /// </summary>
    public float speedFactor = 0.3f;

    /// <summary>
    /// Every Find here assumes the prefab's child paths; a missing one throws before any row can be
    /// built.
    /// </summary>
    void Awake() {
        instance = this;
        OnlineXML = DataTableManager.Get<Configtimegoods>().OnlineAwardDic;
        objItem = transform.Find("Scroll View/Viewport/Content/LeveUpItem").gameObject;
        theParent = transform.Find("Scroll View/Viewport/Content");
        rectParent = theParent.GetComponent<RectTransform>();
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    // 开始显示界面~/~
    public void StartShow() {
        // 获取在线区间描述~/~
        getTimeList();
        // 显示通用信息~/~
        SetCommonInfo();
        // 设置在线奖励页面~/~
        SetOnlinePage();
    }

    // 获取在线时间通过ID~/~
    private int BackOnlineTime(int ID) {
        // Elapsed time since the session start tick is scaled by 0.001 and rounded, e.g. 90000
        // becomes 90, then added to the stored total.
        long stopTim = (TimeManager.GetCorrectLocalTime() - PlayerInfo.startTick);
        int onLineTime = System.Convert.ToInt32(stopTim * 0.001f);
        int totalTaime = GameGlobal.Data.roleData.OnLineTotalTime + onLineTime;

        return totalTaime;
    }

    // 显示通用信息~/~
    private void SetCommonInfo() {
        // Each row takes 128 units, so five pending rewards make the content 640 tall; y is reset
        // to 0 so the list opens at the top.
        rectParent.sizeDelta = new Vector2(rectParent.sizeDelta.x, bufferList.Count * 128);
        rectParent.localPosition = new Vector3(rectParent.localPosition.x, 0, rectParent.localPosition.z);

        // Only missing rows are cloned: with five entries and only the template present, four
        // copies are made, and existing rows are never destroyed.
        int count = bufferList.Count - theParent.childCount;
        if (count > 0) {
            for (int i = 0; i < count; i++) {
                GameObject go = GameObject.Instantiate(objItem);
                go.transform.SetParent(theParent);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.one;
                // Placeholder title; SetOnlinePage overwrites it with the node's own title.
                go.transform.Find("DayOfWeek/des").GetComponent<Text>().text = GameGlobal.GetLang("累计在线");
            }
        }
    }

    static List<int> curallList = new List<int>();

    // 获取在线时间信息~/~
    private void getTimeList() {
        // Cleared first so repeated StartShow calls rebuild the list rather than append to it.
        bufferList.Clear();
        OnlineTimeItem = GameGlobal.Data.roleData.OnlineTime;
        // 获取区间还没有领取的列表~/~
        if (OnlineTimeItem != null) {
            foreach (var item in OnlineXML) {
                // Keeps the current reward and every later one, so already-claimed nodes with
                // lower IDs drop out.
                if (item.ID >= OnlineTimeItem.ID) {
                    bufferList.Add(item);
                }
            }
        }
    }

    // 设置在线奖励页面~/~
    private void SetOnlinePage() {
        int countDownTime = 0;
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < theParent.childCount; i++) {
            Transform child = theParent.GetChild(i);
            // Rows past the end of bufferList are hidden rather than destroyed, so later calls can
            // reuse them.
            if (i < bufferList.Count) {
                child.gameObject.SetActive(true);
                Transform goods = child.Find("Goods");
                string goodAwardStr = GetOnlineDataByID(bufferList[i].ID).goodsid;
                SetGoodInfo(child, goodAwardStr);
                countDownTime = GetOnlineDataByID(bufferList[i].ID).time;
                child.Find("DayOfWeek/des").GetComponent<Text>().text = GameGlobal.GetLang(GetOnlineDataByID(bufferList[i].ID).title);
                SetButtonClick(child, GetOnlineDataByID(bufferList[i]. ID));
                if (isPlay) {
                    // Rows start flattened to zero height. Intervals add up in the sequence, so
                    // with i = 2 the row begins growing 0.09 s after the sequence starts (0 + 0.03
                    // + 0.06).
                    child.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
                    seq.AppendInterval(0.03f * i);
                    // child is declared inside the loop, so each callback scales its own row.
                    seq.AppendCallback(() => {
                        child.gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), speedFactor);
                    });
                }
            } else {
                child.gameObject.SetActive(false);
            }
        }

    }

    // 通过ID获取OnlineAward~/~
    private OnlineAwardNode GetOnlineDataByID(int ID) {
        // Returns the last node whose ID matches, or a new default node when none does.
        OnlineAwardNode itemNode = new OnlineAwardNode();
        foreach (var item in OnlineXML) {
            if (ID == item.ID) {
                itemNode = item;
            }
        }
        return itemNode;
    }

    // 设置领取按钮事件~/~
    private void SetButtonClick(Transform goodItem, OnlineAwardNode OnlineData) {
        Button getReward = goodItem.Find("GetReward").GetComponent<Button>();
        Image getRewardImg = getReward.GetComponent<Image>();
        string[] goods = OnlineData.goodsid.Split('|');
        int theCount = goods.Length;
        getReward.onClick.RemoveAllListeners();
        // Tick at which the current reward becomes claimable.
        long tickSTart = OnlineTimeItem.StartTime + OnlineTimeItem.SurpTime;
        long tickNow = TimeManager.GetCorrectLocalTimeTick();
        // 当前ID是正在进行中的，同时在线时间大于设定开始ID时间的~/~
        if (OnlineData.ID == OnlineTimeItem.ID && tickNow >= tickSTart) {
            getReward.gameObject.SetActive(true);
            getReward.interactable = true;
            getReward.onClick.RemoveAllListeners();
            getRewardImg.LoadSprite("spineCommon", "Nbuttn_yellow");
            getReward.onClick.AddListener(() => {
                ButtonClick(OnlineData.ID, theCount, goods);
            });
            getReward.transform.Find("CouldGet").gameObject.SetActive(true);
            getReward.transform.Find("ActivityTipIcon").gameObject.SetActive(true);
            getReward.transform.Find("CouldGet").GetComponent<Text>().text = GameGlobal.GetLang("领取");
            getReward.transform.Find("CountDown").gameObject.SetActive(false);
        } else if (OnlineData.ID == OnlineTimeItem.ID && tickNow < tickSTart) {
            getReward.gameObject.SetActive(true);
            getReward.onClick.RemoveAllListeners();
            getRewardImg.LoadSprite("spineCommon", "Nbuttn_h");
            getReward.onClick.AddListener(() => {
                GlobalMethod.PlayUISound("lingqu", "ui");
            });
            GameObject countdown = getReward.transform.Find("CountDown").gameObject;
            // The countdown receives the remaining ticks, e.g. 30000 when now is 30000 ticks
            // before tickSTart.
            countdown.GetComponent<WelfardCountDown>().totalMin = tickSTart - tickNow;
            countdown.SetActive(true);
            getReward.transform.Find("CouldGet").gameObject.SetActive(false);
            getReward.transform.Find("ActivityTipIcon").gameObject.SetActive(false);
        } else if (OnlineData.ID > OnlineTimeItem.ID) {
            getReward.gameObject.SetActive(false);
        }
    }

    // 设置激活 通过名称设置其余隐藏~/~
    private void SetAlive(Transform btn, string thename) {
        // Activates only the direct child named thename and hides all of its siblings.
        foreach (Transform item in btn) {
            if (item.name == thename) {
                item.gameObject.SetActive(true);
            } else {
                item.gameObject.SetActive(false);
            }
        }
    }

    // 背景按钮点击监听~/~
    private void ButtonClick(int ID, int Count, string[] goodsInfo) {
        GlobalMethod.PlayUISound("lingqu", "ui");
        // Each '|' entry counts as one bag slot, so a three-item reward needs three free slots or
        // nothing is sent.
        int backEmptyPack = GlobalMethod.GetBackRemainPack();
        if (backEmptyPack < Count) {
            HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
            return;
        }
        GameNetworkManager.SpriteGetOnLineAward(ID);
        // 播放获得物品动画~/~
         HintMsgView.GetAwardAnimation(goodsInfo);
    }

    // 设置物品的基本信息，需要参数1：物品的容器，2：一串字符串~/~
    private void SetGoodInfo(Transform gooditem, string goodAward) {
        // Each "id,count" entry fills one slot under Goods in order; extra slots are hidden, and
        // entries beyond the slot count are not shown.
        string[] goodsStr = goodAward.Split('|');
        Transform goodsTransform = gooditem.Find("Goods");
        for (int i = 0; i < goodsTransform.childCount; i++) {
            Transform aGoodItem = goodsTransform.GetChild(i);
            if (i < goodsStr.Length) {
                string[] goodItemMsg = goodsStr[i].Split(',');
                aGoodItem.gameObject.SetActive(true);
                Image icon = aGoodItem.Find("Icon").GetComponent<Image>();
                string iconName = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(goodItemMsg[0])).IconCode;
                GlobalMethod.AsynLoadSprite(icon, "goods", iconName);
                Image lvImage = aGoodItem.GetComponent<Image>();
                int qualityID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(goodItemMsg[0])).QualityID;
                GlobalMethod.GetQualityLine(qualityID, lvImage);
                Text numText = aGoodItem.Find("Count").GetComponent<Text>();
                numText.text = goodItemMsg[1];
              
                WelfareIconClick iconClickSet = aGoodItem.GetComponent<WelfareIconClick>();
                int goodsId = int.Parse(goodItemMsg[0]);
                GoodsData goodsData = GameGlobal.GetDummyGoodsData(goodsId);
                iconClickSet.SetClickData(goodsData, 2);
                
            } else {
                aGoodItem.gameObject.SetActive(false);
            }
        }

    }
}
