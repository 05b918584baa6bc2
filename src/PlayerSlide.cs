/*
 * Drives the local player along a configured slide route. SetData must be called first: it reads
 * the route for a slide id, parses the points, and derives a speed factor from the path length and
 * the configured duration. It also saves and overrides camera settings, attaches an effect,
 * switches the animator and animation, hooks joystick input, and sets isStart. Update then moves
 * the player toward the next point each frame, advances the index near each point, and classifies
 * sideways drift against the route width into MoveState, which TriggerMove uses to clamp sideways
 * input. SlideEnd runs at the last point or on timeout, undoes the setup, and destroys the
 * component.
 */
using System.Globalization;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 角色沿配置路线滑行
/// </summary>
public class PlayerSlide : MonoBehaviour
{
    /// <summary>
    /// Records which side the player has drifted past the route Width on; a Limit state blocks
    /// further sideways input toward that side.
    /// </summary>
    enum MoveState
    {
        LimitLeft,
        LimitRight,
        Normal,
    };

    /// <summary>
    /// If set, SlideEnd calls End on this event when the slide finishes.
    /// </summary>
    ClientEvent clientEvent;
    private int slideId;

    private MapSlideDataItem mapSlideNode;
    public Vector3[] paths;
    public bool isStart = false;
    private int currentPathIndex;
    /// <summary>
    /// These saved camera settings are written back by SlideEnd.
    /// </summary>
    private float lastCameraDistance;
    private float lastCameraHeight;
    private float lastCameraCurHeight;
    private float lastCameraSetRot_y;
    private float lastCameraOffset;
    private float currentTime;
    /// <summary>
    /// Update multiplies PlayerSelf.MoveSpeed by this factor; SetData sets it to total path length
    /// divided by Timelen.
    /// </summary>
    private float speed = 1f;
    MoveState moveState = MoveState.Normal;
    private ETCJoystick m_slideJoyStick;

    public void SetData(ClientEvent clientEvent, int slideId)
    {
        this.mapSlideNode = DataTableManager.Get<ConfigMapSlide>().GetMapSlideItemById(slideId);
        this.clientEvent = clientEvent;
        this.slideId = slideId;

        float pathLength = 0;
        // Points are separated by ';' and each is "x,y,z", parsed with invariant culture. Example:
        // "0,0,0;3,0,4" gives two points and a length of 5; with Timelen 10, speed becomes 0.5.
        string[] arr = mapSlideNode.Position.Split(';');
        paths = new Vector3[arr.Length];
        for (int i = 0; i < arr.Length; i++)
        {
            float x = float.Parse(arr[i].Split(',')[0], CultureInfo.InvariantCulture);

            float y = float.Parse(arr[i].Split(',')[1], CultureInfo.InvariantCulture);
            float z = float.Parse(arr[i].Split(',')[2], CultureInfo.InvariantCulture);
            Vector3 Vector3 = new Vector3(x, y, z);
            paths[i] = Vector3;
            if (i != 0)
            {
                pathLength += Vector3.Distance(paths[i], paths[i - 1]);
            }
        }
        speed = pathLength / mapSlideNode.Timelen;
        currentPathIndex = 0;

        this.lastCameraDistance = MainGame.currentMainGame.CameraControll.m_Distance;
        this.lastCameraHeight = MainGame.currentMainGame.CameraControll.m_Height;
        this.lastCameraCurHeight = MainGame.currentMainGame.CameraControll.m_CurHeight;
        this.lastCameraSetRot_y = MainGame.currentMainGame.CameraControll.m_SetRot_y;
        this.lastCameraOffset = MainGame.currentMainGame.CameraControll.m_Offset;
        string[] arrRoot = mapSlideNode.TeldeRiaRootValue.Split(',');
        // The camera is overridden only when TeldeRiaRootValue has exactly five comma-separated
        // values; otherwise it is left unchanged.
        if (arrRoot.Length == 5)
        {
            // The five values are used in order as distance, height, current height, y rotation
            // and offset.
            MainGame.currentMainGame.CameraControll.m_Distance = float.Parse(arrRoot[0]);
            MainGame.currentMainGame.CameraControll.m_Height = float.Parse(arrRoot[1]);
            MainGame.currentMainGame.CameraControll.m_CurHeight = float.Parse(arrRoot[2]);
            MainGame.currentMainGame.CameraControll.m_SetRot_y = float.Parse(arrRoot[3]);
            MainGame.currentMainGame.CameraControll.m_Offset = float.Parse(arrRoot[4]);
        }
        GameObject GameObj = WorldSystem.Instance.PlayerSelf.GameObj;
        // The player object is placed on the first point and this transform faces the second, so
        // the route needs at least two points.
        GameObj.transform.position = paths[currentPathIndex];
        Vector3 dir = paths[currentPathIndex + 1] - transform.position;

        transform.forward = dir.normalized;

        // The effect is attached under "Dummy001", which is where SlideEnd looks for it by name to
        // remove it.
        GameGlobal.AddSpecialGameObjects(GameObj, "Dummy001", mapSlideNode.Effect, GameObj.layer, 1f, 1f);

        NDKRoleSpore.Instance.SetAnimator(WorldSystem.Instance.PlayerSelf.GameObj, WorldSystem.Instance.PlayerSelf.RoleData.Occupation, WorldSystem.Instance.PlayerSelf.RoleData.RoleSex, NDKRoleSpore.AniControllerName.NewBee);
        // The animation name is the occupation prefix plus the configured anim; for example,
        // occupation 1 with "Run" gives "FS_Run".
        WorldSystem.Instance.PlayerSelf.PlayAnimation(string.Format("{0}{1}", GetOccupationName(WorldSystem.Instance.PlayerSelf.Occupation), mapSlideNode.PlayerAnim));
        AddJoyStickEvent();
        isStart = true;
        // Marks the start time for the timeout check in Update.
        currentTime = Time.time;
    }

