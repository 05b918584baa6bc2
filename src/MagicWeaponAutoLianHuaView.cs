/*
 * Drives an automatic reroll screen for one magic-weapon item's extra attributes. It shows the
 * current ("online") set and the pending substitute set side by side with their scores, sends
 * reroll and replace requests over TCP, and applies the server replies that arrive through
 * subscribed events. A button press starts a run. Each successful reply then either arms a timer,
 * which Update turns into the next request, or ends the run, depending on the target toggles, the
 * two scores and whether the cost can be paid. The cost is a configured item count, with an
 * optional diamond top-up at the mall price.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.Core;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MagicWeaponAutoLianHuaView : BaseView
{
    /// <summary>
    /// Attribute ID matched in both sets when counting lucky entries, both for CanContinue's stop
    /// rule and for the compare popup.
    /// </summary>
    private const int LuckyAttributeId = 2046;

    private Button btn_close;

    private MagicWeaponPostionItem magicWeaponItem;
    private ScrollRect scl_old;
    private ScrollRect scl_new;
    private Text txt_scoreOld;
    private Text txt_scoreNew;
    private Text txt_speed;
    private Text txt_btnDo;
    private Button btn_compare;
    private Button btn_do;
    private Button btn_replace;
    private Button btn_speed;
    private Button btn_target;
    private CurrencyInfo cryif_DiamondNeed;
    private CurrencyInfo cryif_DiamondHave;
    private CurrencyInfo cryif_MoneyNeed;
    private CurrencyInfo cryif_MoneyHave;
    private GameObject obj_costMoney;
    private GameObject obj_costGoods;
    private PackItem packItem_cost;
    private Toggle tgl_useMoney;
    private GameObject prefabRepSpeItem;
    private GoodsData curGoodsData;
    private float deltaDoTime = 3;//3s洗1次词条
    /// <summary>
    /// Seconds that Update has accumulated since a reply armed the timer; OnFabaoPropertyRenascence
    /// resets it to 0.
    /// </summary>
    private float lastDoTime = 0;

    /// <summary>
    /// Divisor applied to deltaDoTime. OnClickSpeed cycles it through 1, 2 and 4, so the wait
    /// between rerolls is 3 s, 1.5 s or 0.75 s.
    /// </summary>
    private int currentSpeed = 1;
    /// <summary>
    /// True only between a successful reroll reply and the next request; Update counts time only
    /// while it is set.
    /// </summary>
    private bool isWaiting = false;
    /// <summary>
    /// True from the first accepted request until StopLianHua. While it is set, the higher-score
    /// prompt is skipped and SetTargetProperties does not re-enable the compare and replace
    /// buttons.
    /// </summary>
    private bool isDoing = false;
    /// <summary>
    /// Score sums of the online set (currentScore) and the substitute set (targetScore), recomputed
    /// on every refresh; the prompt and HasBetterScore compare them.
    /// </summary>
    private int currentScore = 0;
    private int targetScore = 0;
    private int needItemId = 0;//需要的道具id
    private int needItemNum = 0;//需要的道具数量
    /// <summary>
    /// Pooled row objects for each scroll list. Rows are hidden and reused by index, never
    /// destroyed.
    /// </summary>
    private List<SmithyRepSpeItem> listTargetPropItem = new List<SmithyRepSpeItem>();
    private List<SmithyRepSpeItem> listCurrentPropItem = new List<SmithyRepSpeItem>();
    private Transform targetPanel;
    private Toggle tgl_target1;
    private Toggle tgl_target2;
    private Button btn_closeTargetPanel;
    private Button btn_confirmTarget;
    /// <summary>
    /// Target choices kept apart from the toggles so that reopening the panel restores them; both
    /// start ticked.
    /// </summary>
    private bool selectTarget1 = true;
    private bool selectTarget2 = true;

    private void Awake()
    {
        // Each lookup assumes its path exists under this prefab. A missing node makes Find return
        // null, and the chained call then throws.
        btn_close = transform.Find("bg/btn_close").GetComponent<Button>();
        magicWeaponItem = transform.Find("bg/bg_full/right/Item").GetComponent<MagicWeaponPostionItem>();
        scl_old = transform.Find("bg/bg_full/left/scl_old").GetComponent<ScrollRect>();
        scl_new = transform.Find("bg/bg_full/middle/scl_new").GetComponent<ScrollRect>();
        txt_scoreOld = transform.Find("bg/bg_full/left/txt_scoreOld").GetComponent<Text>();
        txt_scoreNew = transform.Find("bg/bg_full/middle/txt_scoreNew").GetComponent<Text>();
        txt_speed = transform.Find("bg/btn_speed/Text").GetComponent<Text>();
        btn_compare = transform.Find("bg/bg_full/middle/btn_compare").GetComponent<Button>();
        btn_do = transform.Find("bg/btn_do").GetComponent<Button>();
        btn_replace = transform.Find("bg/btn_replace").GetComponent<Button>();
        btn_speed = transform.Find("bg/btn_speed").GetComponent<Button>();
        btn_target = transform.Find("bg/btn_target").GetComponent<Button>();
        txt_btnDo = transform.Find("bg/btn_do/Text").GetComponent<Text>();
        cryif_DiamondNeed = transform.Find("bg/bg_full/right/obj_costMoney/cryif_DiamondNeed").GetComponent<CurrencyInfo>();
        cryif_DiamondHave = transform.Find("bg/bg_full/right/obj_costMoney/cryif_DiamondHave").GetComponent<CurrencyInfo>();
        cryif_MoneyNeed = transform.Find("bg/bg_full/right/cryif_MoneyNeed").GetComponent<CurrencyInfo>();
        cryif_MoneyHave = transform.Find("bg/bg_full/right/cryif_MoneyHave").GetComponent<CurrencyInfo>();
        obj_costMoney = transform.Find("bg/bg_full/right/obj_costMoney").gameObject;
        obj_costGoods = transform.Find("bg/bg_full/right/obj_costGoods").gameObject;
        packItem_cost = PackItem.CreateSmithyIcon(transform.Find("bg/bg_full/right/obj_costGoods/packItem_cost"), PackItemType.SmithyCostS);
        tgl_useMoney = transform.Find("bg/bg_full/right/tgl_useMoney").GetComponent<Toggle>();
        prefabRepSpeItem = transform.Find("prefabRepSpeItem").gameObject;
        targetPanel = transform.Find("TargetPanel");
        tgl_target1 = targetPanel.transform.Find("Bg/Targets/Target1/Toggle").GetComponent<Toggle>();
        tgl_target2 = targetPanel.transform.Find("Bg/Targets/Target2/Toggle").GetComponent<Toggle>();
        btn_closeTargetPanel = targetPanel.transform.Find("Bg/BtnClose").GetComponent<Button>();
        btn_confirmTarget = targetPanel.transform.Find("Bg/BtnConfirm").GetComponent<Button>();
    }

    public override void StartEx()
    {
        // Click handlers are wired here rather than in Awake; the pointer-down handlers below only
        // play sounds.
        btn_do.onClick.AddListener(OnClickAutoLianHua);
        btn_replace.onClick.AddListener(OnClickReplace);
        tgl_useMoney.onValueChanged.AddListener((b) =>
        {
            UpdateCostUse();
        });
        btn_compare.onClick.AddListener(OnClickCompare);
        btn_speed.onClick.AddListener(OnClickSpeed);
        btn_close.onClick.AddListener(OnClickClose);
        btn_target.onClick.AddListener(OnClickTarget);
        btn_closeTargetPanel.onClick.AddListener(OnClickCloseTarget);
        btn_confirmTarget.onClick.AddListener(OnClickConfirmTarget);
        tgl_target1.onValueChanged.AddListener(OnClickTarget1);
        tgl_target2.onValueChanged.AddListener(OnClickTarget2);
        // The do, replace and compare sounds play only while the button is interactable, so
        // pressing a disabled button stays silent.
        EventTriggerListener.Get(btn_do.gameObject).onDown = (o) =>
        {
            if (btn_do.interactable)
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
            }
        };
        EventTriggerListener.Get(btn_replace.gameObject).onDown = (o) =>
        {
            if (btn_replace.interactable)
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
            }
        };
        EventTriggerListener.Get(btn_compare.gameObject).onDown = (o) =>
        {
            if (btn_compare.interactable)
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
            }
        };
        EventTriggerListener.Get(btn_speed.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(btn_close.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        EventTriggerListener.Get(btn_closeTargetPanel.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        EventTriggerListener.Get(btn_target.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(btn_confirmTarget.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
        EventTriggerListener.Get(tgl_target1.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_10", "ui");
        };
        EventTriggerListener.Get(tgl_target2.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_10", "ui");
        };
        // Server replies for reroll and replace arrive through these two events, registered
        // against this gameObject.
        MonoEventManager.Subscribe<EquipProAgileRenascence>(gameObject, LogicEventName.EVE_FabaoPropertyEquipRenascene, LogicEventName.GROUP_UI, OnFabaoPropertyRenascence);
        MonoEventManager.Subscribe<UpdataGoodsData>(gameObject, LogicEventName.EVE_FabaoPropertyEquipSubstitute, LogicEventName.GROUP_UI, OnFabaoPropertySubstitute);
    }

    private void Update()
    {
        if (isWaiting)
        {
            lastDoTime += Time.deltaTime;
            // The run schedules its next request here. At speed 2, for example, DoLianHua fires
            // once lastDoTime reaches 3 / 2 = 1.5 s, and DoLianHua clears isWaiting at once.
            if(lastDoTime >= (deltaDoTime/currentSpeed))
            {
                DoLianHua();
            }
        }
    }

    public override void OnPreEnter(UIFramework.BaseContext context)
    {
        base.OnPreEnter(context);
        // Both flags are reset so that re-entering the view never resumes a timer left over from
        // an earlier session.
        isDoing = false;
        isWaiting = false;
        txt_btnDo.text = GameGlobal.GetLang("洗词条");
        // The dictionary indexer throws KeyNotFoundException if the selected id is not present.
        curGoodsData = MagicWeaponManager.Instance.MagicWeaponDic[MagicWeaponManager.Instance.CurrentSelectItemDbId];
        RefreshCurrentPanel();
    }

    private void RefreshCurrentPanel()
    {
        // Refreshes the icon, both attribute lists with their scores, and the cost item, all from
        // curGoodsData.
        magicWeaponItem.Data = curGoodsData;
        magicWeaponItem.TipsSenderType = TipsSender.FabaoNoButton;
        SetCurrentProperties();
        SetTargetProperties();
        RefreshCostItem();
    }

    //设置需要的道具数量和类型
    private void RefreshCostItem()
    {
        // If no node is found, needItemId and needItemNum keep their previous values, which are 0
        // before the first successful lookup.
        var curEquipNode = DataTableManager.Get<ConfigConsumeAgile>().GetAgileNode(curGoodsData.Quality, 1, 2);
        if(curEquipNode != null)
        {
            // ItemAgiles is read as an [item id, count] pair.
            needItemId = curEquipNode.ItemAgiles[0];
            needItemNum = curEquipNode.ItemAgiles[1];
            var goodsData = GameGlobal.GetDummyGoodsData(needItemId);
            packItem_cost.GoodInfo = goodsData;
            packItem_cost.SetSmithyCount(needItemNum, null);
        }
    }

    private void SetCurrentProperties()
    {
        // The list is cleared first because AddPropsList only activates the rows it fills; rows
        // left over from a longer set would otherwise stay visible.
        ClearPropList(listCurrentPropItem);
        currentScore = 0;
        if (curGoodsData.EpicPro != null && curGoodsData.EpicPro.online != null)
        {
            // A site of 2 shows every group regardless of its own site value.
            AddPropsList(scl_old.content.transform, curGoodsData.EpicPro.online.Values, listCurrentPropItem, 2);
            currentScore = CalculetPropertyScore(curGoodsData.EpicPro.online.Values);
        }

        txt_scoreOld.text = GameGlobal.GetLang("评分: ") + currentScore.ToString();
    }

    private void SetTargetProperties()
    {
        ClearPropList(listTargetPropItem);
        targetScore = 0;
        if (curGoodsData.EpicPro != null && curGoodsData.EpicPro.substitute != null)
        {
            // While a run is active, the buttons keep the state that DoLianHua gave them, with
            // replace disabled.
            if(!isDoing)
            {
                btn_compare.interactable = true;
                btn_replace.interactable = true;
            }
            AddPropsList(scl_new.content.transform, curGoodsData.EpicPro.substitute, listTargetPropItem, 2);
            targetScore = CalculetPropertyScore(curGoodsData.EpicPro.substitute);
        }
        else
        {
            btn_compare.interactable = false;
            btn_replace.interactable = false;
        }

        txt_scoreNew.text = GameGlobal.GetLang("评分") + targetScore.ToString();
    }

    private void ClearPropList(List<SmithyRepSpeItem> listPropItem)
    {
        // Hides every pooled row. Rows stay in the list so that the next AddPropsList reuses them.
        for (int i = 0; i < listPropItem.Count; i++)
        {
            listPropItem[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sums GetEntryScore over every entry of every group; an empty set scores 0.
    /// </summary>
    private int CalculetPropertyScore(IEnumerable<EquipProAgile> propList)
    {
        int score = 0;
        foreach (EquipProAgile data in propList)
        {
            if (data.vale.Count > 0)
            {
                for (int j = 0; j < data.vale.Count; j++)
                {
                    score += MagicWeaponManager.Instance.GetEntryScore(data.vale[j].ID, data.vale[j].vale);
                }
            }
        }
        return score;
    }

    /// <summary>
    /// Writes one row for each accepted group whose formatted text is non-empty. It fills pooled
    /// rows from index 0 and instantiates the prefab once the pool runs out. Groups pass when site
    /// is 2 or equals data.site. A null list leaves the rows untouched.
    /// </summary>
    private void AddPropsList(Transform tr, IEnumerable<EquipProAgile> propList, List<SmithyRepSpeItem> listPropItem, int site = 2)
    {
        if (propList == null)
        {
            return;
        }
        SmithyRepSpeItem item;
        StringBuilder sb = new StringBuilder();
        int i = 0;
        foreach (EquipProAgile data in propList)
        {
            if (site == 2 || data.site == site)
            {
                // The text colour comes from the item's goods config and is the same for every
                // group.
                GoodNode curGoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(curGoodsData.GoodsID);
                string str = GlobalMethod.GetProStr(data.vale, sb, curGoodNode.GoodsColor, false);
                if (!string.IsNullOrEmpty(str))
                {
                    if ( i < listPropItem.Count )
                    {
                        listPropItem[i].Word = str;
                        listPropItem[i].transform.localScale = Vector3.one;
                        listPropItem[i].transform.localPosition = Vector3.zero;
                        listPropItem[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        item = GameObject.Instantiate(prefabRepSpeItem).AddComponent<SmithyRepSpeItem>();
                        item.gameObject.SetActive(true);
                        item.Word = str;
                        item.transform.SetParent(tr);
                        item.transform.localScale = Vector3.one;
                        item.transform.localPosition = Vector3.zero;
                        listPropItem.Add(item);
                    }

                    // Counts only written rows, so groups with empty text leave no gaps between
                    // rows.
                    i++;
                }
            }
            else
            {
                continue;
            }
        }
    }

    /// <summary>
    /// Chooses between the item-cost block and the diamond-cost block from the current stock. It
    /// plays the toggle sound on every call, including the call made after each reroll reply.
    /// </summary>
    private void UpdateCostUse()
    {
        GlobalMethod.PlayUISound("ui_10", "ui");
        int total = GameGlobal.GetTotalGoodsCountByID(needItemId);
        if (tgl_useMoney.isOn)
        {
            if (needItemNum <= total)
            {
                obj_costGoods.SetActive(true);
                obj_costMoney.SetActive(false);
            }
            else
            {
                var mallGood = DataTableManager.Get<ConfigMall>().GetGoodByID(1, needItemId);
                if (mallGood != null)
                {
                    // Only the shortfall is priced: needing 5, owning 2 at price 10 shows 30
                    // diamonds.
                    cryif_DiamondNeed.SetCount((needItemNum - total) * mallGood.OrigPrice);
                }
                else
                {
                    HintMsgView.Hint("error： 商城中没有此商品");
                }
                obj_costGoods.SetActive(false);
                obj_costMoney.SetActive(true);
            }
        }
        else
        {
            // With diamonds off, a running session that the items can no longer pay for is stopped
            // at this point.
            if (isDoing && needItemNum > total)
            {
                StopLianHua();
            }
            obj_costGoods.SetActive(true);
            obj_costMoney.SetActive(false);
        }
    }
    #region Handle Click 处理点击事件
    //开始或者停止洗词条
    private void OnClickAutoLianHua()
    {
        // The same button toggles the run: it stops an active run, or else makes the first
        // request.
        if (isDoing)
        {
            StopLianHua();
        }
        else
        {
            DoLianHua();
        }
    }

    //洗一次词条
    private void DoLianHua()
    {
        // Cleared first so that Update cannot fire another request while this one is pending.
        isWaiting = false;

        //未在洗词条且新额外属性评分高于原额外属性评分，则提示
        if (!isDoing && targetScore > currentScore)
        {
            // The box has two buttons, and the callback proceeds only when it receives 2.
            string[] btnStr = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("当前新额外属性评分高于原额外属性评分，您确定再次炼化吗？"), btnStr, (i) =>
            {
                if (i == 2)
                {
                    if (HasEnoughItem())
                    {
                        // isDoing is set only after HasEnoughItem passes. A failed check leaves
                        // the session idle, with HasEnoughItem's hint shown.
                        isDoing = true;
                        btn_replace.interactable = false;
                        txt_btnDo.text = GameGlobal.GetLang("停止");

                        // A network-wait overlay is shown before sending. The result comes back
                        // through OnFabaoPropertyRenascence.
                        HintMsgView.ShowNetWaiting(30.0f, 1.0f);
                        //发送
                        string sendString = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.roleData.RoleID, curGoodsData.Id, needItemId, tgl_useMoney.isOn ? 1 : 0);
                        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, sendString, (int)PacketDefine.Cmd1005_AgileFabaoRequest));
                    }
                }
            });
        }
        else //不需要提示
        {
            // Runs for a fresh click when the substitute is not better, and for every timer-driven
            // repeat, because isDoing is already true then.
            if (HasEnoughItem())
            {
                isDoing = true;
                btn_replace.interactable = false;
                txt_btnDo.text = GameGlobal.GetLang("停止");

                HintMsgView.ShowNetWaiting(30.0f, 1.0f);
                //发送
                string sendString = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.roleData.RoleID, curGoodsData.Id, needItemId, tgl_useMoney.isOn ? 1 : 0);
                // The payload is role id, item id, cost item id, then 1 when diamonds may cover a
                // shortfall and 0 otherwise.
                GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, sendString, (int)PacketDefine.Cmd1005_AgileFabaoRequest));
            }
        }
    }

    //停止洗词条
    private void StopLianHua()
    {
        // Stopping does not cancel a request already sent. A later reply still replaces the
        // substitute list, and because isDoing is false it ends in StopLianHua again.
        isDoing = false;
        isWaiting = false;
        btn_replace.interactable = true;
        btn_compare.interactable = true;
        txt_btnDo.text = GameGlobal.GetLang("洗词条");
    }

    /// <summary>
    /// Returns true when owned items cover the cost. Otherwise it returns true only when diamonds
    /// are allowed, the mall entry exists and the Money4 balance covers the priced shortfall. Each
    /// failure shows a hint, or logs an error when the mall entry is missing.
    /// </summary>
    private bool HasEnoughItem()
    {
        if (needItemNum > GameGlobal.GetTotalGoodsCountByID(needItemId))
        {
            //不足且使用钻石替代
            if (tgl_useMoney.isOn)
            {
                var mallGood = DataTableManager.Get<ConfigMall>().GetGoodByID(1, needItemId);
                if (mallGood != null)
                {
                    var count = GameGlobal.GetTotalGoodsCountByID(needItemId);
                    var costseting = (needItemNum - count) * mallGood.OrigPrice;
                    // For example, a shortfall of 3 at price 10 needs at least 30 Money4.
                    if (PlayerInfo.GetInt(PlayerInfo.Type.Money4) < costseting)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("钻石数量不足"));
                        return false;
                    }
                    return true;
                }
                else
                {
                    NKDebugTool.LogError("Mall.xml 里没有！！！");
                    return false;
                }
            }
            else //不足且不使用钻石替代
            {
                HintMsgView.Hint(GameGlobal.GetLang("物品数量不足"));
                return false;
            }
        }
        return true;
    }

    private void OnClickReplace()
    {
        // The payload is role id and item id. The reply is applied by OnFabaoPropertySubstitute,
        // which reloads the whole panel.
        HintMsgView.ShowNetWaiting(30.0f, 1.0f);
        //发送确认替换属性
        string sendString = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, curGoodsData.Id);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, sendString, (int)PacketDefine.Cmd1006_AgileFabaoRequest));
    }

    private void OnClickCompare()
    {
        if (curGoodsData.EpicPro.substitute == null) return;

        List<string> compareResult = new List<string>();
        // This local shadows the field. this.currentScore and this.targetScore are the
        // extra-attribute set scores.
        var currentScore = MagicWeaponManager.Instance.GetItemScore(curGoodsData);
        // The predicted item score swaps the old set's score for the new one: item 500, old set
        // 120, new set 150 gives 500 → 530.
        AddCompareItem(GameGlobal.GetLang("装备评分"), currentScore, currentScore - this.currentScore + this.targetScore, compareResult);
        int currentLuckcyNum = 0;//已有额外属性中的幸运属性值
        int targetLuckyNum = 0;//新额外属性中的幸运属性值
        // Only substitute is null-checked above, so online is taken to be present.
        foreach (EquipProAgile data in curGoodsData.EpicPro.online.Values)
        {
            for (int j = 0; j < data.vale.Count; j++)
            {
                if (data.vale[j].ID == LuckyAttributeId)
                {
                    currentLuckcyNum += data.vale[j].vale;
                }
            }
        }
        foreach (EquipProAgile data in curGoodsData.EpicPro.substitute)
        {
            for (int j = 0; j < data.vale.Count; j++)
            {
                if (data.vale[j].ID == LuckyAttributeId)
                {
                    targetLuckyNum += data.vale[j].vale;
                }
            }
        }
        //幸运属性不为0才进行对比
        if (currentLuckcyNum != 0 || targetLuckyNum != 0)
        {
            AddCompareItem(GameGlobal.GetLang("幸运"), currentLuckcyNum, targetLuckyNum, compareResult);
        }
        // Each entry has the form "name|old|new|Up" or "name|old|new|Down", for example "equip
        // score|500|530|Up".
        UISystem.Push(new EquipScoreContext(compareResult), false);
    }


    //加速
    private void OnClickSpeed()
    {
        // The speed doubles from 1 to 2 to 4, and the next press wraps it back to 1.
        if(currentSpeed < 4)
        {
            currentSpeed *= 2;
        }
        else
        {
            currentSpeed = 1;
        }
        txt_speed.text = GameGlobal.GetLang(string.Format("速度x{0}",currentSpeed));
    }

    private void AddCompareItem(string name, int value1, int value2, List<string> resultList)
    {
        // Equal values add nothing, so the popup lists only the rows that changed.
        if (value1 != value2)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(name); sb.Append("|"); sb.Append(value1.ToString()); sb.Append("|"); sb.Append(value2.ToString()); sb.Append("|"); sb.Append(value1 <= value2 ? "Up" : "Down");
            resultList.Add(sb.ToString());
        }
    }

    private void OnClickClose()
    {
    
        UISystem.Pop(UIType.MagicWeaponAutoLianHuaView, true);
    }

    //点击选择目标额外属性，展示界面
    private void OnClickTarget()
    {
        // The toggles are set from the stored flags. Setting isOn raises onValueChanged only on a
        // change, and that handler writes the same value back.
        targetPanel.gameObject.SetActive(true);
        tgl_target1.isOn = selectTarget1;
        tgl_target2.isOn = selectTarget2;
    }

    //选择目标1额外属性
    private void OnClickTarget1(bool isOn)
    {
        selectTarget1 = isOn;
    }

    //选择目标2额外属性
    private void OnClickTarget2(bool isOn)
    {
        selectTarget2 = isOn;
    }

    //关闭目标额外属性选择界面
    private void OnClickConfirmTarget()
    {
        // Confirm and close both just hide the panel. Each toggle change is stored immediately, so
        // closing keeps the selection.
        targetPanel.gameObject.SetActive(false);
    }

    //关闭目标额外属性选择界面
    private void OnClickCloseTarget()
    {
        targetPanel.gameObject.SetActive(false);
    }

    #endregion

    #region handle event 处理事件
    //重铸洗出额外属性	
    private void OnFabaoPropertyRenascence(EquipProAgileRenascence data)
    {
        // A ret of 1 is treated as success. Any other value skips the state update but still
        // refreshes the cost display below.
        if (data.ret == 1)
        {
            curGoodsData.EpicPro.substitute = data.pro;
            SetTargetProperties();
            //如果允许洗词条
            if (this.CanContinue() && isDoing)
            {
                // Arms the timer that Update checks; the next request fires after deltaDoTime /
                // currentSpeed seconds.
                isWaiting = true;
                lastDoTime = 0;
            }
            else
            {
                StopLianHua();
            }
        }
        //在洗词条过程中使用碎片会发生问题，在这里增加更新
        UpdateCostUse();
    }

    //替换额外属性
    private void OnFabaoPropertySubstitute(UpdataGoodsData data)
    {
        // The server's item replaces the local copy. The full refresh then recomputes both lists,
        // both scores and the cost.
        if (data.ret == 1)
        {
            curGoodsData = data.item;
            RefreshCurrentPanel();
        }
    }

    //判断是否允许继续洗词条
    private bool CanContinue()
    {
        // With target 1 ticked, the run stops on two lucky entries, and also on a better score if
        // target 2 is ticked. With target 1 unticked, the run stops on a better score whatever
        // target 2 says. Otherwise the run continues only if the next cost can be paid.
        if (selectTarget1)
        {
            //是否洗出两个幸运额外属性
            if (HasTwoLuckyProp())
                return false;
            //是否洗出比已有额外属性评分更高的额外属性
            if (selectTarget2 && HasBetterScore())
                return false;
        }
        else if (HasBetterScore())
        {
            return false;
        }
        return HasEnoughItem();
    }

    //是否已经洗出两个幸运额外属性
    private bool HasTwoLuckyProp()
    {
        // Counts matching entries, not their values, across all groups of the substitute set.
        int luckyEntry = 0;
        foreach (EquipProAgile data in curGoodsData.EpicPro.substitute)
        {
            for (int j = 0; j < data.vale.Count; j++)
            {
                if (data.vale[j].ID == LuckyAttributeId)
                {
                    luckyEntry++;
                }
            }
        }

        return luckyEntry >= 2;
    }

    //是否已经洗出比已有额外属性评分更高的额外属性
    private bool HasBetterScore()
    {
        // Strictly greater: an equal score does not stop the run.
        return currentScore < targetScore;
    }
    #endregion
}
