using System;

/// <summary>
/// JSON reply of the scan-code service; result holds the JSON of a ticketData or userLoginData.
/// </summary>
[Serializable]
public class responseScanData
{
    public int result_code;
    public string type;
    public string result;
}
