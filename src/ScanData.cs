using System;

/// <summary>
/// The ticket the QR code view shows.
/// </summary>
[Serializable]
public class ScanData
{
    public string type;
    public string login_host;
    public string login_port;
    public string ticket;
}
