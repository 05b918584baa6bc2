// The server's result for fetching a mail's attachments, the codes that FriendandEmailView's handler reads: 1 success,
// the failures negative.
public enum MailReturn
{
    Succeed = 1,
    OtherFail = -121,
    EmptyMail = -120,
    NotEqual = -150,
    TipsMsg = -125
}
