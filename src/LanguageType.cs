/// <summary>
/// The text columns of the language table: the words and their description.
/// </summary>
public enum LanguageType
{
    WrittenWords,
    Describe
}
