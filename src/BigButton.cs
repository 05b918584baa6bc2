/*
 * Header button of a two-level menu. It holds a collapsible Content container of SmallButton
 * entries, a selected look and a task marker. Child parts are found by name in Awake and must
 * exist in the prefab. Opening and closing Content has effect only when it has children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BigButton : MonoBehaviour
{
	
	private Image bg;
	
    [HideInInspector]
	public Image secJianTou;
	
    [HideInInspector]
	public Image secBg;

    [HideInInspector]
	public Text btnName;

    [HideInInspector]
	public GameObject Content;

    private Button btn;

	private GameObject TaskUI;

	private int ButtonID;

	private int CurrentSmallButtonID;
	
    private int _smallBtnNum;

	private bool _ToggleState;

	/// <summary>
	/// Starts at -1; the setter only stores new values.
	/// </summary>
	private int smallIndex = -1;
	
    [HideInInspector]
	public List<SmallButton> SmallList = new List<SmallButton>();
	
	/// <summary>
	/// The four public references are filled here, so they are null before Awake runs.
	/// </summary>
	private void Awake()
	{
		this.bg = base.transform.Find("bg").GetComponent<Image>();
		this.secJianTou = base.transform.Find("sec01").GetComponent<Image>();
		this.secBg = base.transform.Find("sec02").GetComponent<Image>();
		this.btnName = base.transform.Find("Text").GetComponent<Text>();
        this.Content = base.transform.Find("Content").gameObject;
        this.TaskUI = base.transform.Find("TaskUI").gameObject;
        LanguagesManager.Instance.SetTextsInChildren(base.transform);
	}
	
    /// <summary>
    /// Write-only; it only shows or hides the TaskUI child.
    /// </summary>
    public bool TaskUIStat
	{
		set
		{
			this.TaskUI.SetActive(value);
		}
	}
	
    /// <summary>
    /// A button without children never expands, so an empty Content is not shown.
    /// </summary>
    public void BtnOnClick()
	{
		if (this.Content.transform.childCount > 0)
		{
			this.Content.SetActive(!this.Content.activeSelf);
		}
	}
	
    public void SetContent(bool isShow)
	{
		if (this.Content.transform.childCount > 0)
		{
			this.Content.SetActive(isShow);
		}
	}
	
    /// <summary>
    /// Selecting shows the secBg highlight and switches the label to a lighter blue; deselecting
    /// restores the dimmer blue.
    /// </summary>
    public bool ToggleState
	{
		get
		{
			return this._ToggleState;
		}
		set
		{
			this._ToggleState = value;
			this.secBg.gameObject.SetActive(this._ToggleState);
			if (this._ToggleState)
			{
                float r = 220f / 255f;
                float g = 233f / 255f;
                float b = 250f / 255f;
				this.btnName.color = new Color(r, g, b, 1f);
			}
			else
			{
				float r = 158f / 255f;
				float g = 186f / 255f;
				float b = 239f / 255f;
				this.btnName.color = new Color(r, g, b, 1f);
			}
		}
	}
	
    public int SmallIndex
	{
		get
		{
			return this.smallIndex;
		}
		set
		{
			if (value != this.smallIndex)
			{
				this.smallIndex = value;
			}
		}
	}
	
    public int SmallBtnNum
	{
		get
		{
			return this._smallBtnNum;
		}
		set
		{
			this._smallBtnNum = value;
		}
	}
	
    public int ButtonId
	{
		get
		{
			return this.ButtonID;
		}
		set
		{
			this.ButtonID = value;
		}
	}
	
    /// <summary>
    /// Duplicates are ignored, so each SmallButton appears in SmallList at most once.
    /// </summary>
    public void AddSmallButton(SmallButton temp)
	{
		if (!this.SmallList.Contains(temp))
		{
			this.SmallList.Add(temp);
		}
	}
	
}
