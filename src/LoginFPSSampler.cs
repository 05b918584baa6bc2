/*
 * Measures the frame rate for two seconds after the object wakes. If the average is below 20, it
 * hides each particle system under effectRoot.
 */
using UnityEngine;
using System.Collections;

public class LoginFPSSampler : MonoBehaviour
{
    float accum = 0.0f;
    int frames = 0;
    float avgFps = 0;

    public GameObject effectRoot;

    void Update ()
    {
		
	}

    IEnumerator FPS()
    {
        float sampleTime = 2f;
        // Skips three frames so startup frames don't count toward the average.
        yield return null;
        yield return null;
        yield return null;
        float frequency = 0.2f;
        WaitForSeconds waitSec = new WaitForSeconds(frequency);
        float startTime = Time.time;
        while(Time.time - startTime < sampleTime)
        {
            // Adds that frame's rate, scaled by timeScale: deltaTime 0.05 at timeScale 1 adds 20,
            // and frames later divides the sum.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;

            yield return null;
        }
        avgFps = accum / frames;
        Debug.Log("login avg fps " + avgFps);
        OnSampleEnd();
    }

    void OnSampleEnd()
    {
        if(avgFps < 20)
        {
            ParticleSystem[] particles = this.effectRoot.GetComponentsInChildren<ParticleSystem>();
            foreach(var particle in particles)
            {
                particle.gameObject.SetActive(false);
            }
        }
    }

    void Awake()
    {
        this.StartCoroutine(FPS());
    }
}
