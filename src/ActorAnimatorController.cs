using UnityEngine;

/// <summary>
/// Drives an actor's Animator through its parameters: one trigger or bool per animation type
/// (named as the type), and the riding state.
/// </summary>
public class ActorAnimatorController : MonoBehaviour
{
    public enum AnimationType
    {
        None,
        ANIM_Baseaction,
        idle,
        move,
        hit,
        dead,
        ride,
    }

    public AnimationType ridingAnimationType = AnimationType.ride;
    private Animator m_Animator;

    public static ActorAnimatorController Get(GameObject obj)
    {
        return obj != null ? obj.GetComponent<ActorAnimatorController>() : null;
    }

    /// <summary>
    /// The type a clip name stands for: standing, running and walking clips are base actions;
    /// hit, death and riding clips have their own types; any other clip has none.
    /// </summary>
    public static AnimationType GetAnimationType(string stateName)
    {
        if (string.IsNullOrEmpty(stateName))
            return AnimationType.None;
        string name = stateName.ToLowerInvariant();
        if (name.Contains("ride") || name.Contains("qicheng"))
            return AnimationType.ride;
        if (name.EndsWith("hit"))
            return AnimationType.hit;
        if (name.EndsWith("die") || name.EndsWith("dead"))
            return AnimationType.dead;
        if (name.EndsWith("stand") || name.EndsWith("idle") || name.EndsWith("run") || name.EndsWith("walk"))
            return AnimationType.ANIM_Baseaction;
        return AnimationType.None;
    }

    private Animator Animator
    {
        get
        {
            if (m_Animator == null)
                m_Animator = GetComponentInChildren<Animator>();
            return m_Animator;
        }
    }

    public void SetTrigger(AnimationType type)
    {
        if (Animator != null)
            Animator.SetTrigger(type.ToString());
    }

    public void SetBool(AnimationType type, bool value)
    {
        if (Animator != null)
            Animator.SetBool(type.ToString(), value);
    }

    public void PlayIdle()
    {
        SetBool(AnimationType.move, false);
        SetTrigger(AnimationType.idle);
    }

    public void PlayMove()
    {
        SetBool(AnimationType.move, true);
    }

    /// <summary>Leaves riding and moving, back to the idle state.</summary>
    public void Stop()
    {
        SetBool(ridingAnimationType, false);
        PlayIdle();
    }

    /// <summary>Clears every state (riding, moving, death) and idles.</summary>
    public void ForceResetState()
    {
        SetBool(AnimationType.dead, false);
        Stop();
    }

    /// <summary>Mounts (or dismounts) and, mounted, plays the riding clip given.</summary>
    public void SetRide(string rideAnimName, bool riding = true)
    {
        SetBool(ridingAnimationType, riding);
        if (riding && !string.IsNullOrEmpty(rideAnimName) && Animator != null)
            Animator.Play(rideAnimName);
    }

    /// <summary>Mounts (or dismounts) the role; its riding clip comes from the animator's ride state.</summary>
    public void SetRide(int roleId, bool riding)
    {
        SetBool(ridingAnimationType, riding);
    }
}
