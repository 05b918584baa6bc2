/*
 * A dialog for learning a skill from a skill book. SkillUnderstandContent carries the SkillModel
 * into OnEnter. OnEnter parses the model's CostSkillBook as "itemId:count", shows the skill's name
 * and description with the book as a cost icon, and works out how many books are missing. The
 * understand button checks the held count again. When enough books are held it sends the request
 * by the skill's ResID and closes; otherwise it shows a hint naming the book.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using System;
using DG.Tweening;
using UIFramework;
using TeldeRia.Common;

public class SkillUnderstandContent : BaseContext
{
    /// <summary>
    /// Read by SkillUnderstandView.OnEnter after casting the context.
    /// </summary>
    public SkillModel skillModel;

    public SkillUnderstandContent(SkillModel skillmodel) : base(UIType.SkillUnderstandView)
    {
        skillModel = skillmodel;
    }
}

public class SkillUnderstandView : BaseView
{
    Text txt_title;
    Text txt_leftTitle;
    Text txt_rightTitle;
    Text txt_leftContent;

    Transform trans_rightPack;
    Button btn_understand, btn_close;

    SkillModel skillModel;

    /// <summary>
    /// Book item id and count parsed from CostSkillBook; they keep their previous values when the
    /// string does not split into exactly two parts.
    /// </summary>
    int mCostId;
    int mCostNum;

    PackItem packItem;
    /// <summary>
    /// Books still lacking, never below zero; recomputed by SetSkillUnderstand and ReCalcCost.
    /// </summary>
    int matLackNum;

    void Awake()
    {
        txt_title = transform.Find("bg/bg/title").GetComponent<Text>();
        txt_leftTitle = transform.Find("bg/left/Text").GetComponent<Text>();
        txt_leftContent = transform.Find("bg/left/content").GetComponent<Text>();
        txt_rightTitle = transform.Find("bg/right/Text").GetComponent<Text>();
        trans_rightPack = transform.Find("bg/right/CostPackItem");
        btn_understand = transform.Find("bg/Button").GetComponent<Button>();
        btn_close = transform.Find("bg/bg/btn_close").GetComponent<Button>();

        // The cost icon is created once here and refilled each time the view is entered.
        packItem = PackItem.CreateSmithyIcon(trans_rightPack, PackItemType.SmithyCostL);

        transform.Find("bg/Button/Text").GetComponent<Text>().text = GameGlobal.GetLang("领悟技能");
    }

    public override void StartEx()
    {
        base.StartEx();

        btn_understand.onClick.AddListener(Btn_UnderstandCallBack);
        btn_close.onClick.AddListener(delegate ()
        {
            UISystem.Pop(UIType.SkillUnderstandView);
        });

        // The close sound is bound to the press (onDown), separate from the click listener that
        // pops the view.
        EventTriggerListener.Get(btn_close.gameObject).onDown = delegate (GameObject o)
        {
            //播放界面关闭按钮音效
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // The context must be a SkillUnderstandContent; any other type makes the cast give null.
        skillModel = (context as SkillUnderstandContent).skillModel;

        SetSkillUnderstand();
    }

    void SetSkillUnderstand()
    {
        // For example, "5001:2" gives book id 5001 and count 2, while any other number of parts
        // leaves every text untouched; int.Parse throws on a non-numeric part.
        string[] costInfo = skillModel.CostSkillBook.Split(':');
        if (costInfo.Length != 2)
            return;

        txt_title.text = GameGlobal.GetLang("领悟技能");

        mCostId = int.Parse(costInfo[0]);
        mCostNum = int.Parse(costInfo[1]);

        //当前要升级的技能名称和描述
        txt_leftTitle.text = GameGlobal.GetLang(skillModel.ShowName);
        int iSkillId = skillModel.SkillId + 1;
        txt_leftContent.text = GameGlobal.GetLang(skillModel.ShowDescription);

        // The icon is filled only when the goods table knows the book id.
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(mCostId);
        if (goodNode != null)
        {
            packItem.GoodInfo = GameGlobal.GetDummyGoodsData(mCostId);
            // ReCalcCost is handed to the icon as the callback that receives a needed count.
            packItem.SetSmithyCount(mCostNum, ReCalcCost);
        }

        int curNum = GameGlobal.GetTotalGoodsCountByID(mCostId);
        // Need 3 and hold 1 gives 2 lacking; hold 5 gives -2, clamped to 0.
        matLackNum = mCostNum - curNum;
        if (matLackNum < 0)
            matLackNum = 0;

        UpdateUseObjs();
    }

    void UpdateUseObjs()
    {
    }

    /// <summary>
    /// Same computation as SetSkillUnderstand, but against the count the icon passes in rather than
    /// mCostNum.
    /// </summary>
    void ReCalcCost(int need)
    {
        int curNum = GameGlobal.GetTotalGoodsCountByID(mCostId);
        matLackNum = need - curNum;
        if (matLackNum < 0)
            matLackNum = 0;

        UpdateUseObjs();
    }

    #region 按钮响应

    void Btn_UnderstandCallBack()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");

        // The held count is read again on click, so books gained since the view opened count.
        int curNum = GameGlobal.GetTotalGoodsCountByID(mCostId);
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(mCostId);
        if (curNum >= mCostNum)
        {
            // The request goes out by ResID and the view closes without waiting for the server's
            // reply.
            GameNetworkManager.SendSkillUnderStand(skillModel.ResID);
            UISystem.Pop(UIType.SkillUnderstandView);
        }
        else
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("需要{0}技能书才可以领悟技能"), GameGlobal.GetLang(goodNode.Title)));
        }
    }

    #endregion

}
