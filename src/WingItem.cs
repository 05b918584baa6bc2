/*
 * A selectable wing entry in a UI list: Awake caches the two child images, the goodsId setter
 * loads the icon, the isSelect setter toggles the highlight, and closing greys the icon. A pointer
 * click passes this item to the ClickItem handler. Setters that touch the images work only after
 * Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public delegate void ClickWingItemEventHandler(WingItem wingItem);

public class WingItem : NKMonoBehaviour, IPointerClickHandler {
    public ClickWingItemEventHandler ClickItem;

    private Image selectBg;
    private Image wingImage;
    private string wingName;
    private int wingId;
    private int tag;
    private bool _IsOpen = false;
    private int goodId =0;

    void Awake() {
        // Both children must exist under these exact names, or Awake throws a
        // NullReferenceException.
        selectBg = transform.Find("selectBg").GetComponent<Image>();
        wingImage = transform.Find("wingImage").GetComponent<Image>();
    }

    public string WingName {
        get {
            return wingName;
        }
        set {
            wingName = value;
        }
    }

    public int WingID {
        get {
            return wingId;
        }
        set {
            wingId = value;
        }
    }

    public int Tag {
        get {
            return tag;
        }
        set {
            tag = value;
        }
    }


    public bool isSelect {
        set {
            selectBg.gameObject.SetActive(value);
        }
    }

    public bool IsOpen {
        get {
            return _IsOpen;
        }
        set {
            _IsOpen = value;
            if (_IsOpen==true)
            { 
            
            }
            else
            {
                // Each closed assignment builds a fresh grey-shader material and copies the icon's
                // current texture into it.
                Material myMat = new Material(Shader.Find("SelneVo/UI/Default-Gray"));
                myMat.mainTexture = wingImage.mainTexture;
                wingImage.material = myMat;
            }
        }
    }

    public int goodsId {
        set 
        {
            goodId = value;
            // The icon sprite is looked up in "goods", using the id's decimal text as its name.
            GlobalMethod.AsynLoadSprite(wingImage, "goods", goodId.ToString(), false);
        }
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        // Without a subscriber, clicks are ignored.
        if (ClickItem != null) {
            ClickItem(this);
        }
    }
}
