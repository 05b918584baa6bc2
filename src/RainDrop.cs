/*
 * Animates a shared rain-ripple texture and pushes it, with the inspector's surface settings, onto
 * every renderer in m_RaindropObjects each frame, but only while the performance type is HiUsage.
 * When m_WeatherChange is on, Update alternates two coroutines: ToN runs first, and when its wait
 * ends it sets m_ToRain so ToRain starts next. When ToRain's wait ends it clears m_ToRain, so ToN
 * starts again. m_NormalWeathering and m_Raining mark a phase as running so Update starts each
 * coroutine once per phase. m_Raining also decides whether ripple power and wetness reach the
 * materials or are zeroed.
 */
using UnityEngine;
using System.Collections;

public class RainDrop : MonoBehaviour {
  public Material m_RaindropMat;
  public Texture2D m_RaindropMap;
  
  public GameObject m_Light;
  public GameObject[] m_RaindropObjects;
  [Range(0.1f, 3.0f)]
  public float m_TimeMultiply = 1.5f;
  [Range(0f, 1f)]
  public float m_Wetness = 0.5f;
  [Range(0f, 1f)]
  public float m_Rain = 1f;
  [Range(0f, 1f)]
  public float m_Smoothness = 1f;
  [Range(0f, 1f)]
  public float m_SpecIntensity = 0.3f;
  public Color m_Color = new Color(1, 1, 1);
  public Color m_Rain_Color = new Color(1, 1, 1);
  [Range(0.01f, 1f)]
  public float m_Power = 0.01f;
  [Range(0.01f, 16f)]
  public float m_RippleDensity = 0.01f;
  [Range(0f, 1f)]
  public float _RipplePower;
  public float smoothTime = 0.2f;
  public bool m_ToRain = false;
  public bool m_Raining = false;
  public bool m_NormalWeathering = false;
  public int Rtype = 0;

