/*
 * Puts the local player into a root-motion slide when a client trigger fires, and restores normal
 * movement when the event ends. onTriggerEnter switches off the Agent and NavMeshAgent, turns on
 * root motion and the global slide flags, and passes slideId to PlayerSlide. End reverses each of
 * those steps. The NavMeshAgent found on entry is kept in a field so that Update and End can reach
 * it.
 */
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.AI;
/// <summary>
/// 触发角色滑动效果
/// </summary>
public class MovePosToSlideClientEvent : ClientEvent {

    private bool _isTriggered = false;
    private int slideId;
    private NavMeshAgent navMeshAgent;


    public MovePosToSlideClientEvent(ClientTriggerEventNode data) : base(data) {
        // targetValue holds a single number, the slide identifier later given to PlayerSlide.
        slideId = TeldeRia.Util.NKConvert.SafeConvertToInt32(data.targetValue);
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

        // In this class UPDATE is set only inside onTriggerEnter, in the same call that assigns
        // navMeshAgent, so the field is set whenever this line runs.
        if (state == ClientTriggerState.UPDATE) {// 角色滑动取消导航组件
            navMeshAgent.enabled = false;
        }
    }

    public override void End() {
        state = ClientTriggerState.END;
        ClientEventMgr.Mgr.Remove(this);
        // The next event is called before the player state below is restored.
        if (data.NextId > 0) {
            ClientEventMgr.Mgr.CallNext(data.NextId);
        }
        //结束角色滑动
        GameGlobal.Data.inRoleSlide = false;
        GameGlobal.Data.m_Move2PosNow = false;
        GameObject itemObj = WorldSystem.Instance.PlayerSelf.GameObj;
        var itemObjAnimator = itemObj.GetComponent<Animator>();
        itemObjAnimator.applyRootMotion = false;// 角色滑动结束
        Agent itemObjAgentComponent = itemObj.GetComponent<Agent>();
        itemObjAgentComponent.enabled = true;// 恢复移动
        // End reads PlayerSelf and navMeshAgent without null checks, so it expects onTriggerEnter
        // to have run with a player present.
        navMeshAgent.enabled = true;//设置组件
    }

    private void updateCheck() {
        if (trigger != null && trigger.CheckOnEnter()) {
            onTriggerEnter();
        }
    }

    private void onTriggerEnter() {
        JoyStickInput.StopAgentAndInput();

        //位移
        if (WorldSystem.Instance.PlayerSelf != null)
        {
            // The slide, and with it UPDATE, starts only with a player to slide.
            state = ClientTriggerState.UPDATE;
            GameObject itemObj = WorldSystem.Instance.PlayerSelf.GameObj;
            var itemObjAgentComponent = itemObj.GetComponent<Agent>();
            itemObjAgentComponent.Stop(true, false);
            itemObjAgentComponent.enabled = false;
            navMeshAgent = itemObj.GetComponent<NavMeshAgent>();
            navMeshAgent.enabled = false;// 角色滑动之前取消导航组件
            var itemObjAnimator = itemObj.GetComponent<Animator>();
            itemObjAnimator.applyRootMotion = true;// 角色滑动开始
            ClientEventMgr.Mgr.CheckBeginListener(data.ID);
            //开始角色滑动
            GameGlobal.Data.inRoleSlide = true;
            GameGlobal.Data.m_Move2PosNow = true;
            //角色滑动组件设置
            var itemObjSlideComponent = itemObj.transform.TryGetComponent<PlayerSlide>(true);
            // The component comes from TryGetComponent with true, and it receives this event
            // together with slideId.
            itemObjSlideComponent.SetData(this, slideId);//组件传参数
        }        
    }

    protected override bool checkEvent() {
        return data == null || state == ClientTriggerState.END;
    }

    public override void CallWait() {
        onTriggerEnter();
    }
}
