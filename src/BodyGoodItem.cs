/*
 * Fills one clickable slot with a goods item. SetGood stores the data, looks up its table entry by
 * GoodsID and switches the high-quality effect, then redraws the icon, the quality frame and the
 * Img_Bad marker. An empty slot, or an ID missing from the table, only hides the marker.
 * SetEquipBg puts a placeholder sprite in an empty slot, and a click opens tips for the item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;

public class BodyGoodItem : MonoBehaviour, IPointerClickHandler
{
    private Image _imgFix;
    private Image _imgIcon;
    private Image _imgQulity;
    private Transform _highQuality;
    private GoodNode node;
    /// <summary>
    /// Set only by SetGood; null means the slot is empty.
    /// </summary>
    public GoodsData GoodInfo { get; private set; }
    private CanvasGroup itemCg;
    /// <summary>
    /// Fetches the CanvasGroup on first use if Awake has not stored it yet.
    /// </summary>
    public CanvasGroup ItemCG
    {
        get
        {
            if (itemCg == null)
            {
                itemCg = transform.GetComponent<CanvasGroup>();
            }
            return itemCg;
        }
    }

    void Awake()
    {
        itemCg = transform.GetComponent<CanvasGroup>();
        _imgFix = transform.Find("Img_Bad").GetComponent<Image>();
        _imgIcon = transform.Find("Icon").GetComponent<Image>();
        _imgQulity = transform.Find("Quality").GetComponent<Image>();
        _highQuality = transform.Find("ui_item_zi");
    }

    public void SetGood(GoodsData data)
    {
        GoodInfo = data;
        if (data != null)
        {
            // The table entry supplies the icon code and the MaxStrong value used further down.
            node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);

            // Only quality values 4 and 5 turn on the high-quality effect.
            if (_highQuality != null)
                _highQuality.gameObject.SetActive(data.Quality == 5 || data.Quality == 4); //需求变更，鸿品为红紫色
        }
        else
        {
            if (_highQuality != null)
                _highQuality.gameObject.SetActive(false);
            node = null;
        }
        setBodyItemInfo();
    }

    void setBodyItemInfo()
    {
        // Without data or a table entry, the icon and quality image are left untouched and only
        // the marker is hidden.
        if (GoodInfo == null || node == null)
        {
            setUnAlive();
            return;
        }
        setIcon();
        setQuality();
        setFixState();
    }

    void setUnAlive()
    {
        if (_imgFix != null)
        {
            _imgFix.gameObject.SetActive(false);
        }
    }


    public void SetEquipBg(string IconCode)
    {
        // The background fills only an empty slot; when goods are present or no code is given,
        // nothing changes.
        if (string.IsNullOrEmpty(IconCode) || GoodInfo != null) { return; }

        _imgIcon.gameObject.SetActive(false);
        // The placeholder sprite comes from the pack set and is drawn in the quality image, with
        // the icon kept hidden.
        _imgQulity.LoadSprite("pack", IconCode);
        _highQuality.gameObject.SetActive(false);
    }

    void setIcon()
    {
        if (null != _imgIcon)
        {
            _imgIcon.gameObject.SetActive(true);
            _imgIcon.LoadSprite("goods", node.IconCode);
        }
    }
    void setFixState()
    {
        // A jail_end_time of 0 never shows the marker here; any other value shows it while that
        // value is greater than the local tick divided by 1000.
        if (GoodInfo.jail_end_time != 0 && GoodInfo.jail_end_time > TimeManager.GetCorrectLocalTimeTick() / 1000)
        {
            _imgFix.gameObject.SetActive(true);
        }
        else
        {
            _imgFix.gameObject.SetActive(false);
        }

        // This check runs after the time check and can only turn the marker on: with a MaxStrong
        // of 200, a Strong of 190 or more shows it.
        if (GoodInfo.Strong >= node.MaxStrong * 0.95f)
        {
            _imgFix.gameObject.SetActive(true);
        }
    }
    void setQuality()
    {
        _imgQulity.gameObject.SetActive(true);
        GlobalMethod.GetQualityLine(GoodInfo.Quality, _imgQulity);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GoodInfo != null)
        {
            // Opens tips for this item, marked as sent from the body slot; an empty slot ignores
            // the click.
            UISystem.Push(new TipsContext(new TipsData(GoodInfo, TipsSender.Body)), false);
        }
    }
}
