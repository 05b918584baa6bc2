/*
 * Shows the cumulative login reward rows and lets the role claim the ones it has reached. Config
 * supplies the list of required day counts and a goods string per entry, keyed by day count minus
 * one. roleData.LoginReward holds one code per reached entry in the form day × 10 + claimed flag.
 * StartShow uses the length of that array to decide which rows are reached, then fills every row's
 * goods and button. A claim updates the matching code locally, sends the day to the server and
 * plays the award animation.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnWeekAward : MonoBehaviour
{
    public static OnWeekAward instance;
    Transform theParent;

    List<int> dayList;
    /// <summary>
    /// 开启的界面索引
    /// </summary>
    List<int> bufferList = new List<int>();

    /// <summary>
    /// 每周登录界面
    /// </summary>
    [HideInInspector]
    public List<int> WeekAwardList = new List<int>();
    /// <summary>
    /// 每周登录奖励
    /// </summary>
    Dictionary<int, string> dic_Award = new Dictionary<int, string>();

    void Awake()
    {
        instance = this;
        dic_Award = DataTableManager.Get<Configsevenday>().OnWeekAwardDic;
        WeekAwardList = DataTableManager.Get<Configsevenday>().OnWeekAwardList;
        theParent = transform.Find("Scroll View/Viewport/Content");
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    public void StartShow(int dayIndex)
    {
        int[] loginArray = GameGlobal.Data.roleData.LoginReward;
        // Init must run first, because SetWeekAwardInfo decides each row's state from bufferList.
        Init(loginArray);
        SetWeekAwardInfo(loginArray);
    }
    void Init(int[] loginArra)
    {
        int[] loginArray = loginArra;
        bufferList.Clear();
        // Example: five configured rows and a LoginReward of length 3 mark rows 0 to 2 as reached.
        for (int i = 0; i < WeekAwardList.Count; i++)
        {
            if (i < loginArray.Length)
            {
                bufferList.Add(WeekAwardList[i]);
            }
        }
        theParent.localPosition = Vector3.zero;
    }
    void SetWeekAwardInfo(int[] loginArra)
    {
        int[] loginArray = loginArra;
        int i = 0;
        // Rows are matched by child order: child i shows WeekAwardList entry i.
        foreach (Transform child in theParent)
        {
            {
                child.gameObject.SetActive(true);
                Text text_Day = child.Find("DayOfWeek").GetComponent<Text>();
                text_Day.text = string.Format(GameGlobal.GetLang("累计{0}天"), WeekAwardList[i]);
                Transform goods = child.Find("Goods");
                Transform awardButton = child.Find("AwardButton");
                // Goods are looked up by day count minus one; for example, the 3-day row reads
                // dic_Award[2].
                SetGoodInfo(goods, WeekAwardList[i] - 1);

                int awardDay = WeekAwardList[i];
                string goodInfo = dic_Award[awardDay - 1];
                string[] goodsstr = goodInfo.Split('|');
                int awardCount = goodsstr.Length;
                awardButton.gameObject.SetActive(true);
                // A reached row decodes its code. 31 means day 3 claimed and shows Geted; 30 means
                // day 3 unclaimed and shows Get, wired to claim day 3. A last digit other than 0
                // or 1 leaves the state children as they were.
                if (i < bufferList.Count)
                {
                    int getIndex = bufferList[i];
                    int IsGet = loginArray[i] % 10;
                    int idDay = loginArray[i] / 10;
                    if (IsGet == 1)
                    {
                        SetButtonState(awardButton, "Geted");
                    }
                    else if (IsGet == 0)
                    {
                        SetButtonState(awardButton, "Get");
                        Button getButton = awardButton.Find("Get").GetComponent<Button>();
                        // Rows are filled again on each StartShow, so old listeners are removed to
                        // stop one click from claiming more than once.
                        getButton.onClick.RemoveAllListeners();
                        getButton.onClick.AddListener(() =>
                        {
                            //设置前台信息
                            SetRoleDataArray(idDay, awardCount, goodsstr);
                        });
                    }
                }
                else
                {
                    SetButtonState(awardButton, "NoGet");
                    int dayIdex = WeekAwardList[i];
                    Button noGetButton = awardButton.Find("NoGet").GetComponent<Button>();
                    noGetButton.onClick.RemoveAllListeners();
                    noGetButton.onClick.AddListener(() =>
                    {
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("累计{0}天可领取"), dayIdex));
                    });
                }
            }
            i++;
        }
    }
    /// <summary>
    /// 设置按钮状态
    /// </summary>
    /// <param name="child"></param>
    /// <param name="quaName"></param>
    void SetButtonState(Transform child, string quaName)
    {
        // Shows only the child whose name matches and hides the other states.
        foreach (Transform aw in child)
        {

            if (aw.name == quaName)
            {
                aw.gameObject.SetActive(true);
            }
            else
            {
                aw.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 设置福利信息
    /// </summary>
    /// <param name="goodsObj"></param>
    /// <param name="dayIndex"></param>
    void SetGoodInfo(Transform goodsObj, int dayIndex)
    {
        string[] goodsInfo = dic_Award[dayIndex].Split('|');
        int i = 0;
        // The number of cells is fixed by the prefab. Entries beyond the cell count are not shown,
        // and cells beyond the entry count are hidden.
        foreach (Transform child in goodsObj)
        {
            if (i < goodsInfo.Length)
            {
                child.gameObject.SetActive(true);
                string[] goods_str = goodsInfo[i].Split(',');
                Image icon = child.Find("Icon").GetComponent<Image>();
                string iconCode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(goods_str[0])).IconCode;
                GlobalMethod.AsynLoadSprite(icon, "goods", iconCode);
                Text count = child.Find("Count").GetComponent<Text>();
                count.text = goods_str[1];
                WelfareIconClick click = child.GetComponent<WelfareIconClick>();
                int id = int.Parse(goods_str[0]);
                GoodsData data = GameGlobal.GetDummyGoodsData(id);
                click.SetClickData(data, 2);
            }
            else
            {
                child.gameObject.SetActive(false);
            }
            i++;
        }
    }

    void SetRoleDataArray(int dayIndex, int count, string[] goodsInfo)
    {
        GlobalMethod.PlayUISound("ui_7", "ui");
        int packRemain = GlobalMethod.GetBackRemainPack();
        //背包提示
        if (packRemain < count)
        {
            HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
            return;
        }
        int[] weekArray = GameGlobal.Data.roleData.LoginReward;
        List<int> loginRewards = new List<int>();
        loginRewards.AddRange(weekArray);
        // Sets the claimed flag on every code whose day matches, for example 30 becomes 31.
        // LoginReward is replaced before the server is notified.
        for (int i = 0; i < loginRewards.Count; i++)
        {
            int id = loginRewards[i] / 10;
            if (id == dayIndex)
            {
                loginRewards[i] = dayIndex * 10 + 1;
            }
        }
        GameGlobal.Data.roleData.LoginReward = loginRewards.ToArray();
        GameNetworkManager.SpriteGetWeekAward(dayIndex);
        HintMsgView.GetAwardAnimation(goodsInfo);
    }
}
