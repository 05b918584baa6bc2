/*
 * Drives the third-person camera on maps flagged for full view. Each frame it casts a ray from
 * above the player toward the camera: when scenery blocks it, the camera is pulled in to the hit
 * point; otherwise the camera's yaw turns toward the player's facing while the player moves.
 * Update is the entry point and runs the occlusion check first, so yaw correction only happens on
 * frames with a clear line of sight. Swipe gestures only pause the auto turn, by stamping
 * _lastChangeTime, which Update compares against a four-second wait. The flags _isMoving and
 * _isAdjusting and the angle _curTargetAngle carry state between frames; the AdjustCameraDir
 * methods set them and UpdateCameraDir consumes them, while all camera writes go through the
 * SetView overloads into the MainCamera fetched when the singleton is built.
 */
using TeldeRia.Client.Scene;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using UnityEngine;
using TeldeRia.Common.Resource;
using HedgehogTeam.EasyTouch;

public class FullViewMgr
{
	//auto adjust param
	public bool m_EnableHorizontalRotate = true;
    public bool m_EnableVerticalRotate = true;
    public bool m_EnableAutoAdjust = true;
    public float m_MaxAdjustAngle = 120.0f;
    public float m_MinAdjustAngle = 5.0f;
    public float m_ReAdjustAngle = 30f;
    public float m_AngleErrorRange = 5.0f;
    public float m_AutoFindAngleSpeed = 30.0f;
    public float m_ManulFindAngleSpeed = 2.0f;
    public float m_MinHeightWhenHit = -1.3f;
    public float m_MinDistanceWhenHit = 1.0f;
    public float m_ResetHeightSpeed = 30f;
    public float m_ResetDistanceSpeed = 30f;
    
	//defalut view param
	private float _defalutYaw = 10.0f;
	private float _defaultHeight = 6.0f;
	private float _defaultDistance = 16.0f;
    public float m_AngularSmoothLag = 0.3f;
    public float m_HeightSmoothLag = 0.3f;
    public float m_DistanceSmoothLag = 0.3f;
    public float _heightBeforeHit = 12.0f;
    public float _distanceBeforeHit = 18.0f;

	private float _lastChangeTime;
	private float _startMoveTime;   
	private float _curTargetAngle;      
    private float _AngleVelocity;       //yaw
    private float _heightVelocity;      //height
    private float _distanceVelocity;    //distance
    private bool  _isMoving;
    private bool  _isAdjusting;
    private bool  _isSwiping;
    private Vector2 _swipVector;

    private bool _waitForReset;

    private MainCamera _mainCameraControl;
    private bool  lastFindState;
    private RaycastHit rayInfo;
    private bool isHit;     
    private float _hitTestDistance;        
    private Vector3 mainCameraPos;
    private Vector3 playerHeadPos, rayDir;

    /// <summary>
    /// Reads the camera controller from MainGame.currentMainGame, so the first use of Instance must
    /// come after that game object exists, otherwise this dereference throws.
    /// </summary>
    public FullViewMgr()
    {
        _mainCameraControl = MainGame.currentMainGame.CameraControll;
    }
    
	private static FullViewMgr _instance;

	public static FullViewMgr Instance
	{
		get {
			if (_instance == null)
			{
				_instance = new FullViewMgr ();
			}
			return FullViewMgr._instance;
		}
	}

    public void Update()
    {
        // Nothing runs, not even the occlusion check, on maps where On_LoadScene or EnableFullView
        // left full view off.
        if(!WorldSystem.Instance.EnableFullView) {
            return;
        } 

        if(!HitAdjust()) {
            _mainCameraControl.isBeHit = false;
            //NoHit save time
            if(GameGlobalData.AutoFindRoadSetting.IsAutoFinding && (!lastFindState)) {
                _lastChangeTime = 0;
            }
            lastFindState = GameGlobalData.AutoFindRoadSetting.IsAutoFinding;

            // adjust camera
            if (Time.time - _lastChangeTime > 4) 
            {
                // AdjustCameraDir picks the target angle and moving state, and UpdateCameraDir
                // then steps the yaw toward it in the same frame, so the order matters.
                AdjustCameraDir();
		        UpdateCameraDir();
            }
        }   
        else {  // hit            
            _mainCameraControl.isBeHit = true;
        }
    }

    public void On_LoadScene(int mapCode)
    {
        SettingNode node;
        // Full view is on only when the map's settings row has ViewThreeD equal to 1; an unknown
        // map code turns it off.
        if(DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(mapCode, out node)) {
            if(node.ViewThreeD == 1){
                WorldSystem.Instance.EnableFullView = true;
            }
            else {
                WorldSystem.Instance.EnableFullView = false;
            }
        }
        else {
            WorldSystem.Instance.EnableFullView = false;
        }
        // Runs whether or not full view is on, so every scene starts from yaw 10, height 6 and
        // distance 16.
        ResetAllToDefault();
    }
    
    
    public void LockTarget(GameObject target)
    {
    }
                
