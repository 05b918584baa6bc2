/*
 * None is -1, so the notice stages run from EndNoticeStage 0 to StartNoticeStage 2.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum GuildAnswerNoticeType
    {
        None = -1,
        EndNoticeStage,
        AdvanceNoticeStage,
        StartNoticeStage
    }
}
