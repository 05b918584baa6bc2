using System.Collections.Generic;

/// <summary>
/// Notice payload. Every field, including the error code, is kept as a string.
/// </summary>
public class NoticeDataFormat
{
    /// <summary>
    /// 错误代码（默认：0）
    /// </summary>
    public string error_code;
    /// <summary>
    /// 错误信息（默认：None）
    /// </summary>
    public string error_reason;
    /// <summary>
    /// 公告ID
    /// </summary>
    public string NoticeID;
    /// <summary>
    /// 公告内容集
    /// </summary>
    public List<string> NoticeLists;
}
