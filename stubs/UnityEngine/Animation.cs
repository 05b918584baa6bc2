// Stand-in for the Unity engine: animation components keep the current state by name and its time; no pose is computed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, Repeat = 2, PingPong = 4, ClampForever = 8 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 4 }
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }
    public sealed class Avatar : Object { }
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal int hash;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return Animator.StringToHash(name) == hash; }
    }
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    // The current state starts when Play or CrossFade names it; its normalizedTime runs with Time over its clip's length (1 s when no clip is known).
    public class Animator : Behaviour
    {
        string state = "";
        float start;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1f;

        // A stable hash (FNV-1a), the same in every run.
        public static int StringToHash(string name) { uint h = 2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return (int)h; }

        AnimationClip Clip(string name) { return runtimeAnimatorController?.animationClips.FirstOrDefault(c => c != null && c.name == name); }
        public bool HasState(int layerIndex, int stateID) { return runtimeAnimatorController != null && runtimeAnimatorController.animationClips.Any(c => c != null && StringToHash(c.name) == stateID); }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            float length = Clip(stateName)?.length ?? 0f;
            state = stateName;
            start = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * (length > 0f ? length : 1f));
        }
        /// <summary>
        /// The transition duration is ignored: the state switches at once with no blend, where
        /// Unity crosses over the given span.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { Play(stateName, layer, normalizedTimeOffset); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1) { Play(stateName, layer); }
        public void Update(float deltaTime) { start -= deltaTime; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = Clip(state)?.length ?? 0f;
            // Speed scales all the elapsed time when read, so changing speed rescales time already
            // played, while in Unity speed only affects progress from then on.
            return new AnimatorStateInfo { hash = StringToHash(state), normalizedTime = (Time.time - start) * speed / (length > 0f ? length : 1f) };
        }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var clip = Clip(state);
            return clip != null ? new[] { new AnimatorClipInfo { clip = clip } } : new AnimatorClipInfo[0];
        }

        /// <summary>
        /// These values are only stored and nothing reads them, so the state changes only through
        /// Play or CrossFade; Unity's controller runs transitions on them and consumes triggers.
        /// </summary>
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
    }

    public sealed class AnimationState
    {
        internal float start;
        public AnimationClip clip { get; internal set; }
        public string name { get { return clip.name; } }
        public float speed { get; set; } = 1f;
        public float length { get { return clip.length; } }
        public WrapMode wrapMode { get; set; }
        internal bool Done { get { return wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong && wrapMode != WrapMode.ClampForever && (Time.time - start) * speed >= length; } }
    }

    // Plays the clips it holds (none in a placeholder); a queued clip follows once the playing one ends.
    public sealed class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationState playing, queued;

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }
        /// <summary>
        /// Nothing adds to states, so this always gives null and every Play or PlayQueued by name
        /// fails, while Unity's component has a state for each clip assigned to it.
        /// </summary>
        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.clip.name == name); } }
        public AnimationClip GetClip(string name) { return this[name]?.clip; }

        AnimationState Current
        {
            get
            {
                if (playing != null && playing.Done && queued != null) { queued.start = playing.start + playing.length / playing.speed; playing = queued; queued = null; }
                return playing != null && !playing.Done ? playing : null;
            }
        }
        public bool isPlaying { get { return Current != null; } }
        public bool IsPlaying(string name) { return Current != null && Current.name == name; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation)
        {
            var s = this[animation];
            if (s == null) return false;
            if (s.wrapMode == WrapMode.Default) s.wrapMode = wrapMode;
            s.start = Time.time; playing = s; queued = null;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
        /// <summary>
        /// At most one state waits, and a later call replaces it; the state itself is returned,
        /// where Unity queues several and plays a duplicate state.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            var s = this[animation];
            if (s == null) return null;
            if (queue == QueueMode.PlayNow || Current == null) Play(animation); else queued = s;
            return s;
        }
        public void Stop() { playing = queued = null; }
    }
}

namespace UnityEngine
{
    [System.Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value, float inTangent = 0f, float outTangent = 0f) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    // Evaluates as Unity does between keys: a cubic Hermite curve through the keys' values and tangents, held flat outside them.
    [System.Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Keys;
        public AnimationCurve(params Keyframe[] keys) { m_Keys = (Keyframe[])keys.Clone(); }
        public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } set { m_Keys = (Keyframe[])value.Clone(); } }
        public int length { get { return m_Keys.Length; } }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd)); }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            for (int i = 1; i < m_Keys.Length; i++)
            {
                Keyframe a = m_Keys[i - 1], b = m_Keys[i];
                if (time > b.time) continue;
                float dt = b.time - a.time, s = dt > 0f ? (time - a.time) / dt : 1f, s2 = s * s, s3 = s2 * s;
                return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent + (3f * s2 - 2f * s3) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }
}
