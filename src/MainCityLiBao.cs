/*
 * Adds a box collider and finds the Animator on the Lidai child. Once layer 0's lidai_chuxian
 * state has played through, it crossfades to lidai_xunhuan and stops checking.
 */
using UnityEngine;
using TeldeRia;
using TeldeRia.Common;

public class MainCityLiBao : MonoBehaviour
{
    private Animator _animator;
    private bool _isIdle;

    void Awake()
    {
        GameUtility.AddBoxCollider(this.gameObject, new Vector3(0f, 0f, 0f), new Vector3(1f, 1.5f, 1f));
        _animator = this.transform.Find("Lidai").GetComponent<Animator>();
    }

    void Start () {
        
    }
	
	void Update () {
        if (!_isIdle)
        {
            AnimatorStateInfo animation = _animator.GetCurrentAnimatorStateInfo(0);
            if (animation.IsName("lidai_chuxian"))
            {
                if (animation.normalizedTime >= 1)
                {
                    _animator.CrossFade("lidai_xunhuan", 0.4f);
                    _isIdle = true;
                }
            }
        }
    }

    /// <summary>
    /// Re-enabling clears the flag, so Update watches for the handoff again.
    /// </summary>
    void OnEnable()
    {
        _isIdle = false;
    }
}
