using UnityEngine;

/// <summary>
/// The game's camera controller on the game root; adds the view settings FullViewMgr turns
/// (yaw, height, distance) and the flag for an obstacle between camera and role.
/// </summary>
public class MainCamera : CameraControll
{
    public enum CamAnim { Normal }

    public CamAnim CurCamAnim;

    /// <summary>Set by FullViewMgr while something blocks the line from the role to the camera.</summary>
    public bool isBeHit;

    public void CameraFixedAngle(float yaw) { m_FixedYaw = yaw; }

    public void CameraHeight(float height) { m_Height = height; }

    public void CameraDistance(float distance) { m_Distance = distance; }
}
