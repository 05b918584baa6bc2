/*
 * Defines the list-row component that GonglueGuideUIView builds: a name label, a recommend label
 * and a go-to button with its text. Also defines the context that opens that view with a goods ID,
 * a record count and a needed amount.
 */
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using System.Xml.Serialization;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GonglueGuideItem : FenraTix
{
    private Text txt_name;
    [HideInInspector]
    public Text txt_tuijian;
    [HideInInspector]
    public Button gotoBtn;
    [HideInInspector]
    public Text gotoText;
    /// <summary>
    /// Reads and writes txt_name directly, so it is usable only after Awake has looked the label
    /// up.
    /// </summary>
    public string Name
    {
        get
        {
            return this.txt_name.text;
        }
        set
        {
            this.txt_name.text = value;
        }
    }
    void Awake()
    {
        this.txt_name = this.transform.Find("name").GetComponent<Text>();
        this.txt_tuijian = this.transform.Find("tuijian").GetComponent<Text>();
        this.gotoBtn = this.transform.Find("Button").GetComponent<Button>();
        this.gotoText = this.transform.Find("Button/Text").GetComponent<Text>();
        this.gotoText.text = GameGlobal.GetLang("前往");
        // Runs after gotoText is set and applies LanguagesManager to every text under this row.
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }
}
/// <summary>
/// 上下文环境
/// </summary>
public class GonglueGuideUIViewContent:UIFramework.BaseContext
{
    /// <summary>
    /// This overload leaves recordCount at 0.
    /// </summary>
    public GonglueGuideUIViewContent(object goodId):base(UIFramework.UIType.GonglueGuideUIView)
    {
        this.goodId = goodId;
        this.recordCount = 0;
    }
    public GonglueGuideUIViewContent(object goodId,int recordCount) : base(UIFramework.UIType.GonglueGuideUIView)
    {
        this.goodId = goodId;
        this.recordCount = recordCount;
    }
    /// <summary>
    /// Held as object; the view turns it into an int with Convert.ToInt32.
    /// </summary>
    public object goodId;
    public int recordCount;
    /// <summary>
    /// Neither constructor sets this, so it stays 0 unless the caller assigns it before pushing.
    /// </summary>
    public int m_NeedNum;
}
