// The server's result for fetching a mail's attachments: 0 success, the failures negative.
public enum MailReturn
{
    Succeed = 0,
    OtherFail = -1,
    EmptyMail = -2,
    NotEqual = -3,
    TipsMsg = -4
}
