/*
 * Forwards effect toggles on the shared NKFxproMgr instance. Transfer dissolve and transparent
 * lighting are turned on for this GameObject and the current role ID with the argument 2 and true,
 * and turned off with -1 and false. Radial blur is toggled the same way on the main game's camera.
 */
using UnityEngine;
using TeldeRia.Common.Data;

public class NKFxProEffect : MonoBehaviour {

    public NKFxProEffect()
    {
    }
	
    public void SetMonsterEffect()
    {
        NKFxproMgr.Instance.OnSetTransferDissolve(GameGlobal.Data.RoleID, this.gameObject, 2, true, true);
        NKFxproMgr.Instance.OnSetTransparentLightting(GameGlobal.Data.RoleID, this.gameObject, 2, true, true);
    }

    public  void CloseMonsterEffect()
    {
        NKFxproMgr.Instance.OnSetTransferDissolve(GameGlobal.Data.RoleID, this.gameObject, -1, false, true);
        NKFxproMgr.Instance.OnSetTransparentLightting(GameGlobal.Data.RoleID, this.gameObject, -1, false, true);
    }

    public void SetRadialBlurEffect()
    {
        NKFxproMgr.Instance.OnSetRadialBlur(MainGame.currentMainGame.m_MainCamera.gameObject, 1, true);
    }

    public void ClosetRadialBlurEffect()
    {
        NKFxproMgr.Instance.OnSetRadialBlur(MainGame.currentMainGame.m_MainCamera.gameObject, -1, false);
    }
}
