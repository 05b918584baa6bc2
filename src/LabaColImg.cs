/*
 * Shows one reel symbol in two states, normal and blurred, by changing which child object is
 * active. LabaColImg supplies SetValue, SwitchToNormal and SwitchToBlur as empty virtual hooks.
 * LabaColImgBuff shows a single sprite pair, and LabaColImgNum builds up to three digit images
 * plus a character image from a resource string. In both subclasses SetValue loads the sprites and
 * leaves the normal state showing, and the Switch methods then only toggle the child objects.
 * Child Images are found by name the first time a property is read and cached after that.
 */
using TeldeRia;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base type whose hooks all do nothing, so a plain LabaColImg ignores value and state changes.
/// </summary>
public class LabaColImg : MonoBehaviour
{
    public LabaColImg() { }
    void Start ()
	{	
	}

    void Update()
    {
    }

    public virtual void SwitchToNormal()
    {
    }

    public virtual void SwitchToBlur()
    {
    }

    public virtual void SetValue(LaBaResource resConfig)
    {
    }
}

/// <summary>
/// Symbol made of one "Normal" and one "Blur" child Image.
/// </summary>
public class LabaColImgBuff : LabaColImg
{
    Image _imgNormal;
    Image _imgBlur;

    /// <summary>
    /// Looked up on first access and cached; throws if the "Normal" child or its Image is missing.
    /// </summary>
    public Image ImgNormal
    {
        get
        {
            if (_imgNormal == null)
            {
                _imgNormal = transform.Find("Normal").GetComponent<Image>();
            }
            return _imgNormal;
        }
    }

    public Image ImgBlur
    {
        get
        {
            if (_imgBlur == null)
            {
                _imgBlur = transform.Find("Blur").GetComponent<Image>();
            }
            return _imgBlur;
        }
    }

    public LabaColImgBuff() { }

    void Start ()
	{	
	}

    void Update()
    {
    }

    /// <summary>
    /// The blurred sprite is named as the normal one plus "-hu"; both come from the "LabaBuff"
    /// group, and the normal image is shown first.
    /// </summary>
    public override void SetValue(LaBaResource resConfig)
    {
        LanguagesManager.Instance.OnLoadSprite(ImgNormal, "LabaBuff", resConfig.Resources, true, true);
        LanguagesManager.Instance.OnLoadSprite(ImgBlur, "LabaBuff", resConfig.Resources + "-hu", true, true);
        ImgNormal.gameObject.SetActive(true);
        ImgBlur.gameObject.SetActive(false);
    }

    /// <summary>
    /// The base call does nothing, so the state is set entirely by the two SetActive calls.
    /// </summary>
    public override void SwitchToNormal()
    {
        base.SwitchToNormal();
        ImgNormal.gameObject.SetActive(true);
        ImgBlur.gameObject.SetActive(false);
    }

    public override void SwitchToBlur()
    {
        base.SwitchToBlur();
        ImgNormal.gameObject.SetActive(false);
        ImgBlur.gameObject.SetActive(true);
    }
}

/// <summary>
/// Number-style symbol with a "Normal" and a "Blur" root, each holding Number0, Number1, Number2
/// and a Character image.
/// </summary>
public class LabaColImgNum : LabaColImg
{
    Transform _rootNormal;
    Transform _rootBlur;

    Image _imgNormalNum0;
    Image _imgNormalNum1;
    Image _imgNormalNum2;
    Image _imgNormalChar;

    Image _imgBlurNum0;
    Image _imgBlurNum1;
    Image _imgBlurNum2;
    Image _imgBlurChar;
    #region 属性
    /// <summary>
    /// The roots are what SwitchToNormal and SwitchToBlur toggle; the digit images beneath them are
    /// enabled or disabled per value.
    /// </summary>
    public Transform RootNormal
    {
        get
        {
            if (_rootNormal == null)
            {
                _rootNormal = transform.Find("Normal");
            }
            return _rootNormal;
        }
    }

    public Transform RootBlur
    {
        get
        {
            if (_rootBlur == null)
            {
                _rootBlur = transform.Find("Blur");
            }
            return _rootBlur;
        }
    }

