namespace TeldeRia.Network.Enum
{
    // Login verification states (GameGlobal.loginVerifyState): -1 restart, 0 closed, 1 verified with the account server, 2 disconnected.
    public static class VERIFY_STATE
    {
        public const int SUCCESS = 1;
    }
}
