/// <summary>
/// One VIP tier from the XML: level, required money, description key.
/// </summary>
public class VIPPrivilegeItemData 
{
    public int VipLevel;
    public int Money;
    public string WrittenWords;
    
}
