using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 按钮缩放 。放在被缩放物体上
/// </summary>
public class PointerSenderScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// 按下时触发
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        GlobalMethod.PlayButtonDown(this.transform);
    }

    /// <summary>
    /// 松开时触发
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        GlobalMethod.PlayButtonUp(this.transform);
    }
}