    void Start()
    {
    }

    void Update()
    {
        if (!isStart) return;
        //失败机制
        if (currentTime + mapSlideNode.Timelen + 5 < Time.time)
        {
            SlideEnd();
        }



        if (currentPathIndex < paths.Length - 1)
        {
            // pathToEndDir points from the next point to the player, so its negation is the travel
            // direction. Each step is deltaTime × MoveSpeed × speed.
            Vector3 pathToEndDir = transform.position - paths[currentPathIndex + 1];
            Vector3 pathToCurrentDir = transform.position - paths[currentPathIndex];
            Vector3 pathStowEndDir = paths[currentPathIndex + 1] - paths[currentPathIndex];
            transform.Translate(-pathToEndDir.normalized * Time.deltaTime * WorldSystem.Instance.PlayerSelf.MoveSpeed * speed, Space.World);
            float disToEnd = Vector3.Magnitude(pathToEndDir);
            // The Lerp factor grows with the remaining distance, so the player turns toward the
            // segment faster when far from the next point.
            transform.forward = Vector3.Lerp(transform.forward, -pathToEndDir.normalized, disToEnd * Time.deltaTime);
            // Within one unit of the next point, the following point becomes the target. Once the
            // index reaches the last point, the else branch ends the slide.
            if (disToEnd < 1)
            {
                currentPathIndex++;
            }

            // Computes the perpendicular distance to the segment as |player − start| × sin(angle).
            // Example: 3 units along and 4 sideways gives cos 0.6, sin 0.8 and dis 4; with Width
            // 2, that is past the limit.
            float cosVal = Vector3.Dot(pathToCurrentDir.normalized, pathStowEndDir.normalized);
            float sinVal = Mathf.Sqrt(1 - cosVal * cosVal);
            float dis = pathToCurrentDir.magnitude * sinVal;
            if (dis > mapSlideNode.Width)
            {
                // The sign of the cross product's y component tells which side of the segment the
                // player is on; a negative value is treated as right.
                if (Vector3.Cross(pathToCurrentDir, pathStowEndDir).y < 0)
                {
                    moveState = MoveState.LimitRight;
                }
                else
                {
                    moveState = MoveState.LimitLeft;
                }
            }
            else
            {
                moveState = MoveState.Normal;
            }
        }
        else
        {
            SlideEnd();
        }
    }

    public void SlideEnd()
    {
        isStart = false;
        MainGame.currentMainGame.CameraControll.m_Distance = lastCameraDistance;
        MainGame.currentMainGame.CameraControll.m_Height = lastCameraHeight;
        MainGame.currentMainGame.CameraControll.m_CurHeight = lastCameraCurHeight;
        // A saved y rotation of 0 is restored as 1.
        if (lastCameraSetRot_y == 0)
        {
            lastCameraSetRot_y = 1;
        }
        MainGame.currentMainGame.CameraControll.m_SetRot_y = lastCameraSetRot_y;
        MainGame.currentMainGame.CameraControll.m_Offset = lastCameraOffset;

        // Removes the effect that SetData attached under Dummy001, found by its configured name.
        Transform effectTrans = WorldSystem.Instance.PlayerSelf.GameObj.transform.Find("Dummy001/" + mapSlideNode.Effect);
        if (effectTrans != null)
        {
            Destroy(effectTrans.gameObject);
        }
        // Switches back to the Skill animator and plays the occupation's "Bstand" animation.
        NDKRoleSpore.Instance.SetAnimator(WorldSystem.Instance.PlayerSelf.GameObj, WorldSystem.Instance.PlayerSelf.RoleData.Occupation, WorldSystem.Instance.PlayerSelf.RoleData.RoleSex, NDKRoleSpore.AniControllerName.Skill);
        WorldSystem.Instance.PlayerSelf.PlayAnimation(string.Format("{0}{1}", GetOccupationName(WorldSystem.Instance.PlayerSelf.Occupation), "Bstand"));
        // The listeners removed here are the same ones that AddJoyStickEvent added.
        ETCJoystick joyStickScript = JoyStickInput.joyStickScript;
        joyStickScript.onMoveStart.RemoveListener(On_JoystickMoveStart);
        joyStickScript.onMove.RemoveListener(On_JoystickMove);
        joyStickScript.onMoveEnd.RemoveListener(On_JoystickMoveEnd);
        EventTriggerListener.Get(gameObject).onDownExt -= OnSlidePointerDown;
        EventTriggerListener.Get(gameObject).onBeginDrag -= OnSlideBeginDrag;
        EventTriggerListener.Get(gameObject).onDrag -= OnSlideDrag;
        EventTriggerListener.Get(gameObject).onUpExt -= OnSlidePointerUp;

        if (clientEvent != null)
        {
            clientEvent.End();
        }
        // Only this component is destroyed, not the player. Because isStart was cleared above, any
        // Update that runs before destruction returns at once.
        Destroy(this);
    }

