/*
 * Shows one row of set attributes as a toggle, with text built from the attribute values at the
 * current level. Setting DefaultData builds the text and the id list from the config attributes
 * and sets the toggle state from WashType. A caller may fill SubstituteAttrList, and after that
 * RefreshDescription and SwitchLevel use the substitutes in place of the defaults.
 * GetCurrentShowAttrIdList exposes the ids behind the text most recently built by InitDescription
 * or RefreshDescription.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using System.Collections.Generic;

public class MagicWeaponSetPropertyItem : MonoBehaviour
{
    private Transform _backGround;
    private string _currentDescription;
    private string _ancientDescription;
    private Text _description;
    private Text _tag;
    private Toggle _toggle;
          
    private FabaoSetAttrData _defaultData; // 配表数据
    private FabaoSetAttrData _substituteData; // 洗练的替代属性
    /// <summary>
    /// The level is 1-based: level n reads AttrNum[n - 1].
    /// </summary>
    private int _level = 1; // 下表从1开始
    /// <summary>
    /// Filled from outside. While it is empty, SwitchLevel uses DefaultData, and RefreshDescription
    /// does nothing.
    /// </summary>
    public List<FabaoAttrDataItem> SubstituteAttrList = new List<FabaoAttrDataItem>();
    /// <summary>
    /// Holds each shown attribute id and, when it is nonzero, that attribute's attach id.
    /// </summary>
    private List<int> _currentShowAttrIdList = new List<int>();
     

    public Toggle PropertyToggle
    {
        get { return _toggle; }
    }

    /// <summary>
    /// The setter rebuilds the text and the toggle state at once, so _level should be set
    /// beforehand if the first text is meant for another level.
    /// </summary>
    public FabaoSetAttrData DefaultData
    {
        get { return _defaultData; }

        set
        {
            _defaultData = value;
            InitItem();
        }
    }

    public FabaoSetAttrData SubstituteData
    {
        get { return _substituteData; }

        set
        {
            _substituteData = value;
        }
    }

    /// <summary>
    /// Acts only on a change, so setting 1 on a new row does nothing. With no substitutes,
    /// DefaultData must already be set because SwitchLevel reads it.
    /// </summary>
    public int Level
    {
        set
        {
            if (_level != value)
            {
                _level = value;
                SwitchLevel();
            }
        }
    }


    private void Awake()
    {
        _backGround = transform.Find("Background");
        _tag = transform.Find("Text").GetComponent<Text>();
        _description = transform.Find("Label").GetComponent<Text>();
        _toggle = transform.GetComponent<Toggle>();


        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    private void Update()
    {

    }

    public void SetToggleIsOn(bool isOn)
    {
        _toggle.isOn = isOn;


    }

    public void SetToggleGroup(ToggleGroup toggleGroup)
    {
        _toggle.group = toggleGroup;
    }


    #region 自己
    private void InitItem()
    {
        InitDescription();
        InitState();
    }

    private void InitDescription()
    {
        _currentDescription = string.Empty;
        _ancientDescription = string.Empty;
        _currentShowAttrIdList.Clear();
        foreach (var item in _defaultData.AttrsList)
        {
            // An attribute with too few values is skipped with a hint. For example, at level 3 an
            // AttrNum of length 2 is skipped, while length 3 uses AttrNum[2].
            if (item.AttrNum.Length >= _level)
            {
                _currentDescription += string.Format(GameGlobal.GetLang(item.AttrDescribe), item.AttrNum[_level - 1]);
                _currentDescription += MagicWeaponManager.Instance.GetAttachAttr(item, _level); // 附加属性

                _currentShowAttrIdList.Add(item.AttrId);
                // An AttachID of 0 adds nothing to the id list.
                if(item.AttachID != 0)
                {
                    _currentShowAttrIdList.Add(item.AttachID);
                }
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("error: 表里没配！"));
            }

        }
        _description.text = _currentDescription;
    }

    // 替代属性
    public void RefreshDescription(bool showAncient)
    {
        if (SubstituteAttrList.Count == 0)
            return;

        // The previous text becomes the old text. After two calls in a row, the old text is
        // therefore the first substitute text, not the default.
        _ancientDescription = _currentDescription;
        _currentDescription = string.Empty;
        _currentShowAttrIdList.Clear();
        foreach (var item in SubstituteAttrList)
        {
            if (item.AttrNum.Length >= _level)
            {
                _currentDescription += string.Format(GameGlobal.GetLang(item.AttrDescribe), item.AttrNum[_level - 1]);
                _currentDescription += MagicWeaponManager.Instance.GetAttachAttr(item, _level); // 附加属性

                _currentShowAttrIdList.Add(item.AttrId);
                if (item.AttachID != 0)
                {
                    _currentShowAttrIdList.Add(item.AttachID);
                }
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("error: 表里没配！"));
            }
        }


        // When true, the old text is shown in grey above the new text; otherwise only the new text
        // is shown.
        if (showAncient)
        {
            // 展示古老属性和新属性
            _description.text = string.Format("<color=#787E84FF>{0}</color>\n{1}", _ancientDescription, _currentDescription);
        }

        else
        {
            // 只展示新属性
            _description.text = _currentDescription;
        }
    }

    /// <summary>
    /// Rebuilds only the text for the new level. _currentShowAttrIdList keeps the ids from the last
    /// InitDescription or RefreshDescription.
    /// </summary>
    private void SwitchLevel()
    {
        _currentDescription = string.Empty;

        if (SubstituteAttrList.Count == 0)
        {
            foreach (var item in _defaultData.AttrsList)
            {
                if (item.AttrNum.Length >= _level)
                {
                    _currentDescription += string.Format(GameGlobal.GetLang(item.AttrDescribe), item.AttrNum[_level - 1]);
                    _currentDescription += MagicWeaponManager.Instance.GetAttachAttr(item, _level); // 附加属性
                }
                else
                {
                    HintMsgView.Hint(GameGlobal.GetLang("error: 表里没配！"));
                }

            }
            _description.text = _currentDescription;
        }

        else
        {
            foreach (var item in SubstituteAttrList)
            {
                if (item.AttrNum.Length >= _level)
                {
                    _currentDescription += string.Format(GameGlobal.GetLang(item.AttrDescribe), item.AttrNum[_level - 1]);
                    _currentDescription += MagicWeaponManager.Instance.GetAttachAttr(item, _level); // 附加属性
                }
                else
                {
                    HintMsgView.Hint(GameGlobal.GetLang("error: 表里没配！"));
                }
            }
            _description.text = _currentDescription;
        }
    }

    private void InitState()
    {
        // WashType 1 shows the background, hides the tag and makes the toggle interactable; any
        // other value does the reverse.
        if (_defaultData.WashType == 1)
        {
            _backGround.gameObject.SetActive(true);
            _tag.gameObject.SetActive(false);
            _toggle.interactable = true;
 
        }
        else
        {
            _backGround.gameObject.SetActive(false);
            _tag.gameObject.SetActive(true);
            _toggle.interactable = false;
 
        }
    }

    /// <summary>
    /// Returns the live list, which InitDescription and RefreshDescription clear and refill, so a
    /// caller holding it sees those changes.
    /// </summary>
    public List<int> GetCurrentShowAttrIdList()
    {
        return _currentShowAttrIdList;
    }

    #endregion
}
