using System.Linq;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One goods cell of the sell lists (trading house, shop) and of a mail's attachments: icon,
/// quality frame, name and owned count, with a selection mark.
/// </summary>
public class SellItem : MonoBehaviour
{
    /// <summary>Name colours ("rrggbb") by goods quality.</summary>
    public static readonly string[] colorQualitys = Enumerable.Range(0, 7).Select(GlobalMethod.GetColorByQuality).ToArray();

    [HideInInspector] public GoodsData MailGD;
    [HideInInspector] public int goodsid;
    [HideInInspector] public int DataIndex;
    [HideInInspector] public int Owned;
    [HideInInspector] public bool _isInBook;

    private Image icon, binding, qualityLine, seclected;
    private Text nameText, numText;

    private void Awake()
    {
        icon = transform.Find("GoodsIcon").GetComponent<Image>();
        binding = transform.Find("GoodsIcon/Binding").GetComponent<Image>();
        qualityLine = transform.Find("goodsbg").GetComponent<Image>();
        seclected = transform.Find("sec").GetComponent<Image>();
        nameText = transform.Find("name").GetComponent<Text>();
        numText = transform.Find("num").GetComponent<Text>();
        seclected.gameObject.SetActive(false);
    }

    /// <summary>Shows the goods; index is its place in the caller's data list, atlas the icon atlas ("goods" when empty).</summary>
    public void SetData(GoodsData data, string atlas, int index, string name, int count, string iconCode)
    {
        MailGD = data;
        goodsid = data.GoodsID;
        DataIndex = index;
        Owned = count;
        nameText.text = GameGlobal.GetLang(name);
        numText.text = count.ToString();
        numText.gameObject.SetActive(count > 1);
        icon.AsynLoadSprite(string.IsNullOrEmpty(atlas) ? "goods" : atlas, iconCode);
        PackItem.SetPackItemSprite(data, binding);
        SetQuality(data);
    }

    /// <summary>Frames the cell and colours the name by the goods' quality.</summary>
    public void SetQuality(GoodsData data)
    {
        GlobalMethod.GetQualityLine(data.Quality, qualityLine);
        nameText.color = GlobalMethod.HexToColor(GlobalMethod.GetColorByQuality(data.Quality));
    }

    public void SetSeclected(bool selected)
    {
        seclected.gameObject.SetActive(selected);
    }
}
