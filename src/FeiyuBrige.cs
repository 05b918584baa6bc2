/*
 * Flies an object forward from its start position on a timer and reacts when it hits the trigger
 * named "scene_feiyu_brige1". Update switches between an idle phase and a flying phase. Each
 * flight moves the object forward frame by frame through Fly. After flyTime it restores position,
 * physics and the camera field of view. StartFly sets the speed and delays the first flight by
 * index seconds. A hit sets die, which stops movement and shakes the camera for shakeTime.
 */
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Data;

/// <summary>
/// 飞宇的桥
/// </summary>
public class FeiyuBrige : MonoBehaviour {
    private Animator animator;
    private float movespeed = 30;
    private float flyTime = 6.5f;
    private bool isEnter = false;
    private GameObject effect;
    private Vector3 originPos;
    private bool flying = false;
    private bool die = false;
    private int index;

    private float interval;
    private float currentTime;
    private int count;
    private float shakeCurrentTime;
    private float shakeTime = 0.5F;

    private NetAudioSrc audiosource;

   private void Awake()
    {

        originPos = transform.position;
        animator = GetComponentInChildren<Animator>();
        // Starting "Run" at a random normalized time keeps several instances from animating in
        // step.
        animator.Play("Run", 0, Random.Range(0.0F, 1.0F));
       audiosource = this.gameObject.GetComponent<NetAudioSrc>();
        if (audiosource == null)
        {
            audiosource = this.gameObject.AddComponent<NetAudioSrc>();
        }
        audiosource._AudioSource.playOnAwake = false;

    }

    void Start () {
	}

    private void Update()
    {
        // The idle phase ends once interval seconds have passed since currentTime, and count
        // records each flight started.
        if (Time.time > currentTime + interval && !flying)
        {
            transform.Find("monsterfeiyu_zhuangji").gameObject.SetActive(false);
            currentTime = Time.time;
            flying = true;
            count++;
            PlayAnimation("Run");
        }

        if (flying)
        {
            Fly();
            // For index 1, flyTime is float.MaxValue, so this check never passes and only Reset
            // returns that instance to its start.
            if (Time.time > currentTime + flyTime)
            {
                transform.Find("monsterfeiyu_zhuangji").gameObject.SetActive(false);
                die = false;
                this.gameObject.GetComponent<Rigidbody>().useGravity = false;
                this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                transform.position = originPos;
                currentTime = Time.time;
                flying = false;

                GameGlobal.MainCamera.fieldOfView = 30;
            }
        }
    }

    /// <summary>
    /// 开始飞行
    /// </summary>
    public void StartFly(int _index)
    {
        index = _index;
        if (_index == 1)
        {
            movespeed = 30;
            flyTime = float.MaxValue;
        }
        else
        {
            movespeed = 22;

        }

        // For example, index 2 sets currentTime to now plus 2, so with interval at 0 the first
        // flight begins 2 seconds later.
        currentTime = Time.time+index * 1;        
    }

    /// <summary>
    /// Performs the same restore as the end of a flight in Update, but leaves the hit object's
    /// active state unchanged.
    /// </summary>
    public void Reset()
    {
        die = false;
        this.gameObject.GetComponent<Rigidbody>().useGravity = false;
        this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        transform.position = originPos;
        currentTime = Time.time;
        flying = false;
        GameGlobal.MainCamera.fieldOfView = 30;
    }

    private void OnTriggerEnter(Collider col)
    {
        // Setting die stops forward movement in Fly until the flight ends or Reset runs.
        if (col.gameObject.name == "scene_feiyu_brige1")
        {
            shakeCurrentTime = Time.time;
            die = true;
            // Volume comes from the BGMVolume setting; it is 1 when that key was never saved.
            audiosource.PlayAudio("gamemusic/env/effect_feiyu.mp3", false, false, 0f, PlayerPrefs.GetFloat("BGMVolume", 1f));
            PlayAnimation("Hit");
            transform.Find("monsterfeiyu_zhuangji").gameObject.SetActive(true);
        }
    }



    public void PlayAnimation(string name)
    {
        animator.Play(name);
    }

    private void Fly()
    {
        if (die)
        {
            // For shakeTime (0.5 s) after the hit, the camera yaws by a random angle of up to 1.5
            // degrees each frame.
            if (shakeCurrentTime + shakeTime > Time.time)
            {
                GameGlobal.MainCamera.transform.Rotate(Vector3.up, Random.Range(-1.5f, 1.5f));
            }
            return;
        }

        // Translate works in local space, so a movespeed of 30 covers 30 units per second along
        // the object's own forward axis.
        transform.Translate(Vector3.forward * movespeed * Time.deltaTime);

    }
}
