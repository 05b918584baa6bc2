using TeldeRia.Common;
using UnityEngine;

/// <summary>
/// Plays a drama's positioned sounds: each on a new 3D source at its place, kept by type in
/// AudioSourceManager.
/// </summary>
public class PlayAudioManager
{
    private static PlayAudioManager _instance;

    public static PlayAudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayAudioManager();
            }
            return _instance;
        }
    }

    public void PlayAudio(int type, string fullPath, bool isLoop, Vector3 pos, float maxDistance)
    {
        GameObject go = new GameObject("MultiAudio_" + type);
        go.transform.position = pos;
        AudioSource source = go.AddComponent<AudioSource>();
        source.loop = isLoop;
        source.spatialBlend = 1f;
        source.maxDistance = maxDistance;
        AudioSourceManager.Instance.Add(type, source);
        AudioResManager.Instance.PlaySound(fullPath, source);
    }
}
