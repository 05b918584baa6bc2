/*
 * Runs an Attack-then-pause cycle for an object whose layers change while a Leader-tagged collider
 * is inside its trigger, and plays a sound during a fixed window of each attack. Start and
 * OnTriggerExit put every child on the NoRender layer and the root on SceneApha. OnTriggerEnter
 * moves all of them to SceneApha, except the Npc_kun child, which is set to Default.
 */
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Data;
public class KunShakeAnim : MonoBehaviour
{
    Animator anim;
    NetAudioSrc Kun_Audio;
    Transform yun;
    float spaceTimer;
    bool isPlaying;

    string audioRes = "gamemusic/env/kun_new.mp3";
    int count;
    void Awake()
    {
        yun = this.transform.Find("monsterkunpoyun");
        anim = this.transform.GetComponent<Animator>();

        Kun_Audio = this.gameObject.AddComponent<NetAudioSrc>();
    }

    // Use this for initialization
    void Start()
    {
        anim.Play("Attack", -1, 0f);
        anim.SetFloat("AttackSpeed", 0.4f);
        anim.Update(0);
        yun.gameObject.SetActive(false);
        //模型隐藏
        GameUtility.ReplaceLayerInChildren(this.gameObject, LayerMask.NameToLayer("NoRender"));
        //模型半透
        this.transform.gameObject.layer = LayerMask.NameToLayer("SceneApha");

        

    }

    // Update is called once per frame
    void Update()
    {
        AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
        if (info.normalizedTime >= 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
            {
                // Every frame after the attack ends, all children stay hidden until spaceTimer
                // passes 5 s. They are then shown, the attack restarts from 0, and yun is toggled
                // off and on.
                KGFUtility.SetChildrenActiveRecursively(this.transform.gameObject, false);
                spaceTimer += Time.deltaTime;
                if (spaceTimer > 5.0f)
                {
                    KGFUtility.SetChildrenActiveRecursively(this.transform.gameObject, true);
                    spaceTimer = 0f;
                    anim.Play("Attack", -1, 0f);
                    yun.gameObject.SetActive(false);
                    yun.gameObject.SetActive(true);
                }
            }
        }       
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Leader"))
        {
            // 当leader靠近鲲时，把鲲修改为半透
            GameUtility.ReplaceLayerInChildren(this.gameObject, LayerMask.NameToLayer("SceneApha"));
            //NPC不能半透,要单独处理
            transform.Find("Npc_kun").gameObject.layer = LayerMask.NameToLayer("Default");
        }
    }


    void OnTriggerStay(Collider col)
    {

        if (col.gameObject.CompareTag("Leader"))
        {
            //在该时间区间才播放音效
            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
            // Only the part of Attack between 0.46 and 0.88 of its length plays the clip.
            // isPlaying limits it to one play per window, and any Stay frame outside the window
            // clears it, so the next attack plays again.
            if (info.normalizedTime >= 0.46f && info.normalizedTime <= 0.88f)
            {

                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
                {
                    if (!isPlaying)
                    {
                        // The volume is the saved BGM setting, which is 1 if it was never saved.
                        Kun_Audio.PlayAudio(audioRes, false, false, 0, PlayerPrefs.GetFloat("BGMVolume", 1f));
                        isPlaying = true;
                    }
                    return;
                }
            }
            isPlaying = false;

        }

    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Leader"))
        {
            GameUtility.ReplaceLayerInChildren(this.gameObject, LayerMask.NameToLayer("NoRender"));
            this.transform.gameObject.layer = LayerMask.NameToLayer("SceneApha");
        }
    }

    void Shake()
    {
        // Turns the main camera about its up axis by a random angle between -1.5 and 1.5 degrees;
        // this method does not undo the turn.
        GameGlobal.MainCamera.transform.Rotate(Vector3.up, UnityEngine.Random.Range(-1.5f, 1.5f));
    }
}
