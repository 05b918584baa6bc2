// The language codes the server keeps for a role.
public enum SystemLanguages
{
    Chinese = 0,
    ChineseTraditional = 1,
    English = 2,
    Thai = 3,
    Korean = 4,
}