    /// <summary>
    /// Number0 takes the hundreds digit, Number1 the tens and Number2 the last slot; each is found
    /// under its root on first use.
    /// </summary>
    public Image ImgNormalNum0
    {
        get
        {
            if (_imgNormalNum0 == null)
            {
                _imgNormalNum0 = RootNormal.Find("Number0").GetComponent<Image>();
            }
            return _imgNormalNum0;
        }
    }

    public Image ImgNormalNum1
    {
        get
        {
            if (_imgNormalNum1 == null)
            {
                _imgNormalNum1 = RootNormal.Find("Number1").GetComponent<Image>();
            }
            return _imgNormalNum1;
        }
    }

    public Image ImgNormalNum2
    {
        get
        {
            if (_imgNormalNum2 == null)
            {
                _imgNormalNum2 = RootNormal.Find("Number2").GetComponent<Image>();
            }
            return _imgNormalNum2;
        }
    }

    public Image ImgNormalChar
    {
        get
        {
            if (_imgNormalChar == null)
            {
                _imgNormalChar = RootNormal.Find("Character").GetComponent<Image>();
            }
            return _imgNormalChar;
        }
    }

    public Image ImgBlurNum0
    {
        get
        {
            if (_imgBlurNum0 == null)
            {
                _imgBlurNum0 = RootBlur.Find("Number0").GetComponent<Image>();
            }
            return _imgBlurNum0;
        }
    }

    public Image ImgBlurNum1
    {
        get
        {
            if (_imgBlurNum1 == null)
            {
                _imgBlurNum1 = RootBlur.Find("Number1").GetComponent<Image>();
            }
            return _imgBlurNum1;
        }
    }

    public Image ImgBlurNum2
    {
        get
        {
            if (_imgBlurNum2 == null)
            {
                _imgBlurNum2 = RootBlur.Find("Number2").GetComponent<Image>();
            }
            return _imgBlurNum2;
        }
    }

    public Image ImgBlurChar
    {
        get
        {
            if (_imgBlurChar == null)
            {
                _imgBlurChar = RootBlur.Find("Character").GetComponent<Image>();
            }
            return _imgBlurChar;
        }
    }
    #endregion

    public LabaColImgNum() { }

    void Start ()
	{	
	}

    void Update()
    {
    }
	
