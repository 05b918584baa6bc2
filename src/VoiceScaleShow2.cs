/*
 * Shows a six-bar record-volume indicator fed by IM volume notifications. Start registers
 * ImRecordVolume for IM_RECORD_VOLUME_NOTIFY and hides every bar. Each notification goes to
 * RecordShowTip, which lights bars by volume. Until the first notification after enabling, Update
 * flickers one or two bars at random. The isRecording flag is cleared in OnEnable and set in
 * RecordShowTip, and it switches between these two modes.
 */
using System;
using UnityEngine;
using YunvaIM;

public class VoiceScaleShow2 : MonoBehaviour
{
    private Transform[] volumePic = new Transform[6];
    private bool isRecording;

    void Start() {
        EventListenerManager.AddListener(ProtocolEnum.IM_RECORD_VOLUME_NOTIFY, ImRecordVolume);
        // Filled in reverse order, so the first child is bar 5.
        int i = volumePic.Length - 1;

        foreach (Transform vol in transform)
        {
            volumePic[i] = vol;
            i--;
            vol.localScale = UnityEngine.Vector3.zero;
        }
    }

    public void ImRecordVolume(object data)
    {
        // Payloads of any other type are ignored.
        ImRecordVolumeNotify imrvn = data as ImRecordVolumeNotify;
        if (imrvn != null)
        {
            RecordShowTip(imrvn);
        }
    }

    void OnEnable()
    {
        isRecording = false;
    }
    void OnDisable()
    {
    }

    private void RecordShowTip(ImRecordVolumeNotify obj)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so
        // notifications that arrive after destruction stop here.
        if (null == this)
        {
            return;
        }
        if (null == gameObject)
        {
            return;
        }
        if (null == obj)
        {
            return;
        }
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (volumePic == null)
        {
            return;
        }
        isRecording = true;
        // Integer arithmetic maps the volume to a top bar index. A volume of 50 gives 300 / 100 =
        // 3 and lights bars 0 to 3, and anything below 17 gives 0.
        int y_vol = obj.v_volume * 6 / 100;
        if (y_vol == 0)
        {
            // Range(0, 2) yields 0 or 1, so quiet input still shows one or two bars.
            y_vol = UnityEngine.Random.Range(0, 2);
        }
        for (int i = 0; i < volumePic.Length; i++)
        {
            if (i <= y_vol)
            {
                if (null != volumePic[i])
                {
                    volumePic[i].localScale = Vector3.one;
                }
            }
            else
            {
                if (null != volumePic[i])
                {
                    volumePic[i].localScale = Vector3.zero;
                }
            }
        }
    }

    void Update()
    {
        // Runs only while no notification has arrived since enabling, and only on every third
        // frame.
        if (!isRecording && Time.frameCount % 3 == 0)
        {
            var count = UnityEngine.Random.Range(0, 2);
            for (int i = 0; i < volumePic.Length; i++)
            {
                if (i <= count)
                {
                    if (null != volumePic[i])
                    {
                        volumePic[i].localScale = Vector3.one;
                    }
                }
                else
                {
                    if (null != volumePic[i])
                    {
                        volumePic[i].localScale = Vector3.zero;
                    }
                }
            }
        }
    }
}
