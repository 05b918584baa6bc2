/*
 * One selectable fixed gift message. It shows the localized text of a config key, and a wide click
 * area flips its toggle, with a checkmark that follows the toggle state. The cell then either asks
 * the parent GiftMessageView to open the diamond-cost input, or passes the message key back to the
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;

using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;


public class FixedGiftMessageCell : MonoBehaviour
{
    /// <summary>
    /// 固定语句的一句话
    /// </summary>
    private Text TextContent;
    /// <summary>
    /// 此按钮扩大了点击范围
    /// </summary>
    private Button ButtonSelect;
    /// <summary>
    /// 是否为消耗钻石的语句
    /// </summary>
    public bool IsConsume = false;
    private Toggle togSelect;
    private Image ImageSelect;
    private GiftMessageView m_Parent;

    /// <summary>
    /// Excel中存的文本内容
    /// </summary>
    private string m_Content = string.Empty;
    public string Content
    {
        set
        {
            m_Content = value;

            // If this is set before Awake, only the key is stored, because TextContent is still
            // null and the text is not updated.
            if (null != TextContent)
            {
                TextContent.text = GameGlobal.GetLang(value);
            }
        }
    }

    public GiftMessageView Parent
    {
        set
        {
            m_Parent = value;
        }
    }

    void Awake()
    {
        TextContent = transform.Find("TextContent").GetComponent<Text>();

        ButtonSelect = transform.Find("ButtonSelect").GetComponent<Button>();
        ButtonSelect.onClick.AddListener(OnClickButtonSelect);

        togSelect = transform.GetComponent<Toggle>();
        ImageSelect = transform.Find("ImageSelect").GetComponent<Image>();
        ImageSelect.gameObject.SetActive(false);
        togSelect.onValueChanged.AddListener((isOn) =>
        {
            ImageSelect.gameObject.SetActive(isOn);
        });

    }

    private void OnClickButtonSelect()
    {
        // The toggle is flipped before the parent is notified; with no parent set, only the
        // checkmark changes.
        togSelect.isOn = !togSelect.isOn;

        if (null != m_Parent)
        {
            if (IsConsume)
            {
                // The parent keeps this cell so that the consume input view can act on it.
                m_Parent.m_FixedGiftMessageCellCustom = this;
                m_Parent.ShowConsumeInputView(true);
            }
            else
            {
                // The raw config key is passed to the parent, not the localized text.
                m_Parent.SetGigtMessage(m_Content);
            }
        }
    }
}
