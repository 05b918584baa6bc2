/// <summary>What the treasure shop opens with: the page to show and the goods to select (-1: none).</summary>
public class TreasureShopCallInfo
{
    public TreasureShopEnum ToPage;
    public int ID;

    public TreasureShopCallInfo(TreasureShopEnum toPage, int id = -1)
    {
        ToPage = toPage;
        ID = id;
    }
}
