// Ids of texts in the language table (GameGlobal.GetIDLang), clear of the ids that callers write
// as strings ("00001" is row 1).
public enum StringId
{
    StringIdNOT_AUTHORISE = 106001,
    StringIdSAME_BANG_FAIL,
    BanghuiNotExist
}
