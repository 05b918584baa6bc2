// Ids of texts in the language table (GameGlobal.GetIDLang).
public enum StringId
{
    StringIdNOT_AUTHORISE = 1,
    StringIdSAME_BANG_FAIL,
    BanghuiNotExist
}
