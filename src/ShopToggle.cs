/*
 * Toggle that keeps an integer id and writes its name into the child Label text found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopToggle : NKMonoBehaviour
{
    private int toggleID;
    public int ToggleID
    {
        get { return toggleID; }
        set { toggleID = value; }
    }

    private string toggleName;
    public string ToggleName
    {
        get { return toggleName; }
        set
        {
            // Only valid after Awake, which assigns text.
            text.text = value;
            toggleName = value;
        }
    }

    private Text text;
    void Awake()
    {
        text = transform.Find("Label").GetComponent<Text>();
    }
}
