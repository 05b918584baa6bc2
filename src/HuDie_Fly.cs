/*
 * Keeps an object resting in Stand2 at its start point and, on Stand3, sends it off after a short
 * timer along a turning, rising path. PlayAnimation sets the state and arms the timer. The timer's
 * Tick sets flying, which makes Update call Fly every frame until a Stand2 call puts the object
 * back at originPos.
 */
using UnityEngine;
using TeldeRia.Util;
using System;

public class HuDie_Fly : MonoBehaviour {

    private Animator animator;

    private bool isEnter = false;

    private GameObject effect;

    Vector3 originPos;
	// Use this for initialization
	void Awake () {
        // World position captured once, so Stand2 can snap the object back here.
        originPos = this.transform.position;
        animator = GetComponentInChildren<Animator>();
        animator.Play("Stand2", 0, UnityEngine.Random.Range(0f, 1f));
        effect = transform.Find("Effect").gameObject;
	}
	
    void Start()
    {

    }

    void Update()
    {
        if (flying)
        {
            Fly();
        }
    }

    int rotaDir=1;
    public bool flying = false;
    /// <summary>
    /// True from a Stand3 call until a Stand2 call. Repeated Stand3 calls reset the speeds but
    /// never create a second timer.
    /// </summary>
    bool readyFlying = false;
    float movespeedz;
    float movespeedy;
    float _time = 0;
    public void PlayAnimation(string name,bool random=true)
    {
        if (name == "Stand2")
        {
            effect.SetActive(false);
            transform.position = originPos;
            flying = false;
            readyFlying = false;
           
        }
        else if (name == "Stand3")
        {
            effect.SetActive(true);
            // The int overload returns 0 or 1; 0 is mapped to -1, so the object turns to one side
            // or the other.
            rotaDir = UnityEngine.Random.Range(0, 2);
            if (rotaDir == 0)
            {
                rotaDir = -1;
            }
            
            movespeedz = 0.1f;
            movespeedy = 0.1f;
            _time = 0;
            if (readyFlying)
            {
                return;
            }
            readyFlying = true;
            NKTimer HudieFlyTimer = new NKTimer("hudieflytimer");
            HudieFlyTimer.Tick += HudieFlyTimerFly;
            HudieFlyTimer.Interval = TimeSpan.FromSeconds(0.3f);
            HudieFlyTimer.Times = 1;
            HudieFlyTimer.Start();
        }

        if (random)
        {
            animator.CrossFade(name, 0.2f, 0, UnityEngine.Random.Range(0, 1f));
        }
        else
        {
            animator.CrossFade(name, 0.2f);
        }
    }

    void HudieFlyTimerFly(object sender, EventArgs args)
    {
        flying = true;
    }

    void Fly()
    {
        _time += Time.deltaTime;
        float upDown = UnityEngine.Random.Range(0.5f, 2f);
        // Each frame, the gap between a speed and its target (11.5 forward, 5.75 up) is multiplied
        // by percent. On a first frame of 0.02 s, percent is (0.02/3)^5, about 1.3e-11, so the 0.1
        // start speed jumps almost straight to the target.
        float percent = Mathf.Pow((_time/3), 5);
        movespeedz = percent * movespeedz + (1 - percent) * 11.5f;
        movespeedy = percent * movespeedy + (1 - percent) * 5.75f;

        // Turns 0.5 to 2 degrees a frame about the local up axis, then moves in local space, so
        // the path curves.
        transform.Rotate(Vector3.up*rotaDir,upDown);
        transform.Translate(Vector3.forward * movespeedz * Time.deltaTime);
        transform.Translate(Vector3.up * movespeedy * Time.deltaTime);
    }    
}
