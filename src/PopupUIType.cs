/// <summary>
/// The pop-ups UIPopupQueueManager shows one at a time. In the center queue a lower value opens
/// first; 100 and above are not sorted and open after everything already queued. The server's
/// deal offer arrives as 107.
/// </summary>
public enum PopupUIType
{
    PopupUIType_PKBegin = 1,
    ShowPKMessageBox,
    PKView,
    UnLockTips,
    FunOpenView,
    TaskSectionView,
    SwitchQualityView,
    NPCDialogView,
    GuildAnswerView,
    WorldAnswerView,
    WorldBossNotifyView,
    WorldBossStartView,
    AncientBattleStartApply,
    AncientBattleStart,
    AncientBattlePopupUIView,
    AncientBattleStartPopupUIView,
    LabaPopView,
    LabaTipsView,
    LabaShowExpView,
    PlayDiceView,
    EightDiagramsView,
    CokView,
    MasterPopupUIView,
    TaskGoShopPopView,
    CommonCountDownUIView,
    ShouChongFirstView,
    ShouChongDailyView,
    StoneChooseView,
    PetChooseView,
    UseSpecialItemView,
    QuickUseGoods,
    QuickSkill,
    DealListView = 107
}
