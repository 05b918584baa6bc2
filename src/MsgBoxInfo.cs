using System;

/// <summary>
/// The arguments of HintMsgView.ShowMessageBox, for opening a message box through the
/// "showMsgBox" event.
/// </summary>
public class MsgBoxInfo
{
    public string title;
    public string content;
    public string[] btnNames;
    public Action<int> callback;
    public string singleTypeStr = "default";
    public bool bChekcBox;
    public int countDown1;
    public int countDown2;
    public bool isCommonCallBack = true;
}
