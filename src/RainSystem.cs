/*
 * Toggles rain on and off in a fixed cycle while the performance type is high usage and memory is
 * not low. Update counts time and calls change, which flips RenderNKRain's raining flag, plays or
 * pauses the looping rain sound, starts or stops thunder, and runs a coroutine that fades the
 * shared main color toward the rain color or back. Start spawns the rain prefab under the main
 * camera and loads its sound asynchronously, so audioS stays null until the loader's callback
 * runs.
 */
using UnityEngine;
using System.Collections;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;

public class RainSystem : MonoBehaviour
{
    private float startTime;

    public Color m_MainColor;
    public Color m_RainColor;

    public GameObject RainPrefab;
    GameObject RainObj;
    private Camera mainCamera;
    /// <summary>
    /// Seconds between toggles. currentTime starts above it, so the first qualifying Update toggles
    /// at once, and because rain starts true that first toggle turns rain on.
    /// </summary>
    float countTime = 40;
    float currentTime = 41;
    bool rain = true;

    public float float1 = 0.05f;
    public float float2 = 0.01f;
    AudioSource audioS;
    void Start()
    {

        if (null == RainPrefab)
        {
            return;
        }
        RainObj = GameObject.Instantiate(RainPrefab);

        GameObject cameraObj = GameObject.Find("MainCamera");
        mainCamera = cameraObj != null ? cameraObj.GetComponent<Camera>() : null;
        if (null == mainCamera)
        {
            return;
        }
        RainObj.transform.SetParent(mainCamera.transform);
        RainObj.transform.localPosition = Vector3.zero;
        RainObj.transform.localRotation = Quaternion.identity;
         
        RainObj.SetActive(false);

        ConfigAudioSourcePlay.WeatherData weatherData = DataTableManager.Get<ConfigAudioSourcePlay>().GetWeatherData(10002);
        if (weatherData == null)
        {
            return;
        }
        string path = string.Format("gamemusic/env/{0}.unity3d", weatherData.sound);
        // The callback makes the source loop, since change only plays or pauses it, and clears
        // isControl on the time controller.
        AudioSourceLoader.Instance.LoadAudioSource(weatherData.sourceID, path, Vector3.zero, RainObj, (a, t, e) =>
        {
            audioS = a;
            if (audioS != null)
            {
                audioS.rolloffMode = AudioRolloffMode.Logarithmic;
                audioS.priority = 110;
                a.loop = true;
            }
            AudioTimeController atc = t;
            if (atc != null)
            {
                atc.isControl = false;
            }
        }, null);

    }
    /// <summary>
    /// True stops thunder audio and keeps it from playing; false lets it play again.
    /// </summary>
    private void RecordState(bool t0)
    {
        if (t0)
        {

            ThunderEffect.Share.StopAudio();
            ThunderEffect.Share.PlayAudio = false;
        }
        else
        {
            ThunderEffect.Share.PlayAudio = true;
        }
    }
    void Update()
    {

        // Outside high usage, or on low memory, the timer freezes while thunder keeps updating
        // every frame.
        if (NKPerformanceControl.PerformanceType == PerformanceTypes.HiUsage && !GameGlobal.ISLowMemory)
        {
            if (currentTime > countTime)
            {
                change();
                currentTime = 0;
                return;
            }
            else
            {
                currentTime += Time.deltaTime;
            }
        }
        ThunderEffect.Share.Update();
    }

    /// <summary>
    /// Steps each RGB channel of the shared color by float2 every float1 seconds, comparing only
    /// red against the target. For example, with red at 1.0, a target of 0.6 and float2 of 0.01,
    /// about 40 steps take about 2 seconds. The rain object is shown before darkening and hidden
    /// only after brightening finishes.
    /// </summary>
    IEnumerator changgecolor(bool ischange)
    {
        WaitForSeconds waitSec005 = new WaitForSeconds(float1);
        if (ischange)
        {
            if (RainObj != null)
            {
                RainObj.SetActive(true);
            }
            while (RenderNKRain.Instance.m_MainColor.r > m_RainColor.r)
            {
                // The three-argument Color constructor sets alpha to 1.
                RenderNKRain.Instance.m_MainColor = new Color(RenderNKRain.Instance.m_MainColor.r - float2, RenderNKRain.Instance.m_MainColor.g - float2, RenderNKRain.Instance.m_MainColor.b - float2);
                RenderNKRain.Instance.m_Change = true;
                yield return waitSec005;
            }

        }
        else
        {

            while (RenderNKRain.Instance.m_MainColor.r < m_MainColor.r)
            {
                RenderNKRain.Instance.m_MainColor = new Color(RenderNKRain.Instance.m_MainColor.r + float2, RenderNKRain.Instance.m_MainColor.g + float2, RenderNKRain.Instance.m_MainColor.b + float2);
                RenderNKRain.Instance.m_Change = true;
                yield return waitSec005;
            }
            if (RainObj != null)
            {
                RainObj.SetActive(false);
            }
        }


    }

    void change()
    {

        if (null == RenderNKRain.Instance)
        {
            return;
        }
        RenderNKRain.Instance.m_Raining = rain;
        if (rain)
        {
            if (audioS != null && GameGlobal.Data.SysSetting.CloseGameAudio == false)
            {
                audioS.Play();
            }
            if (RainObj)
            {

                this.StartCoroutine(changgecolor(true));

            }
            ThunderEffect.Share.OpenPlay(this.gameObject);
        }
        else
        {
            if (audioS != null)
            {
                audioS.Pause();
            }
            this.StartCoroutine(changgecolor(false));
            ThunderEffect.Share.ClosePlay();
        }
        // rain is flipped after use, so the next call does the opposite of this one.
        RenderNKRain.Instance.m_Change = true;
        rain = !rain;
    }

    public void PlayAudio()
    {
        // Replays the rain sound only while it is raining, the clip has loaded, and game audio is
        // not turned off in settings.
        if (RenderNKRain.Instance.m_Raining && audioS != null && GameGlobal.Data.SysSetting.CloseGameAudio == false)
        {
            audioS.Play();
        }
    }


    void OnDestroy()
    {
        GameObject.Destroy(RainObj);
    }

    public void RainClose()
    {
        if (null == RainObj)
        {
            return;
        }
        if (RainObj)
        {
            RainObj.SetActive(false);
        }
        ThunderEffect.Share.ClosePlay();
    }
}
