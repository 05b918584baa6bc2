/*
 * Shows one row of an arena ranking list. ShuaXin fills the level, the name, the row's position in
 * this list and the overall rank, and shows medal images instead of numbers for ranks one to
 * three. PlayAnim gives the row a short scale pop. The row starts scaled to zero, so it stays
 * invisible until something rescales it.
 */
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class ArenaRankItem : MonoBehaviour
{
    private Image paimingImage;
    private Text paimingText;
    private Text nameText;     
    private Text zongpaiming;
    private Text level;
    private Image zongpaimingImage;
    private Sequence sq;

    void Awake()
    {
        paimingImage = transform.Find("Icon").GetComponent<Image>();
        paimingText = transform.Find("paimingtext").GetComponent<Text>();
        nameText = transform.Find("name").GetComponent<Text>();
        zongpaiming = transform.Find("zongpaiming").GetComponent<Text>();
        zongpaimingImage = transform.Find("Icon2").GetComponent<Image>();
        level = transform.Find("level").GetComponent<Text>();
        gameObject.transform.localScale = Vector3.zero;
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    public void PlayAnim()
    {
        // Finishes any running pop, so the new sequence starts from full scale rather than from a
        // half-scaled state.
        sq.Complete();
        sq= DOTween.Sequence();
        // Stretches to 1.02 by 1.1 over 0.2 s, then returns to normal scale over 0.1 s.
        sq.Append(transform.GetComponent<RectTransform>().DOScale(new Vector3(1.02f, 1.1f, 0), 0.2f)).Append(transform.GetComponent<RectTransform>().DOScale(Vector3.one, 0.1f));
    }

    /// <summary>
    /// Occupation 0 and 1 map to their own names; every other value maps to the third. The name is
    /// localized before it is returned.
    /// </summary>
    public string GetZhiYeName(int i)
    {
        string str = string.Empty;
        if (i == 0)
            str = "荒古圣体";
        else if (i == 1)
            str = "先天道体";
        else
            str = "梵天战体";
        str = GameGlobal.GetLang(str);
        return str;
    }
    public void ClickEvent()
    {
        NKDebugTool.LogError("点击事件");
    }
    /// <summary>
    /// index is the position shown in this list and d.totalRank the overall rank; both follow the
    /// same rule, with 1 to 3 showing the image and anything else the number.
    /// </summary>
    public void ShuaXin(ArenaRankData d,int index)
    {
        // Rank 1 loads no sprite, so it keeps whatever sprite the Image already has.
        if(index==1)
        {
            paimingImage.gameObject.SetActive(true);
            paimingText.gameObject.SetActive(false);
        }
        else if(index==2)
        {
            paimingImage.gameObject.SetActive(true);
            paimingText.gameObject.SetActive(false);
            UIManager.Instance.LoadSprite(paimingImage, "paihang", "phb2");
        }
        else if (index == 3)
        {
            paimingImage.gameObject.SetActive(true);
            paimingText.gameObject.SetActive(false);
            UIManager.Instance.LoadSprite(paimingImage, "paihang", "phb3");
        }
        else
        {
            paimingImage.gameObject.SetActive(false);
            paimingText.gameObject.SetActive(true);
        }
    
        if (d.totalRank == 1)
        {
            zongpaimingImage.gameObject.SetActive(true);
            zongpaiming.gameObject.SetActive(false);
        }
        else if (d.totalRank == 2)
        {
            zongpaimingImage.gameObject.SetActive(true);
            zongpaiming.gameObject.SetActive(false);
            UIManager.Instance.LoadSprite(zongpaimingImage, "paihang", "phb2");
        }
        else if (d.totalRank == 3)
        {
            zongpaimingImage.gameObject.SetActive(true);
            zongpaiming.gameObject.SetActive(false);
            UIManager.Instance.LoadSprite(zongpaimingImage, "paihang", "phb3");
        }
        else
        {
            zongpaimingImage.gameObject.SetActive(false);
            zongpaiming.gameObject.SetActive(true);
        }
        // Both numbers are written even when their label is hidden by the medal branch.
        level.text = d.level.ToString();
        nameText.text = d.RoleName;
        paimingText.text = index.ToString(); ;
        zongpaiming.text = d.totalRank.ToString();
    }
}
