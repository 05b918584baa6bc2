/*
 * Sends a click to the guide manager by object name: img_black calls PlayAgainAnim and tr_textPart
 * calls PlayClickFirstGuide; other names do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GuideClickOtherArea: MonoBehaviour, IPointerClickHandler {
	public void OnPointerClick(PointerEventData eventData)
	{
		if (gameObject.name.Contains("img_black"))
		{
            UISystem.guideManager.PlayAgainAnim();
		}
		else if (gameObject.name.Contains("tr_textPart"))
		{
			UISystem.guideManager.PlayClickFirstGuide();
		}
	}
}
