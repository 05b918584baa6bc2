/*
 * Shows one mail row with the subject, unread tip icon, attachment icon, selection highlight and
 * expiry text, each bound by child name in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TeldeRia.Common;
using TeldeRia.Common.Data;

public class MailItem : MonoBehaviour
{
    int MailId;
    private Text dec = null;
    private Image icon = null;
    private Image sec = null;
    private Image redpoint = null;
    private Text passtime = null;
    public MailData MData = null;

    public GameObject point = null;

    void Awake()
    {
        dec = transform.Find("dec").GetComponent<Text>();
        icon = transform.Find("icon").GetComponent<Image>();
        sec = transform.Find("sec").GetComponent<Image>();
        redpoint = transform.Find("redpoint").GetComponent<Image>();
        passtime = transform.Find("passtime").GetComponent<Text>();
        point = transform.Find("ActivityTipIcon").gameObject;

    }

    void Start()
    {

    }

    public void SetMailItem(MailData mdata)
    {
        // Mails with LangID 3 or 4 use a smaller subject font size of 16.
        if (mdata.LangID == 4 || mdata.LangID == 3)
        {
            dec.fontSize = 16;
        }
        MData = mdata;
        dec.text = MData.Subject;
        dec.SetTextWithEllipsis(mdata.Subject);
        // The tip icon shows only while IsRead is 0.
        point.SetActive(mdata.IsRead == 0);
        // An adjunctFlag of 0 selects one goods sprite and any other value selects the other; both
        // are loaded asynchronously.
        if (mdata.adjunctFlag == 0)
        {
            GlobalMethod.AsynLoadSprite(icon, "goods", "7036");
        }
        else
        {
            GlobalMethod.AsynLoadSprite(icon, "goods", "8010");
        }
    }

    /// <summary>
    /// Overtime text is set even when the label is hidden.
    /// </summary>
    public void SetOverTime(string overtime, bool active)
    {
        passtime.text = overtime;
        passtime.gameObject.SetActive(active);
    }

    public void SetSeclected(bool active)
    {
        sec.gameObject.SetActive(active);
    }
}
