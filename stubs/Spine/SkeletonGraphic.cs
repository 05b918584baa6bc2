// Stand-in for the Spine runtime (spine-unity): a skeleton drawn in the UI; here it only plays its animation state each frame.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject { }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation = "";
        public bool startingLoop;
        public float timeScale = 1f;
        public Texture OverrideTexture { get; set; }
        Spine.AnimationState state;

        public Spine.AnimationState AnimationState { get { if (state == null) Initialize(false); return state; } }

        // A new animation state (listeners and tracks dropped when overwriting), starting startingAnimation if one is named.
        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            state = new Spine.AnimationState();
            if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
        }

        public virtual void Update() { AnimationState.Update(Time.deltaTime * timeScale); }
    }

    // Keeps its object on a named bone of a SkeletonGraphic; the stand-in's skeletons have no bones to follow.
    public class BoneFollowerGraphic : MonoBehaviour
    {
        public SkeletonGraphic skeletonGraphic;
        public string boneName;
        public bool followBoneRotation = true;

        public SkeletonGraphic SkeletonGraphic { get { return skeletonGraphic; } set { skeletonGraphic = value; } }
        public void SetBone(string name) { boneName = name; }
    }
}
