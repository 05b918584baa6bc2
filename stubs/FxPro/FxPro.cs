// Stand-in for FxPro (bloom, depth of field, lens effects on a camera): its settings are held; nothing is drawn.
using UnityEngine;

namespace FxProNS
{
    public enum EffectsQuality { Normal }

    public class BloomHelperParams
    {
        public float BloomIntensity, BloomSoftness, BloomThreshold;
        public Color BloomTint = Color.white;
    }

    public class DOFHelperParams
    {
        public float FocalLengthMultiplier, DOFBlurSize, DepthCompression;
    }
}

public class FxPro : MonoBehaviour
{
    public FxProNS.EffectsQuality Quality = FxProNS.EffectsQuality.Normal;
    public bool ColorEffectsEnabled, ChromaticAberration, LensCurvatureEnabled, BloomEnabled, DOFEnabled, VisualizeCOC, VisualizeBloom;
    public float FilmGrainIntensity, FilmGrainTiling, LensDirtIntensity;
    public FxProNS.BloomHelperParams BloomParams = new FxProNS.BloomHelperParams();
    public FxProNS.DOFHelperParams DOFParams = new FxProNS.DOFHelperParams();
}
