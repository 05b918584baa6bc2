/*
 * Routes animator playback requests. When a character's model and state name map to a configured
 * animation-effect entry, an AnimationEffectControl runs that entry. Other character states go
 * through the ActorAnimatorController trigger mapping when a controller exists. Everything else
 * falls back to the plain Animator call. Both extension methods use the same decision order and
 * differ only in whether the final fallback cross-fades or plays directly.
 */
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Manager;
using UnityEngine;
using TeldeRia.Client;
public static class AnimatorExtend
{
    /// <summary>
    /// The optional layer and normalizedTime defaults match those of Animator.CrossFade and
    /// Animator.Play, so callers can omit them just as with Unity's own methods.
    /// </summary>
    public static void PlayAnimator_CrossFade(this Animator animator, string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
    {
        NKCharacterInfo charInfo = WorldSystem.Instance.GetCharInfoByObj(animator.gameObject);
        if (charInfo != null)
        {
            // The lookup key joins model and state with a hyphen, so model M01 and state attack
            // give M01-attack.
            string aliasKey = string.Format("{0}-{1}", charInfo.Model, stateName);
            if (DataTableManager.Get<Config_AnimationEffectDataItem>().AnimationNameKeyDic.ContainsKey(aliasKey))
            {
                // The control component is reused if present and added otherwise. OnStart restarts
                // it, so a second request replaces any trigger still running. On this branch the
                // Animator itself is not told to play anything here.
                var script = animator.gameObject.GetComponent<AnimationEffectControl>();
                if (script == null)
                {
                    script = animator.gameObject.AddComponent<AnimationEffectControl>();
                }
                script.OnStart(DataTableManager.Get<Config_AnimationEffectDataItem>().AnimationNameKeyDic[aliasKey].ID);
            }
            else
            {
                ActorAnimatorController actorAnimatorController = ActorAnimatorController.Get(animator.gameObject);
                ActorAnimatorController.AnimationType animationType = ActorAnimatorController.GetAnimationType(stateName);

                // States with no mapped animation type are started with Play even in the
                // cross-fade method, so transitionDuration is used only on the no-controller
                // branch below and for objects without character info.
                if (animationType == ActorAnimatorController.AnimationType.None)
                {
                    animator.Play(stateName, layer, normalizedTime);
                }
                else if (actorAnimatorController != null)
                {
                    actorAnimatorController.SetTrigger(animationType);
                }
                else
                {
                    animator.CrossFade(stateName, transitionDuration, layer, normalizedTime);
                }

            }
        }
        else
        {
            animator.CrossFade(stateName, transitionDuration, layer, normalizedTime);
        }
    }
    public static void PlayAnimator_Play(this Animator animator, string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
    {
        NKCharacterInfo charInfo = WorldSystem.Instance.GetCharInfoByObj(animator.gameObject);
        if (charInfo != null)
        {
            string aliasKey = string.Format("{0}-{1}", charInfo.Model, stateName);
            if (DataTableManager.Get<Config_AnimationEffectDataItem>().AnimationNameKeyDic.ContainsKey(aliasKey))
            {
                var script = animator.gameObject.GetComponent<AnimationEffectControl>();
                if (script == null)
                {
                    script = animator.gameObject.AddComponent<AnimationEffectControl>();
                }
                script.OnStart(DataTableManager.Get<Config_AnimationEffectDataItem>().AnimationNameKeyDic[aliasKey].ID);

            }
            else
            {
                ActorAnimatorController actorAnimatorController = ActorAnimatorController.Get(animator.gameObject);
                ActorAnimatorController.AnimationType animationType = ActorAnimatorController.GetAnimationType(stateName);

                if (animationType == ActorAnimatorController.AnimationType.None)
                {
                    animator.Play(stateName, layer, normalizedTime);
                }
                else if (actorAnimatorController != null)
                {
                    actorAnimatorController.SetTrigger(animationType);
                }
                else
                {
                    animator.Play(stateName, layer, normalizedTime);
                }
            }
        }
        else
        {
            animator.Play(stateName, layer, normalizedTime);
        }
    }
}
