/// <summary>
/// Command ids of the NPC soul, deal and misc requests (ids the code gives elsewhere are kept; the others are numbered from 20000, a request and its reply sharing one id).
/// </summary>
public enum PacketProcessorIDDefine
{
    NPC_Received_AutoSettingMask = 20649,
    NPC_Request_InductionSoul = 20650,
    NPC_Request_Absorb = 20651,
    NPC_Request_PutInSoul = 20652,
    Request_LostSoulRepair = 20653,
    NPC_Request_HUOYULEIJIE = 20654,
    Request_Give = 20655,
    Request_Accept = 20656,
    Request_RefreshDealItem = 20657,
    Request_LockConfirm = 20658,
    Request_FinishDeal = 20659,
    SaveTriggerTaskId = 20660,
    Request_SetSenceSlowDown = 20661,
    Request_MustCreateOtherRole = 20662,
    Request_DiamondPrizeInfoReqID = 20663,
    NPC_Request_RefiningSoul = 20664,
}
