/*
 * Drives a scene camera for drama scripts. Init supplies the environment and camera, and the
 * public methods start timed moves, look-ats, shakes and target locks, which Update applies every
 * frame. Fades, fog and follow requests go to DramaEnvironment unchanged. Timed look-at and shake
 * run as coroutines that write the camera transform alongside Update. All timing uses
 * Time.deltaTime, so it scales with Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Motion;
public class CameraAgent : behaviac.Agent
{
    DramaEnvironment mEnv;
    Transform mCamera;
    Transform mTarget;
    bool mIsFollowTarget;
    Vector3 mFollowOffset;
    /// <summary>
    /// Shared path state: Move initialises it, and Update reads a new camera position from it each
    /// frame while IsValid holds.
    /// </summary>
    readonly PathTask<CustomPath> mPath = new PathTask<CustomPath>();

    public void EnableCamera(bool value)
    {
        if (mCamera != null)
            mCamera.gameObject.SetActive(value);
    }

    public void FadeIn(float timelen)
    {
        if (mEnv != null)
            mEnv.ScreenFadeIn(timelen);
    }

    public void FadeOut(float timelen)
    {
        if (mEnv != null)
            mEnv.ScreenFadeOut(timelen);
    }

    public void LockTarget(string unit, bool isFollow)
    {
        if (mEnv != null)
        {
            GameObject obj = mEnv.GetUnit(unit);
            if (obj != null)
            {
                mTarget = obj.transform;

                if (isFollow)
                {
                    mIsFollowTarget = true;
                    // The offset is taken once at lock time, e.g. camera (0,5,-10) and target
                    // (0,0,0) give (0,5,-10), which Update then keeps as the target moves.
                    mFollowOffset = mCamera.position - mTarget.position;
                }
                else
                {
                    mIsFollowTarget = false;
                }
            }
            else
            {
                // An unknown unit clears the target, so Update stops turning or following; with no
                // environment the previous target stays.
                mTarget = null;
            }
        }
    }

    public void LookAt(string unit, float timeLen)
    {
        if (mEnv != null)
        {
            GameObject obj = mEnv.GetUnit(unit);
            if (obj != null)
            {
                DoLookAtPoint(obj.transform.position, timeLen);
            }
        }
    }

    public void LookAtPoint(float x, float y, float z, float timelen)
    {
        DoLookAtPoint(new Vector3(x, y, z), timelen);
    }

    public void Move(List<float> position, float timelen, float t, bool addFirstPoint, List<string> VspeedWithIndex)
    {
        // position is a flat list of x,y,z triples, so 6 values describe two points and 7 are
        // rejected.
        if (position.Count == 0 || position.Count % 3 != 0)
        {
            Debug.LogError("The length of the data Error! Are not multiples of 3");
            return;
        }
        if (timelen <= 0f)
        {
            // With no duration the camera jumps straight to the last triple: for 6 values i is 3.
            int i = position.Count - 3;
            mCamera.position = new Vector3(position[i], position[i + 1], position[i + 2]);
        }
        else
        {
            Vector3[] points = DramaEnvironment.ToPoints(position, addFirstPoint ? mCamera : null);
            mPath.Init(points, timelen, t);
            // Without addFirstPoint the camera snaps to the first listed point; with it, the
            // camera transform is handed to ToPoints instead.
            if (!addFirstPoint)
                mCamera.position = new Vector3(position[0], position[1], position[2]);
        }
    }

    public void OpenFogEffect(float Density, float Amount, float XSpeed, float YSpeed, string colorStr, bool isOpen)
    {
        if (mEnv != null)
            mEnv.OpenFogEffect(Density, Amount, XSpeed, YSpeed, colorStr, isOpen);
    }

    public void SetFadeMode(int mode)
    {
        if (mEnv != null)
            mEnv.SetFadeMode(mode);
    }

    public void Shake(float range, float timelen, float rate)
    {
        // A zero or negative value in any argument makes the call do nothing.
        if (timelen > 0 && range > 0 && rate > 0)
            StartCoroutine(StartShakeCamera(range, timelen, rate));

    }

    public void CameraFollowTarget(string unit, string offsetInfo, bool isOpen)
    {
        if (mEnv != null)
            mEnv.CameraFollowTarget(unit, offsetInfo, isOpen);
    }

    public void Init(DramaEnvironment env, Camera cam)
    {
        mEnv = env;
        mCamera = cam.transform;
    }

    void DoLookAtPoint(Vector3 point, float timelen)
    {
        if (timelen > 0)
        {
            StartCoroutine(StartLookAt(point, timelen));
        }
        else
        {
            mCamera.LookAt(point);
        }
    }

    IEnumerator StartLookAt(Vector3 position, float timelen)
    {

        float passTime = 0;
        yield return 0;
        while (passTime < timelen)
        {
            Quaternion begin = mCamera.rotation;
            // The goal is recomputed each frame from the current camera position, and begin is the
            // current rotation, so the turn eases toward the point; Lerp clamps the fraction at 1
            // once passTime reaches timelen.
            Quaternion end = Quaternion.LookRotation(position - mCamera.position);
            passTime += Time.deltaTime;
            mCamera.rotation = Quaternion.Lerp(begin, end, passTime / timelen);
            yield return 0;
        }
    }


    IEnumerator StartShakeCamera(float range, float timelen, float rate)
    {
        // Total phase chosen so sin completes rate cycles per second, e.g. rate 4 over 0.5 seconds
        // gives 2 cycles.
        float pilen = Mathf.PI * 2f * rate * timelen;

        Vector3 savePosition = mCamera.position;
        float passTime = 0;
        Vector3 deltaPos = Vector3.zero;
        float curRange = range;
        while (passTime < timelen)
        {
            passTime += Time.deltaTime;
            float t = passTime / timelen;
            Vector2 vt = Bezier.Calculate(Vector2.zero, new Vector2(0.1f, 1.5f), Vector2.right, t);
            curRange = vt.y * range;
            // insideUnitCircle is a Vector2, so the offset has no z part and the shake stays in
            // the world XY plane.
            deltaPos = Random.insideUnitCircle * curRange * Mathf.Sin(pilen * t);
            mCamera.position = savePosition + deltaPos;
            yield return 0;
        }
        mCamera.position = savePosition;
    }

    void Update()
    {
        if (mCamera == null)
            return;

        if (mPath.IsValid)
            mCamera.position = mPath.Update(Time.deltaTime);

        if (mTarget != null)
        {
            if (mIsFollowTarget)
            {
                mCamera.LookAt(mTarget);
                mCamera.position = mTarget.position + mFollowOffset;
            }
            else
            {
                mCamera.LookAt(mTarget);
            }
        }
    }
}
