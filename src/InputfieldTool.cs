/*
 * On select, waits one frame, then moves the caret to the end of the text without extending a
 * selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TeldeRia.Common;

public class InputfieldTool :  NKMonoBehaviour,  ISelectHandler 
{
	public void OnSelect(BaseEventData eventData)
	{
		StartCoroutine(MoveTextEnd());
	}

	IEnumerator MoveTextEnd()
	{
		yield return null;
		GetComponent<InputField>().MoveTextEnd(false);
	}
}
