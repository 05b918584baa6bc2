/*
 * Ties this context to UIType.CountDownView so UISystem can open it.
 */
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class CountDownContext: BaseContext
{
	public CountDownContext():
		base(UIType.CountDownView)
	{
			
	}
}
