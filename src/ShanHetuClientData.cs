/// <summary>
/// Unpacks a long into a map code (bits 41 and up), a 10-bit count (bits 31–40) and a 31-bit item
/// ID (low bits).
/// </summary>
public class ShanHetuClientData
{
    public int mapCode;
    public int goodNum;
    public int goodID;
    public long goodsDbId;

    public ShanHetuClientData()
    {
        Reset();
    }

    public ShanHetuClientData(long ShanHeTuVal)
    {
        mapCode = (int)(ShanHeTuVal >> (16 * 2 + 9));
        // Example: (3L<<41)|(5L<<31)|7 gives mapCode 3, goodNum 5, goodID 7.
        goodNum = (int)((ShanHeTuVal >> (16 + 15)) & ((1 << 10) - 1));
        goodID = (int)(ShanHeTuVal & ((1L << 31) - 1));
    }

    public void Reset()
    {
        this.mapCode = 0;
        this.goodNum = 0;
        this.goodID = 0;
    }
}
