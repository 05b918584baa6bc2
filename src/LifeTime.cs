using UnityEngine;

/// <summary>
/// An effect's lifetime: Play shows the effect, and it hides itself again after lifeTime seconds.
/// </summary>
public class LifeTime : MonoBehaviour
{
    public float lifeTime = 1f;

    public void Play()
    {
        gameObject.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", lifeTime);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
