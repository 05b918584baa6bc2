using System.Collections.Generic;

// A role's goods cool-downs by goods id.
public class RoleCoolDown
{
    public int RoleID;
    public Dictionary<int, CoolDownItem> GoodsCoolDownDict = new Dictionary<int, CoolDownItem>();
}
