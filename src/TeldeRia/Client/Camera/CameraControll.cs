using TeldeRia.Client.Kernel;
using TeldeRia.Common.Data;
using UnityEngine;

/// <summary>
/// Third-person camera that follows one role. It sits m_Distance behind and m_CurHeight above
/// the role at yaw m_FixedYaw and moves the main camera (GameGlobal.MainCamera) each LateUpdate.
/// SetCameraToForward turns the camera around the role until StopRotateCamera; ShakeCamera shakes
/// it until EndShake; TeXieView pulls it close for a few seconds.
/// </summary>
public class CameraControll : MonoBehaviour
{
    public float m_Distance = 16f;
    public float m_Height = 6f;
    public float m_CurHeight = 6f;
    public float m_Offset = 1.5f;
    public float m_SetRot_y = 1f;
    public float m_MinSpeed = 2f;
    public float m_MaxSpeed = 20f;
    public float m_HeightSmoothLag = 0.3f;
    public float m_FixedYaw = 10f;
    public Transform m_Target;

    protected float rotateSpeed;
    protected bool rotating, shaking, restoreAfterRotate;
    protected float savedDistance, savedHeight, savedYaw, closeUpEnd = -1f;
    float heightVelocity;

    public Camera Cam { get { return GameGlobal.MainCamera != null ? GameGlobal.MainCamera : Camera.main; } }

    /// <summary>Distance from the role's head to the camera.</summary>
    public float CameraPlayerDis { get { return new Vector2(m_Distance, m_CurHeight - m_Offset).magnitude; } }

    /// <summary>Follows the role with this id and jumps there without smoothing.</summary>
    public void CameraFollowImmediately(int roleId)
    {
        GameObject obj = GameSystem.Instance.GetGameObject(roleId);
        if (obj != null) m_Target = obj.transform;
        resetCameraPos();
    }

    public void resetCameraPos()
    {
        m_CurHeight = m_Height;
        Camera cam = Cam;
        if (cam != null && m_Target != null) Place(cam.transform, 1f);
    }

    /// <summary>Turns the camera around the role at speed degrees a second until StopRotateCamera.</summary>
    public void SetCameraToForward(float distance, float height, float speed, int startYaw, bool restore)
    {
        Save();
        m_Distance = distance; m_Height = height;
        if (startYaw != 0) m_FixedYaw = startYaw;
        rotateSpeed = speed; rotating = true; restoreAfterRotate = restore;
    }

    /// <summary>Looks along dir (a direction, or Euler angles when larger than 1) from distance/height.</summary>
    public void SetCameraToForward2(float distance, float height, Vector3 dir, float speed = 0f, int turns = 0, bool restore = true)
    {
        Save();
        m_Distance = distance; m_Height = height;
        Vector3 fwd = dir.magnitude > 1.5f ? Quaternion.Euler(dir) * Vector3.forward : dir;
        if (fwd.x != 0f || fwd.z != 0f) m_FixedYaw = Mathf.Atan2(fwd.x, fwd.z) * Mathf.Rad2Deg;
        rotateSpeed = speed * turns; rotating = rotateSpeed != 0f; restoreAfterRotate = restore;
        resetCameraPos();
    }

    public void StopRotateCamera()
    {
        rotating = false;
        if (restoreAfterRotate) { m_Distance = savedDistance; m_Height = savedHeight; m_FixedYaw = savedYaw; restoreAfterRotate = false; }
    }

    /// <summary>Close-up: for seconds, the camera comes to scale times its distance and height.</summary>
    public void TeXieView(int seconds, float scale)
    {
        Save();
        m_Distance *= scale; m_Height *= scale; m_CurHeight = m_Height;
        closeUpEnd = Time.time + seconds;
    }

    public void ShakeCamera() { shaking = true; }

    public void EndShake() { shaking = false; }

    void Save() { savedDistance = m_Distance; savedHeight = m_Height; savedYaw = m_FixedYaw; }

    protected virtual void LateUpdate()
    {
        if (closeUpEnd >= 0f && Time.time >= closeUpEnd) { closeUpEnd = -1f; m_Distance = savedDistance; m_Height = savedHeight; }
        if (rotating) m_FixedYaw = (m_FixedYaw + rotateSpeed * m_SetRot_y * Time.deltaTime) % 360f;
        Camera cam = Cam;
        if (cam == null || m_Target == null) return;
        m_CurHeight = Mathf.SmoothDamp(m_CurHeight, m_Height, ref heightVelocity, m_HeightSmoothLag);
        Place(cam.transform, Time.deltaTime);
        if (shaking) cam.transform.position += Random.insideUnitSphere * 0.2f;
    }

    /// <summary>Moves the camera toward its place behind the role; t = 1 jumps there.</summary>
    protected void Place(Transform cam, float t)
    {
        Vector3 head = m_Target.position + Vector3.up * m_Offset;
        Vector3 goal = m_Target.position + Quaternion.Euler(0f, m_FixedYaw, 0f) * new Vector3(0f, m_CurHeight, -m_Distance);
        if (t >= 1f) cam.position = goal;
        else
        {
            float dis = Vector3.Distance(cam.position, goal);
            cam.position = Vector3.MoveTowards(cam.position, goal, Mathf.Clamp(dis * 4f, m_MinSpeed, m_MaxSpeed) * t);
        }
        cam.LookAt(head);
    }
}
