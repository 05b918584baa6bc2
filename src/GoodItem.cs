/*
 * Drives a goods entry whose Icon, Name and Count children and own Toggle are looked up on first
 * use and then cached. Each setter does nothing when its child is missing.
 */
using UnityEngine;
using UIFramework;
using UnityEngine.UI;
using TeldeRia.Common.Manager;

public class GoodItem : MonoBehaviour
{
	/// <summary>
	/// The reward toggle.
	/// </summary>
	[HideInInspector]
	private Toggle togSelect;

	private Text txtCount;
	private Text txtName;
	private Image imgIcon;

	public void SetIcon (string spriteName, string atlasName = "goods")
	{
		TryGetImageIcon ();
		if (null == imgIcon) {
			return;
		}
		MeltaZoLoadAysnMgr.Instance.OnLoadSprite (imgIcon, atlasName, spriteName);
	}

	public void SetName(string name)
	{
		TryGetTextName ();
		if (null == txtName) {
			return;
		}

		txtName.text = name;
	}
	public void SetCount (int count)
	{
		TryGetTextCount ();
		if (null == txtCount) {
			return;
		}
		string text = string.Empty;
		// Counts of one or less show blank: 5 becomes "5", while 1 or 0 become an empty string.
		if (count > 1) {
			text = count.ToString ();
		}
		SetCount (text);
	}

	/// <summary>
	/// Writes only if txtCount was resolved earlier, for example by SetCount(int); it never looks
	/// the child up itself.
	/// </summary>
	public void SetCount (string content)
	{
		if (null == txtCount) {
			return;
		}
		txtCount.text = content;
	}
	/// <summary>
	/// 获得切换组件
	/// </summary>
	/// <returns>The tog select.</returns>
	public Toggle TryGetToggleSelect ()
	{
		if (null == togSelect){
		
			togSelect = transform.GetComponent<Toggle>();
		}
		
		return togSelect;
	}

	/// <summary>
	/// Try the Name text.
	/// </summary>
	/// <returns>The name.</returns>
	private Text TryGetTextName()
	{
		// Only a non-null result is kept, so a missing Name child is searched for again on each
		// call.
		if (null == txtName) {
			txtName = TryGetComponent<Text> (this.transform, "Name");
		}
		return txtName;
	}
	private Image TryGetImageIcon()
	{
		if (null == imgIcon) {
			imgIcon = TryGetComponent<Image> (this.transform, "Icon");
		}
		return imgIcon;
	}

	private Text TryGetTextCount()
	{
		if (null == txtCount) {
			txtCount = TryGetComponent<Text> (this.transform, "Count");
		}
		return txtCount;
	}

	/// <summary>
	/// Trys the component.
	/// </summary>
	/// <returns>The component.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="path">Path.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	private T TryGetComponent<T>(Transform parent, string path) where T : Component
	{
		// Find takes a path relative to parent, so nested children can be reached with
		// slash-separated paths.
		Transform itemTransform = parent.Find (path);
		if (null == itemTransform) {
			return null;
		}

		return itemTransform.GetComponent<T> ();
	}
}
