// The page PKProtectView opens on: the PK protection settings or the PK rules.
public enum PkInfoPageMode
{
    PkSetting,
    PkInfo
}
