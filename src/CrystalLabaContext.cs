/*
 * Ties this context to UIType.CrystalLabaView so UISystem can open it.
 */
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class CrystalLabaContext : BaseContext {

    public CrystalLabaContext() :
        base(UIType.CrystalLabaView)
    {

    }
}
