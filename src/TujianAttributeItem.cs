/*
 * Shows one attribute's name and value in two child Texts found in Awake. The write-only Name and
 * Lv properties store the string and update the matching Text, so they must not be set before
 * Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class TujianAttributeItem : MonoBehaviour
{
    private Text AttributeName;           //属性名称

    private Text Attributelv;             //属性数值

    private string name, lv;

    public void Awake()
    {
        AttributeName = transform.Find("AttributeName").GetComponent<Text>();
        Attributelv = transform.Find("Attributelv").GetComponent<Text>();
    }
    public string Name
    {
        set
        {
            name = value;
            AttributeName.text = value;

        }
    }
    public string Lv
    {
        set
        {
            lv = value;
            Attributelv.text = value;
        }
    }


}
