/*
 * Runs the quick-use popup over HintMsgView.PropBufferList, a list of goods database IDs whose
 * last entry is the one on show. CheckAddGood appends qualifying goods, capped at five, and
 * publishes an event. FilterAndSortBuffer can reduce a list to one goods per category plus one
 * extra ring. SetPropsData shows the top entry with its icon, quality frame and coloured name. The
 * use button, or a timer's end in the matching mode, uses it, and CloseThisPage pops the entry,
 * prunes vanished goods and marks the QuickUseGoods popup finished.
 */
using DG.Tweening;
using NKCG;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using System.Collections;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class QuickPropsPanle : MonoBehaviour
{
    private Image img_Icon;
    private Image img_Back;
    private QuickEquipIconClick iconClick;
    private Button btn_Using;
    private Button btn_close;
    private Text txt_Name;
    /// <summary>
    /// Last goods shown by SetPropsData. TimerOnComplete uses it in the auto-use mode.
    /// </summary>
    private GoodsData propGood;
    private Text txt_Timer;
    /// <summary>
    /// Values 0, 1 and 2 are compared against the first entry of the close-timer parameter.
    /// </summary>
    private enum CloseMode
    {
        DontAutoClose,  //不自动关闭
        AutoCloseToUse, //关闭时自动使用
        AutoCloseOnly   //关闭时不自动使用
    }
    /// <summary>
    /// -1 means not loaded yet. The getters load on first read and retry while it stays -1.
    /// </summary>
    private int autoCLoseMode = -1;
    private int autoCloseTime = -1;

    public int AutoCloseMode
    {
        get
        {
            if (autoCLoseMode < 0)
            {
                GetAutoCloseMode();
            }
            return autoCLoseMode;
        }
    }
    private int AutoCloseTime
    {
        get
        {
            // Checks autoCLoseMode because GetAutoCloseMode sets both fields together.
            if (autoCLoseMode < 0)
            {
                GetAutoCloseMode();
            }
            return autoCloseTime;
        }
    }
    private void Awake()
    {
        img_Icon = transform.Find("Image/EquipIcon").GetComponent<Image>();
        img_Back = transform.Find("Image/Bg").GetComponent<Image>();
        iconClick = img_Icon.GetComponent<QuickEquipIconClick>();
        btn_Using = transform.Find("BtnEquip").GetComponent<Button>();
        btn_close = transform.Find("Btn_Close").GetComponent<Button>();
        btn_close.onClick.AddListener(CloseThisPage);
        txt_Name = transform.Find("EquipName").GetComponent<Text>();
        LanguagesManager.Instance.ResumeLocalizationInfo(transform.Find("BtnEquip/Text").GetComponent<Text>(), "使用");
    }
    public void SetPropsData(GoodsData good=null)
    {
        // The last buffered ID is read even when good is given, so the buffer must not be empty.
        // The panel is shown whenever the buffer exists, even if no goods are found.
        if (HintMsgView.PropBufferList != null)
        {
            gameObject.SetActive(true);
            long id = HintMsgView.PropBufferList[HintMsgView.PropBufferList.Count - 1];
            GoodsData data = good!=null?good: GameGlobal.GetGoodsDataByDbID(id);
            if (data != null)
            {
                SetPropsInfo(data);
                propGood = data;
            }
        }
    }
    private void SetPropsInfo(GoodsData goodsData)
    {
        GoodNode GoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);
        if (GoodNode == null)
        {
            NKDebugTool.LogError("+++++++【策划看下】Goods表出错：Id:" + goodsData.GoodsID);
            return;
        }
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img_Icon, "goods", GoodNode.IconCode);
        // A negative QualityID is clamped to 0 before the quality frame is picked.
        var qIndex = GoodNode.QualityID < 0 ? 0 : GoodNode.QualityID;
        GlobalMethod.GetQualityLine(qIndex, img_Back);
        iconClick.SetEqupTipData = goodsData;
        string equiname = string.Empty;
        // For goods ID 113, the translated title is a format string whose {0} receives actualNum
        // divided by 10000 plus the translated unit text.
        if (GoodNode.ID == 113)
        {
            equiname = string.Format("<color=#" + GoodNode.GoodsColor + ">" + GameGlobal.GetLang(GoodNode.Title) + "</color>", (goodsData.actualNum / 10000).ToString() + GameGlobal.GetLang("万"));
        }
        else
        {
            equiname = "<color=#" + GoodNode.GoodsColor + ">" + GameGlobal.GetLang(GoodNode.Title) + "</color>";
        }
        txt_Name.text = equiname;
        var tempData = goodsData;
        // The panel is reused, so only one use handler stays bound, and it targets the goods shown
        // now.
        btn_Using.onClick.RemoveAllListeners();
        btn_Using.onClick.AddListener(() =>
        {
            ClickUseing(tempData);
        });
    }
    private void ClickUseing(GoodsData goodsData)
    {
        // When this check fails, nothing happens and the panel stays open.
        if (GlobalMethod.IsCanUseGoodsByGongnengID(goodsData.GoodsID))
        {
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);
            if (!canUse(goodsData, goodNode)) { return; }
            #region 使用装备
            // Goods in the two potion categories play the potion sound, and all others play the UI
            // click sound.
            if (goodNode.Categoriy == (int)GoodClassification.GoodFuHuoyao || goodNode.Categoriy == (int)GoodClassification.GoodChiyaoshui)
            {
                GlobalMethod.PlayUISound("effect_yaoshui", "effect");
            }
            else
            {
                GlobalMethod.PlayUISound("ui_6", "ui");
            }

            // PiLiangUse "0" means single use, and any other value, null included, requests bulk
            // use.
            bool bulkUse = goodNode.PiLiangUse == "0" ? false : true;
            GlobalMethod.ToUseGoods(goodsData, true, bulkUse);
            #endregion
            CloseThisPage();
        }
    }
    bool canUse(GoodsData good, GoodNode goodNode)
    {
        // A missing config node blocks use. Scratch tickets close the panel and open
        // GiftMessageContext instead of being used.
        if (goodNode == null) { return false; }
        if (goodNode.Categoriy == (int)GoodClassification.scratchTicket)
        {
            CloseThisPage();
            UISystem.Push(new GiftMessageContext(good));
            return false;
        }
        return true;
    }
    private void GetNewGoodData()
    {
        // Refills the view from the top buffer entry without touching propGood, and only logs when
        // those goods are gone.
        long id = HintMsgView.PropBufferList[HintMsgView.PropBufferList.Count - 1];
        GoodsData goodData = GameGlobal.GetGoodsDataByDbID(id);
        if (goodData == null)
        {
            NKDebugTool.LogError("+++++++++++++快捷药水出错");
            return;
        }
        SetPropsInfo(goodData);
    }
    private void CloseThisPage()
    {
        // Returns early when the panel is already hidden, so one showing pops at most one buffer
        // entry.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (HintMsgView.PropBufferList != null && HintMsgView.PropBufferList.Count > 0)
        {
            int index = HintMsgView.PropBufferList.Count - 1;
            HintMsgView.PropBufferList.RemoveAt(index);
        }
        RefreshQuickUseBuffer();
        UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.QuickUseGoods);
        gameObject.SetActive(false);
    }


    #region

    /// <summary>
    /// 对弹道里显示的道具做一次过滤
    /// 恶心的排序  
    /// </summary>
    /// <param name="list"></param>
    public static void FilterAndSortBuffer(List<long> list)
    {
        // Rewrites the list in place. It removes IDs whose goods are gone and drops goods for
        // another occupation or a higher level, magic weapons that AutoEquip rejects, and
        // equipment not scoring above GetShortGoodDataByCategoriy's item for its category. Each
        // category keeps its highest scorer, and the earlier one wins a tie.
        if (list == null || list.Count <= 0)
        {
            return;
        }
        Dictionary<int, GoodsData> dic = new Dictionary<int, GoodsData>();
        // 魔戒
        long mojieId = 0;
        for (int i = 0; i < list.Count; i++)
        {
            long goodDBId = list[i];
            GoodsData data = GameGlobal.GetGoodsDataByDbID(goodDBId);
            if (data == null)
            {
                // Stepping i back keeps the next entry from being skipped after the removal.
                list.RemoveAt(i);
                i--;
                continue;
            }
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
            if (goodNode == null)
            {
                NKDebugTool.LogError("没有在Goods表中找到ID：" + data.GoodsID);
                // Goods without a config node are logged and never enter dic, so they drop out of
                // the result.
                continue;
            }
            //不是本职业
            if (goodNode.ToOccupation >= 0 && goodNode.ToOccupation != GameGlobal.Data.roleData.Occupation)
            {
                continue;
            }
            // 装备需要等级
            if (goodNode.ToLevel > GameGlobal.Data.roleData.Level)
            {
                continue;
            }

            if (MagicWeaponManager.Instance.IsMagicWeapon(data.GoodsID))
            {
                if (!MagicWeaponManager.Instance.AutoEquip(data))
                {
                    continue;
                }
                GoodsData oldData = null;
                // Magic weapons compare GetItemScore and keep the earlier one on a tie.
                dic.TryGetValue(goodNode.Categoriy, out oldData);
                if (oldData == null)
                {
                    dic[goodNode.Categoriy] = data;
                    continue;
                }
                int olddesScore = MagicWeaponManager.Instance.GetItemScore(oldData);
                int newdesScore = MagicWeaponManager.Instance.GetItemScore(data);
                if (newdesScore > olddesScore)
                {
                    dic[goodNode.Categoriy] = data;
                    continue;
                }

            }
            else
            {
                //判断装备是否比身上的好
                //判断装备好需要的是一个评分，特别是饰品 首饰没有攻击防御，如果需要判断可以根据评分，不考虑后续属性

                //判断装备的总评分
                GoodsData shortCutData = GlobalMethod.GetShortGoodDataByCategoriy(goodNode.Categoriy);

                int newEquipmentScore = EquipScoreMgr.Share.GetEquipScore(data, false);
                int oldEquipmentScore;

                if (shortCutData != null)
                {
                    oldEquipmentScore = EquipScoreMgr.Share.GetEquipScore(shortCutData, false);
                    //如果背包里的装备没有身上的好，那么过滤掉，不在快速弹道里显示
                    if (newEquipmentScore <= oldEquipmentScore)
                    {
                        continue;
                    }
                }

                //如果同一部位存在重复，那么过滤掉重复的,要么是新，要么是旧

                GoodsData oldData = null;
                dic.TryGetValue(goodNode.Categoriy, out oldData);
                if (oldData == null)
                {
                    dic[goodNode.Categoriy] = data;
                    continue;
                }

                // Rescored from the current holder of the category, which may have replaced an
                // earlier one.
                int desScore = EquipScoreMgr.Share.GetEquipScore(dic[goodNode.Categoriy], false);
                if (newEquipmentScore > desScore)
                {
                    // One losing ring is kept as an extra entry. A replaced ring overwrites
                    // mojieId, and a ring that loses is recorded only if none is recorded yet.
                    // Example: rings scoring 50 then 80 leave 80 in dic and 50 in mojieId.
                    if (goodNode.Categoriy == (int)NKCG.GoodClassification.Ring)
                    {
                        mojieId = oldData.Id;
                    }
                    dic[goodNode.Categoriy] = data;
                }
                else
                {
                    if (goodNode.Categoriy == (int)NKCG.GoodClassification.Ring)
                    {
                        if (mojieId <= 0)
                        {
                            mojieId = data.Id;
                        }
                    }
                }

            }
        }


        //做一次转化
        list.Clear();
        foreach (KeyValuePair<int, GoodsData> item in dic)
        {
            list.Add(item.Value.Id);
        }

        if (mojieId > 0)
        {
            list.Add(mojieId);
        }
    }
    /// <summary>
    /// 对弹出的装备列表做一下验证
    /// </summary>
    public void RefreshQuickUseBuffer()
    {
        // Missing IDs are collected first and removed afterwards, because removing inside the
        // index loop would skip entries. Nothing is pruned while the role's goods list is null.
        List<long> deleteInfo = new List<long>();
        if (HintMsgView.PropBufferList != null && HintMsgView.PropBufferList.Count >0 && GameGlobal.Data.roleData.GoodsDataList != null)
        {
            for (int i = 0; i < HintMsgView.PropBufferList.Count; i++)
            {
                long bufferData = HintMsgView.PropBufferList[i];
                GoodsData data = GameGlobal.GetGoodsDataByDbID(bufferData);
                //如果已经不存在，那么给移除
                if (data == null)
                {
                    deleteInfo.Add(HintMsgView.PropBufferList[i]);
                }
            }

            for (int i = 0; i < deleteInfo.Count; i++)
            {
                HintMsgView.PropBufferList.Remove(deleteInfo[i]);
            }
        }
    }

    void GetAutoCloseMode()
    {
        // Reads the mode and the seconds from the first two entries. For example, "1,5" auto-uses
        // after 5 seconds. On a null result the fields stay -1.
        var closeMode = GameGlobal.GetSystemParamIntArrayByName("QuickeDrugCloseTimer", ',');
        if (closeMode == null)
        {
            NKDebugTool.LogError("the root QuickequipCloseTimer of Config SystemParam Is Error");
            return;
        }
        autoCLoseMode = closeMode[0];
        autoCloseTime = closeMode[1];
    }

    void SetStartTimer()
    {
        // Stops any running countdown first, so only one runs. Starting by name lets StopCoroutine
        // stop it by the same name.
        SetStopTimer();
        StartCoroutine("TimerOnUpdate", AutoCloseTime);
    }
    private IEnumerator TimerOnUpdate(int time)
    {
        // One WaitForSeconds is reused for every tick. The first yield waits a frame before the
        // label changes. With time 3 the label shows 3, 2 and 1 at one-second steps before
        // TimerOnComplete runs, and 0 or less completes after that single frame.
        WaitForSeconds waitSec1 = new WaitForSeconds(1.0f);
        yield return null;
        while (time > 0)
        {
            string timeLength = string.Format(GameGlobal.GetLang("使用({0})秒"), time);
            txt_Timer.text = timeLength;
            time--;
            yield return waitSec1;
        }
        TimerOnComplete();
    }

    void TimerOnComplete()
    {
        // Mode 1 goes through ClickUseing, so unusable goods leave the panel open. Mode 2 only
        // closes. Mode 0 and an unloaded -1 just log.
        switch (AutoCloseMode)
        {
            case (int)CloseMode.AutoCloseToUse:
                ClickUseing(propGood);
                break;
            case (int)CloseMode.AutoCloseOnly:
                CloseThisPage();
                break;
            default:
                NKDebugTool.LogError("Quick Equip Mode Is Error");
                break;
        }

    }

    void SetStopTimer()
    {
        StopCoroutine("TimerOnUpdate");
    }
    #endregion

    public static void CheckAddGood(GoodsData good, GoodNode gdNode)
    {
        // Categories up to 25 are never buffered. Others qualify when JuagePull is 1 or the
        // category is 301.
        if (gdNode.Categoriy <= 25)
        {
            return;
        }
        bool canAdd = false;
        //是否装备
        if (gdNode.JuagePull == 1 || gdNode.Categoriy == 301)
        {
            canAdd = true;
        }
        //是否技能书
        if (gdNode.JuagePull == 1 && gdNode.Categoriy == (int)GoodClassification.SKillBook)
        {
            canAdd = false;
            if (GameGlobal.IsRoleExist() && gdNode.ToOccupation == GameGlobal.Data.roleData.Occupation && GameGlobal.Data.roleData.SkillDataList != null && !GameGlobal.Data.roleData.SkillDataList.Exists(x => x.SkillID == gdNode.learnskill / 1000))//没有该技能
            {
                canAdd = true;
            }
        }
        if (canAdd)
        {
            bool bulkUse = gdNode.PiLiangUse == "0" ? false : true;
            // Bulk-usable goods already buffered are moved to the end rather than added twice.
            if (bulkUse && HintMsgView.PropBufferList.Contains(good.Id))
            {
                HintMsgView.PropBufferList.Remove(good.Id);
                HintMsgView.PropBufferList.Add(good.Id);
                LogicEvnetSystem.Publish("sufferding", "QuickDrug");
                canAdd = false;
            }
        }
        if (canAdd)
        {
            HintMsgView.PropBufferList.Add(good.Id);
            // With more than five entries, the oldest at index 0 is dropped.
            if (HintMsgView.PropBufferList.Count > 5)
            {
                HintMsgView.PropBufferList.RemoveAt(0);
            }
            LogicEvnetSystem.Publish("sufferding", "QuickDrug");

        }
    }
}
