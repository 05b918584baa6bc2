/*
 * Carries an optional network event, null by default, into the AncientBattleScore UI type and
 * keeps it in netData.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;

public class AncientBattleScoreContext : UIFramework.BaseContext
{
	public NetworkEventArgs netData = null;
    public AncientBattleScoreContext(NetworkEventArgs e=null)
        : base(UIFramework.UIType.AncientBattleScore)
    {
		netData = e;
    }
}
