/*
 * Room command codes with implicit values, from None 0 to ToLeave 10; inserting a member renumbers
 * every member after it.
 */
namespace TeldeRia.Common.Enum
{
    public enum DianJiangCmds{
        None,
        CreateRoom,
        RemoveRoom,

        EnterRoom,
        LeaveRoom,
        KickRole,
        ChangeTeam,

        ChangeState,

        ViewFight,
        ToViewer,
        ToLeave
    }
}
