/*
 * Switches the CharacterController components of NPCs, pets and other players on or off according
 * to a PhysState value; the local player is left alone. While everything is active, Update
 * accumulates frame time and switches to battle-hide once it passes 3.5 seconds. A ground click
 * while active or battle-hidden re-enables everything and restarts that timer, but clicks are
 * ignored while a GUI is open. Opening a GUI records the prior state in m_lastState and disables
 * the controllers. Closing the GUI restores battle-hide or active based on that recorded state.
 */
using TeldeRia;
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Gameplay.Camera;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using TeldeRia.Common;
using TeldeRia.Common.Enum;
using SkillSystem;
using ScriptableData;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;




public class NKSporePhysical
{
    static NKSporePhysical _instance;

    /// <summary>
    /// The starting values are not applied to any controller until one of the transition methods
    /// runs.
    /// </summary>
    private PhysState m_state = PhysState.OnBattle_Hide;
    private PhysState m_lastState = PhysState.ActiveAll;

    private float _fCurrTime = 0f;
    /// <summary>
    /// Measured in seconds and compared against the sum of Time.deltaTime.
    /// </summary>
    private float _fListenBattleHideTime = 3.5f;

    public NKSporePhysical()
    {
    }
    public static NKSporePhysical Instance
    {
        get
        {
            if (_instance == null)
                _instance = new NKSporePhysical();
            return _instance;
        }
    }

    public void Update()
    {
        // Only the ActiveAll handler does any work; the other three handlers have empty bodies.
        switch (m_state)
        {
            case PhysState.ActiveAll:
                _update_ActiveAll();
                break;
            case PhysState.OnBattle_Hide:
                _update_OnBattle_Hide();
                break;
            case PhysState.OnECType_Hide:
                _update_OnECType_Hide();
                break;
            case PhysState.OnGUI_Hide:
                _update_OnGUI_Hide();
                break;
        }
    }

    public void OnCheckClickGround()
    { 
        if (m_state == PhysState.OnGUI_Hide)
            return;

        if(m_state == PhysState.ActiveAll)
        {
            // Both branches behave the same way: everything is enabled and a fresh 3.5-second
            // countdown starts.
            _fCurrTime = 0f;
            _onActiveAll(); 
        }
        else if(m_state == PhysState.OnBattle_Hide)
        { 
            _fCurrTime =0f;
            _onActiveAll(); 
        }
    }

    /// <summary>
    /// 打开界面;
    /// </summary>
    public void OnCheckOpenGUI()
    { 
        _onGUI_Hide();
    }

    /// <summary>
    /// 人物选择后的开始执行一次ActiveAll;
    /// </summary>
    public void ActiveAll()
    {
        _onActiveAll();
    }

    /// <summary>
    /// 战斗爆炸开始的时候执行一次OnStart
    /// </summary>
    public void OnStart()
    {
        _onBattleHide();
    }

    public void OnCheckCloseGUI()
    {
        // If m_lastState is anything other than these two states, nothing changes and the
        // controllers stay disabled.
        if (m_lastState == PhysState.OnBattle_Hide)
        {
            _onBattleHide();
        }
        else if(m_lastState == PhysState.ActiveAll)
        { 
            _onActiveAll();
        }
    }


    private void _onActiveAll()
    {
        // This overwrites m_lastState on every activation. For example, opening and then closing a
        // GUI from ActiveAll leaves m_lastState as OnGUI_Hide.
        m_lastState = m_state;
        _setNpcColidersActive(true);
        _setPetColidersActive(true);
        _setPlayerColiderActive(true);
        m_state = PhysState.ActiveAll;
    }

    private void _update_ActiveAll()
    {
        // While m_PreNewBeeFight is set, the timer is frozen and the controllers stay enabled.
        if(GameGlobal.Data.m_PreNewBeeFight)
        {
            return;
        }

        _fCurrTime += Time.deltaTime;
        // Example: at 60 fps, deltaTime is about 0.0167, so the sum first exceeds 3.5 on about
        // frame 211. The timer is not reset when a GUI opens, so if a GUI opens at 2 s and closes
        // back to ActiveAll, hiding follows 1.5 s later.
        if (_fCurrTime > _fListenBattleHideTime)
        {
            _onBattleHide();
            _fCurrTime = 0f;
        }

    }


