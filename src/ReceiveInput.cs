/*
 * Routes touch input on this object to an ETCJoystick and turns joystick motion into movement
 * requests. AddJoyStickEvent must run first: it stores the joystick, points this object's pointer
 * events at handlers that reposition and feed the joystick, and subscribes to the joystick's
 * start, move and end events. Stick movement becomes a camera-relative direction sent to
 * GameSystem as joystick gesture args, and releasing the stick sends a zeroed gesture; both are
 * skipped during a role slide. In guide mode, an assigned finger object is hidden one second after
 * the first press.
 */
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 测试操作输入
/// </summary>
public class ReceiveInput : MonoBehaviour
{


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Set by AddJoyStickEvent; the pointer handlers below use it, so that call must come first.
    /// </summary>
    ETCJoystick m_joyStickScript;
    public bool isNeedHideFinger = false;
    internal void AddJoyStickEvent(ETCJoystick joyStickScript)
    {
        try
        {
            m_joyStickScript = joyStickScript;
            if (m_joyStickScript != null)
            {
                // The handlers are assigned with =, which replaces any earlier ones; the joystick
                // listeners of an earlier call are taken off before they are added again.
                EventTriggerListener.Get(gameObject).onDownExt = onDownExt;
                EventTriggerListener.Get(gameObject).onBeginDrag = onBeginDrag;
                EventTriggerListener.Get(gameObject).onDrag = onDrag;
                EventTriggerListener.Get(gameObject).onUpExt = onUpExt;

                m_joyStickScript.onMoveStart.RemoveListener(On_JoystickMoveStart);
                m_joyStickScript.onMove.RemoveListener(On_JoystickMove);
                m_joyStickScript.onMoveEnd.RemoveListener(On_JoystickMoveEnd);
                //监听摇杆启动
                m_joyStickScript.onMoveStart.AddListener(On_JoystickMoveStart);
                //监听摇杆移动值
                m_joyStickScript.onMove.AddListener(On_JoystickMove);
                //监听摇杆停止
                m_joyStickScript.onMoveEnd.AddListener(On_JoystickMoveEnd);
            }
            else
            {
                NKDebugTool.LogError("[JoyStick] m_joyStickScript == null");
            }
        }
        catch (System.Exception e)
        {
            NKDebugTool.LogError(string.Format("Exception {0}\n{1}", e.Message, e.StackTrace));
        }
    }
    void onDownExt(GameObject go, PointerEventData e)
    {
        // Moves the joystick under the touch point, scaled by MainGame.scaleFactor, before
        // forwarding the press.
        m_joyStickScript.transform.localPosition = e.position / MainGame.scaleFactor;
        m_joyStickScript.OnPointerDown(e);
        // This hide runs only once, because GuideDownHideFinger clears the flag.
        if (isNeedHideFinger)
        {
            GuideDownHideFinger();
        }
    }
    void onBeginDrag(GameObject go, PointerEventData e)
    {
        m_joyStickScript.OnBeginDrag(e);
        // At the start of each drag, publishes "SetMainIconShow" to "mainui" with the arguments
        // false and true.
        LogicEvnetSystem.Publish("SetMainIconShow", "mainui", new object[] { false, true });
    }
    void onDrag(GameObject go, PointerEventData e)
    {
        m_joyStickScript.OnDrag(e);
    }
    void onUpExt(GameObject go, PointerEventData e)
    {
        m_joyStickScript.OnPointerUp(e);
    }

    void On_JoystickMoveStart()
    {
        // Starting to move the stick clears the current skill, but only when a player exists.
        if (WorldSystem.Instance.PlayerSelf != null)
        {
            GameModule.Skill.GameSkillSystem.Instance.ClearSkill();
        }
    }

    void On_JoystickMoveEnd()
    {
        TriggerMove(new Vector2(0, 0), true);
    }

    void On_JoystickMove(Vector2 move)
    {
        TriggerMove(move, false);
        // Any stick movement turns off the ConfigShanHeTu auto-find flag if it was on.
        bool autoDelete = TeldeRia.Common.Manager.DataTableManager.Get<ConfigShanHeTu>().getShanhetuIsAutoFind();
        if (autoDelete == true)
        {
            TeldeRia.Common.Manager.DataTableManager.Get<ConfigShanHeTu>().setShanhetuIsAutoFind(false);
        }
    }

    void TriggerMove(Vector2 move, bool isLift)
    {

        if (GameGlobal.Data.inRoleSlide)
        {
            return;
        }

        // On release, a gesture with zero position, no selected object and a towards value of −1
        // is sent in place of a direction.
        if (isLift)
        {
            TeldeRia.Common.GestureArgs gestureArgs = new TeldeRia.Common.GestureArgs();
            gestureArgs.name = "OnSingleTap";
            gestureArgs.airWelGamePosX = 0;
            gestureArgs.airWelGamePosY = 0;
            gestureArgs.airWelGamePosZ = 0;
            gestureArgs.selectedObjID = -1;
            gestureArgs.towards = -1;
            gestureArgs.inputType = TeldeRia.Common.InputType.Joystick;
            GameSystem.Instance.SetJoystickInfo(gestureArgs);
            return;
        }

        GameObject GameObj = GameSystem.Instance.PlayerSelf;
        if (GameObj != null && move != Vector2.zero)
        {
            // Example: a move of (0.5, 0) with camera y rotation 90 gives newMove (5, 0), a
            // direction rotated to (0, 0, −5), and towards equal to π.
            Vector2 newMove = move * 10f;
            Vector3 direction = new Vector3(newMove.x, 0, newMove.y);
            direction = Quaternion.Euler(0, MainGame.currentMainGame.CameraControll.m_SetRot_y, 0) * direction;
            Vector3 targetDir = GameObj.transform.position + direction;
            TeldeRia.Common.GestureArgs gestureArgs = new TeldeRia.Common.GestureArgs();
            gestureArgs.name = "OnSingleTap";
            gestureArgs.selectedObjID = -1;
            // towards is a heading in radians from +z toward +x, since Atan2 takes the x
            // difference first. The position fields carry the scaled but unrotated stick values.
            float towards = Mathf.Atan2(targetDir.x - GameObj.transform.position.x, targetDir.z - GameObj.transform.position.z);
            gestureArgs.towards = towards;
            gestureArgs.airWelGamePosX = newMove.x;
            gestureArgs.airWelGamePosY = newMove.y;
            gestureArgs.airWelGamePosZ = 0.0f;
            gestureArgs.inputType = TeldeRia.Common.InputType.Joystick;
            GameSystem.Instance.SetJoystickInfo(gestureArgs);
        }
    }

    #region 喇叭指引用

    public GameObject _handle { set; get; }

    public void GuideDownHideFinger()
    {
        // Does nothing when _handle is unset, and leaves isNeedHideFinger unchanged in that case.
        if (_handle == null) return;
        isNeedHideFinger = false;
        // Stops any pending hide by name before starting a new one-second hide of the handle.
        StopCoroutine("HideFinger");
        StartCoroutine(HideFinger(_handle));
    }
    System.Collections.IEnumerator HideFinger(GameObject obj)
    {
        yield return new WaitForSeconds(1.0f);
        obj.SetActive(false);
    }
    #endregion
}
