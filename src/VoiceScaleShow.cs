/*
 * Drives a six-bar microphone level meter. When enabled, it waits a second, asks for permission
 * and records from the first microphone. Every other frame, Update reads the latest 128 samples
 * through GetMaxVolume, shows bars 0 up to the computed level and hides the rest. Start must fill
 * volumePic before Update runs. The device field is shared with OnDisable, which stops the
 * recording.
 */
using System;
using System.Collections;
using UnityEngine;

public class VoiceScaleShow : MonoBehaviour
{
    public float volume;
    private AudioClip micRecord;
    private string device;
    private int curVoice;
    private float maxVolume = 0;
    private Transform[] volumePic = new Transform[6];
    private float[] volumeData = new float[128];
    private int offset;

    void Start()
    {
        // Children are stored in reverse order, so the first child lands at index 5 and bar 0 is
        // the last child.
        int i = volumePic.Length - 1;
        foreach (Transform vol in transform)
        {
            volumePic[i] = vol;
            i--;
        }
        micRecord = null;
    }

    void OnEnable()
    {
        StartCoroutine(GetDevices());
    }

    void OnDisable()
    {
        if (Microphone.devices != null && Microphone.devices.Length > 0)
        {
            device = Microphone.devices[0];
            if (!string.IsNullOrEmpty(device))
            {
                Microphone.End(device);
            }
        }
    }

    IEnumerator GetDevices()
    {
        micRecord = null;
        yield return new WaitForSeconds(1f);
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam | UserAuthorization.Microphone);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam | UserAuthorization.Microphone) &&
            Microphone.devices != null && Microphone.devices.Length > 0)
        {
            device = Microphone.devices[0];
            if (!string.IsNullOrEmpty(device))
            {
                // Records into a 60-second, non-looping clip at 44100 Hz.
                micRecord = Microphone.Start(device, false, 60, 44100);
            }
        }
    }

    void Update()
    {
        if (Time.frameCount % 2 != 0) return;
        volume = GetMaxVolume();
        // The peak squared sample is scaled by 300 and wrapped into 0 to 5. A peak of 0.01 gives 3
        // and shows bars 0 to 3, while 0.025 gives 7.5 % 6 = 1.5, which truncates to 1.
        curVoice = (int)((volume * 300) % 6);
        if (curVoice == 0)
        {
            // The integer Range excludes its upper bound, so a zero reading picks -1, 0, 1 or 2,
            // and -1 hides every bar.
            curVoice = UnityEngine.Random.Range(-1, 3);
        }
        for (int i = 0; i < volumePic.Length; i++)
        {
            if (i <= curVoice)
            {
                volumePic[i].localScale = Vector3.one;
            }
            else
            {
                volumePic[i].localScale = Vector3.zero;
            }
        }
    }

    float GetMaxVolume()
    {
        if (string.IsNullOrEmpty(device))
        {
            return 0;
        }
        if (null == micRecord) { return 0; }

        maxVolume = 0f;
        // Start of a 128-sample window that ends at the current write position. Until 127 samples
        // are recorded, the window would begin before the clip, so 0 is returned.
        offset = Microphone.GetPosition(device) - 128 + 1;
        if (offset < 0)
        {
            return 0;
        }

        micRecord.GetData(volumeData, offset);
        for (int i = 0; i < 128; i++)
        {
            // Squaring makes negative samples count by their magnitude, so the result is peak
            // power, not amplitude.
            var ss = volumeData[i] * volumeData[i];
            if (maxVolume < ss)
                maxVolume = ss;
        }
        return maxVolume;
    }
}
