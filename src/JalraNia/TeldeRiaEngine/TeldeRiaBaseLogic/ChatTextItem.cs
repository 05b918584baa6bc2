namespace JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic
{
    /// <summary>
    /// One chat line. FromRoleID -1 marks a system line; FromRoleJOB -1 shows a faction line as
    /// a system one. Ticks is the local time it was sent.
    /// </summary>
    public class ChatTextItem
    {
        public int FromRoleID;
        public string FromRoleName = string.Empty;
        public int Status;
        public string ToRoleName = string.Empty;
        public ChatTypeIndexes ChatIndex;
        public string TextMsg = string.Empty;
        public ChatType ChatType;
        public int FromRoleJOB;
        public int FromRoleLevel;
        public int RoleSex;
        public long Ticks;
    }
}
