/*
 * Forwards press and release on this Button to GlobalMethod.PlayButtonDown and PlayButtonUp for
 * its transform, and skips both while the Button is not interactable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 按钮缩放 。放在Button上、
/// </summary>
public class ButtonScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    Button btnScale;
    Button.ButtonClickedEvent buttonClickedEvent;

    void Awake()
    {
        btnScale = GetComponent<Button>();
    }

    /// <summary>
    /// 按下时触发
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Checks only the Button's own interactable flag, unlike IsInteractable, which also
        // honours parent CanvasGroups.
        if (btnScale.interactable)
        {
            GlobalMethod.PlayButtonDown(this.transform);
        }
    }

    /// <summary>
    /// 松开时触发
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (btnScale.interactable)
        {
            GlobalMethod.PlayButtonUp(this.transform);
        }
    }
} 
