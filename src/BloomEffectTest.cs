/*
 * Holds a set of FxPro post-effect settings as component fields so they can be tried on the main
 * camera. SetTestEffect destroys any FxPro already on GameGlobal.MainCamera, adds a new one,
 * copies every field onto it and enables it. GetTestEffect reads the camera's current FxPro values
 * back into the same fields and enables that component.
 */
using UnityEngine;
using System;
using TeldeRia.Common.Data;

//全屏后期特效测试工具
public class BloomEffectTest : MonoBehaviour {

	/// <summary>
	/// Awake sets this to the component itself. It is an instance field, so other code reaches it
	/// only through a reference to this component.
	/// </summary>
	public BloomEffectTest share;
	public enum BloomType
	{
		Test = 0,
		RoleSelect=1,
		Wedding=2,
		City=3,
	}
	public FxProNS.EffectsQuality Quality = FxProNS.EffectsQuality.Normal;
	
	
	public bool ColorEffectsEnabled;
	
	public bool ChromaticAberration;
	
	public bool LensCurvatureEnabled;
	
	
	
	public float FilmGrainIntensity;
	public float FilmGrainTiling;
	
	public float LensDirtIntensity;



	public bool BloomEnabled ;
 	/// <summary>
 	/// Each BloomParams-prefixed field maps to the FxPro.BloomParams member named by the rest of
 	/// its name. The tint field maps to BloomTint.
 	/// </summary>
 	public float BloomParamsBloomThreshold;
	public float BloomParamsBloomIntensity;
	public float BloomParamsBloomSoftness;
	public Color BloomParamsBloomBloomTint = Color.white;
	
	
	public float FocalLengthMultiplier;
	public bool DOFEnabled ;
	public bool VisualizeCOC;
	public bool VisualizeBloom;
	
	void Awake()
	{
		share= this;
	}
	
	public void SetTestEffect()
	{
		var effects = GameGlobal.MainCamera.GetComponent<FxPro>();
		if(effects!=null)
		{
			// Unity's Destroy takes effect at the end of the frame. The component added next is a
			// new instance that starts from its defaults, apart from the fields copied below.
			UnityEngine.Object.Destroy(effects);
		}
		effects = GameGlobal.MainCamera.gameObject.AddComponent<FxPro>();
		
		effects.Quality = this.Quality;
		effects.ColorEffectsEnabled = this.ColorEffectsEnabled;
		effects.ChromaticAberration = this.ChromaticAberration;
		effects.LensCurvatureEnabled = this.LensCurvatureEnabled;
		
		
		effects.FilmGrainIntensity = this.FilmGrainIntensity;
		effects.FilmGrainTiling = this.FilmGrainTiling;
		
		effects.LensDirtIntensity = this.LensDirtIntensity;
		
		effects.BloomEnabled  = this.BloomEnabled ;
		
		effects.BloomParams.BloomIntensity = this.BloomParamsBloomIntensity;
		effects.BloomParams.BloomSoftness = this.BloomParamsBloomSoftness;
		effects.BloomParams.BloomThreshold = this.BloomParamsBloomThreshold;
		effects.BloomParams.BloomTint = this.BloomParamsBloomBloomTint;
		
		
		effects.DOFParams.FocalLengthMultiplier = this.FocalLengthMultiplier;
		effects.DOFEnabled = this.DOFEnabled ;
		effects.VisualizeCOC = this.VisualizeCOC;
		effects.VisualizeBloom = this.VisualizeBloom;
		
		
		effects.enabled = true;
	}
	
	public void GetTestEffect()
	{
		// Copies the same fields as SetTestEffect in the opposite direction, so the camera's
		// current values can be adjusted here and pushed back.
		var effects = GameGlobal.MainCamera.TryGetComponent<FxPro>(true);
		
		this.Quality = effects.Quality ;
		
		
		this.ColorEffectsEnabled = effects.ColorEffectsEnabled ;
		
		this.ChromaticAberration= effects.ChromaticAberration ;
		
		this.LensCurvatureEnabled= effects.LensCurvatureEnabled ;
		
		this.FilmGrainIntensity= effects.FilmGrainIntensity ;
		this.FilmGrainTiling= effects.FilmGrainTiling ;
		
		this.LensDirtIntensity = effects.LensDirtIntensity ;
		
		this.BloomEnabled = effects.BloomEnabled ;
		
		this.BloomParamsBloomIntensity = effects.BloomParams.BloomIntensity ;
		this.BloomParamsBloomSoftness = effects.BloomParams.BloomSoftness ;
		this.BloomParamsBloomThreshold = effects.BloomParams.BloomThreshold ;
		this.BloomParamsBloomBloomTint = effects.BloomParams.BloomTint ;
		
		
		this.FocalLengthMultiplier = effects.DOFParams.FocalLengthMultiplier ;
		this.DOFEnabled = effects.DOFEnabled ;
		this.VisualizeCOC = effects.VisualizeCOC ;
		this.VisualizeBloom = effects.VisualizeBloom ;
		
		effects.enabled = true;
	}
	
	
}
