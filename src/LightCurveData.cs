/*
 * A ScriptableObject asset holding an AnimationCurve, plus private helpers that compute a distance
 * falloff.
 */
using UnityEngine;

public class LightCurveData : ScriptableObject
{
	[SerializeField]
	public AnimationCurve m_curve;

	/// <summary>
	/// Returns 1/(d*weight+1) below cutoff, fades linearly to zero between cutoff and 1, and
	/// returns 0 past 1. Example: d=0.75, weight=0, cutoff=0.5 gives 1*(1-0.25/0.5)=0.5.
	/// </summary>
	private static float AttenNormalize(float d, float weight, float cutoff)
	{
		float result = 0.0f;
		float i1 = 1.0f / (d * weight + 1.0f);
		if (d < cutoff)
		{
			result = i1;
		}
		else if (d <= 1.0f)
		{
			result = (1.0f - (d - cutoff) / (1.0f - cutoff)) * i1;
		}
		return result;
	}
	private static float AttenNormalizeLinear(float d, float weight, float cutoff)
	{
		float dSqr = d * d;
		return AttenNormalize(dSqr, weight, cutoff * cutoff);
	}
}
