/// <summary>
/// Whether a PackItem cell carries its check mark.
/// </summary>
public enum CheckedInPackItem
{
    Unchecked,
    Checked
}
