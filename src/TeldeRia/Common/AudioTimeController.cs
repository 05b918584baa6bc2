using UnityEngine;

/// <summary>
/// Plays its object's sound in turns: duration seconds of sound, then intervalTime seconds of quiet.
/// With isControl off (or no duration) the sound just keeps playing.
/// </summary>
public class AudioTimeController : MonoBehaviour
{
    public bool isControl = true;
    public float duration;
    public float intervalTime;
    private AudioSource _source;
    private float _time;

    void Update()
    {
        if (!isControl || duration <= 0f)
        {
            return;
        }
        if (_source == null)
        {
            _source = GetComponent<AudioSource>();
        }
        _time += Time.deltaTime;
        if (_source.isPlaying && _time >= duration)
        {
            _source.Stop();
            _time = 0f;
        }
        else if (!_source.isPlaying && _time >= intervalTime)
        {
            _source.Play();
            _time = 0f;
        }
    }
}