    //_onGUI_Hide(打开界面的时候,要还原上一步的操作; 
    private void _onGUI_Hide()
    {
        // Opening a GUI twice would otherwise record OnGUI_Hide as the last state, which
        // OnCheckCloseGUI cannot restore. Forcing ActiveAll makes closing re-enable everything.
        if (m_state != PhysState.OnGUI_Hide)
        {
            //记录打开界面前的状态;
            m_lastState = m_state;
        }
        else
        { 
            //强制还原Hide前的状态;
            m_lastState = PhysState.ActiveAll;
        }

        _setNpcColidersActive(false);
        _setPetColidersActive(false);
        _setPlayerColiderActive(false);
        m_state = PhysState.OnGUI_Hide;
    }


    private void _update_OnGUI_Hide()
    {
    }


    //_onBattleHide()
    private void _onBattleHide()
    {
        //记录原始的最近状态;
        m_lastState = m_state;
        _setNpcColidersActive(false);
        _setPetColidersActive(false);
        _setPlayerColiderActive(false);
        m_state = PhysState.OnBattle_Hide;
    }

    //刷新当前状态;
    public void OnRefreshGUI()
    {
        // Sets only the state, without touching the controllers or m_lastState. The controllers
        // stay as last set while Update starts timing toward a battle-hide.
        m_state = PhysState.ActiveAll;
    }


    private void _update_OnBattle_Hide()
    {
    }


    //_onECType_Hide()
    private void _onECType_Hide()
    {
    }

    private void _update_OnECType_Hide()
    {
    }


    private void _setPetColidersActive(bool bActive)
    {
        Dictionary<int, PetsInfo>.Enumerator em = WorldSystem.Instance.RolePets.GetEnumerator();
        while (em.MoveNext())
        {
            PetsInfo petInfo = em.Current.Value;
            // Null entries and entries without a game object are skipped, and objects without a
            // CharacterController are left as they are.
            if (petInfo != null && petInfo.GameObj != null)
            {
                CharacterController petController = petInfo.GameObj.GetComponent<CharacterController>();
                if (petController != null)
                {
                    petController.enabled = bActive;
                }
            }
        }
    }

    private void _setNpcColidersActive(bool bActive)
    { 
        Dictionary<int, NpcInfo>.Enumerator em = WorldSystem.Instance.Npcs.GetEnumerator();
        while(em.MoveNext())
        {
            NpcInfo npcInfo = em.Current.Value;
            if (npcInfo != null && npcInfo.GameObj != null)
            {
                CharacterController npcController = npcInfo.GameObj.GetComponent<CharacterController>();
                if (npcController != null)
                {
                    npcController.enabled = bActive;
                }
            }
        }
    }

    private void _setPlayerColiderActive(bool bActive)
    {
        Dictionary<int, RoleInfo>.Enumerator em = WorldSystem.Instance.Roles.GetEnumerator();
        while (em.MoveNext())
        {
            RoleInfo roleInfo = em.Current.Value;
            if (roleInfo != null)
            { 
                 // The local player is skipped by comparing IDs.
                 if (roleInfo.Id != WorldSystem.Instance.PlayerSelfId && roleInfo.GameObj != null)
                 {
                     CharacterController playerController = roleInfo.GameObj.GetComponent<CharacterController>();
                     if (playerController != null)
                     {
                         playerController.enabled = bActive;
                     }
                 }
            }
        }

    }

    /// <summary>
    /// Acts on the local player's own object, which _setPlayerColiderActive skips.
    /// </summary>
    private void _setLeaderColiderActive(bool bActive)
    {
        GameObject GO_leader = WorldSystem.Instance.PlayerSelf.GameObj;
        if(GO_leader != null)
        { 
            CharacterController leaderChar = GO_leader.GetComponent<CharacterController>();
            if(leaderChar != null)
            { 
                leaderChar.enabled = bActive;
            }
        }
    }


    /// <summary>
    /// Explicit numeric values fix each state's integer value.
    /// </summary>
    public enum PhysState
    { 
        ActiveAll = 0,
        OnGUI_Hide = 1,
        OnBattle_Hide = 2,
        OnECType_Hide = 3,
    }


    #region OtherMethod;



    #endregion
}
