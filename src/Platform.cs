// Channel ids of SDKManager.Platform that the welfare view treats apart (1 is the mainland Android channel).
public static class Platform
{
    public const int Android = 1;
    public const int Guh_supply_tool = 2;
    public const int Guhsupply_tool = 3;
}
