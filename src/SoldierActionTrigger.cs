/*
 * Drives ten child soldier animators as one group. Awake finds the ten children by name, and Start
 * adds an audio source. The first time an object named Leader enters while the role's
 * transfiguration ID is 6, a voice clip plays and every animator switches to Stand_1. Update
 * watches the first animator and, once a pass through Stand_1 is complete, moves all ten to
 * Stand_2.
 */
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Data;

public class SoldierActionTrigger : MonoBehaviour {
    /// <summary>
    /// Latched after the first entry that starts the animations, so the group sequence starts once
    /// for each component instance.
    /// </summary>
    private bool IsTrigger;
    private NetAudioSrc Soldier_Audio;

    private Transform Soldier1;
    private Transform Soldier2;
    private Transform Soldier3;
    private Transform Soldier4;
    private Transform Soldier5;
    private Transform Soldier6;
    private Transform Soldier7;
    private Transform Soldier8;
    private Transform Soldier9;
    private Transform Soldier0;

    /// <summary>
    /// Fields ending in 0 belong to the tenth soldier, NPC_002_2_5.
    /// </summary>
    private Animator animator1;
    private Animator animator2;
    private Animator animator3;
    private Animator animator4;
    private Animator animator5;
    private Animator animator6;
    private Animator animator7;
    private Animator animator8;
    private Animator animator9;
    private Animator animator0;
    void Awake()
    {
        Soldier1 = this.transform.Find("NPC_002_1_1");
        Soldier2 = this.transform.Find("NPC_002_1_2");
        Soldier3 = this.transform.Find("NPC_002_1_3");
        Soldier4 = this.transform.Find("NPC_002_1_4");
        Soldier5 = this.transform.Find("NPC_002_1_5");
        Soldier6 = this.transform.Find("NPC_002_2_1");
        Soldier7 = this.transform.Find("NPC_002_2_2");
        Soldier8 = this.transform.Find("NPC_002_2_3");
        Soldier9 = this.transform.Find("NPC_002_2_4");
        Soldier0 = this.transform.Find("NPC_002_2_5");

        // Animators are fetched only if all ten children exist. Otherwise every animator stays
        // null, and the animation parts of OnTriggerEnter and Update do nothing.
        if (Soldier1 != null &&
            Soldier2 != null &&
            Soldier3 != null &&
            Soldier4 != null &&
            Soldier5 != null &&
            Soldier6 != null &&
            Soldier7 != null &&
            Soldier8 != null &&
            Soldier9 != null &&
            Soldier0 != null)
        {
           
            animator1 = Soldier1.GetComponent<Animator>();
            animator2 = Soldier2.GetComponent<Animator>();
            animator3 = Soldier3.GetComponent<Animator>();
            animator4 = Soldier4.GetComponent<Animator>();
            animator5 = Soldier5.GetComponent<Animator>();
            animator6 = Soldier6.GetComponent<Animator>();
            animator7 = Soldier7.GetComponent<Animator>();
            animator8 = Soldier8.GetComponent<Animator>();
            animator9 = Soldier9.GetComponent<Animator>();
            animator0 = Soldier0.GetComponent<Animator>();

        }

    }

    // Use this for initialization
    void Start () {
		InitAudio();
	}

    private void InitAudio()
    {
        Soldier_Audio = this.gameObject.AddComponent<NetAudioSrc>();
        if (null != Soldier_Audio)
        {
        }
    }
	
	void OnTriggerEnter(Collider other)
    {
        // Matches the entering object by name, not by tag. The null check on Transfiguration comes
        // before its ID is read.
        if (other.name == "Leader" && IsTrigger == false 
            && GameGlobal.Data.roleData.Transfiguration != null
            && GameGlobal.Data.roleData.Transfiguration.ID == 6)
        {
            // Audio is tried before the animator check, so it plays even when the animators are
            // missing. In that case IsTrigger stays false, and each later entry tries again.
            PlayAudio();
            // Only the first two are tested; the other eight are assigned in the same Awake block
            // as these.
            if (animator1 != null && animator2 != null)
            {
                animator1.Play("Stand_1");
                animator2.Play("Stand_1");
                animator3.Play("Stand_1");
                animator4.Play("Stand_1");
                animator5.Play("Stand_1");
                animator6.Play("Stand_1");
                animator7.Play("Stand_1");
                animator8.Play("Stand_1");
                animator9.Play("Stand_1");
                animator0.Play("Stand_1");
                IsTrigger = true;
            }
        }
    }
    void PlayAudio()
    {
        // The voice plays only when the language setting is ChineseSimplified and game audio is
        // not turned off in system settings.
        if (GameGlobal.currentLanguage != "ChineseSimplified"  || GameGlobal.Data.SysSetting.CloseGameAudio)
        {
            return;
        }
        Soldier_Audio.PlayAudio("gamemusic/npc/task_01_33_xiandianshicong_01.mp3");
    }
    // Update is called once per frame
    void Update () {
       
	    // This runs every frame whatever IsTrigger holds, so whenever animator1 completes a pass
	    // through Stand_1, the whole group is switched to Stand_2.
	    if ( animator1!= null && animator2 != null )
        {
            AnimatorStateInfo animation = animator1.GetCurrentAnimatorStateInfo(0);
            // normalizedTime counts completed loops in its integer part, so 1 or more means at
            // least one full pass. animator1 alone sets the timing for all ten.
            if (animation.normalizedTime >= 1f)
            {
                // Nothing here leaves Stand_2, so once switched the group stays there.
                if(animator1.GetCurrentAnimatorStateInfo(0).IsName("Stand_1"))
                {
                    animator1.Play("Stand_2");
                    animator2.Play("Stand_2");
                    animator3.Play("Stand_2");
                    animator4.Play("Stand_2");
                    animator5.Play("Stand_2");
                    animator6.Play("Stand_2");
                    animator7.Play("Stand_2");
                    animator8.Play("Stand_2");
                    animator9.Play("Stand_2");
                    animator0.Play("Stand_2");
                }              
            }
         }
	}
}
