using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tier of the cumulative top-up welfare page: the amount to reach, the progress toward it,
/// the reward goods and the tier's claim state; the selected tier shows its effect.
/// </summary>
public class LeijichongzhiItem : MonoBehaviour
{
    /// <summary>The claim state the server reports for a tier.</summary>
    public enum AwardType
    {
        NotReached = 0,
        CanGet = 1,
        Got = 2
    }

    private Text txtTitle, txtProgress;
    private Image bar;
    private Transform goodsList;
    private GameObject objCanGet, objGot, objEffect;

    void Awake()
    {
        txtTitle = transform.Find("txt_title").GetComponent<Text>();
        txtProgress = transform.Find("txt_progress").GetComponent<Text>();
        bar = transform.Find("img_bar").GetComponent<Image>();
        goodsList = transform.Find("GoodsList");
        objCanGet = transform.Find("obj_canGet").gameObject;
        objGot = transform.Find("obj_got").gameObject;
        objEffect = transform.Find("obj_effect").gameObject;
    }

    public void SetItemShow(LeiJiChongZhiNode node, float curMoney, AwardType state)
    {
        txtTitle.text = GameGlobal.GetLang(node.Title);
        // Progress is capped at the tier's amount: 150 toward a 100 tier reads 100/100.
        float reached = Mathf.Min(curMoney, node.MinYuanBao);
        txtProgress.text = (int)reached + "/" + (int)node.MinYuanBao;
        bar.fillAmount = node.MinYuanBao > 0 ? reached / node.MinYuanBao : 1f;
        UIUtility.DestroyAllChild(goodsList);
        foreach (string goods in (node.GoodsOne + "|" + node.GoodsTwo).Split('|'))
        {
            UIUtility.AddGoodsIcon(goodsList, TipsSender.ShouChong, null, goods);
        }
        objCanGet.SetActive(state == AwardType.CanGet);
        objGot.SetActive(state == AwardType.Got);
    }

    /// <summary>Shows the selection effect on this tier only when it is the selected one.</summary>
    public void RefreshEffect(LeijichongzhiItem selected)
    {
        objEffect.SetActive(selected == this);
    }
}