  private float Velocity1, Velocity2, Velocity3 = 0.0f;
  /// <summary>
  /// Static, so one texture is shared by every RainDrop instance. Start creates it only when none
  /// exists and the performance type is HiUsage. Repeat wrap lets the ripple lookup tile.
  /// </summary>
  private static RenderTexture m_RaindropGenerated;
  public bool m_WeatherChange = false;
  public float m_WeatherChangeTime = 10.0f;
  float m_currTime;
  Vector3 VelocityVector = new Vector3();
  void Start () {
    if ((JalraNia.TeldeRiaEngine.TeldeRiaUtils.NKPerformanceControl.PerformanceType == JalraNia.TeldeRiaEngine.TeldeRiaUtils.PerformanceTypes.HiUsage) && m_RaindropGenerated == null)
    {
      m_RaindropGenerated = new RenderTexture(128, 128, 24, RenderTextureFormat.ARGB4444);
      m_RaindropGenerated.name = "Raindrop";
      m_RaindropGenerated.wrapMode = TextureWrapMode.Repeat;
    }
	}
  /// <summary>
  /// Keeps each component's fractional part by subtracting its truncation toward zero. For example,
  /// 2.75 gives 0.75, and -1.3 gives -0.3, not 0.7.
  /// </summary>
  Vector4 Frac(Vector4 v)
  {
    return new Vector4(v.x - (int)v.x, v.y - (int)v.y, v.z - (int)v.z, v.w - (int)v.w);
  }
  bool isloop = true;
  private float m_delayTime = 100;
  /// <summary>
  /// Rain phase: sets m_Raining at once so Update applies ripples and wetness, and so it won't
  /// start this coroutine again.
  /// </summary>
  IEnumerator ToRain()
  {
    if (JalraNia.TeldeRiaEngine.TeldeRiaUtils.NKPerformanceControl.PerformanceType == JalraNia.TeldeRiaEngine.TeldeRiaUtils.PerformanceTypes.HiUsage)
    {
      Rtype = 1;
      m_Raining = true;
      isloop = true;
      Vector3 m_Rain_ColorVector = new Vector3(m_Rain_Color.r, m_Rain_Color.g, m_Rain_Color.b);
      // Each material keeps its current specular, gloss, distortion and alpha. Only the RGB of
      // _Color is replaced with m_Rain_Color.
      for (int i = 0; i < m_RaindropObjects.Length; i++)
      {
        Renderer ren = m_RaindropObjects[i].GetComponent<Renderer>();
        float tmpSpecIntensity = ren.material.GetFloat("_SpecIntensity");
        float tmpSmoothness = ren.material.GetFloat("_Glossiness");
        float tmpPower = ren.material.GetFloat("_DistortionPower");
        Color tmpColor = ren.material.GetColor("_Color");
        isloop = false;
        ren.material.SetFloat("_SpecIntensity", tmpSpecIntensity);
        ren.material.SetFloat("_Glossiness", tmpSmoothness);
        ren.material.SetFloat("_DistortionPower", tmpPower);
        Vector3 currentVelocity3 = new Vector3(m_Rain_Color.r, m_Rain_Color.g, m_Rain_Color.b);
        tmpColor.r = currentVelocity3.x;
        tmpColor.g = currentVelocity3.y;
        tmpColor.b = currentVelocity3.z;
        ren.material.SetColor("_Color", tmpColor);
        isloop = true;
      }      
      yield return null;
      // After the rain lasts m_WeatherChangeTime seconds, clearing m_ToRain and m_Raining makes
      // the next Update start ToN.
      yield return new WaitForSeconds(m_WeatherChangeTime);
      Velocity1 = Velocity2 = Velocity3 = 0.0f;
      VelocityVector = Vector3.zero;
      m_ToRain = false;
      m_Raining = false;
      yield return null;
    }
  }
  /// <summary>
  /// Tolerance is 0.001. For example, 0.5 and 0.5009 match, but 0.5 and 0.502 don't.
  /// </summary>
  public static bool IsSameFloat(float v1, float v2)
  {
    if (Mathf.Abs(v1 - v2) < 0.001f)
    {
      return true;
    }
    return false;
  }
  /// <summary>
  /// Normal-weather phase: sets m_NormalWeathering at once so Update won't start it twice, then
  /// sets the RGB of _Color to m_Color.
  /// </summary>
  IEnumerator ToN()
  {
    if (JalraNia.TeldeRiaEngine.TeldeRiaUtils.NKPerformanceControl.PerformanceType == JalraNia.TeldeRiaEngine.TeldeRiaUtils.PerformanceTypes.HiUsage)
    {
      m_NormalWeathering = true;
      Rtype = 2;
      isloop = true;
      Vector3 m_ColorVector = new Vector3(m_Color.r, m_Color.g, m_Color.b);
      for (int i = 0; i < m_RaindropObjects.Length; i++)
      {
        isloop = false;
        Renderer ren = m_RaindropObjects[i].GetComponent<Renderer>();
        float tmpSpecIntensity = ren.material.GetFloat("_SpecIntensity");
        float tmpSmoothness = ren.material.GetFloat("_Glossiness");
        float tmpPower = ren.material.GetFloat("_DistortionPower");
        Color tmpColor = ren.material.GetColor("_Color");
        ren.material.SetFloat("_SpecIntensity", tmpSpecIntensity);
        ren.material.SetFloat("_Glossiness", tmpSmoothness);
        ren.material.SetFloat("_DistortionPower", tmpPower);
        Vector3 currentVelocity3 = new Vector3(m_Color.r, m_Color.g, m_Color.b);
        tmpColor.r = currentVelocity3.x;
        tmpColor.g = currentVelocity3.y;
        tmpColor.b = currentVelocity3.z;
        ren.material.SetColor("_Color", tmpColor);
      }
      yield return null;
      // One frame later, distortion power is set again from m_Power on every object.
      for (int i = 0; i < m_RaindropObjects.Length; i++)
      {
        Renderer ren = m_RaindropObjects[i].GetComponent<Renderer>();
        ren.material.SetFloat("_DistortionPower", m_Power);
      }
      yield return new WaitForSeconds(m_WeatherChangeTime);
      // Setting m_ToRain hands the cycle to ToRain on the next Update.
      m_ToRain = true;
      m_NormalWeathering = false;
      Velocity1 = Velocity2 = Velocity3 = 0.0f;
      VelocityVector = Vector3.zero;
      yield return true;
    }
  }
	// Update is called once per frame
	void Update () {
    if (JalraNia.TeldeRiaEngine.TeldeRiaUtils.NKPerformanceControl.PerformanceType == JalraNia.TeldeRiaEngine.TeldeRiaUtils.PerformanceTypes.HiUsage)
    {
      if (m_WeatherChange)
      {
        if (m_ToRain && !m_Raining)
        {
          StartCoroutine(ToRain());
        }
        if (!m_ToRain && !m_NormalWeathering)
        {
          StartCoroutine(ToN());
        }
      }
      // The four channels run at different speeds and start offsets, so the raindrop layers stay
      // out of step. For example, with Time.time 2 and m_TimeMultiply 1.5, y = (0.85*2+0.2)*1.5 =
      // 2.85, which Frac turns into 0.85.
      Vector4 Speed = new Vector4(1.0f, 0.85f, 0.93f, 1.13f);
      Vector4 Offset = new Vector4(0f, 0.2f, 0.45f, 0.7f);
      Vector4 time = (Speed * Time.time + Offset)* m_TimeMultiply;
      time = Frac(time);
      m_RaindropMat.SetVector("_RainTime", time);
      m_RaindropMat.SetFloat("_RainIntensity", m_Rain);
      // Renders m_RaindropMap through m_RaindropMat into the shared texture, so the ripple pattern
      // changes every frame.
      Graphics.Blit(m_RaindropMap, m_RaindropGenerated, m_RaindropMat);
      for (int i = 0; i < m_RaindropObjects.Length; i++)
      {
        // Renderer.material returns a per-renderer material instance, so these settings don't
        // change the shared material asset.
        Renderer ren = m_RaindropObjects[i].GetComponent<Renderer>();
        ren.material.SetFloat("_SpecIntensity", m_SpecIntensity);
        ren.material.SetFloat("_DistortionPower", m_Power);
        ren.material.SetFloat("_Glossiness", m_Smoothness);
        ren.material.SetFloat("_RippleDensity", m_RippleDensity);
        ren.material.SetTexture("_RippleTex", m_RaindropGenerated);
        // Outside the rain phase, ripple power and wet level are forced to 0, whatever the
        // inspector values are.
        if (m_Raining)
        {
          ren.material.SetFloat("_RipplePower", _RipplePower);
          ren.material.SetFloat("_WetLevel", m_Wetness);
        }
        else
        {
          ren.material.SetFloat("_RipplePower", 0);
          ren.material.SetFloat("_WetLevel", 0);
        }
        // Sends the light object's world position every frame, so moving the light updates the
        // materials.
        ren.material.SetVector("_LightPosition", m_Light.transform.position);
      }
    }

	}
}
