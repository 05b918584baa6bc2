/*
 * Holds the Chinese and Thai fonts that LanguagesManager reads from a prefab instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationTool : MonoBehaviour 
{
	public Font chFont;
	public Font taiFont;
	
}
