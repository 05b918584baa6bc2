// The button a message box reports to its callback.
public enum MessageBoxType
{
    Close = -1,
    Cancel = 0,
    OK = 1
}
