/*
 * Moves and animates a drama actor. MoveTo, JumpTo and MovePath start coroutines that update the
 * transform once per frame. Straight moves and parabolic jumps ease elapsed time through
 * Bezier.Calculate01, while path following is handed to a PathTask over CustomPath. A duration of
 * zero or less snaps the actor to the target instead. The Animation and Animator components are
 * found in children on first use and then cached.
 */
using UnityEngine;
using System;
using System.Collections;
using Motion;
using System.Text;
public class DramaUnit : MonoBehaviour
{   
    
    /// <summary>
    /// Shared by calls to GetStateId and cleared before each use, so no new builder is allocated.
    /// </summary>
    static StringBuilder sbCache = new StringBuilder();

    Animation mAnimation;
    Animator mAnimator;
    /// <summary>
    /// Searches the clips by name in order. Returns 0 when the animator, controller or clip is
    /// missing, the same value as a zero-length clip.
    /// </summary>
    public static float GetClipLength(Animator animator, string clipName)
    {
        if (animator == null || string.IsNullOrEmpty(clipName) || animator.runtimeAnimatorController == null)
        {
            return 0;
        }
        AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
        if (clips == null || clips.Length == 0)
        {
            return 0;
        }
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i] != null && clips[i].name == clipName)
            {
                return clips[i].length;
            }
        }
        return 0;
    }

    /// <summary>
    /// Tries clipName on layer 0, then the controller name up to and including its first
    /// underscore, followed by clipName. A controller "hero_base" with clip "run" tries "run", then
    /// "hero_run". Returns 0 when neither state exists.
    /// </summary>
    static int GetStateId(Animator animator, string clipName)
    {
        if (animator == null || animator.runtimeAnimatorController == null)
        {
            return 0;
        }
        int hashName = Animator.StringToHash(clipName);

        if (animator.HasState(0, hashName))
        {
            return hashName;
        }
        string rn = animator.runtimeAnimatorController.name;
        int idx = rn.IndexOf('_');
        if (idx == -1)
        {
            return 0;
        }
        string preName = rn.Substring(0, idx + 1);
        sbCache.Length = 0;
        sbCache.Append(preName).Append(clipName);
        string s = sbCache.ToString();
        hashName = Animator.StringToHash(s);
        if (animator.HasState(0, hashName))
        {
            return hashName;
        }
        return 0;
    }

    public	void SetGameObjectName(string str)
	{
        gameObject.name = str;
	}

    internal void MoveTo(Vector3 pos, float timelen, float ct)
    {
        if (timelen > 0)
        {
            StartCoroutine(StartMoveTo(pos, timelen, ct));
        }
        else
        {
            this.transform.position = pos;
        }
    }

    /// <summary>
    /// passTime can pass timelen on the last frame; Calculate01 clamps progress to 1, and the final
    /// line snaps exactly to pos.
    /// </summary>
    IEnumerator StartMoveTo(Vector3 pos, float timelen, float ct)
    {
        Vector3 startPos = this.transform.position;
        float passTime = 0;
        float t = 0;
        while (passTime < timelen)
        {
            passTime += Time.deltaTime;
            t = Bezier.Calculate01(ct, passTime / timelen);
            this.transform.position = Vector3.Lerp(startPos, pos, t);
            yield return 0;
        }

        this.transform.position = pos;
    }

    internal void JumpTo(Vector3 pos, float timelen, float ct, float height)
    {
        if (timelen > 0)
        {
            StartCoroutine(StartJumpTo(pos, timelen, ct, height));
        }
        else
        {
            this.transform.position = pos;
        }
    }

    IEnumerator StartJumpTo(Vector3 pos, float timelen, float ct, float height)
    {
        Vector3 startPos = this.transform.position;
        float passTime = 0;

        float t = 0;
        // The control point sits height above the midpoint, so the arc peaks halfway at height/2;
        // a height of 4 lifts the apex 2 units.
        Vector3 controlPoint = (startPos + pos) * 0.5f + Vector3.up * height;
        while (passTime < timelen)
        {
            passTime += Time.deltaTime;
            t = Bezier.Calculate01(ct, passTime / timelen);
            this.transform.position = Bezier.Calculate(startPos, controlPoint, pos, t);
            yield return 0;
        }

        this.transform.position = pos;
    }

    bool TryPlayAnimation(string animName, float animTime)
    {
        if (mAnimation == null)
        {
            mAnimation = GetComponentInChildren<Animation>();
        }
        if (mAnimation == null)
        {
            return false;
        }
        // A negative animTime holds the last frame, zero loops, and a positive value plays once.
        WrapMode wm = animTime < 0 ? WrapMode.ClampForever : (animTime == 0 ? WrapMode.Loop : WrapMode.Once);
        AnimationState aniState = mAnimation.PlayQueued(animName, QueueMode.PlayNow);
        if (aniState == null)
        {
            return false;
        }
        if (animTime > 0)
        {
            // Stretches the clip to last animTime seconds: a 2 s clip with animTime 0.5 plays at
            // speed 4.
            aniState.speed = aniState.length / animTime;
        }
        else
        {
            aniState.speed = 1;
        }
        aniState.wrapMode = wm;
        return true;
    }

    internal bool TryPlay(string animName, float animTime)
    {
        if (mAnimator == null)
        {
            mAnimator = GetComponentInChildren<Animator>();
        }
        if (mAnimator == null)
        {
            return false;
        }
        // animTime is applied as the speed of the whole Animator, not as a duration.
        mAnimator.speed = animTime;
        mAnimator.Play(animName);

        return true;
    }

    IEnumerator StartPlayAnimator(string animName, float animTime)
    {
        yield return 0;
    }


    internal void MovePath(Vector3[] points, float timelen, float ct)
    {
        if (timelen > 0)
        {
            StartCoroutine(StartMovePath(points, timelen, ct));
        }
        else
        {
            // The snap branch needs at least one point.
            this.transform.position = points[points.Length - 1];
        }
    }

    IEnumerator StartMovePath(Vector3[] pathPoints, float timelen, float ct)
    {
        PathTask<CustomPath> mPath = new PathTask<CustomPath>();
        mPath.Init(pathPoints, timelen, ct);

        float passTime = 0;
        float t = 0;
        // Movement ends when the path task no longer reports valid.
        while (mPath.IsValid)
        {
            passTime += Time.deltaTime;
            t = Bezier.Calculate01(ct, passTime / timelen);
            this.transform.position = mPath.Update(Time.deltaTime);
            yield return 0;
        }
    }
}
