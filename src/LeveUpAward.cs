/*
 * Shows the level-up reward list. There is one row for each configured reward level the role has
 * not yet claimed, with that level's reward goods and, once the role's level reaches it, a claim
 * button. Awake loads the level-to-goods table and the level list from config, then instantiates
 * one row per configured level under the scroll content, so StartShow only has to hide the rows
 * and fill the first ones again. StartShow drops the levels listed in roleData.LevelReward, sizes
 * each row by its goods count and can stagger a scale-in tween. A claim click records the level
 * locally and sends it to the server; AwardAnim plays the floating goods effect for a level.
 */
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeveUpAward : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other code can reach the panel; the most recently awakened instance replaces
    /// any earlier one.
    /// </summary>
    public static LeveUpAward instance;

    Transform tran_Leveup;
    /// <summary>
    /// Maps a reward level to its goods string: entries separated by '|', each entry
    /// 'goodsId,count'. Example: '1001,5|1002,1' yields two reward cells.
    /// </summary>
    Dictionary<int, string> dic_leveItem = new Dictionary<int, string>();
    /// <summary>
    /// Configured reward levels in display order; its length fixes how many rows are created and
    /// when everything counts as claimed.
    /// </summary>
    List<int> allLevels = new List<int>();
    /// <summary>
    /// Rebuilt on every StartShow with the levels still unclaimed, in config order.
    /// </summary>
    List<int> canGetLevel;
    Text txt_title;
    GameObject objCell;

    /// <summary>
    /// 是否执行动画，测试时候用的
    /// </summary>
    public bool isPlay = true;
    public float speedFactor = 0.3f;

    void Awake()
    {
        instance = this;
        txt_title = transform.Find("Title").GetComponent<Text>();
        dic_leveItem = DataTableManager.Get<Configlevelgoods>().LeveUpAwardDic;
        allLevels = DataTableManager.Get<Configlevelgoods>().LeveUpAwardList;
        tran_Leveup = transform.Find("Scroll View/Viewport/Content");
        objCell = transform.Find("Cell").gameObject;
        // Must run after allLevels is loaded, because it creates one row per configured level.
        SetGameObjectCount();
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
    /// <summary>
    /// 初始化对象个数
    /// </summary>
    void SetGameObjectCount()
    {
        // The template row stays under Content as well, so it is among the children that StartShow
        // hides and reuses by child index.
        GameObject levelup = transform.Find("Scroll View/Viewport/Content/LeveUpItem").gameObject;
        for (int i = 0; i < allLevels.Count; i++)
        {
            GameObject obj = GameObject.Instantiate(levelup);
            obj.transform.SetParent(tran_Leveup);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 开始显示
    /// </summary>
    public void StartShow()
    {
        int[] LevelArray = GameGlobal.Data.roleData.LevelReward;
        // When the claimed list has at least as many entries as there are reward levels,
        // everything is taken: the panel hides itself and publishes ClearSomeonePage for
        // WelfareView instead of showing an empty list.
        if (LevelArray != null && LevelArray.Length >= allLevels.Count)
        {
            gameObject.SetActive(false);
            LogicEvnetSystem.Publish("ClearSomeonePage", "WelfareView", true);
            return;
        }
        txt_title.text = string.Format(GameGlobal.GetLang("当前等级为{0}"), GameGlobal.Data.roleData.Level);
        canGetLevel = new List<int>();
        canGetLevel.Clear();
        bool isBreak = false;
        // Keeps each configured level that is absent from LevelArray. Example: levels [10,20,30]
        // with claimed [20] give [10,30]. With no claimed list at all, every level is kept.
        for (int i = 0; i < allLevels.Count; i++)
        {
            if (LevelArray == null)
            {
                canGetLevel = allLevels;
                break;
            }

            for (int j = 0; j < LevelArray.Length; j++)
            {
                if (allLevels[i] == LevelArray[j])
                {
                    isBreak = true;
                }
            }
            if (!isBreak)
            {
                canGetLevel.Add(allLevels[i]);
            }
            isBreak = false;
        }

        tran_Leveup.localPosition = Vector3.zero;
        RectTransform rectObj = tran_Leveup.GetComponent<RectTransform>();
        // Provisional height of 270 per row; it is replaced after the loop by the summed real row
        // heights.
        float allSize = 270 * canGetLevel.Count;
        rectObj.sizeDelta = new Vector2(0, allSize);
        foreach (Transform leveUpChild in tran_Leveup)
        {
            leveUpChild.gameObject.SetActive(false);
        }
        allSize = 0;
        Sequence seq = DOTween.Sequence();

        // Row i of the content shows the i-th unclaimed level; every row past that count stays
        // hidden.
        for (int i = 0; i < canGetLevel.Count; i++)
        {
            Transform leveUpChild = tran_Leveup.GetChild(i);
            leveUpChild.gameObject.SetActive(true);
            SetItemCommonData(leveUpChild, canGetLevel[i]);
            string[] goodsInfo = dic_leveItem[canGetLevel[i]].Split('|');
            // Sets this row's height and adds it to allSize, so after the loop allSize holds the
            // total height. Example: rows with 4, 8 and 2 goods give 100 + 190 + 100 = 390.
            AutoSuitAwardItemBg(leveUpChild, goodsInfo.Length, allSize, ref allSize);
            SetAwardData(leveUpChild, goodsInfo);
            // With isPlay on, each row starts flattened on Y and its 0.3-second scale-up waits for
            // an added 0.03·i seconds. Because the intervals accumulate, row 3 starts at
            // 0.03·(0+1+2+3) = 0.18 seconds.
            if (isPlay)
            {
                leveUpChild.gameObject.transform.localScale = new Vector3(1, 0, 1);
                seq.AppendInterval(0.03f * i);
                // leveUpChild is declared inside the loop, so each callback scales its own row.
                seq.AppendCallback(() =>
                {
                    leveUpChild.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.3f);
                });
            }
        }
        rectObj.sizeDelta = new Vector2(0, allSize);
    }
    /// <summary>
    /// 设置每个Item通用的数据
    /// </summary>
    /// <param name="levelItem"></param>
    /// <param name="level"></param>
    void SetItemCommonData(Transform levelItem, int level)
    {
        Text txt_level = levelItem.Find("Level").GetComponent<Text>();
        txt_level.text = string.Format(GameGlobal.GetLang("{0}级"), level);
        Transform getReward = levelItem.Find("GetReward");
        getReward.GetChild(0).name = level.ToString();
        // The claim button appears only once the role's level reaches the reward level. Rows are
        // reused on every StartShow, so old listeners are removed before the new one is added,
        // which stops handlers from stacking.
        if (GameGlobal.Data.roleData.Level >= level)
        {
            getReward.gameObject.SetActive(true);
            Button btn = getReward.GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            string goodsInfo = dic_leveItem[level];
            // Number of goods entries in this reward, passed to BtnClick for the bag-space check.
            int count = goodsInfo.Split('|').Length;
            btn.onClick.AddListener(() =>
            {
                BtnClick(level, count);
            });
        }
        else
        {
            getReward.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 领取奖励按钮单击事件
    /// </summary>
    /// <param name="level"></param>
    void BtnClick(int level, int Count)
    {
        string[] goodsInfo = dic_leveItem[level].Split('|');
        GlobalMethod.PlayUISound("lingqu", "ui");

        // Claiming needs one free bag slot per goods entry; with fewer, a hint is shown and
        // nothing is recorded or sent.
        int packRemain = GlobalMethod.GetBackRemainPack();
        if (packRemain < Count)
        {
            HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
            return;
        }
        int[] LevelArray = GameGlobal.Data.roleData.LevelReward;
        List<int> levelArray = new List<int>();
        // Appends the level to the local claimed list without duplicating it. roleData.LevelReward
        // is replaced before the server call, so the next StartShow already leaves this level out.
        if (LevelArray != null)
        {
            levelArray.AddRange(LevelArray);
            if (!levelArray.Contains(level))
            {
                levelArray.Add(level);
            }
        }
        else
        {
            levelArray.Add(level);
        }
        int[] claimedLevels = levelArray.ToArray();
        GameGlobal.Data.roleData.LevelReward = claimedLevels;
        GameNetworkManager.SpriteLevelUpAward(level);
    }
    /// <summary>
    /// 领取奖励后或漂浮飞起的动画效果
    /// </summary>
    /// <param name="level"></param>
    public void AwardAnim(int level)
    {
        // Uses the same goods string as the row, so the floating animation matches the rewards
        // that were shown.
        string[] goodsInfo = dic_leveItem[level].Split('|');
        HintMsgView.GetAwardAnimation(goodsInfo);
    }
    /// <summary>
    /// 设置奖励信息
    /// </summary>
    /// <param name="levelItem"></param>
    void SetAwardData(Transform levelItem, string[] goodsInfo)
    {
        Transform goods = levelItem.transform.Find("Goods");
        // Adds cells until there is at least one per goods entry; surplus cells left by an
        // earlier, larger reward are hidden in the loop below.
        AutoSuitAwardCell(goods, goodsInfo.Length);
        int i = 0;
        foreach (Transform goodChild in goods)
        {
            if (i < goodsInfo.Length)
            {
                // Each entry is 'goodsId,count'. The id selects the icon, the quality frame and
                // the click data, and the count is shown as text.
                string[] goods_str = goodsInfo[i].Split(',');
                goodChild.gameObject.SetActive(true);
                Image icon = goodChild.Find("Icon").GetComponent<Image>();
                string iconCode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(goods_str[0])).IconCode;
                GlobalMethod.AsynLoadSprite(icon, "goods", iconCode);

                Image img_Quality = goodChild.GetComponent<Image>();
                int qualityId = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(goods_str[0])).QualityID;
                GlobalMethod.GetQualityLine(qualityId, img_Quality);

                Text count = goodChild.Find("Count").GetComponent<Text>();
                count.text = goods_str[1];
                int id = int.Parse(goods_str[0]);
                GoodsData data = GameGlobal.GetDummyGoodsData(id);
                WelfareIconClick click = goodChild.GetComponent<WelfareIconClick>();
                click.SetClickData(data, 2);
            }
            else
            {
                goodChild.gameObject.SetActive(false);
            }
            i++;
        }
    }
    /// <summary>
    ///  自动补全CELL个数
    /// </summary>
    /// <param name="goods"></param>
    /// <param name="awardlenth"></param>
    void AutoSuitAwardCell(Transform goods, int awardlenth)
    {
        // Only grows the container: if it already holds enough cells, nothing is added or removed.
        int childCount = awardlenth - goods.childCount;
        if (childCount > 0)
        {
            for (int i = 0; i < childCount; i++)
            {
                GameObject goodsItem = GameObject.Instantiate(objCell);
                goodsItem.transform.SetParent(goods);
                goodsItem.transform.localScale = Vector3.one;
                goodsItem.transform.localPosition = new Vector3(goodsItem.transform.position.x, goodsItem.transform.position.y, 0);
            }
        }
    }
    /// <summary>
    ///  自动铺满背景
    /// </summary>
    /// <param name="awardItem"></param>
    /// <param name="awardCount"></param>
    void AutoSuitAwardItemBg(Transform awardItem, int awardCount, float allsize, ref float size)
    {
        RectTransform curRect = awardItem as RectTransform;
        // A row with up to six goods is 100 high; a row with more is 190 high. The result is
        // written to size as allsize plus the row height, and the caller passes the same variable
        // for both.
        int addHeight = awardCount <= 6 ? 100 : 190;
        curRect.sizeDelta = new Vector2(curRect.sizeDelta.x, addHeight);
        size = allsize + addHeight;
    }
}
