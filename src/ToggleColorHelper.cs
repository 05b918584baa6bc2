/*
 * Tints a Toggle's label with highColor when on and normalColor when off. Awake gets the Toggle on
 * this object and, if label is unassigned, falls back to a child named Label. It then applies the
 * current state at once and subscribes to changes; OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleColorHelper : MonoBehaviour
{
    public Text label;
    Toggle tglColor;
    public Color normalColor = new Color(0.73333335f, 0.85882354f, 0.9529412f);
    public Color highColor = new Color(0.0627451f, 0.20392157f, 0.3647059f);

    void Awake()
    {
        tglColor = transform.GetComponent<Toggle>();
        checkLabel();
        InitListener();
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
    public void InitListener()
    {
        if (tglColor == null)
        {
            return;
        }
        tglChangeValue(tglColor.isOn);
        // Removing before adding keeps a repeated InitListener call from registering the handler
        // twice.
        tglColor.onValueChanged.RemoveListener(tglChangeValue);
        tglColor.onValueChanged.AddListener(tglChangeValue);
    }
    void OnDestroy()
    {
        if (tglColor != null)
        {
            tglColor.onValueChanged.RemoveListener(tglChangeValue);
        }
    }

    void tglChangeValue(bool isOn)
    {
        if (label == null)
        {
            return;
        }
        Color removeToggleClr = isOn?highColor:normalColor;
        label.color = removeToggleClr;

    }

    void checkLabel()
    {
        if (label == null && tglColor != null)
        {
            Transform tranLabel = findLabel(transform);
            if (tranLabel!=null)
            {
                label = tranLabel.GetComponent<Text>();
            }
        }
    }

    Transform findLabel(Transform t)
    {
        if (t==null)
        {
            return null;
        }
        // The search is depth-first: each child's name is checked, then its subtree is searched
        // before the next sibling. The first match in that order wins, and the starting transform
        // itself is never tested.
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.name=="Label")
            {
                return c;
            }
            Transform found = findLabel(c);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
