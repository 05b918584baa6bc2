/*
 * Carries the other role's numeric ID into DealSelectionView when the UI system opens it.
 */
using TeldeRia.Common.EvnetSystem;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;

public class DealSelectionContext : BaseContext
{
    public int OtherRoleID;
    public DealSelectionContext(int OtherRoleID):base(UIType.DealSelectionView)
    {
        this.OtherRoleID = OtherRoleID;
    }
}
