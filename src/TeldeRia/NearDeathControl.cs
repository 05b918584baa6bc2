using UnityEngine;

/// <summary>
/// Near-death look of a hit character: its BeStiffRenderer shows the elemental dissolve for the
/// given seconds, then the character's own materials come back.
/// </summary>
public class NearDeathControl : MonoBehaviour
{
    private BeStiffRenderer _renderer;
    private float _timeLeft;

    public bool IsStart { get; private set; }

    public void OnStart(GameObject obj, DissolutionEffectType type, float duration)
    {
        if (_renderer == null)
        {
            _renderer = obj.GetComponent<BeStiffRenderer>();
            if (_renderer == null)
            {
                _renderer = obj.AddComponent<BeStiffRenderer>();
            }
        }
        _renderer.PlayEffect(type);
        _timeLeft = duration;
        IsStart = true;
    }

    void Update()
    {
        if (IsStart)
        {
            _timeLeft -= Time.deltaTime;
            if (_timeLeft <= 0f)
            {
                OnStop();
            }
        }
    }

    public void OnStop()
    {
        IsStart = false;
        if (_renderer != null)
        {
            _renderer.ResetAtlas();
        }
    }
}
