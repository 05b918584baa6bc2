/*
 * A small selectable tab button that caches its selection image, label and task marker on Awake
 * and switches the label colour with its selection state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmallButton : MonoBehaviour
{
	[HideInInspector]public GameObject GO;
	[HideInInspector]public Image Seclect;
	[HideInInspector]public Text Name;
	int SmButtonId;
	GameObject TaskUI;
	public string NeedTypesStr;

	void Awake()
	{
		GO = gameObject;
		Seclect = transform.Find("sec").GetComponent<Image>();
		Name = transform.Find("Text").GetComponent<Text>();
		TaskUI = transform.Find("TaskUI").gameObject;
		LanguagesManager.Instance.SetTextsInChildren(transform);
	}

	public bool TaskUIStat
	{
		set
		{
			if(null != TaskUI)
			{
				TaskUI.SetActive(value);
			}
		}
	}

	public void SetSeclected(bool active)
	{
		Seclect.gameObject.SetActive(active);
		if (active)
		{
            // Hex bytes divided by 255 give colour channels, e.g. 0xDC is 220/255 ≈ 0.86. Selected
            // labels use the lighter colour.
            float r = (float)0xDC / 0xff;
            float g = (float)0xE9 / 0xff;
            float b = (float)0xFA / 0xff;
			Name.color = new Color(r, g, b, 1);
		}
		else
		{
            float r = (float)0x61 / 0xff;
            float g = (float)0x7D / 0xff;
            float b = (float)0xA3 / 0xff;
            Name.color = new Color(r, g, b, 1);
		}
	}

	public bool IsSeclected()
	{
		// Selection is read back from the indicator's active flag, so no separate field stores it.
		return Seclect.gameObject.activeSelf;
	}
	public int SmallButtonId
	{
		get
		{
			return SmButtonId;
		}
		set
		{
			SmButtonId = value;
		}
	}
}
