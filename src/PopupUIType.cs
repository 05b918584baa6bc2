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
    AncientBattlePopupUIView,
    AncientBattleStartPopupUIView,
    // The server's sign-up and start notices queue their popups under these names.
    AncientBattleStartApply = AncientBattlePopupUIView,
    AncientBattleStart = AncientBattleStartPopupUIView,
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