    //Event
    public void On_SwipeStart(Gesture gesture)
    {
        _isSwiping = true;
    }
    
    public void On_Swipe(Gesture gesture)
    {
        _swipVector = gesture.swipeVector;
    }
    
    public void On_SwipeEnd(Gesture gesture)
    {
        _isSwiping = false;
        // Stamps the release time that Update measures its four-second pause from.
        _lastChangeTime = Time.time;
    }
    
    public void On_Cancel2Fingers(Gesture gesture)
    {
        
    }
    
    public void On_Start2Fingers(Gesture gesture)
    {
        // Starting a two-finger gesture cancels a pending restore, so the next clear frame leaves
        // height and distance as they are instead of calling TryResetView.
        _waitForReset = false;
    }
        
    //private
    private void AdjustCameraDir()
    {
        if (!m_EnableAutoAdjust)
            return;
                
        RoleInfo _playerSelf = WorldSystem.Instance.PlayerSelf;

        if (_playerSelf == null)
            return;

        // A stopped player clears _isMoving, so the next move start is seen as fresh by
        // AdjustCameraDir_AutoFind and retargets at once.
        if (!_playerSelf.ObjInfo.IsLogicMoving) 
        {
            _isMoving = false;
            return;
        }

        if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding)
        {               
            AdjustCameraDir_AutoFind();
        }
        else
        {               
            AdjustCameraDir_ManulFind();
        }  
        // Set after the branch so the two sub-methods still see the previous frame's moving state.
        _isMoving = true;
    }
        
             
    //Camera auto adjust while finding path
    private void AdjustCameraDir_AutoFind()
    {       
        //player forward dir
        float angle = GameSystem.RadianToDegree(WorldSystem.Instance.PlayerSelf.ObjInfo.FaceDir) ;
        
        // First moving frame: lock on the current facing and start turning without any threshold.
        if(!_isMoving) { 
            _curTargetAngle = angle;
            _isAdjusting = true;
        }
        else {        
            if(_isAdjusting) {
                float curAngleDis = AngleDistance(_curTargetAngle, angle);
                
                //change faceDir during curAdjusting
                if(curAngleDis >= m_MinAdjustAngle) {                    
                    _curTargetAngle = angle;
                }
            }
            else {  
                //not in updating dir, check the distance between cameradir and faceDir
                float angleDis = AngleDistance(_mainCameraControl.m_FixedYaw, angle);
                              
                // When idle, a new turn starts only once camera yaw and facing differ by
                // m_ReAdjustAngle (30 by default) or more.
                if(angleDis >= m_ReAdjustAngle) {
                    _curTargetAngle = angle;
                    _isAdjusting = true;                    
                }
            }
        }                
    }


    //manul, just face camera if big angle
    private void AdjustCameraDir_ManulFind()
    {
        //player forward dir
        float angle = GameSystem.RadianToDegree(WorldSystem.Instance.PlayerSelf.ObjInfo.FaceDir);

        // Under manual steering the camera follows only large turns: a gap of 45 or more starts a
        // turn, anything smaller stops one in progress.
        float angleDis = AngleDistance(_mainCameraControl.m_FixedYaw, angle);
        if(angleDis >= 45) {
            _curTargetAngle = angle;
            _isAdjusting = true;
        }
        else {
            _isAdjusting = false;
        }
    }

    private void UpdateCameraDir()
    {
        // Both flags are needed; when the player stops, AdjustCameraDir clears _isMoving and the
        // yaw freezes where it is.
        if(!_isAdjusting || !_isMoving) return;

        // AngleDistance does not fold past 180, so both ends count as aligned: yaw 358 and target
        // 2 give 356, above 360 minus 5, and end the turn.
        if(AngleDistance(_mainCameraControl.m_FixedYaw, _curTargetAngle) < m_AngleErrorRange ||
           AngleDistance(_mainCameraControl.m_FixedYaw, _curTargetAngle) > (360.0f - m_AngleErrorRange))
        {
            _isAdjusting = false;
        }
        else
        {
            float maxAdjust = 0.0f;
            
            // The cap is the maximum speed given to SmoothDampAngle, in degrees per second: 30
            // while auto-finding, 2 when the player steers.
            if(GameGlobalData.AutoFindRoadSetting.IsAutoFinding)
                maxAdjust = m_AutoFindAngleSpeed;
            else 
                maxAdjust = m_ManulFindAngleSpeed;

            // _AngleVelocity is updated by reference and must persist between frames for the
            // damping to stay smooth.
            float angle = Mathf.SmoothDampAngle(_mainCameraControl.m_FixedYaw, _curTargetAngle, ref _AngleVelocity, m_AngularSmoothLag, maxAdjust);
            _mainCameraControl.CameraFixedAngle(angle);
        }
    }

    /// <summary>
    /// Returns true when scenery blocks the line from the player to the camera, which Update uses
    /// to skip yaw correction and set isBeHit.
    /// </summary>
    private bool HitAdjust()
    {
        if (WorldSystem.Instance.PlayerSelf == null)
            return false;

        mainCameraPos = MainGame.currentMainGame.m_MainCamera.transform.position;
        // The ray starts 1.5 units above the player's transform position.
        playerHeadPos = new Vector3(WorldSystem.Instance.PlayerSelf.GameObj.transform.position.x, WorldSystem.Instance.PlayerSelf.GameObj.transform.position.y + 1.5f, WorldSystem.Instance.PlayerSelf.GameObj.transform.position.z);
        rayDir = (mainCameraPos - playerHeadPos);

        float distance = Vector3.Distance(mainCameraPos, playerHeadPos);
        //probe :: -: building tree stone transparent-image
        isHit = Physics.Raycast(playerHeadPos, rayDir, out rayInfo, _mainCameraControl.CameraPlayerDis, GetLayerMask());
        
        if(isHit)
        {
            Debug.DrawRay(playerHeadPos, rayDir, Color.green);
            Debug.DrawRay(rayInfo.point, -rayDir, Color.blue);            

            // Marks that the view was pulled in, so the first clear frame afterwards restores it.
            if(!_waitForReset) 
                _waitForReset = true;

            _hitTestDistance = distance;

            TryAvoidHitByZoomIn();

            return true;
        }
        else {           
            Debug.DrawRay(playerHeadPos, rayDir, Color.red);
            
            // The restore runs once per blocked stretch because TryResetView clears the flag.
            if(_waitForReset)             
                TryResetView();            

            return false;
        }
    }

    private bool TryResetView()
    {
        // Rebuilds the camera position along the same head-to-camera direction at the full
        // CameraPlayerDis, then splits it into vertical height and horizontal XZ distance for
        // SetView.
        Vector3 cameraTargetPos = playerHeadPos + rayDir.normalized * _mainCameraControl.CameraPlayerDis;
        Debug.DrawLine(playerHeadPos, cameraTargetPos, Color.yellow);

        float tempHeight = cameraTargetPos.y - playerHeadPos.y;
        float tempDistance = Vector2.Distance(new Vector2(cameraTargetPos.x, cameraTargetPos.z), new Vector2(playerHeadPos.x, playerHeadPos.z));
        
        SetView(tempHeight, tempDistance);
        _waitForReset = false;

        return true;
    }

    private bool TryAvoidHitByZoomIn()
    {
        Vector3 hitPoint = rayInfo.point;
        
        // Height and distance are measured from the ray origin to the hit point; e.g. a hit 2
        // above and 3 across gives SetView(2, 3).
        float tempHeight = hitPoint.y - playerHeadPos.y;
        float tempDistance = Vector2.Distance(new Vector2(hitPoint.x, hitPoint.z), new Vector2(playerHeadPos.x, playerHeadPos.z));

        // Hits lower than m_MinHeightWhenHit (-1.3) or nearer than m_MinDistanceWhenHit (1.0)
        // horizontally leave the view as it is and return false.
        if(tempHeight < m_MinHeightWhenHit || tempDistance < m_MinDistanceWhenHit)
            return false;

        SetView(tempHeight, tempDistance);

        return true;
    }

    private int GetLayerMask()
    {       
        int mask = 1 << LayerMask.NameToLayer("building") | 1 << LayerMask.NameToLayer("tree") |
                        1 << LayerMask.NameToLayer("stone") | 1 << LayerMask.NameToLayer("Non-Barrier");
        return mask;
    }   
        
    /// <summary>
    /// Wraps both angles into [0, 360) with Mathf.Repeat and returns their plain difference, so
    /// results span 0 to under 360; e.g. -10 and 20 become 350 and 20, giving 330.
    /// </summary>
    private float AngleDistance(float a, float b)
    {
        a = Mathf.Repeat(a, 360f);
        b = Mathf.Repeat(b, 360f);
        
        return Mathf.Abs(b - a);
    }

	public void ResetAllToDefault()
	{
		SetView(_defalutYaw, _defaultHeight, _defaultDistance);
        _mainCameraControl.CurCamAnim = MainCamera.CamAnim.Normal;
	}
    
    public void SetView(float fixedYaw)
    {
        _mainCameraControl.CameraFixedAngle(fixedYaw);
    }

    /// <summary>
    /// Changes height and distance but keeps the current yaw; the occlusion zoom and restore both
    /// use this overload.
    /// </summary>
    public void SetView(float height, float distance)
    {
        _mainCameraControl.CameraHeight(height);
        _mainCameraControl.CameraDistance(distance);
    }

    public void SetView(float fixedYaw, float height, float distance)
    {
        _mainCameraControl.CameraFixedAngle(fixedYaw);
        _mainCameraControl.CameraHeight(height);
        _mainCameraControl.CameraDistance(distance);
    }

    /// <summary>
    /// Writes the same WorldSystem flag that On_LoadScene sets, so a later scene load overrides it.
    /// </summary>
    public void EnableFullView(bool enable)
    {
        WorldSystem.Instance.EnableFullView = enable;
    }
}
