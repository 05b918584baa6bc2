using System;

/// <summary>
/// JSON result of a scan login, signed with sign.
/// </summary>
[Serializable]
public class userLoginData
{
    public string extra;
    public string ticket;
    public string token;
    public string uuid;
    public string sign;
    public string channel_id;
}
