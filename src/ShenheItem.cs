/*
 * One row of the check-gold list: Awake caches its text fields and selection marker, SetItem fills
 * them and keeps the record's id and list index, and SetSecleced shows or hides the marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShenheItem : MonoBehaviour {

    private Text MoneyNum;
    private Text DateStart;
    private Text DateEnd;
    private Image Seclected;

    private int ShengheId;

    /// <summary>
    /// Stays -1 until SetItem assigns the row's position.
    /// </summary>
    private int DataIndex = -1;
	// Use this for initialization
    void Awake()
    {
        MoneyNum = transform.Find("num").GetComponent<Text>();
        DateStart = transform.Find("dateStart").GetComponent<Text>();
        DateEnd = transform.Find("dateEnd").GetComponent<Text>();
        Seclected = transform.Find("sec").GetComponent<Image>();

    }

	void Start () {
	
	}

    /// <summary>
    /// 给item赋值
    /// </summary>
    /// <param name="Num"></param>
    public void SetItem(string Num, string dateStart, string dateEnd, int id, int index)
    {
        // The amount arrives as a string and is colour-formatted by GlobalMethod.ChangeNumColor.
        MoneyNum.text = GlobalMethod.ChangeNumColor(Num);
        DateStart.text = dateStart;
        DateEnd.text = dateEnd;
        ShengheId = id;
        DataIndex = index;
    }
    /// <summary>
    /// 设置选择状态
    /// </summary>
    /// <param name="isSeclected"></param>
    public void SetSecleced(bool isSeclected)
    {
        Seclected.gameObject.SetActive(isSeclected);
    }
}
