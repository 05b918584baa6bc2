/*
 * Shows a pressed highlight on a quick-potion row while a pointer is held on it, and toggles the
 * row's tip icon. Awake caches the child named "seclect", which pointer down shows and pointer up
 * hides. Start registers an activity tip callback, and only the first sibling under the parent
 * applies it.
 */
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.EventSystems;

public class QuickLiquidItem : MonoBehaviour, IPointerDownHandler,IPointerUpHandler
{
    private Transform _seclectRoot;
    GameObject quickCureTipIcon;

    void Awake()
    {
        _seclectRoot = transform.Find("seclect");
    }
    
    void Start()
    {
        quickCureTipIcon = transform.Find("ActivityTipIcon").gameObject;
        GameActivityTipsManager.RegActivityTipItem((int)ActivityTipType.QuickCureIcon, (int s, ActivityTipItem e) =>
        {
            if (quickCureTipIcon != null && transform.GetSiblingIndex() == 0)
            {
                quickCureTipIcon.gameObject.SetActive(e.IsActive);
            }
        }, true, false);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _seclectRoot.gameObject.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _seclectRoot.gameObject.SetActive(true);
    }

}
