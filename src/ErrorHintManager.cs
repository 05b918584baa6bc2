using TeldeRia.Common;
using TeldeRia.Common.Data;

// Shows the player the hint that the error table (ConfigErrorData) gives for a server's error code.
public class ErrorHintManager : Singleton<ErrorHintManager>
{
    public void HintNetError(int errorCode)
    {
        NodeErrorHint node = ConfigErrorData.GetNode(errorCode);
        if (node != null)
        {
            HintMsgView.Hint(GameGlobal.GetLang(node.Hint));
        }
    }
}
