/*
 * Holds a selectable map list entry with a map code, position, NPC id and tag, and shows its name
 * in a ShowText child. Clicking the entry calls Select on every MapItem under content, which hides
 * each one's highlight, and then shows its own highlight, so only one entry stays marked.
 */
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class MapItem : BaseView
{
    int mapcode;
    int mapposx;
    int mapposy;

    private int _NpcID;

    public int MapCode
    {
        get { return mapcode; }
        set { mapcode = value; }
    }

    Text showText;

    public int NpcID
    {
        get { return _NpcID; }
        set { _NpcID = value; }
    }

    public string NameText
    {
        // The Text is found on first access and cached for both the getter and the setter.
        get { if (showText == null) showText = transform.Find("ShowText").GetComponent<Text>(); return showText.text; }
        set { if (showText == null) showText = transform.Find("ShowText").GetComponent<Text>(); showText.text = value; }
    }

    private string _tag;

    public string Tag
    {
        get { return _tag; }
        set { _tag = value; }
    }

    public int Mapposx
    {
        get { return mapposx; }
        set { mapposx = value; }
    }

    public int Mapposy
    {
        get { return mapposy; }
        set { mapposy = value; }
    }

    private Button btnButton;
    public GameObject content;
    public Image SelectImage;

    // Use this for initialization
    void Start()
    {
        btnButton = gameObject.GetComponent<Button>();
        SelectImage = transform.Find("Image").gameObject.GetComponent<Image>();
        btnButton.onClick.AddListener(() =>
        {
            for (int i = 0; i < content.transform.childCount; i++)
            {
                // Every child of content must carry a MapItem, because GetComponent's result is
                // used without a null check.
                content.transform.GetChild(i).GetComponent<MapItem>().Select();
            }

            SelectImage.gameObject.SetActive(true);
        });
    }

    public void SetText(string s)
    {
        // Looks up ShowText on each call instead of using the cached field.
        transform.Find("ShowText").GetComponent<Text>().text = s;
    }

    public void Select()
    {
        SelectImage.gameObject.SetActive(false);
    }
}
