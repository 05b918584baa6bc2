/*
 * Builds the context for the seven-day target view, deciding whether the wallet opens.
 */
using UIFramework;

public class SevenTargetContext : BaseContext
{
    public SevenTargetContext(bool openUI = false):base(UIType.SevenTargetView)
    {
        _openWallet = openUI;
        if (GlobalMethod.isopenWallet)
        {
            _openWallet = GlobalMethod.isopenWallet;
            // Resetting the global flag stops it forcing the wallet open for later contexts.
            GlobalMethod.isopenWallet = false;
        }
    }
        
    /// <summary>
    /// 打开钱包开关
    /// </summary>
    public bool _openWallet { get; set; }
}
