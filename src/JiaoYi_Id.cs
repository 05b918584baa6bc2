/// <summary>
/// Holds two static selection ids that are consumed on read: each getter returns the stored value
/// and resets it to -1, so a set id is returned once and later reads give -1 until set again.
/// </summary>
public class JiaoYi_Id
{
    private static int _diamondSelectId = -1;
    private static int _playerShopSelectId = -1;
    public static int diamondSelectId
    {
        get
        {
            int result = JiaoYi_Id._diamondSelectId;
            JiaoYi_Id._diamondSelectId = -1;
            return result;
        }
        set
        {
            JiaoYi_Id._diamondSelectId = value;
        }
    }
    public static int playerShopSelectId
    {
        get
        {
            int result = JiaoYi_Id._playerShopSelectId;
            JiaoYi_Id._playerShopSelectId = -1;
            return result;
        }
        set
        {
            JiaoYi_Id._playerShopSelectId = value;
        }
    }
}
