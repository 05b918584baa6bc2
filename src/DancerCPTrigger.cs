/*
 * Switches two dancer animators, found as named children, between an idle state and a "Sahua"
 * performance. A qualifying trigger entry by the "Leader" cross-fades both into "Sahua" and
 * restarts the effect child. Update sends both back to idle once the first dancer's "Sahua" state
 * has played through. Only the first animator's state decides for both.
 */
using UnityEngine;
using TeldeRia.Common.Data;

public class DancerCPTrigger : MonoBehaviour
{   
    private Animator anim1;
    private Animator anim2;
    private Transform Wunv1;
    private Transform Wunv2;
    private Transform SahuaEffect;
    private bool isReverse;

    void Start()
    {
        Wunv1 = transform.Find("Npc_Wunv_Red");
        if (Wunv1 != null)
            anim1 = Wunv1.GetComponent<Animator>();
        Wunv2 = transform.Find("Npc_Wunv_White");
        if (Wunv2 != null)
            anim2 = Wunv2.GetComponent<Animator>();

        SahuaEffect = transform.Find("Sahua_Effect");
        // Layer -1 plays the first state with this name, and time 0 starts both dancers together
        // from the start of idle.
        anim1.Play("SahuaIdel", -1, 0);
        anim2.Play("SahuaIdel", -1, 0);
    }

    void Update()
    {
        if (anim1 != null && anim2 != null)
        {
            var stateInfo = anim1.GetCurrentAnimatorStateInfo(0);
            // normalizedTime counts whole passes of the current state, so a value of 1 or more
            // means it has played at least once.
            if (stateInfo.normalizedTime >= 1)//动画播放一遍后
            {
                if (anim1.GetCurrentAnimatorStateInfo(0).IsName("Sahua"))
                {
                    anim1.Play("SahuaIdel", -1, 0);
                    anim2.Play("SahuaIdel", -1, 0);
                }
            }

        }
    }
   

    private void OnTriggerEnter(Collider col)
    {
        if (GameGlobal.Data.roleData.Transfiguration != null && col.gameObject.CompareTag("Leader") && GameGlobal.Data.roleData.Transfiguration.ID == 6)
        {
            // Starting only from idle keeps a second entry from restarting a performance that is
            // already running.
            if (anim1.GetCurrentAnimatorStateInfo(0).IsName("SahuaIdel"))
            {
                // Turning the effect off and on again within one call puts its components through
                // disable and enable on each performance.
                SahuaEffect.gameObject.SetActive(false);
                anim1.CrossFade("Sahua", 0.1f);
                anim2.CrossFade("Sahua", 0.1f);
                SahuaEffect.gameObject.SetActive(true);
            }
        }
    }
    
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Leader"))
        {
            
        }
    }
}
