using System;
using UnityEngine;

/// <summary>
/// Calls CallBackPerFrame every frame and CallBackPerSec once a second while the object is active.
/// </summary>
public class CountDownHelper : MonoBehaviour
{
    public Action CallBackPerFrame;
    public Action CallBackPerSec;
    private float elapsed;

    public static CountDownHelper Get(GameObject go)
    {
        CountDownHelper helper = go.GetComponent<CountDownHelper>();
        return helper != null ? helper : go.AddComponent<CountDownHelper>();
    }

    private void Update()
    {
        if (CallBackPerFrame != null)
        {
            CallBackPerFrame();
        }
        elapsed += Time.deltaTime;
        while (elapsed >= 1f)
        {
            elapsed -= 1f;
            if (CallBackPerSec != null)
            {
                CallBackPerSec();
            }
        }
    }
}
