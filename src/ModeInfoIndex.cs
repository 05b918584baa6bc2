// The rows of ChooseModeView, the index of each row's name in ChooseModeView.modeName.
public enum ModeInfoIndex
{
    index_peace = 0,
    index_team = 1,
    index_faction = 2,
    index_whole = 3,
    index_kind = 4,
    index_pk_protect = 5,
    index_pkInfo = 6
}
