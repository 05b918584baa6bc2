/// <summary>
/// The game states a guide step can wait for. Guide configs name them ("Name,value"), and
/// GuideManager.ConditionChanged reports each change with its value.
/// </summary>
public enum GuideCondition
{
    currentView,
    levelBeyond,
    levelOnLimit,
    missionGot,
    missionCompleted,
    mainIconExpanded,
    GetItem,
    firstOpenPetPanel,
    firstGetPet,
    firstGetRides,
    haveTeam,
    teamState,
    ComBefore,
    npcDialog,
    normalLayer,
    agentDes,
    YTLWeakGuide,
    YTLTeam,
    FirstInmap,
    ChildShow
}
