using System;

/// <summary>
/// JSON request for a scan-login ticket (sent RSA-encrypted).
/// </summary>
[Serializable]
public class reqLoginScanData
{
    public string type;
    public string ip;
    public string extra;
    public int time;
}
