/// <summary>
/// Holds three constant relative paths to numbered skill configuration XML files.
/// </summary>
public class ConfigMagics
{
	public const string NK_CONFIG_MAGIC_0 = "Config/Skills/Skills_0.xml";
	public const string NK_CONFIG_MAGIC_1 = "Config/Skills/Skills_1.xml";
	public const string NK_CONFIG_MAGIC_2 = "Config/Skills/Skills_2.xml";
}
