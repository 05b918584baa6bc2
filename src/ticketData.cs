using System;

/// <summary>
/// JSON scan ticket: the fields the QR view shows, signed with sign.
/// </summary>
[Serializable]
public class ticketData
{
    public string type;
    public string login_host;
    public string login_port;
    public string ticket;
    public string extra;
    public string vld;
    public string sign;
}
