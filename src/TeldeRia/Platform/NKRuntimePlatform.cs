/// <summary>
/// Platforms the client can run on, with None as the zero default.
/// </summary>
public enum NKRuntimePlatform
{
    None,
    WindowsEditor,
    WindowsPlayer,
    OSXEditor,
    OSXPlayer,
    Android,
    IPhonePlayer,
    IPhoneSimulator,
}
