/*
 * Dialog for using several units of one item at once. OnEnter reads the item from the context,
 * computes the allowed maximum and fills the count with it. The minus and plus buttons and a
 * number keyboard change the count, always clamped to 1..max. CheckValue refreshes which buttons
 * are enabled. SendBatchUse runs per-item checks and sends a SpriteUseGoods request with the
 * count. The UI references and the selected item are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.Manager;

public class BatchUseView : BaseView
{
    private static GameObject _body;

    private static Transform _batchWin;

    private static Button _cancel;

    private static Button _sendUse;

    private static Button _minus;

    private static Button _plus;

    private static Text _numInput;

    private NumberKeyboardUI _keyBoard;

    private static GoodsData _GoodsSelected;

    private int maxNum;

    /// <summary>
    /// Lazily filled from the "UsedInBatches" system parameter: item categories whose batch limit
    /// also depends on free bag space.
    /// </summary>
    private List<int> secNum;

    private List<int> SecondMaxNum
    {
        get
        {
            if (secNum == null)
            {
                this.secNum = new List<int>();
                int[] systemParamIntArray = GameGlobal.GetSystemParamIntArrayByName("UsedInBatches", ',');
                this.secNum.AddRange(systemParamIntArray);
            }
            return this.secNum;
        }
    }

    private void Awake()
    {
        _body = transform.Find("body").gameObject;
        _batchWin = transform.Find("body/BatchWin");
        _cancel = _batchWin.Find("Cancel").GetComponent<Button>();
        _sendUse = _batchWin.Find("SendUse").GetComponent<Button>();
        _minus = _batchWin.Find("Minus").GetComponent<Button>();
        _plus = _batchWin.Find("Plus").GetComponent<Button>();
        _numInput = _batchWin.Find("InputNum/Text").GetComponent<Text>();
        EventTriggerListener.Get(_numInput.gameObject, null).onClick = CallKeyBoard;
        _sendUse.onClick.AddListener(SendBatchUse);
        _cancel.onClick.AddListener(HideBatchUseWin);
        _minus.onClick.AddListener(() => ChangeSplitValue(_minus.gameObject));
        _plus.onClick.AddListener(() => ChangeSplitValue(_plus.gameObject));
    }

    private void HideBatchUseWin()
    {
        UISystem.Pop(UIType.BatchUseView, true);
    }

    /// <summary>
    /// For item 50000003, use is refused below UnLockLevel and when the count exceeds the remaining
    /// uses. In those cases the dialog closes without sending. For example, useCount 5 with 3 used
    /// allows 2, so an input of 4 is rejected.
    /// </summary>
    private void SendBatchUse()
    {


        if (_GoodsSelected.GoodsID == 50000003)
        {
            int level = GameGlobal.Data.roleData.Level;
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
            int needLevel = goodNode.UnLockLevel;
            string msg;
            if (level < needLevel)
            {
                msg = string.Format(GameGlobal.GetLang("您的等级不足{0}级，无法使用"), needLevel);
                HintMsgView.Hint(msg);
                UISystem.Pop(UIType.BatchUseView, false);
                UISystem.Pop(UIType.BatchUseView, false);
                return;
            }

            int count = ConfigWelfare.useCount - GameGlobal.Data.roleData.DoubleExpData.useNum;
            int inputCount = int.Parse(_numInput.text);
            if (inputCount > count)
            {
                msg = string.Format(GameGlobal.GetLang("剩余使用次数：{0}"), count);
                HintMsgView.Hint(msg);
                UISystem.Pop(UIType.BatchUseView, false);
                return;
            }

            msg = GameGlobal.GetLang("使用成功");
            HintMsgView.Hint(msg);
        }

        // Item 9999 also opens the welfare month-card page before the use request is sent.
        if (_GoodsSelected.GoodsID == 9999)
        {
            UISystem.Push(new WelfareContext(new WelfareData(WelfareMode.MonthCard, 1)), false);
        }

        GlobalMethod.PlayUISound("ui_5", "ui");
        // The count sent is parsed from the displayed text, which the controls keep within
        // 1..maxNum.
        GameNetworkManager.SpriteUseGoods(_GoodsSelected.Id, _GoodsSelected.GoodsID, int.Parse(_numInput.text), 0, string.Empty);
        UISystem.Pop(UIType.BatchUseView, false);
    }

    /// <summary>
    /// The item must be set before GetMaxNumber, because the maximum depends on its category and
    /// stack count.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        _GoodsSelected = (GoodsData)UItype.Data;
        this.GetMaxNumber();
        this.ReSetNum();
    }

    private void ReSetNum()
    {
        _batchWin.gameObject.SetActive(true);
        _numInput.text = maxNum.ToString();
        this.CheckValue();
    }

    /// <summary>
    /// The maximum is the stack count, or the free bag space for categories in SecondMaxNum, and
    /// never more than the stack. For example, 3 free slots and 10 items give 3.
    /// </summary>
    private void GetMaxNumber()
    {
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_GoodsSelected.GoodsID);
        if (this.SecondMaxNum.Contains(goodNode.Categoriy))
        {
            this.maxNum = GlobalMethod.GetBackRemainPack();
        }
        else
        {
            this.maxNum = _GoodsSelected.GCount;
        }
        this.maxNum = ((this.maxNum <= _GoodsSelected.GCount) ? this.maxNum : _GoodsSelected.GCount);
    }

    /// <summary>
    /// The keyboard is created once under KeyBoardPoint and reused, with input capped at maxNum.
    /// </summary>
    private void CallKeyBoard(GameObject obj)
    {
        if (_keyBoard == null)
        {
            _keyBoard = UIUtility.AddNumberKeyboard(_batchWin.Find("KeyBoardPoint"));
        }

        _keyBoard.OpenKeyboardUI(0L, maxNum, (i) => NumValue(i), _numInput);
    }

    /// <summary>
    /// The keyboard reports -1 to ask for the maximum; any other value above maxNum is clamped down
    /// to it.
    /// </summary>
    public void NumValue(int value)
    {
        _numInput.text = value.ToString();
        if (value != -1)
        {
            _numInput.text = ((int.Parse(_numInput.text) <= this.maxNum) ? _numInput.text : this.maxNum.ToString());
        }
        else
        {
            _numInput.text = this.maxNum.ToString();
        }
        this.CheckValue();
    }

    /// <summary>
    /// Minus works only above 1 and plus only below maxNum, so both are disabled when maxNum is 1.
    /// </summary>
    private void CheckValue()
    {
        _minus.interactable = (int.Parse(_numInput.text) > 1);
        _plus.interactable = (int.Parse(_numInput.text) < this.maxNum);
    }

    /// <summary>
    /// The direction comes from the sender's object name, so the buttons must stay named "Minus"
    /// and "Plus".
    /// </summary>
    private void ChangeSplitValue(GameObject sender)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (sender.name == "Minus")
        {
            _numInput.text = (int.Parse(_numInput.text) - 1).ToString();
            _numInput.text = ((int.Parse(_numInput.text) >= 1) ? _numInput.text : 1.ToString());
        }
        else
        {
            if (sender.name == "Plus")
            {
                _numInput.text = (int.Parse(_numInput.text) + 1).ToString();
                _numInput.text = ((int.Parse(_numInput.text) <= this.maxNum) ? _numInput.text : this.maxNum.ToString());
            }
        }
        this.CheckValue();
    }
}
