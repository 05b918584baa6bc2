using UnityEngine;

/// <summary>
/// A scene NPC's performance: its clips (set on the NPC prefab) play one after another, with
/// interval seconds of rest between them.
/// </summary>
public class NpcAnimationPlayer : MonoBehaviour
{
    public string[] animNames = new string[0];
    public float interval = 3f;
    private int _index;
    private float _wait;

    void Update()
    {
        Animation anim = GetComponent<Animation>();
        if (anim == null || animNames.Length == 0 || anim.isPlaying)
        {
            return;
        }
        _wait += Time.deltaTime;
        if (_wait >= interval)
        {
            _wait = 0f;
            anim.Play(animNames[_index]);
            _index = (_index + 1) % animNames.Length;
        }
    }
}
