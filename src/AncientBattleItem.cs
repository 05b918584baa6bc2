/*
 * One row in the battle registration list. SetContent stores the session's notify data and writes
 * the row number, registration window, fight start time and applicant count. It then chooses which
 * of apply or cancel is visible and whether the buttons can be pressed. The buttons send
 * ApplyAncientBattle with the stored KeyID, so SetContent must run before either is clicked.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using UnityEngine.UI;

public class AncientBattleItem : MonoBehaviour
{
    PalaeoidApplyNotify selfInfo;
    Text txt_changci;
    Text txt_baomingshijian;
    Text txt_kaishishijian;
    Text txt_baomingrenshu;

    Button btn_apply;
    Button btn_cancel;

    void Awake()
    {
        txt_changci = transform.Find("changci").GetComponent<Text>();
        txt_baomingshijian = transform.Find("baomingshijian").GetComponent<Text>();
        txt_kaishishijian = transform.Find("kaishishijian").GetComponent<Text>();
        txt_baomingrenshu = transform.Find("baomingrenshu").GetComponent<Text>();

        btn_apply = transform.Find("btn_apply").GetComponent<Button>();
        btn_cancel = transform.Find("btn_cancel").GetComponent<Button>();

        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    void Start()
    {
        btn_apply.onClick.AddListener(btnApplyCallback);
        btn_cancel.onClick.AddListener(btnCancelCallback);
    }

    private void btnApplyCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        GameNetworkManager.ApplyAncientBattle((int)AncientBattleApplyState.State_Apply, selfInfo.KeyID);
    }

    private void btnCancelCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        GameNetworkManager.ApplyAncientBattle((int)AncientBattleApplyState.State_Cancel, selfInfo.KeyID);
    }

    public void SetContent(int order, PalaeoidApplyNotify info)
    {
        selfInfo = info;

        txt_changci.text = order.ToString();

        // Times are seconds of the day. Example: 32700 gives 9 hours and 300 % 60... minutes 5,
        // shown as "9:5" and padded to "9:05".
        string str_baomingshijian = string.Format("{0}:{1}", selfInfo.time.start / 3600, (selfInfo.time.start % 3600) / 60);
        if ((selfInfo.time.start % 3600) / 60 < 10) {
            str_baomingshijian = str_baomingshijian.Replace(":", ":0");
        }
        string str_kaishishijian = string.Format("{0}:{1}", selfInfo.time.end / 3600, (selfInfo.time.end % 3600) / 60);
        if ((selfInfo.time.end % 3600) / 60 < 10) {
            str_kaishishijian = str_kaishishijian.Replace(":", ":0");
        }
        txt_baomingshijian.text = string.Format("{0}-{1}", str_baomingshijian, str_kaishishijian);

        string strStartTime = string.Format("{0}:{1}", selfInfo.time.fightstart / 3600, (selfInfo.time.fightstart % 3600) / 60);
        if ((selfInfo.time.fightstart % 3600) / 60 < 10) {
            strStartTime = strStartTime.Replace(":", ":0");
        }
        txt_kaishishijian.text = strStartTime;

        txt_baomingrenshu.text = selfInfo.applynum.ToString();

        // Apply is shown only when not yet applied, and cancel only when applied. Any other state
        // hides both.
        btn_apply.gameObject.SetActive(selfInfo.myselfapplystate == (int)AncientBattleApplyState.State_NoApply);
        btn_cancel.gameObject.SetActive(selfInfo.myselfapplystate == (int)AncientBattleApplyState.State_Apply);


        // End and NoItem disable both buttons, and NoSmallTime enables them. Any other state
        // leaves whatever interactable setting an earlier call made.
        switch (selfInfo.activestate) {
            case (int)AncientBattleState.Ancientbattle_End:
            case (int)AncientBattleState.Ancientbattle_NoItem:
                btn_apply.interactable = false;
                btn_cancel.interactable = false;
                break;
            case (int)AncientBattleState.Ancientbattle_NoSmallTime:
                btn_apply.interactable = true;
                btn_cancel.interactable = true;
                break;
            default:
                break;
        }

    }
}
