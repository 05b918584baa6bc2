// Stand-in for camera image effects (Standard Assets' ImageEffects and the game's blur effects): their settings are held; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation = 1f;
        public bool selectiveCc;
        public Color selectiveFromColor = Color.white;
        public Color selectiveToColor = Color.white;
    }

    public class MotionBlur : MonoBehaviour { }
}

public class GaussianBlur : MonoBehaviour
{
    public float blurRadius;
    public int downSample, iteration;

    public void SetParam(float blurRadius, int downSample, int iteration)
    {
        this.blurRadius = blurRadius;
        this.downSample = downSample;
        this.iteration = iteration;
    }
}

public class ImageEffect_RadialBlur : MonoBehaviour
{
    public float sampleDist, sampleLength;

    public void SetParam(float sampleDist, float sampleLength)
    {
        this.sampleDist = sampleDist;
        this.sampleLength = sampleLength;
    }
}
