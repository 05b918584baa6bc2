using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the trade search lists: a button named after what it filters by, the count on goods
/// rows (type 2) and a mark while it is the chosen row. Goodsid is the value the row stands for
/// (an occupation, level, equip id, quality index or goods id), Color the quality it carries.
/// </summary>
public class SearchItemCell : MonoBehaviour
{
    public int Goodsid;
    public int Color;
    private Text txtName;
    private Text txtNum;
    private GameObject seclect;

    private void Awake()
    {
        txtName = transform.Find("Name").GetComponent<Text>();
        txtNum = transform.Find("Num").GetComponent<Text>();
        seclect = transform.Find("Seclect").gameObject;
    }

    public void SetData(string name, int color, int goodsid, int type)
    {
        txtName.text = name;
        Color = color;
        Goodsid = goodsid;
        txtNum.gameObject.SetActive(type == 2);
    }

    public void SetNum(int num)
    {
        txtNum.text = num.ToString();
    }

    /// <summary>Colours the name like the goods.</summary>
    public void SetColor(GoodNode goods)
    {
        txtName.color = GlobalMethod.HexToColor(goods.GoodsColor);
    }

    /// <summary>Colours the name like the quality at that index.</summary>
    public void SetColor2(int quality)
    {
        txtName.color = GlobalMethod.HexToColor(GlobalMethod.GetColorByQuality(quality));
    }

    public void SetSeclected(bool selected)
    {
        seclect.SetActive(selected);
    }
}
