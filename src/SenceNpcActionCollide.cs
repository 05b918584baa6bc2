/*
 * Plays an animation on a scene NPC when the object named Leader enters this trigger, then follows
 * it with an end animation. initData sets the NPC id, both animation names and the trigger limit.
 * OnTriggerEnter calls PlayAction, and Update watches layer 0 until the first animation finishes
 * before playing the second.
 */
using UnityEngine;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;


public class SenceNpcActionCollide : MonoBehaviour
{
    int IsTriggerOnce;  
    int NpcID;
    string ActionName;
    string EndAction;
    int count = 0;
    int limit;

    Animator animator;
    bool isGoDown = false;
	// Use this for initialization
	void Start () {
	}

    public void initData(int isOnce, int id,string name,string endAction) {
        this.IsTriggerOnce = isOnce;
        this.NpcID = id;
        this.ActionName = name;
        this.EndAction = endAction;
        limit = isOnce;
    }
	
	// 生成触发条件
	void OnTriggerEnter(Collider other)
	{
        if (other.name == "Leader")
        {
            // 限制触发次数
            if (IsTriggerOnce != 0)
            {
                count++;
                if (count > limit) return;
            }
            PlayAction();
        }
	}

    void PlayAction() { 
        NpcInfo npc = TeldeRia.Client.Scene.WorldSystem.Instance.NpcMgr.GetNpcInfo((3 << 29) + NpcID);
        if (npc == null)
        {
            // Resetting count to zero means earlier entries stop counting toward the limit.
            count = 0;
            return;
        }
        GameObject npcObj = npc.GameObj;
        if (npcObj != null)
        {
            animator = npcObj.GetComponent<Animator>();
            animator.Play(ActionName);
            isGoDown = true;
        }
    }

    void Update()
    {
        if (isGoDown && animator != null)
        {
            AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
            // normalizedTime reaches 1 after one full pass of ActionName; clearing isGoDown makes
            // EndAction start once.
            if (animatorStateInfo.normalizedTime >= 1.0f && animator.GetCurrentAnimatorStateInfo(0).IsName(ActionName))
            {
                isGoDown = false;
                // 做下座的动作。
                animator.Play(EndAction);
            }
        }
    }
}
