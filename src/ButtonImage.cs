/*
 * Shows selectedImage while the pointer is held on this object's Button and hides it on release,
 * but only while the Button is interactable. A Button must be on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonImage : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// 设置选中时图片
    /// </summary>
    public Image selectedImage;

    /// <summary>
    /// 按下时触发
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {

        // GetComponent runs on each event, so Button changes made at runtime are picked up.
        if (GetComponent<Button>().IsInteractable() && selectedImage != null)
        {
            selectedImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 松开时触发
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (GetComponent<Button>().IsInteractable() && selectedImage != null)
        {
            selectedImage.gameObject.SetActive(false);
        }
    }
}
