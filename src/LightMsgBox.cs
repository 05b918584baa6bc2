/*
 * Instantiates the "View/LightMsgBox" prefab from Resources as a child of this object in Awake and
 * caches its text and button widgets from fixed paths. Start wires the close, left and right
 * buttons, and ShowContent fills the texts, stores the callback, plays the pop animation and lays
 * out one or two buttons. A click reports code 0 for close, 1 for left and 2 for right, together
 * with this component's GameObject rather than the instantiated prefab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LightMsgBox : MonoBehaviour
{

    /// <summary>
    /// The instantiated prefab; every widget lookup in FindAllWidget resolves under it.
    /// </summary>
    public GameObject _LightMsgBox;

    private Text _TxtTitle;

    private Text _TxtContent;

    private Text _TxtleftBtnContent;

    private Text _TxtRightBtnContent;

    private Button _BtnClose;

    //当是1个按钮的时候，显示的按钮
    private Button _BtnLeft;

    //当是2个按钮的时候 说明需要 取消，确定都要有的
    private Button _BtnRight;


    /// <summary>
    /// 回调函数
    /// </summary>
    public System.Action<int, GameObject> m_BtnClickCallBack = null;
    void Awake()
    {
        GameObject Prefeb = Resources.Load<GameObject>("View/LightMsgBox");
        _LightMsgBox = Instantiate(Prefeb);
        _LightMsgBox.transform.SetParent(transform);
        FindAllWidget();
    }

    // Use this for initialization
    void Start()
    {
        _BtnClose.onClick.AddListener(HandleBtnClose);
        _BtnLeft.onClick.AddListener(HandleBtnLeft);
        _BtnRight.onClick.AddListener(HandleBtnRight);
    }



    #region Button事件

    /// <summary>
    /// Each handler only forwards its fixed code; while m_BtnClickCallBack is null, clicks do
    /// nothing.
    /// </summary>
    void HandleBtnClose()
    {
        if (m_BtnClickCallBack != null)
        {
            m_BtnClickCallBack(0, this.gameObject);
        }
    }


    void HandleBtnLeft()
    {
        if (m_BtnClickCallBack != null)
        {
            m_BtnClickCallBack(1, this.gameObject);
        }
    }

    void HandleBtnRight()
    {
        if (m_BtnClickCallBack != null)
        {
            m_BtnClickCallBack(2, this.gameObject);
        }
    }

    /// <summary>
    /// 找到所有的需要的 UI组建
    /// </summary>
    void FindAllWidget()
    {
        // This local shadows the component's own transform, so the relative paths below resolve
        // inside the prefab instance.
        Transform transform = _LightMsgBox.transform;
        _TxtTitle = transform.Find("txt_title").GetComponent<Text>();
        _TxtContent = transform.Find("txt_content").GetComponent<Text>();
        _TxtleftBtnContent = transform.Find("btn_1/Text").GetComponent<Text>();
        _TxtRightBtnContent = transform.Find("btn_2/Text").GetComponent<Text>();
        _BtnClose = transform.Find("btn_close").GetComponent<Button>();
        _BtnLeft = transform.Find("btn_1").GetComponent<Button>();
        _BtnRight = transform.Find("btn_2").GetComponent<Button>();
    }


    #endregion




    #region  外部调用的接口方法

    public void ShowContent(string title, string content, string[] btnNames, Action<int, GameObject> callBack, bool isShowClose)
    {
        _TxtTitle.text = title;
        _TxtContent.text = content;
        // The close button is shown or hidden on every call, so it never keeps its state from an
        // earlier message.
        _BtnClose.gameObject.SetActive(isShowClose);
        m_BtnClickCallBack = callBack;

        GlobalMethod.PlayWindowPop(_LightMsgBox.transform);

        // One name centers the left button at x = 0 and uses the name unchanged. Two names pass
        // each through GetLang and move the left button to x = -110, while the right button keeps
        // its position. Any other count only logs an error and leaves the buttons as they were.
        switch (btnNames.Length)
        {
            case 1:
                _BtnLeft.gameObject.SetActive(true);
                _BtnRight.gameObject.SetActive(false);
                // The two-argument Vector3 sets z to 0.
                _BtnLeft.transform.localPosition = new Vector3(0, _BtnLeft.transform.localPosition.y);
                _BtnLeft.transform.GetComponentInChildren<Text>().text = btnNames[0];
                break;
            case 2:
                _BtnLeft.gameObject.SetActive(true);
                _BtnRight.gameObject.SetActive(true);
                _BtnLeft.transform.GetComponentInChildren<Text>().text = TeldeRia.Common.Data.GameGlobal.GetLang(btnNames[0]);
                _BtnRight.transform.GetComponentInChildren<Text>().text = TeldeRia.Common.Data.GameGlobal.GetLang(btnNames[1]);
                _BtnLeft.transform.localPosition = new Vector3(-110, _BtnLeft.transform.localPosition.y);
                break;
            default:
                NKDebugTool.LogError("LightMsgBox do not support except 1,2 btnNames.but your is " + btnNames.Length);
                break;
        }

    }



    #endregion

}
