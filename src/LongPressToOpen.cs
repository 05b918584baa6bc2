/*
 * Opens the quick liquid view once the pointer has been held down for pressTime seconds; releasing
 * earlier cancels it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LongPressToOpen : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler
{
    public float pressTime = 1f;

    public void OnPointerDown(PointerEventData eventData)
    {
        base.StartCoroutine("PressToOpen");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        base.StopCoroutine("PressToOpen");
    }

    /// <summary>
    /// Started and stopped by name, so releasing the pointer cancels the wait before the push.
    /// </summary>
    private System.Collections.IEnumerator PressToOpen()
    {
        yield return new WaitForSeconds(this.pressTime);
        UISystem.Push(new QuickLiquidContext(), false);
    }
}
