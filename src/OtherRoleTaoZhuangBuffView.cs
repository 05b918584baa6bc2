/*
 * Shows the enhancement-suit bonus reached by another player's worn equipment. OnEnter takes that
 * player's item list and occupation from the context, keeps only the items being worn, and asks
 * GameGlobal for the suit level they reach. RefreshSuitUI then either shows a "no suit effect"
 * message or fills the name, stat bonuses, score, requirement text and stars from the forge-suit
 * config row for that level. The close button plays a sound and pops this view.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 其他角色的套装界面
/// </summary>
public class OtherRoleTaoZhuangBuffView : BaseView
{
    //属性Text;
    Text m_txtCurBuffValue;
    Text m_txtCurShengMingValue;
    Text m_txtCurNoDesc;
    Text m_txtCurScore;

    /// <summary>
    /// 强化套装 添加新加字段
    /// </summary>
    Text lbl_curDes;
    Image sp_curStar;
    Image sp_curStarBg;
    Button btn_closeSuit;
    Text txt_des1;
    Text txt_des2;

    //当前套装等级
    int CurrentTaoZhuangIndex = -1;
    /// <summary>
    /// Filled as an out value by GameGlobal.GetCurrentTaoZhuangIndex and passed on to
    /// RefreshSuitUI.
    /// </summary>
    int nextTaoZhuangNotAchieveCount = 0;
    int Occupation;

    /// <summary>
    /// 当前玩家装备数据
    /// </summary>
    Dictionary<long, GoodsData> dic = new Dictionary<long, GoodsData>();
    /// <summary>
    /// 其他玩家装备数据
    /// </summary>
    List<GoodsData> OtherRolegoodsDatas;

    void Awake()
    {
        // Each path must match the prefab hierarchy: if a child is missing, Find returns null and
        // GetComponent throws.
        btn_closeSuit = transform.Find("Close").GetComponent<Button>();
        m_txtCurBuffValue = transform.Find("Win/Current/txtCurBuffValue").GetComponent<Text>();
        m_txtCurShengMingValue = transform.Find("Win/Current/txtCurShengMingValue").GetComponent<Text>();
        m_txtCurNoDesc = transform.Find("Win/Current/TextDes").GetComponent<Text>();
        m_txtCurScore = transform.Find("Win/Current/txtCurShangHaiValue").GetComponent<Text>();
        lbl_curDes = transform.Find("Win/Current/curDes").GetComponent<Text>();
        sp_curStar = transform.Find("Win/Current/Stars").GetComponent<Image>();
        sp_curStarBg = transform.Find("Win/Current/StarBg").GetComponent<Image>();
        txt_des1 = transform.Find("Win/Current/curDes (1)").GetComponent<Text>();
        txt_des2 = transform.Find("Win/Current/curDes (2)").GetComponent<Text>();

        Text title = transform.Find("Bg/Top").GetComponent<Text>();
        title.text = GameGlobal.GetLang("强化效果加成");
    }
    public override void StartEx()
    {
        base.StartEx();
        // Registered once in StartEx, so opening the view again adds no extra listener.
        btn_closeSuit.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");

            UISystem.Pop(UIType.OtherRoleTaoZhuangBuffView);
        });

    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // The context must be an OtherRoleTaoZhuangBuffContent; with any other type the as-cast
        // yields null and reading goodsDatas throws.
        OtherRolegoodsDatas = (context as OtherRoleTaoZhuangBuffContent).goodsDatas;
        Occupation = (context as OtherRoleTaoZhuangBuffContent).Occupation;
        dic = GetUsingGoodsDataList();
        if (dic == null)
        {
            return;
        }
        string effName;
        // The effect name comes back as an out value but is not used here.
        CurrentTaoZhuangIndex = GameGlobal.GetCurrentTaoZhuangIndex(out nextTaoZhuangNotAchieveCount, out effName, dic, false, Occupation);

        RefreshSuitUI(CurrentTaoZhuangIndex, nextTaoZhuangNotAchieveCount);
    }

    /// <summary>
    /// 刷新套装界面；
    /// </summary>
    /// <param name="currentTaoZhuangLevel">当前玩家装备的套装等级</param>
    /// <param name="nextLevelNotAchieveCount">未达到下一级套装所需要的装备数量</param>
    public void RefreshSuitUI(int currentTaoZhuangLevel, int nextLevelNotAchieveCount)
    {
        // Alpha 00 makes this rich-text prefix invisible. It still takes up width, so each stat
        // label starts with the same blank offset.
        string resultNullString = "<color=#00000000>占位</color>";
        string strAddition = resultNullString + GameGlobal.GetLang("力量     +");
        string zhiliAddition = resultNullString + GameGlobal.GetLang("智力     +");
        string minjieAddition = resultNullString + GameGlobal.GetLang("敏捷     +");
        string tiliAddition = resultNullString + GameGlobal.GetLang("体力     +");

        //当前玩家无套装升级效果
        if (currentTaoZhuangLevel == -1)
        {
            m_txtCurNoDesc.gameObject.SetActive(true);
            m_txtCurNoDesc.text = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("该玩家还没有达到强化套装效果！"), "ed4343");
            m_txtCurShengMingValue.gameObject.SetActive(false);
            m_txtCurBuffValue.gameObject.SetActive(false);
            m_txtCurScore.gameObject.SetActive(false);
            lbl_curDes.gameObject.SetActive(false);
            sp_curStar.gameObject.SetActive(false);
            sp_curStarBg.gameObject.SetActive(false);
            txt_des1.gameObject.SetActive(false);
            txt_des2.gameObject.SetActive(false);
            return;
        }
        else
        {
            m_txtCurNoDesc.gameObject.SetActive(false);
            m_txtCurShengMingValue.gameObject.SetActive(true);
            m_txtCurBuffValue.gameObject.SetActive(true);
            m_txtCurScore.gameObject.SetActive(true);
            lbl_curDes.gameObject.SetActive(true);
            sp_curStar.gameObject.SetActive(true);
            sp_curStarBg.gameObject.SetActive(true);
            txt_des1.gameObject.SetActive(true);
        }

        //强化套装配置档
        ForgeSuitNode forgeSuitNode = DataTableManager.Get<ConfigForgeSuit>().ForgeSuitXmlDic[currentTaoZhuangLevel];
        // Both counts are EquipCount, so a row with EquipCount 6 shows "Name: 6/6".
        m_txtCurBuffValue.text = GameGlobal.GetLang(string.Format(GameGlobal.GetLang("{0}: {1}/{2}"), forgeSuitNode.Name, forgeSuitNode.EquipCount, forgeSuitNode.EquipCount));
        // Builds four lines, one each for strength, intelligence, dexterity and constitution, each
        // as invisible prefix + label + value.
        m_txtCurShengMingValue.text = strAddition + forgeSuitNode.Strength + "\n" + zhiliAddition + forgeSuitNode.Intelligence + "\n" + minjieAddition + forgeSuitNode.Dexterity + "\n" + tiliAddition + forgeSuitNode.Constitution;
        m_txtCurScore.text = GameGlobal.GetLang("装备评分") + "     +" + forgeSuitNode.SuitScore;

        lbl_curDes.text = string.Format(GameGlobal.GetLang("穿戴{0}件强化{1}级"), forgeSuitNode.EquipCount, forgeSuitNode.ForgeLevel);
        // The forge level is turned into a star level by CalEquipForgeStarLevel1. PerfectStar is
        // stored as a string and parsed to float here, so a non-numeric value throws
        // FormatException.
        GlobalMethod.SetForgeStarSprite(sp_curStar, GameGlobal.CalEquipForgeStarLevel1(forgeSuitNode.ForgeLevel), float.Parse(forgeSuitNode.PerfectStar));
    }

    /// <summary>
    /// 获取其他玩家穿戴的装备
    /// </summary>
    /// <returns></returns>
    public Dictionary<long, GoodsData> GetUsingGoodsDataList()
    {
        // A new dictionary on every call; a null item list gives an empty one rather than null.
        Dictionary<long, GoodsData> _dic = new Dictionary<long, GoodsData>();
        //背包数据
        if (OtherRolegoodsDatas == null)
        {
            return _dic;
        }

        for (int i = 0; i < OtherRolegoodsDatas.Count; i++)
        {
            // Using above zero marks a worn item, so bag items are skipped.
            if (OtherRolegoodsDatas[i].Using > 0)
            {
                // Assigning through the indexer means two items with the same Id do not throw; the
                // later one replaces the earlier.
                _dic[OtherRolegoodsDatas[i].Id] = OtherRolegoodsDatas[i];
            }
        }
        return _dic;
    }
}
