/*
 * Provides a numeric keypad for entering either a red packet's total amount or its packet count.
 * The caller sets the static Data before opening: start_value is shown first, and curr_panel picks
 * which field is edited. Digits append to the label text and the subtract key removes the last
 * character. Confirm parses the text, clamps it to limits from ConfigRedPacket, writes it into the
 * SendRedPacket view, refreshes that view and closes.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 红包数值输入界面
/// </summary>
public class RedPacketInputContext : BaseContext
{
    public RedPacketInputContext() : base(UIType.RedPacketInput)
    {

    }
}

public class RedPacketInput : BaseView
{
    private Text lab_value;
    private Button btn_number_subtract;

    /// <summary>
    /// Read by OnEnter and by the confirm button; in curr_panel, 1 edits the total amount and 2
    /// edits the packet count.
    /// </summary>
    public static RedPacketInputData Data;
    
    private void Awake()
    {
        transform.Find("btn_close").GetComponent<Button>().onClick.AddListener
            (() =>
            {
                UISystem.Pop();
            });
        transform.Find("vertical_group/group_1/btn_number_close").GetComponent<Button>().onClick.AddListener
            (() =>
            {
                UISystem.Pop();
            });

        lab_value = transform.Find("vertical_group/group_1/img_count_bg/lab_value").GetComponent<Text>();
        btn_number_subtract = transform.Find("vertical_group/group_2/btn_number_subtract").GetComponent<Button>();

        btn_number_subtract.onClick.AddListener(
            () =>
            {
                // Removes the last character; empty text stays empty.
                if (lab_value.text.Length > 0)
                {
                    lab_value.text = lab_value.text.Substring(0, lab_value.text.Length - 1);
                }
                else
                {
                    lab_value.text = string.Empty;
                }
            });

        transform.Find("vertical_group/group_2/btn_number_affirm").GetComponent<Button>().onClick.AddListener
            (() =>
            {
                // Empty input only shows a hint and leaves the keypad open.
                if (!string.IsNullOrEmpty(lab_value.text))
                {
                    int value;
                    // Text too long for an int fails to parse and becomes int.MaxValue, which the
                    // maximum clamp then lowers; e.g. 99999999999 ends at the configured maximum
                    // with a hint. A leading zero left from start_value, as in 05, still parses as
                    // 5.
                    if (!int.TryParse(lab_value.text, out value))
                    {
                        value = int.MaxValue;
                    }
                    // The value is written into this SendRedPacket view's fields, and the view is
                    // redrawn with the current amount and count.
                    SendRedPacket SR = UISystem.GetSingleUI(UIType.SendRedPacket).GetComponent<SendRedPacket>();
                    // Panel 1 clamps the amount between OperationsSum_MinSum and
                    // OperationsSum_MaxSum; e.g. with a minimum of 10, input 5 becomes 10 and a
                    // hint is shown.
                    if (Data.curr_panel == 1)
                    {
                        if (value < DataTableManager.Get<ConfigRedPacket>().OperationsSum_MinSum)
                        {
                            value = DataTableManager.Get<ConfigRedPacket>().OperationsSum_MinSum;
                            HintMsgView.Hint(GameGlobal.GetLang("输入红包金额小于最小值"));
                        }
                        else if (value > DataTableManager.Get<ConfigRedPacket>().OperationsSum_MaxSum)
                        {
                            value = DataTableManager.Get<ConfigRedPacket>().OperationsSum_MaxSum;
                            HintMsgView.Hint(GameGlobal.GetLang("输入红包金额大于最大值"));
                        }
                        SR.cur_diamond_value = value;
                        SR.RefreshUI(SR.cur_diamond_value, SR.packet_count);
                    }
                    else if (Data.curr_panel == 2)
                    {
                        if (value < DataTableManager.Get<ConfigRedPacket>().OperationsSend_MinSum)
                        {
                            value = DataTableManager.Get<ConfigRedPacket>().OperationsSend_MinSum;
                            HintMsgView.Hint(GameGlobal.GetLang("输入红包数量小于最小值"));
                        }
                        else if (value > DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum)
                        {
                            value = DataTableManager.Get<ConfigRedPacket>().OperationsSend_MaxSum;
                            HintMsgView.Hint(GameGlobal.GetLang("输入红包数量大于最大值"));
                        }
                        SR.packet_count = value;
                        SR.RefreshUI(SR.cur_diamond_value, SR.packet_count);
                    }
                    UISystem.Pop();
                }
                else
                {
                    HintMsgView.Hint(GameGlobal.GetLang("输入为空"));
                }
            });
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        int value = Data.start_value;
        lab_value.text = value.ToString();

        // Digit buttons 0 to 9 are rebound on every entry; RemoveAllListeners stops a second entry
        // from appending each digit twice.
        for (int i = 0; i < 10; i++)
        {
            // Copies i so each handler appends its own digit rather than the loop's final value,
            // 10.
            int number = i;
            Button Btn = transform.Find(string.Format("vertical_group/group_2/btn_number_{0}", number)).GetComponent<Button>();
            Btn.onClick.RemoveAllListeners();
            Btn.onClick.AddListener
                (() =>
                {
                    lab_value.text += number.ToString();
                });
        }
    }
}

/// <summary>
/// Parameters passed to the keypad through RedPacketInput.Data.
/// </summary>
public class RedPacketInputData
{
    /// <summary>
    /// 初始值
    /// </summary>
    public int start_value { get; set; }
    /// <summary>
    /// 当前输入面板
    /// </summary>
    public int curr_panel { get; set; }
}
