/*
 * Row in a selectable list. It fills three texts from strings and keeps an id and list index. A
 * child image marks it as selected.
 */
using UnityEngine.UI;
using UnityEngine;

public class BillItem : MonoBehaviour {

    private Text MoneyNum;
    private Text DateStart;
    private Text DateEnd;
    private Image Seclected;
    private int ShengheId ;
    private int DataIndex  = -1;
    /// <summary>
    /// Looks up the children "name", "num", "cash" and "sec", which must exist in the prefab.
    /// </summary>
    void Awake()
    {
        MoneyNum = transform.Find("name").GetComponent<Text>();
        DateStart = transform.Find("num").GetComponent<Text>();
        DateEnd = transform.Find("cash").GetComponent<Text>();
        Seclected = transform.Find("sec").GetComponent<Image>();
    }
   
    void Start()
    {
    }
    /// <summary>
    /// Only the third string goes through GlobalMethod.ChangeNumColor; id and index are stored on
    /// the row.
    /// </summary>
    public void SetItem(string Num ,string dateStart,string dateEnd,int id, int index)
    {
        MoneyNum.text = Num;
        DateStart.text = dateStart;
        DateEnd.text = GlobalMethod.ChangeNumColor(dateEnd);
        ShengheId = id;
        DataIndex = index;
        
    }

    /// <summary>
    /// Only the "sec" image is toggled; the texts stay as they are.
    /// </summary>
    public void SetSecleced(bool isSeclected)
    {
        Seclected.gameObject.SetActive(isSeclected);
    }

}
