public static class SourceEnum
{
    // Why another role's info is asked for (Request_OtherRoleInfo's type); the reply to 14 goes back to TeamUIView's cell buttons.
    public enum RequestReasonEnum
    {
        Prepare_Attack_1V1 = 14
    }
}
