/*
 * Runs the open and close sequences of a door animator found by its absolute scene path. A
 * Leader-tagged collider entering plays Door02_opening when task progress allows, and the
 * subscribed event plays it with no checks. Leaving plays Door02_closeing under a different
 * progress check. Update turns each moving state into its resting state once it has played
 * through: Door02_opening becomes Door02_open, and Door02_closeing becomes Door02_close.
 */
using UnityEngine;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;

public class TaiJiDoorTrigger : MonoBehaviour
{
    private Animator anim;

    const int taijimenTaskID = 1310;

    void Awake()
    {
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_HenRenBianShenJieShu, EVE_HenRenBianShenJieShu);
    }

    private void EVE_HenRenBianShenJieShu(LogicEventType e, object[] T)
    {
        if (anim != null)
        {
            // The animator is enabled before Play, so the state change takes effect even if the
            // component was disabled.
            anim.enabled = true;
            anim.Play("Door02_opening");
        }
    }

    void Start()
    {
        // If the object or its Animator is missing, anim stays null and every method skips the
        // door animation.
        GameObject obj = GameObject.Find("/scene/Static01/zhujian/Door01/Door02");
        if (obj != null)
        {
            anim = obj.GetComponent<Animator>();
            
            if (anim != null)
            {
            }
        }
    }

    void Update()
    {
        if (anim == null || anim.GetCurrentAnimatorClipInfo(0) == null)
        {
            return;
        }

        AnimatorStateInfo animation = anim.GetCurrentAnimatorStateInfo(0);
        // Once opening has finished a pass, Door02_open starts from time zero; layer -1 plays the
        // first state with that name. The return leaves the closing check for a later frame.
        if (animation.normalizedTime >= 1f)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Door02_opening"))
            {
                anim.Play("Door02_open", -1, 0);
                return;
            }
        }

        // State info is read again because the first block can fall through without playing
        // anything.
        animation = anim.GetCurrentAnimatorStateInfo(0);
        if (animation.normalizedTime >= 1f)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Door02_closeing"))
            {
                anim.Play("Door02_close", -1, 0);
            }
        }

    }


    void OnTriggerEnter(Collider col)
    {
        if (!col.gameObject.CompareTag("Leader"))
        {
            return;
        }

        // Example: completed 1311 opens; 1310 opens only when GetTransfigrationId(0) returns 6;
        // 1309 leaves the door as it is.
        if (GameGlobal.Data.roleData.CompletedMainTaskID > taijimenTaskID
            || (GameGlobal.Data.roleData.CompletedMainTaskID == taijimenTaskID && GameGlobal.GetTransfigrationId(0) == 6))
        {
            if (anim != null)
            {
                anim.enabled = true;
                anim.Play("Door02_opening");
            }
        }

    }

    void OnTriggerExit(Collider col)
    {
        // Returns without closing when role data is absent.
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }

        if (!col.gameObject.CompareTag("Leader"))
        {
            return;
        }

        // At exactly 1310 the close ignores the transfiguration and is skipped when the door
        // already rests in Door02_close; past 1310 it plays whatever the current state. Example:
        // completed 1310 with the door in Door02_open plays Door02_closeing; 1309 plays nothing.
        if (GameGlobal.Data.roleData.CompletedMainTaskID > taijimenTaskID
            || (GameGlobal.Data.roleData.CompletedMainTaskID == taijimenTaskID
                && anim != null
                && !(anim.GetCurrentAnimatorStateInfo(0).IsName("Door02_close"))))
        {
            if (anim != null)
            {
                anim.Play("Door02_closeing");
            }
        }

    }

}
