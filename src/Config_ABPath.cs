/// <summary>
/// Where the config tables' XML files are, as PathXML names them.
/// </summary>
public static class Config_ABPath
{
    public const string PathXML = "Assets/assetsbundle/config/gameres/";
}
