/*
 * Nearly freezes game time until this object is destroyed, then restores normal speed.
 */
using UnityEngine;

public class StopTime : MonoBehaviour 
{
    void Start() 
    {
        Time.timeScale = 0.000001f;
    }
    void OnDestroy() 
    {
        Time.timeScale = 1.0f;
    }
}
