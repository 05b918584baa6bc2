/// <summary>
/// Group names (by ToString) under which the lucky-value replies are published to LuckConvertView.
/// </summary>
public enum strConvertType
{
    equip,
    net,
}