    /// <summary>
    /// Resources is either "wuxianzhi" or "count|characterSprite"; each branch sets which digits
    /// show, the root offset and the sprites, always for both the normal and the blurred copy.
    /// </summary>
    public override void SetValue(LaBaResource resConfig)
    {
        // This value shows only the character sprite, with every digit hidden and both roots
        // shifted to x = -14.
        if(string.Equals(resConfig.Resources, "wuxianzhi"))
        {
            ImgNormalNum0.gameObject.SetActive(false);
            ImgNormalNum1.gameObject.SetActive(false);
            ImgNormalNum2.gameObject.SetActive(false);

            ImgBlurNum0.gameObject.SetActive(false);
            ImgBlurNum1.gameObject.SetActive(false);
            ImgBlurNum2.gameObject.SetActive(false);
            LanguagesManager.Instance.OnLoadSprite(ImgNormalChar, "LabaNumber", "LB-wjx", true, false);
            LanguagesManager.Instance.OnLoadSprite(ImgBlurChar, "LabaNumber", "LB-wjx-hu", true, false);
            RootNormal.transform.localPosition = new Vector3(-14, 0, 0);
            RootBlur.transform.localPosition = new Vector3(-14, 0, 0);
        }
        else
        {
            // int.Parse throws on a non-numeric count, and a string with no '|' throws when
            // contents[1] is read.
            string[] contents = resConfig.Resources.Split('|');
            int count = int.Parse( contents[0]);

            // Every numeric branch shows Number2, so at least one digit is visible.
            ImgNormalNum2.gameObject.SetActive(true);
            ImgBlurNum2.gameObject.SetActive(true);
            LanguagesManager.Instance.OnLoadSprite(ImgNormalChar, "LabaNumber", contents[1], true, false);
            LanguagesManager.Instance.OnLoadSprite(ImgBlurChar, "LabaNumber", contents[1] + "-hu", true, false);
            // Single digit: only Number2 shows, with the count's own sprite, and the roots move to
            // x = -18.
            if (count<10)
            {
                ImgNormalNum0.gameObject.SetActive(false);
                ImgNormalNum1.gameObject.SetActive(false);

                ImgBlurNum0.gameObject.SetActive(false);
                ImgBlurNum1.gameObject.SetActive(false);

                RootNormal.transform.localPosition = new Vector3(-18, 0, 0);
                RootBlur.transform.localPosition = new Vector3(-18, 0, 0);

                // Digits load through MeltaZoLoadAysnMgr from "laba/LabaNumber", while the
                // character sprite uses LanguagesManager.
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(ImgNormalNum2, "laba/LabaNumber", "LB-zi-" + count.ToString(), true, false);
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(ImgBlurNum2, "laba/LabaNumber", "LB-zi-" + count.ToString() + "-hu", true, false);

            }else if (count < 100)
            {
                // Two digits: Number1 and Number2 show, and the roots move to x = -9.
                ImgNormalNum0.gameObject.SetActive(false);
                ImgNormalNum1.gameObject.SetActive(true);

                ImgBlurNum0.gameObject.SetActive(false);
                ImgBlurNum1.gameObject.SetActive(true);

                RootNormal.transform.localPosition = new Vector3(-9, 0, 0);
                RootBlur.transform.localPosition = new Vector3(-9, 0, 0);

                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(ImgNormalNum2, "laba/LabaNumber", "LB-zi-0" , true, false);
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(ImgBlurNum2, "laba/LabaNumber", "LB-zi-0-hu" , true, false);
                // Number1 gets the tens digit, e.g. 12 / 10 = 1 loads "LB-zi-1", while Number2 was
                // loaded with the "0" sprite above.
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(ImgNormalNum1, "laba/LabaNumber", "LB-zi-" + (count / 10).ToString(), true, false);
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(ImgBlurNum1, "laba/LabaNumber", "LB-zi-" + (count / 10).ToString() + "-hu", true, false);

            }else
            {
                // Three or more digits: all three show and the roots stay at the origin.
                ImgNormalNum0.gameObject.SetActive(true);
                ImgNormalNum1.gameObject.SetActive(true);

                ImgBlurNum0.gameObject.SetActive(true);
                ImgBlurNum1.gameObject.SetActive(true);

                RootNormal.transform.localPosition = Vector3.zero;
                RootBlur.transform.localPosition = Vector3.zero;

                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(ImgNormalNum2, "laba/LabaNumber", "LB-zi-0" , true, false);
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(ImgBlurNum2, "laba/LabaNumber", "LB-zi-0-hu" , true, false);
                // For 250, the tens digit is (250 % 100) / 10 = 5 and the hundreds digit is 250 /
                // 100 = 2, so the sprites are 2, 5 and 0.
                int tensDigit = (count % 100) / 10;
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(ImgNormalNum1, "laba/LabaNumber", "LB-zi-" +tensDigit, true, false);
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(ImgBlurNum1, "laba/LabaNumber", "LB-zi-" + tensDigit + "-hu" , true, false);
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(ImgNormalNum0, "laba/LabaNumber", "LB-zi-" + (count / 100).ToString(), true, false);
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(ImgBlurNum0, "laba/LabaNumber", "LB-zi-" + (count / 100).ToString() + "-hu", true, false);

            }

        }    
        // Whatever the branch, SetValue ends in the normal state.
        RootNormal.gameObject.SetActive(true);
        RootBlur.gameObject.SetActive(false);
    }

    public override void SwitchToNormal()
    {
        base.SwitchToNormal();
        RootNormal.gameObject.SetActive(true);
        RootBlur.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the whole normal root and shows the blur root; the digit visibility chosen by SetValue
    /// is kept inside each root.
    /// </summary>
    public override void SwitchToBlur()
    {
        base.SwitchToBlur();
        RootNormal.gameObject.SetActive(false);
        RootBlur.gameObject.SetActive(true);
    }
}
