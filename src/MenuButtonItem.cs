/*
 * Holds one menu entry's id, label and payload for MenuBox; SetData needs the label Text that
 * Awake caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonItem : MonoBehaviour
{
    [HideInInspector]
    public int Id;
    [HideInInspector]
    public Text BtnName;
    [HideInInspector]
    public object Value;

    void Awake()
    {
        BtnName = this.transform.Find("Text").GetComponent<Text>();
    }

    public void SetData(string name,int id,object value)
    {
        BtnName.text = name;
        Id = id;
        Value = value;
    }
}
