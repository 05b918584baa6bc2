/*
 * Shows or hides a blocking child named Door according to main-task progress. ReDoor runs when a
 * Leader-tagged collider enters and when the subscribed event arrives. Leaving the trigger always
 * hides the block.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia;
using TeldeRia.Common.EvnetSystem;

public class TaiJiDoorObstacleTrigger : MonoBehaviour {

    private Animator anim;
    private Transform Door;

    const int taijimenTaskID = 1310;

    void Awake()
    {
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_HenRenBianShenJieShu, EVE_HenRenBianShenJieShu);
    }

    private void EVE_HenRenBianShenJieShu(LogicEventType e, object[] T)
    {
        ReDoor();
    }

    void Start()
    {
        GameObject obj = GameObject.Find("/scene/Static01/zhujian/Door01/Door02");
        if (obj != null)
        {
            anim = obj.GetComponent<Animator>();
        }

        // Door must be a direct child; ReDoor and OnTriggerExit use it without a null check.
        Door = this.transform.Find("Door");
    }

    void ReDoorEVE(LogicEventType e, params object[] t)
    {
        ReDoor();
    }

    void ReDoor()
    {
        // Example: completed ID 1309 keeps the block shown; 1310 hides it only when
        // GetTransfigrationId(0) returns 6; 1311 or above always hides it.
        if (GameGlobal.Data.roleData.CompletedMainTaskID > taijimenTaskID
            || (GameGlobal.Data.roleData.CompletedMainTaskID == taijimenTaskID && GameGlobal.GetTransfigrationId(0) == 6))
        {
            Door.gameObject.SetActive(false);
        }
        else
        {
            Door.gameObject.SetActive(true);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (!col.gameObject.CompareTag("Leader"))
        {
            return;
        }

        ReDoor();
    }

    void OnTriggerExit(Collider col)
    {
        if (!col.gameObject.CompareTag("Leader"))
        {
            return;
        }

        // Exit hides the block without any checks; only the next ReDoor call can show it again.
        Door.gameObject.SetActive(false);
    }
}
