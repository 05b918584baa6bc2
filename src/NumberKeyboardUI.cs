/*
 * Drives an on-screen number pad that edits a text value and reports it as an int. One
 * OpenKeyboardUI overload edits the pad's own field, the other writes into a caller's Text; each
 * resets listeners through init and raises minValue. Confirming, closing or, in the second
 * overload, pressing max passes the value to the callback, clamped to 1000000000, and then
 * destroys the keyboard, so each instance serves a single entry.
 */
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NumberKeyboardUI : MonoBehaviour
{
    /// <summary>
    /// Floor for the value; starts at 1 and each open raises it to the larger of this and the
    /// caller's minimum.
    /// </summary>
    private long minValue = 1;
    private Action<int> curCallBack;
    private Text lab_value;
    private Text txt_SelfValue;
    /// <summary>
    /// True right after init, so the first digit pressed replaces the preset value instead of
    /// appending to it.
    /// </summary>
    private bool isfirstOpen;
    private Button Button_0;
    private Button btn_delate;
    private Transform _group1;
    private void Awake()
    {
        _group1 = transform.Find("group_vertical/group_1");
        txt_SelfValue = transform.Find(string.Format("group_vertical/group_1/img_count_bg/lab_value")).GetComponent<Text>();
        //下注面板
        Button_0 = transform.Find("group_vertical/group_2/number_panel_2/Button_0").GetComponent<Button>();
        btn_delate = transform.Find("group_vertical/group_2/number_panel_2/btn_delate").GetComponent<Button>();

        LanguagesManager.Instance.OnLoadSprite(transform.Find("group_vertical/group_3/btn_number_affirm").GetComponent<Image>(), "NKeyBoard", "xjp-qd", false, false);
        LanguagesManager.Instance.OnLoadSprite(transform.Find("group_vertical/group_3/btn_max").GetComponent<Image>(), "NKeyBoard", "xjp-zd", false, false);
        LanguagesManager.Instance.OnLoadSprite(transform.Find("group_vertical/group_2/number_panel_2/btn_delate").GetComponent<Image>(), "NKeyBoard", "xjp-sc", false, false);
    }
    private void init()
    {
        transform.Find("btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            invokeCallBack();
            clearKeyBoard();
        });
        transform.Find(string.Format("group_vertical/group_1/btn_number_close")).GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_6", "ui");
            invokeCallBack();
            clearKeyBoard();
        });
        isfirstOpen = true;
        for (int i = 0; i < 9; i++)
        {
            // Copied into the loop body so each listener keeps its own digit.
            int digit = i + 1;
            Button btn = transform.Find(string.Format("group_vertical/group_2/number_panel/Button_{0}", digit)).GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                GlobalMethod.PlayUISound("ui_6", "ui");
                if (!String.IsNullOrEmpty(lab_value.text) && !isfirstOpen)
                {
                    // Digits are appended only while the text is under ten characters; for example
                    // 12 then 3 gives 123, and a value of at most nine digits still fits
                    // int.Parse.
                    if (lab_value.text.Length < 10)
                        lab_value.text = (long.Parse((int.Parse(lab_value.text).ToString() + digit).ToString())).ToString();
                    else
                        lab_value.text = (long.Parse(lab_value.text)).ToString();
                }
                else
                {
                    lab_value.text = (long.Parse(digit.ToString())).ToString();
                    isfirstOpen = false;
                }

            });
        }
        Button_0.onClick.RemoveAllListeners();
        Button_0.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_6", "ui");
            // Zero never leads: an empty or non-positive text is reset to minValue, otherwise 0 is
            // appended under the same ten-character cap, so 12 gives 120. It does not clear
            // isfirstOpen, so the next digit still replaces the whole text.
            if (string.IsNullOrEmpty(lab_value.text))
                lab_value.text = minValue.ToString();
            else if (long.Parse(lab_value.text) <= 0)
            {
                lab_value.text = minValue.ToString();
            }
            else if (lab_value.text.Length < 10)
                lab_value.text = lab_value.text + 0.ToString();

        });

        btn_delate.onClick.RemoveAllListeners();
        btn_delate.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_6", "ui");

            // Removes the last character; an empty text stays empty.
            if (lab_value.text.Length > 0)
                lab_value.text = lab_value.text.Substring(0, lab_value.text.Length - 1);
            else
                lab_value.text = String.Empty;


        });
    }
    //生成取钱的数值
    public void OpenKeyboardUI(long minValue, long maxValue, Action<int> callback)
    {
        GlobalMethod.PlayUISound("ui_6", "ui");
        init();
        curCallBack = callback;
        lab_value = txt_SelfValue;
        _group1.gameObject.SetActive(true);
        // The parameter shadows the field: with the field at 1, a caller minimum of 0 becomes 1,
        // while 50 stays 50 and is stored as the new floor.
        minValue = minValue >= this.minValue ? minValue : this.minValue;
        this.minValue = minValue;
        lab_value.text = minValue.ToString();
        Button btn_max = transform.Find("group_vertical/group_3/btn_max").GetComponent<Button>();
        btn_max.onClick.RemoveAllListeners();
        btn_max.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_6", "ui");
            lab_value.text = maxValue.ToString();

        });
        Button btn_yes = transform.Find("group_vertical/group_3/btn_number_affirm").GetComponent<Button>();
        btn_yes.onClick.RemoveAllListeners();
        btn_yes.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_6", "ui");
            if (!string.IsNullOrEmpty(lab_value.text))
            {
                long temp = long.Parse(lab_value.text);
                // Values above 1000000000 are replaced by it, so 1500000000 reports 1000000000;
                // smaller values are parsed again as int.
                callback(temp <= 1000000000 ? int.Parse(lab_value.text) : 1000000000);
                clearKeyBoard();
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("输入为空"));
            }
        });
    }
    //生成下注的数字
    public void OpenKeyboardUI(long minValue, long maxValue, Action<int> callback, Text txt_Value)
    {
        GlobalMethod.PlayUISound("ui_6", "ui");
        curCallBack = callback;
        lab_value = txt_Value;
        init();
        // The pad's own value row is hidden because the digits go straight into the caller's Text.
        _group1.gameObject.SetActive(false);
        minValue = minValue >= this.minValue ? minValue : this.minValue;
        this.minValue = minValue;
        txt_Value.text = minValue.ToString();
        Button btn_max = transform.Find("group_vertical/group_3/btn_max").GetComponent<Button>();
        btn_max.onClick.RemoveAllListeners();
        // In this overload max reports and closes at once instead of waiting for confirm.
        btn_max.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_6", "ui");
            txt_Value.text = maxValue.ToString();
            invokeCallBack();
            clearKeyBoard();
        });
        Button btn_yes = transform.Find("group_vertical/group_3/btn_number_affirm").GetComponent<Button>();
        btn_yes.onClick.RemoveAllListeners();
        btn_yes.onClick.AddListener(() =>
        {
            // Empty input becomes 1 and anything below the floor becomes minValue before the value
            // is reported.
            if (String.IsNullOrEmpty(txt_Value.text))
            {
                txt_Value.text = "1";
            }
            if (Convert.ToInt64(txt_Value.text) < minValue)
            {
                txt_Value.text = minValue.ToString();
            }
            GlobalMethod.PlayUISound("ui_6", "ui");
            invokeCallBack();
            clearKeyBoard();
        });

    }

    //根据默认值生成下注的数字
    public void OpenKeyboardByDefaultNum(long minValue, long maxValue, long defaultNum, Action<int> callback, Text txt_Value)
    {
        OpenKeyboardUI(minValue, maxValue, callback, txt_Value);
        // Overwrites the minValue text that OpenKeyboardUI just wrote.
        txt_Value.text = defaultNum.ToString();
    }

    private void invokeCallBack()
    {
        if (curCallBack == null)
            return;
        if (!String.IsNullOrEmpty(lab_value.text))
        {
            string value = lab_value.text;
            // Strips rich-text colour markup by taking the characters between the first '>' and
            // the next '<'; for example <color=red>25</color> yields 25.
            if (lab_value.text.Contains("color"))
            {
                int start, index;
                start = value.IndexOf('>');
                index = value.IndexOf('<', start);
                value = value.Substring(start + 1, index - start - 1);
            }
            long temp = long.Parse(value);
            curCallBack(temp <= 1000000000 ? int.Parse(value) : 1000000000);
        }
        else
        {
            // Empty input reports nothing and puts minValue back into the text.
            HintMsgView.Hint(GameGlobal.GetLang("输入为空"));
            lab_value.text = minValue.ToString();
        }
    }
    //关闭键盘操作
    private void clearKeyBoard()
    {
        // Ends the keyboard: the callback and target text are dropped and the GameObject is
        // destroyed, so a new keyboard must be created for the next entry.
        lab_value = null;
        curCallBack = null;
        GameObject.Destroy(gameObject);
    }
}