    void AddJoyStickEvent()
    {
        try
        {
			// If no joystick exists, no handlers are attached and m_slideJoyStick stays unset.
			ETCJoystick m_joyStickScript = JoyStickInput.joyStickScript;
			if (m_joyStickScript != null)
			{
				// The handlers are added with +=, and SlideEnd removes them when the slide ends.
				m_slideJoyStick = m_joyStickScript;
				EventTriggerListener.Get(gameObject).onDownExt += OnSlidePointerDown;
				EventTriggerListener.Get(gameObject).onBeginDrag += OnSlideBeginDrag;
				EventTriggerListener.Get(gameObject).onDrag += OnSlideDrag;
				EventTriggerListener.Get(gameObject).onUpExt += OnSlidePointerUp;
				//监听摇杆启动
				m_joyStickScript.onMoveStart.AddListener (On_JoystickMoveStart);
				//监听摇杆移动值
				m_joyStickScript.onMove.AddListener (On_JoystickMove);
				//监听摇杆停止
				m_joyStickScript.onMoveEnd.AddListener (On_JoystickMoveEnd);
				
			}
        }
        catch (System.Exception e)
        {
            GameSystem.LogicErrorLog("Exception {0}\n{1}", e.Message, e.StackTrace);
        }
    }

    private void OnSlidePointerDown(GameObject o, PointerEventData e)
    {
        // Moves the joystick under the touch point, dividing the screen position by
        // MainGame.scaleFactor, before forwarding the press.
        m_slideJoyStick.transform.localPosition = e.position / MainGame.scaleFactor;
        m_slideJoyStick.OnPointerDown(e);
    }

    private void OnSlideBeginDrag(GameObject o, PointerEventData e)
    {
        m_slideJoyStick.OnBeginDrag(e);
    }

    private void OnSlideDrag(GameObject o, PointerEventData e)
    {
        m_slideJoyStick.OnDrag(e);
    }

    private void OnSlidePointerUp(GameObject o, PointerEventData e)
    {
        m_slideJoyStick.OnPointerUp(e);
    }

    void On_JoystickMoveStart()
    {
    }

    void On_JoystickMoveEnd()
    {
        TriggerMove(new Vector2(0, 0), true);
    }

    void On_JoystickMove(Vector2 move)
    {
        TriggerMove(move, false);
    }

    void TriggerMove(Vector2 move, bool isLift)
    {
        // Sideways steering works only while inRoleSlide is set. ReceiveInput.TriggerMove ignores
        // input in exactly that state, so the two classes split the joystick between them.
        if (!GameGlobal.Data.inRoleSlide) return;

		// In LimitLeft only positive x passes, and in LimitRight only negative x. With dir as
		// computed below, this lets a drifted player steer only back toward the route.
		if (moveState == MoveState.LimitLeft)
            move.x = Mathf.Max(0, move.x);
        if (moveState == MoveState.LimitRight)
            move.x = Mathf.Min(move.x, 0);

        if (move.x != 0)
        {
            Vector3 dir = Vector3.zero;
            if (currentPathIndex < paths.Length - 1)
            {
                // The sideways axis is perpendicular to the current segment in the ground plane.
                // At the last point dir stays zero, so input moves nothing.
                dir = Vector3.Cross(paths[currentPathIndex] - paths[currentPathIndex + 1], Vector3.up);

            }
            // The sideways step is stick x × 10 × deltaTime along that axis.
            transform.Translate(dir.normalized * move.x * 10 * Time.deltaTime, Space.World);
        }


    }

    string GetOccupationName(int oc)
    {
        // Occupations 0 to 3 map to animation prefixes; any other value gives an empty prefix.
        switch (oc)
        {
            case 0:
                return "ZS_";
            case 1:
                return "FS_";
            case 2:
                return "GS_";
            case 3:
                return "ZL_";
        }
        return string.Empty;
    }
}
