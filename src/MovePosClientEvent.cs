/*
 * Teleports the local player to a fixed position when a client trigger fires, then passes on to
 * the next event in the chain. The constructor parses the position, Start puts the event in CHECK
 * and Update polls the trigger there. onTriggerEnter, also reached directly through CallWait,
 * stops input, moves the player and reports the new 2D position.
 */
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using UnityEngine;
/// <summary>
/// 触发位移事件
/// </summary>
public class MovePosClientEvent : ClientEvent {

    private bool _isTriggered = false;
    Vector3 targetPos = Vector3.zero;


    public MovePosClientEvent(ClientTriggerEventNode data) : base(data) {
        int[] dd = TeldeRia.Util.NKConvert.String2IntArray(data.targetValue,',');
        // Components are integers: "10,0,25" yields (10,0,25). A null result or fewer than three
        // values leaves targetPos at zero.
        if (dd != null && dd.Length >= 3){
            targetPos = new Vector3(dd[0], dd[1], dd[2]);
        }
    }

    public bool IsTriggered {
        get { return _isTriggered; }
    }

    public override void Start() {
        if (checkEvent()) {
            return;
        }
        //判断是否已经触发过
        if (IsTriggered) {
            End();
            return;
        }
        state = ClientTriggerState.CHECK;
    }

    public override void Update() {
        if (checkEvent()) {
            return;
        }
        if (state == ClientTriggerState.CHECK) {
            updateCheck();
        }
    }

    public override void End() {
        state = ClientTriggerState.END;
        ClientEventMgr.Mgr.Remove(this);
        if (data.NextId > 0) {
            ClientEventMgr.Mgr.CallNext(data.NextId);
        }
    }

    private void updateCheck() {
        if (trigger != null && trigger.CheckOnEnter()) {
            onTriggerEnter();
        }
    }

    private void onTriggerEnter() {
        JoyStickInput.StopAgentAndInput();
        ClientEventMgr.Mgr.CheckForNewBeeFight(data);
        state = ClientTriggerState.UPDATE;

        //位移
        if (WorldSystem.Instance.PlayerSelf != null)
        {
            GameObject itemObj = WorldSystem.Instance.PlayerSelf.GameObj;
            itemObj.GetComponent<Agent>().Stop(true, false);
            itemObj.transform.position = targetPos ;
        }
        // Runs even when there is no player object, and passes only x and z, so the height is
        // dropped.
        GameSystem.UpdateGameObjectLocalPosition2D(WorldSystem.Instance.PlayerSelfId, targetPos.x, targetPos.z);

        ClientEventMgr.Mgr.CheckBeginListener(data.ID);
    }


    /// <summary>
    /// Once this is true, Start and Update return at once, so an ended or dataless event stays
    /// inert.
    /// </summary>
    protected override bool checkEvent() {
        return data == null || state == ClientTriggerState.END;
    }

    public override void CallWait() {
        onTriggerEnter();
    }
}
