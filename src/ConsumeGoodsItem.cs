/*
 * Shows one reward cell: SetGoodsItemMsg sets the quality frame, icon, count text and claimed
 * overlay, and stores the goods node that the icon button uses to open a tips popup.
 */
using TeldeRia;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;
public class ConsumeGoodsItem : MonoBehaviour
{
    Image ImgBg;
    Image Icon;
    Text TxtNumber;
    Image Image;
    Button BtnIcon;
    GameObject PanelBk;

    /// <summary>
    /// Set by SetGoodsItemMsg; the click handler reads its ID to build the tips data.
    /// </summary>
    GoodNode tipGood;
    private void Awake()
    {
        ImgBg = transform.Find("ImgBg").GetComponent<Image>();
        Icon = transform.Find("Icon").GetComponent<Image>();
        BtnIcon = transform.Find("Icon").GetComponent<Button>();
        TxtNumber = transform.Find("TxtNumber").GetComponent<Text>();
        PanelBk = transform.Find("PanelBk").gameObject;
        LanguagesManager.Instance.OnLoadSprite(PanelBk.transform.Find("Image (1)").GetComponent<Image>(), "chongzhi", "N_lingqu", false, false);
    }

    private void Start()
    {
        BtnIcon.onClick.AddListener(
            () =>
            {
                GoodsData goodData = GameGlobal.GetDummyGoodsData(tipGood.ID);
                UISystem.Push(new TipsContext(new TipsData(goodData, TipsSender.TradeBank)), false);
            }
        );
    }

    public void SetGoodsItemMsg(GoodNode goodNode, bool is_bool, string value)
    {
        GlobalMethod.GetQualityLine(goodNode.QualityID, ImgBg);
        Icon.LoadSprite("goods", goodNode.IconCode);
        // PanelBk is the overlay shown when the tier has already been claimed.
        PanelBk.SetActive(is_bool);
        TxtNumber.text = value;
        tipGood = goodNode;
    }
}
