/*
 * Context that opens SpaceView and carries its space data plus an integer type.
 */
using TeldeRia.Common.Data;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class SpaceContext : BaseContext {
    public SpaceContext(SpaceDataToClient data) : base(UIType.SpaceView)
    {
        this.space_data = data;
    }
    public SpaceDataToClient space_data;
    public int type { get; set; }
}
