/*
 * Loops an Attack animation, restarting it each time it finishes, and shows children according to
 * the setting read from NKPerformanceControl. The object named Kun2 pauses hidden between attacks;
 * any other object replays at once. Start applies the setting once through Performace. On the high
 * setting, the yun child is toggled with each restart. ResetRandom steps through fixed poses:
 * three when KunActionNum is 3, two otherwise.
 */
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;

public class KunAnim : MonoBehaviour {
    Animator anim;
    int playCount;
    Transform yun;
    float spaceTimer;

    /// <summary>
    /// Fixed world positions and Euler angles for ResetRandom. Pairs 1 to 3 serve the three-pose
    /// cycle, and pairs 4 and 5 serve the two-pose cycle.
    /// </summary>
    Vector3 pos1 = new Vector3(45.2f, 36.6f, 119.3f);
    Vector3 rot1 = new Vector3(0f, 65.83f, 0f);
    Vector3 pos2 = new Vector3(50.7f, 36.2f, 122.6f);
    Vector3 rot2 = new Vector3(0f, -142.12f, 0f);
    Vector3 pos3 = new Vector3(48.58f, 47.87f, 98.83f);
    Vector3 rot3 = new Vector3(0f, -193.136f, 0f);
    Vector3 pos4 = new Vector3(33.55f, 52.92f, 131.48f);
    Vector3 rot4 = new Vector3(0f, 65.77f, 0f);
    Vector3 pos5 = new Vector3(35.84f, 56.66f, 130.18f);
    Vector3 rot5 = new Vector3(0f, -106.6f, 0f);

    /// <summary>
    /// Number of poses ResetRandom cycles through. Start lowers it to 2 for the object named Kun2,
    /// and that value also selects the hide-and-wait branch in Update.
    /// </summary>
    int KunActionNum = 3;
    void Awake()
    {
        yun = this.transform.Find("monsterkunpoyun");
        anim = this.transform.GetComponent<Animator>();
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_ChangePerformance, new LogicEvnetSystem.LogicEventAction(OnChangePerformace));
    }

    // Use this for initialization
    void Start()
    {       
        // Layer -1 lets the Animator find whichever layer holds Attack. Update(0) applies the
        // first pose in this frame, before Performace and the yun hide run.
        anim.Play("Attack", -1, 0f);
        anim.SetFloat("AttackSpeed", 0.4f);
        anim.Update(0);
        if (this.gameObject.name == "Kun2")
        {
            KunActionNum = 2;
        }
        Performace(NKPerformanceControl.PerformanceType);
        // Hidden after Performace, so yun stays off on every setting until the first restart on
        // the high setting.
        yun.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
        // A value of 1 or more means the state has run its full length at least once.
        if (info.normalizedTime >= 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
            {
                if (KunActionNum == 2)
                {
                    // This runs every frame while waiting. The children stay hidden until
                    // spaceTimer passes 5 s, then they are shown again on the high-usage setting
                    // and the attack restarts.
                    KGFUtility.SetChildrenActiveRecursively(this.transform.gameObject, false);
                    spaceTimer += Time.deltaTime;
                    if (spaceTimer > 5.0f)
                    {
                        if (NKPerformanceControl.PerformanceType == PerformanceTypes.HiUsage)
                        {
                            KGFUtility.SetChildrenActiveRecursively(this.transform.gameObject, true);
                        }
                        spaceTimer = 0f;
                        anim.Play("Attack", -1, 0f);
                        if (NKPerformanceControl.PerformanceType == PerformanceTypes.HiUsage)
                        {
                            yun.gameObject.SetActive(false);
                            yun.gameObject.SetActive(true);
                        }
                    }
                    
                }
                else
                {
                    // Any object other than Kun2 restarts the attack in the same frame it ends.
                    anim.Play("Attack", -1, 0f);
                    if (NKPerformanceControl.PerformanceType == PerformanceTypes.HiUsage)
                    {
                        // Switching yun off before on makes it pass through disable and enable
                        // again, even if it was already active.
                        yun.gameObject.SetActive(false);
                        yun.gameObject.SetActive(true);
                    }
                }
               
            }
        }
       
    }


    void OnChangePerformace(LogicEventType e, params object[] t)
    {

    }
    /// <summary>
    /// 根据不同的情况显示不同的场景
    /// </summary>
    /// <param name="t"></param>
    private void Performace(PerformanceTypes t)
    {
        switch (t)
        {
            case PerformanceTypes.HiUsage:
                // Shows every direct child, yun included; Start hides yun again right after.
                SetAllChildActive(true);
                break;
            case PerformanceTypes.ZhongUsage:
                // On the medium and low settings, Kun2 loses all its direct children, while Kun1
                // keeps them and only yun is hidden; any other name is left as it is.
                if (this.gameObject.name == "Kun2")
                {
                    SetAllChildActive(false);
                }
                if (this.gameObject.name == "Kun1")
                {
                    yun.gameObject.SetActive(false);
                }
                break;
            case PerformanceTypes.LowUsage:
                if (this.gameObject.name == "Kun2")
                {
                    SetAllChildActive(false);
                }
                if (this.gameObject.name == "Kun1")
                {
                    yun.gameObject.SetActive(false);
                } 
                break;

        }
    }

    private void SetAllChildActive(bool isActive)
    {
        // Looping over a Transform visits only direct children, unlike the recursive KGFUtility
        // call in Update.
        foreach (Transform t in this.transform)
        {
            t.gameObject.SetActive(isActive);
        }
    }

    void ResetRandom()
    {
        // Counted before the pose is chosen. With three poses the calls go pose 2, pose 3, pose 1
        // and repeat; with two poses they go pose 5, then pose 4.
        playCount++;

        if (KunActionNum == 3)
        {
            if (playCount % KunActionNum == 0)
            {

                this.gameObject.transform.position = pos1;
                this.gameObject.transform.rotation = Quaternion.Euler(rot1);
            }
            else if (playCount % KunActionNum == 1)
            {
                this.gameObject.transform.position = pos2;
                this.gameObject.transform.rotation = Quaternion.Euler(rot2);
            }
            else if (playCount % KunActionNum == 2)
            {
                this.gameObject.transform.position = pos3;
                this.gameObject.transform.rotation = Quaternion.Euler(rot3);
            }
        }
        else
        {
            if (playCount % KunActionNum == 0)
            {

                this.gameObject.transform.position = pos4;
                this.gameObject.transform.rotation = Quaternion.Euler(rot4);
            }
            else if (playCount % KunActionNum == 1)
            {
                this.gameObject.transform.position = pos5;
                this.gameObject.transform.rotation = Quaternion.Euler(rot5);
            }
        }
            
    }
}
