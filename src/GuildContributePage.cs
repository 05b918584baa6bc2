/*
 * Drives the guild donation page: two buttons donate gold or diamonds, a slider tracks the day's
 * feat against the top chest, and chest buttons along the slider claim or preview rewards.
 * Donation and chest rules come from ConfigGuild, while donation counts and claimed chests are
 * read from the role's common int params. Button clicks check limits locally, show a waiting
 * indicator and send a request. The subscribed result events then hide the indicator and call
 * RefreshContributePage, which recomputes every derived field and redraws the chests. Fields such
 * as allfeat, DonateTime and TodayDonateTime hold valid values only after a refresh.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRiaServer.Tools;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GuildContributePage : MonoBehaviour
{
    private Slider _contributeSlider;
    private Button btn_contribute1;
    private Button btn_contribute2;
    private Text _award1;
    private Text _award2;
    private Text _contributeNum1;
    private Text _contributeNum2;
    private Text _contributeCount;

    /// <summary>
    /// Maps each instantiated chest button to its gift entry; it is filled on the first refresh and
    /// reused afterwards.
    /// </summary>
    private Dictionary<GameObject, NumberGift> _chestsBoxPool = new Dictionary<GameObject, NumberGift>();

    private Transform _previewObj;
    private GameObject _previewWin;

    /// <summary>
    /// Entries 0, 1 and 2 are read as the gold, diamond and box settings, and each Value is a
    /// comma-separated list.
    /// </summary>
    public List<Param> paramInfo;
    public List<NumberGift> giftConfig;

    private int DonateTime;
    private int TodayDonateTime;
    private int GoldFeat;
    private int DiamondFeat;
    private GameObject _chestsBox;
    private Transform _leftPos;
    private Transform _rightPos;

    private Text _feat;
    private int Maxfeat;
    private int allfeat;
    void Awake()
    {
        GetContributePageComponents();
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    private void GetContributePageComponents()
    {
        paramInfo = DataTableManager.Get<ConfigGuild>().GuildConfig;
        giftConfig = DataTableManager.Get<ConfigGuild>().GiftGonfig;

        _contributeSlider = transform.Find("Bg_Top/Slider").GetComponent<Slider>();
        btn_contribute1 = transform.Find("Bg_Left/Btn_Gold").GetComponent<Button>();
        btn_contribute2 = transform.Find("Bg_Right/Btn_Diamond").GetComponent<Button>();
        _award1 = transform.Find("Bg_Left/Type_1/Bg/Num").GetComponent<Text>();
        _contributeNum1 = transform.Find("Bg_Left/Type_2/Bg/Num").GetComponent<Text>();
        _award2 = transform.Find("Bg_Right/Type_1/Bg/Num").GetComponent<Text>();
        _contributeNum2 = transform.Find("Bg_Right/Type_2/Bg/Num").GetComponent<Text>();
        _contributeCount = transform.Find("Tody_Text").GetComponent<Text>();


        _chestsBox = transform.Find("Bg_Top/ChestsBox").gameObject;
        _leftPos = transform.Find("Bg_Top/LeftPoint");
        _rightPos = transform.Find("Bg_Top/RightPoint");

        _feat = transform.Find("Bg_Top/Text_Feat").GetComponent<Text>();

        _previewWin = transform.Find("Priview").gameObject;
        _previewObj = transform.Find("Priview/BG");

        transform.Find("Bg_Top/Text").GetComponent<Text>().text = GameGlobal.GetLang("捐献活跃");

        btn_contribute1.onClick.AddListener(ClickContributeGold);
        btn_contribute2.onClick.AddListener(ClickContributediamon);
        _previewWin.GetComponent<Button>().onClick.AddListener(ClosePreviewWin);

        // The donate result event carries guild money gained, the player's feat, weekly donation
        // and total donation, in the order NotifyDonateTongQianResult takes them.
        MonoEventManager.Subscribe<int, int, int, int>(gameObject, LogicEventName.EVE_DONATEBGMONEY_Result, LogicEventName.GROUP_UI, NotifyDonateTongQianResult);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_RefreshBangGongAndExtraMoney, LogicEventName.GROUP_UI, RefreshContributePage);
        MonoEventManager.Subscribe<int, int>(gameObject, LogicEventName.EVE_NotifyGETBHREWORD, LogicEventName.GROUP_UI, NotifyGETBHREWORD);
    }



    /// <summary>
    /// 关闭预览窗口
    /// </summary>
    private void ClosePreviewWin()
    {
        _previewWin.SetActive(false);
    }
    /// <summary>
    /// 领取宝箱结果
    /// </summary>
    /// <param name="index"></param>
    /// <param name="result"></param>
    private void NotifyGETBHREWORD(int index, int result)
    {
        HintMsgView.HideNetWaiting();
        // Code 1 redraws the page, and codes 2 to 5 and 7 show a hint. Any other code only closes
        // the waiting indicator.
        switch (result)
        {
            case 1:
                RefreshContributePage();
                break;
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("未加入帮会"));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("不存在奖励") + index);
                break;
            case 4:
                HintMsgView.Hint(GameGlobal.GetLang("您已经领取过了"));
                break;
            case 5:
                // Uses allfeat from the last refresh and the chest's requirement, which is -1 if
                // no gift has that ID.
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("未达到领取条件(今日战功：{0}/{1})"), allfeat, GetChestNeedByID(index)));
                break;
            case 7:
                HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
                break;
        }
    }

    /// <summary>
    /// 捐献结果
    /// </summary>
    private void NotifyDonateTongQianResult(int bhExtraMoney, int personZhangong, int weekdonate, int totaldonate)
    {
        if (TodayDonateTime != 0)
        {
            TodayDonateTime += 1;
        }
        HintMsgView.Hint(GameGlobal.GetLang("公会资金") + bhExtraMoney);
        // The cached guild total and the player's own member entry, matched by RoleID, are updated
        // from the result values before the page is redrawn.
        PlayerInfo.MyGuildDetailData.TotalMoney += bhExtraMoney;
        if (PlayerInfo.MyGuildMemberList != null)
        {
            foreach (var memberData in PlayerInfo.MyGuildMemberList)
            {
                if (memberData.RoleID == GameGlobal.Data.CurrentSession.RoleID)
                {
                    memberData.WeekBangGong = weekdonate;
                    memberData.PersonBangGong = totaldonate;
                    memberData.BangGong = personZhangong;
                }
            }
        }

        RefreshContributePage();
        HintMsgView.HideNetWaiting();
    }

    private void ClickContributediamon()
    {
        GlobalMethod.PlayUISound("ui_9", "ui");
        string[] Diamondstrarry = paramInfo[1].Value.Split(',');
        // TodayDonateTime and DonateTime count both currencies together. For example, 5 gold and 0
        // diamond donations against a total limit of 5 block the diamond button too.
        if (TodayDonateTime >= DonateTime)
        {
            HintMsgView.Hint(GameGlobal.GetLang("捐献次数到达上限，请明天再来"));
            return;
        }
        // The first field of the diamond setting is the cost, checked against UserMoney; the
        // request is sent only when both checks pass.
        if (int.Parse(Diamondstrarry[0]) > GameGlobal.Data.roleData.UserMoney)
        {
            HintMsgView.Hint(GameGlobal.GetLang("钻石不足"));
            return;
        }

        HintMsgView.ShowNetWaiting();

        GameNetworkManager.SpriteDonateBGMoney(2, 1);
    }

    private void ClickContributeGold()
    {
        GlobalMethod.PlayUISound("ui_9", "ui");
        string[] GoldMoneystrarry = paramInfo[0].Value.Split(',');
        if (TodayDonateTime >= DonateTime)
        {
            HintMsgView.Hint(GameGlobal.GetLang("捐献次数到达上限，请明天再来"));
            return;
        }
        // The gold cost may be covered by Money1 and YinLiang combined.
        if (int.Parse(GoldMoneystrarry[0]) > GameGlobal.Data.roleData.Money1 + GameGlobal.Data.roleData.YinLiang)
        {
            HintMsgView.Hint(GameGlobal.GetLang("金币不足"));
            return;
        }
        HintMsgView.ShowNetWaiting();

        GameNetworkManager.SpriteDonateBGMoney(1, 1);
    }



    public void RefreshContributePage()
    {

   
        // Field meanings as read below: [0] is the cost shown on the button, [1] the feat per
        // donation, [2] the award text and [3] the daily donations allowed for that currency.
        Param Moneyparam = paramInfo[0];
        string[] GoldMoneystrarry = Moneyparam.Value.Split(',');
        Param Diamondparam = paramInfo[1];
        string[] Diamondstrarry = Diamondparam.Value.Split(',');
        Param Boxparam = paramInfo[2];
        string[] Boxstrarry = Boxparam.Value.Split(',');



        // The daily limit is the sum of both currency limits; for example, 3 gold plus 2 diamond
        // gives 5.
        DonateTime = int.Parse(GoldMoneystrarry[3]) + int.Parse(Diamondstrarry[3]);
        GoldFeat = int.Parse(GoldMoneystrarry[1]);
        DiamondFeat = int.Parse(Diamondstrarry[1]);

        _award1.text = GoldMoneystrarry[2];
        _award2.text = Diamondstrarry[2];
        _contributeNum1.text = GoldMoneystrarry[0];
        _contributeNum2.text = Diamondstrarry[0];
        // Maxfeat is the requirement of the gift whose ID equals the number of gift entries. With
        // IDs 1 to n, this is the last chest and the slider's full value.
        Maxfeat = GetChestNeedByID(giftConfig.Count);

        // Slots 37 and 36 hold the gold and diamond donations made today, as these variables use
        // them.
        int goldCoinTime = GameGlobal.Data.roleData.RoleCommonUseIntPamams[37];
        int DiamondTime = GameGlobal.Data.roleData.RoleCommonUseIntPamams[36];
        TodayDonateTime = goldCoinTime + DiamondTime;
        _contributeCount.text = StringUtil.substitute(GameGlobal.GetLang("今日已捐献:{0}/{1}"), TodayDonateTime, DonateTime);
        // Feat is derived from the counts rather than stored. For example, 3 gold donations at 10
        // feat plus 1 diamond donation at 50 feat gives 80.
        allfeat = goldCoinTime * GoldFeat + DiamondTime * DiamondFeat;
        _feat.text = allfeat + "/" + Maxfeat;
        _contributeSlider.value = allfeat / (float)Maxfeat;



        // Chest objects are created once from the template; later refreshes only update the
        // existing ones.
        if (_chestsBoxPool.Count <= 0)
        {
            for (int i = 0; i < giftConfig.Count; i++)
            {
                GameObject go = Instantiate(_chestsBox);
                go.transform.SetParent(transform.Find("Bg_Top"));
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                _chestsBoxPool.Add(go, giftConfig[i]);
            }
        }

        foreach (var kvp in _chestsBoxPool)
        {
            Button btn = kvp.Key.GetComponent<Button>();
            // Listeners are cleared first so that repeated refreshes don't stack duplicate click
            // handlers. btn is declared inside the loop, so each lambda captures its own button.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => { ClickChestsBox(btn.gameObject); });
            Text text = kvp.Key.transform.Find("Text").GetComponent<Text>();
            text.text = kvp.Value.Num.ToString();
            string iconName = GetChestIsOpenByID(kvp.Value.ID) ? kvp.Value.Openicon : kvp.Value.Closeicon;
            kvp.Key.transform.Find("Image").GetComponent<Image>().LoadSprite("guild", iconName, true);
            Animation ani = kvp.Key.transform.Find("Image").GetComponent<Animation>();
            // A chest animates only when its requirement is met and its bit is not yet set;
            // claimed or unreachable chests stop.
            if (kvp.Value.Num <= allfeat)
            {
                if (!GetChestIsOpenByID(kvp.Value.ID))
                {
                    ani.Play();
                }
                else
                {
                    ani.Stop();
                }
            }
            else
            {
                ani.Stop();
            }

            // Each chest sits along the line from LeftPoint to RightPoint in proportion to its
            // requirement. For example, left x -300, right x 300, Num 50 and Maxfeat 200 give -300
            // + 600 * 50 / 200 = -150.
            kvp.Key.transform.localPosition = new Vector3(_leftPos.transform.localPosition.x + (_rightPos.transform.localPosition.x - _leftPos.transform.localPosition.x) * kvp.Value.Num / Maxfeat, _leftPos.transform.localPosition.y, _leftPos.transform.localPosition.z);
        }
        _previewWin.SetActive(false);
    }

    private void ClickChestsBox(GameObject gameObject)
    {
        GlobalMethod.PlayUISound("ui_7", "ui");
        // A claimed chest only shows a hint, a reachable one sends a claim request answered by
        // NotifyGETBHREWORD, and any other opens the reward preview at the chest's position.
        if (GetChestIsOpenByID(_chestsBoxPool[gameObject].ID))
        {
            HintMsgView.Hint(GameGlobal.GetLang("您已经领取过了"));
        }
        else if (allfeat >= _chestsBoxPool[gameObject].Num)
        {
            HintMsgView.ShowNetWaiting();
            GameNetworkManager.SpriteBangHuiGetReword(_chestsBoxPool[gameObject].ID);
        }
        else
        {
            ShowPreview(_chestsBoxPool[gameObject], gameObject.transform.position);
        }
    }

    private void ShowPreview(NumberGift numberGift, Vector3 pos)
    {
        // GoodID is read as goods ID then count, split by commas; only the first goods entry is
        // previewed, together with that count.
        string[] goodsId = numberGift.GoodID.Split(',');
        GoodNode nodeA = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(goodsId[0]));
        if (nodeA != null)
        {
            _previewObj.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(nodeA.Title) + "*" + goodsId[1];
            _previewObj.position = pos;
            _previewWin.SetActive(true);
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("配置错误，道具不存在"));
        }
    }
    /// <summary>
    /// Searches giftConfig in order and returns the Num of the first entry with a matching ID, or
    /// -1 when none matches.
    /// </summary>
    public int GetChestNeedByID(int ID)
    {
        for (int i = 0; i < giftConfig.Count; i++)
        {
            if (giftConfig[i].ID == ID)
            {
                return giftConfig[i].Num;
            }
        }
        return -1;
    }
    public bool GetChestIsOpenByID(int id)
    {
        // Slot 38 is used as a bit mask of claimed chests, with bit ID-1 for each chest. With a
        // value of 5 (binary 101), IDs 1 and 3 are claimed and ID 2 is not.
        int chestBits = GameGlobal.Data.roleData.RoleCommonUseIntPamams[38];
        id -= 1;
        return ((chestBits >> id) & 1) == 1;
    }

}
