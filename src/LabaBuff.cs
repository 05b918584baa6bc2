/*
 * Binds eighteen child images, named buff_72 through buff_89, and loads a sprite for each from the
 * "buff" group through LanguagesManager. It then adjusts the layout for
 * GameGlobal.currentLanguage. clockEffect moves the "Buff_Sec" marker under the first image
 * horizontally and shows "Buff_Lg" children only for ChineseSimplified. Awake runs the loading and
 * then clockEffect once. Because clockEffect is public, it can be called again to reapply the
 * layout for the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabaBuff : MonoBehaviour
{



    /// <summary>
    /// Each image field is bound in Awake to one child, in declaration order from buff_72 to
    /// buff_89; if a child is missing, Find returns null and the GetComponent call throws.
    /// </summary>
    Image img_jity;
    Image img_sgiy;
    Image img_dgsh;
    Image img_xyts;
    Image img_scgwfh;
    Image img_scmdjfl;
    Image img_yptjy;
    Image img_xlfh;
    Image img_ctxlfh;
    Image img_qhfh;
    Image img_q10bzf;
    Image img_zcjf;
    Image img_xdjy;
    Image img_syjy;
    Image img_zzzs;
    Image img_hbjl;
    Image img_ytlsgjy;
    Image img_bbthd;
    /// <summary>
    /// Child "Buff_Sec" of the first buff image; clockEffect changes only its local x.
    /// </summary>
    Transform img_jity_Sec;



    void Awake()
    {
        img_jity = transform.Find("buff_72").GetComponent<Image>();
        img_sgiy = transform.Find("buff_73").GetComponent<Image>();
        img_dgsh = transform.Find("buff_74").GetComponent<Image>();
        img_xyts = transform.Find("buff_75").GetComponent<Image>();
        img_scgwfh = transform.Find("buff_76").GetComponent<Image>();
        img_scmdjfl = transform.Find("buff_77").GetComponent<Image>();
        img_yptjy = transform.Find("buff_78").GetComponent<Image>();
        img_xlfh = transform.Find("buff_79").GetComponent<Image>();
        img_ctxlfh = transform.Find("buff_80").GetComponent<Image>();
        img_qhfh = transform.Find("buff_81").GetComponent<Image>();
        img_q10bzf = transform.Find("buff_82").GetComponent<Image>();
        img_zcjf = transform.Find("buff_83").GetComponent<Image>();
        img_xdjy = transform.Find("buff_84").GetComponent<Image>();
        img_syjy = transform.Find("buff_85").GetComponent<Image>();
        img_zzzs = transform.Find("buff_86").GetComponent<Image>();
        img_hbjl = transform.Find("buff_87").GetComponent<Image>();
        img_ytlsgjy = transform.Find("buff_88").GetComponent<Image>();
        img_bbthd = transform.Find("buff_89").GetComponent<Image>();
        // Looked up under img_jity rather than this object, so "Buff_Sec" must be a direct child
        // of buff_72.
        img_jity_Sec = img_jity.transform.Find("Buff_Sec").gameObject.transform;

        // Sprite keys are passed exactly as written and must match the asset names in the "buff"
        // group one for one.
        LanguagesManager.Instance.OnLoadSprite(img_jity, "buff", "BUFF-jity");
        LanguagesManager.Instance.OnLoadSprite(img_sgiy, "buff", "BUFF-sgjy");
        LanguagesManager.Instance.OnLoadSprite(img_dgsh, "buff", "BUFF-dgsh");
        LanguagesManager.Instance.OnLoadSprite(img_xyts, "buff", "BUFF-xyts");
        LanguagesManager.Instance.OnLoadSprite(img_scgwfh, "buff", "BUFF-scgwfh");
        LanguagesManager.Instance.OnLoadSprite(img_scmdjfl, "buff", "BUFF--scmdjfl");
        LanguagesManager.Instance.OnLoadSprite(img_yptjy, "buff", "BUFF-yptjy");
        LanguagesManager.Instance.OnLoadSprite(img_xlfh, "buff", "BUFF-xlfh");
        LanguagesManager.Instance.OnLoadSprite(img_ctxlfh, "buff", "BUFF-ctxlfh");
        LanguagesManager.Instance.OnLoadSprite(img_qhfh, "buff", "BUFF-qhfh");
        LanguagesManager.Instance.OnLoadSprite(img_q10bzf, "buff", "BUFF-q10bzf");
        LanguagesManager.Instance.OnLoadSprite(img_zcjf, "buff", "BUFF-zcjf");
        LanguagesManager.Instance.OnLoadSprite(img_xdjy, "buff", "BUFF-xdjy");
        LanguagesManager.Instance.OnLoadSprite(img_syjy, "buff", "BUFF-syjy");
        LanguagesManager.Instance.OnLoadSprite(img_zzzs, "buff", "BUFF-zzzs");
        LanguagesManager.Instance.OnLoadSprite(img_hbjl, "buff", "BUFF-hbjl");
        LanguagesManager.Instance.OnLoadSprite(img_ytlsgjy, "buff", "BUFF--ytlsgjy");
        LanguagesManager.Instance.OnLoadSprite(img_bbthd, "buff", "BUFF-bbthd");
        // Runs after the sprites are assigned so the first visible layout already matches the
        // current language.
        clockEffect();
    }

    public void clockEffect()
    {
        // English and Korean put the marker at x = 108; any other language, including
        // ChineseSimplified, gets 75. The y and z values are copied from the current position.
        switch (TeldeRia.Common.Data.GameGlobal.currentLanguage)
        {
            case "English":
                img_jity_Sec.transform.localPosition = new Vector3(
                   108, img_jity_Sec.transform.localPosition.y, img_jity_Sec.transform.localPosition.z);
                break;
            case "Korean":
                img_jity_Sec.transform.localPosition = new Vector3(
                   108, img_jity_Sec.transform.localPosition.y, img_jity_Sec.transform.localPosition.z);
                break;
            default:
                img_jity_Sec.transform.localPosition = new Vector3(
                   75, img_jity_Sec.transform.localPosition.y, img_jity_Sec.transform.localPosition.z);
                break;
        }

        // Only two levels are searched: each direct child of this object, then that child's own
        // children; deeper descendants are not visited.
        foreach (Transform Name in transform)
        {
            foreach (Transform child in Name)
            {
                // Every "Buff_Lg" found is shown for ChineseSimplified and hidden otherwise; the
                // activeSelf checks skip SetActive when the state already matches.
                if (child.gameObject.name == "Buff_Lg")
                {
                    if (TeldeRia.Common.Data.GameGlobal.currentLanguage == "ChineseSimplified")
                    {
                        if (!child.gameObject.activeSelf) child.gameObject.SetActive(true);
                    }
                    else
                    {
                        if (child.gameObject.activeSelf) child.gameObject.SetActive(false);
                    }
                }
            }
        }

    }

}
