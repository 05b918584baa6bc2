using UnityEngine;

/// <summary>
/// Base of the game's own tween scripts: after delay seconds it runs TweenUpData over duration
/// seconds with a time going 0 to 1 (Play) or 1 to 0 (PlayBack), the last call marked finished.
/// </summary>
public abstract class TweenBase : MonoBehaviour
{
    public float duration = 1f;
    public float delay = 0f;

    private float _time;
    private bool _playing;
    private bool _forward = true;

    void Awake()
    {
        TweenAwake();
    }

    protected virtual void TweenAwake()
    {
    }

    protected abstract void TweenUpData(float time, bool isFinish);

    public void Play()
    {
        Begin(true);
    }

    public void PlayBack()
    {
        Begin(false);
    }

    private void Begin(bool forward)
    {
        _forward = forward;
        _time = -delay;
        _playing = true;
    }

    void Update()
    {
        if (!_playing)
        {
            return;
        }
        _time += Time.deltaTime;
        if (_time < 0f)
        {
            return;
        }
        float t = duration > 0f ? Mathf.Clamp01(_time / duration) : 1f;
        _playing = t < 1f;
        TweenUpData(_forward ? t : 1f - t, !_playing);
    }
}
