/*
 * Shows a confirmation prompt whose cancel, confirm and close buttons all pop the view. It also
 * pops itself after a 15 second countdown that is shown on the cancel button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia;
using TeldeRia.Common.Data;

public class AnswerConfirmView : BaseView
{
    public Text lab_title, lab_content;
    public Button btn_cancle, btn_confirm;

    void Awake()
    {
        transform.Find("img_bg/btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            UISystem.Pop();
        });
    }
    public override void OnEnter(BaseContext context)
    {
        RefreshAnswerConfirm();
    }
    void RefreshAnswerConfirm()
    {
        lab_title.text = GameGlobal.GetLang("系统提示");
        lab_content.text = GameGlobal.GetLang("科举乡试即将开始,是否进入答题界面?");
        btn_cancle.onClick.AddListener(() =>
        {
            UISystem.Pop();
        });
        btn_confirm.onClick.AddListener(() =>
        {
            UISystem.Pop();
        });
        StartCoroutine(CancleBtnTime());
    }
    /// <summary>
    /// Ticks once per second and updates the label before the check. Starting from 15, the label
    /// reaches 0 on the fifteenth tick, and then the view pops and the loop ends.
    /// </summary>
    IEnumerator CancleBtnTime()
    {
        // One WaitForSeconds instance is reused for every tick.
        WaitForSeconds waitSec1 = new WaitForSeconds(1);
        Text lab_time = btn_cancle.GetComponentInChildren<Text>();
        float time = 15;
        lab_time.text = string.Format(GameGlobal.GetLang("取消({0}s)"), time);
        while (true)
        {
            yield return waitSec1;
            time--;
            lab_time.text = string.Format(GameGlobal.GetLang("取消({0}s)"), time);
            if (time <= 0)
            {
                UISystem.Pop();
                break;
            }
        }
    }
}
