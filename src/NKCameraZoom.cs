/*
 * Runs a temporary field-of-view zoom on its camera. SetData is ignored while a zoom is playing;
 * otherwise it stores the target, hold time and speeds, then calls Reset, which enables the
 * component in zoomOn. Update then narrows the view until it drops below tarZoom, fires
 * moveInComplete once, snaps to tarZoom and holds for holdTime seconds. After that it widens the
 * view past _baseZoom, snaps to 30 and disables itself. It shares the main camera's follow height
 * and smoothing lag with CameraControll, saving the height on Reset and restoring it when the zoom
 * ends.
 */
using System;
using UnityEngine;
using TeldeRia.Client.Scene;

public class NKCameraZoom : MonoBehaviour
{
    public float zoomSpeedAdd;
    private float _baseZoom;
    private float _fStartTime;

    private Camera _cam;
    public float tarZoom = 15.0f;        //缩放视野  相机Field of View
    public float zoomSpeed = 10;

    public float holdTime = 5.0f;
    public bool isPlaying { get; private set; }

    private float _minMainCameraHeight = 8;
    private float _proMainCameraHeight = 12;

    private float _fAddReduce = 1.0f; //拉近拉远设置
    public Action moveInComplete; //创建角色后拉近镜头回调
    public zoomState _zoomState;
    public bool m_bUseBackHeigh = false;

    public enum zoomState
    {
        none = 0,
        zoomOn = 1,
        zoomBack = 2,
        hold = 3,
    }
    void Start()
    {
        _baseZoom = 30f;
    }

    /// <summary>
    /// The view is not set to _baseZoom here, so the zoom-in starts from the camera's current field
    /// of view. The current follow height is cached so the end of the zoom can restore it.
    /// </summary>
    public void Reset()
    {
        isPlaying = true;
        _cam = gameObject.GetComponent<Camera>();
        _baseZoom = 30.0f;
        _zoomState = zoomState.zoomOn;

        if (tarZoom > _baseZoom)
        {
            _fAddReduce = 1f;
        }
        else
        {
            _fAddReduce = -1f;
        }
        this.enabled = true;
        
        _proMainCameraHeight = MainGame.currentMainGame.CameraControll.m_Height;
    }

    public void Stop()
    {
        _zoomBack();
    }

    /// <summary>
    /// Ends the zoom at once, with the same cleanup as the end of the zoom-back phase and without
    /// calling moveInComplete.
    /// </summary>
    public void StopImmediate()
    {
        this.enabled = false;
        moveInComplete = null;
        _cam.fieldOfView = _baseZoom; 
        _zoomState = zoomState.none;
        isPlaying = false;
        resetRoleDisplayHeight();
        m_bUseBackHeigh = false;
        resetMainCameraMoveHeight();
        
    }

    public void SetData(float tar, float holdtime,float speed = 10.0f, float speedAdd = 0.0f)
    {
        if (isPlaying)
        {
            return;
        }

        tarZoom = tar;
        holdTime = holdtime;
        zoomSpeed = speed;
        zoomSpeedAdd = speedAdd;
        Reset();
    }

    public void SetData(ZoomData zoomData)
    {
        if (isPlaying)
        {
            return;
        }

        tarZoom = zoomData.ViewSize;
        holdTime = zoomData.Holdtime;
        zoomSpeed = zoomData.Speed;
        zoomSpeedAdd = zoomData.SpeedAdd;
        Reset();
    }

    void Update()
    {
        if (_cam == null)
        {
            if (gameObject != null)
            {
                _cam = gameObject.GetComponent<Camera>();
            }
            else
            {
                GameObject.Destroy(this);
            }
            return;
        }

        if (_zoomState == zoomState.zoomOn)
        {
            _updateZoomOn();
        }
        else if (_zoomState == zoomState.hold)
        {
            _updateHold();
        }
        else if (_zoomState == zoomState.zoomBack)
        {
            _updateZoomBack();
        }
    }

    void _updateZoomOn()
    {
        // If tarZoom is not below the current view, this phase ends on the first frame. Example:
        // from 30 with tarZoom 15, speed 10 and speedAdd 0, the view passes 15 after about 1.5 s,
        // or after 0.75 s with speedAdd 1.
        if (_cam.fieldOfView < tarZoom)
        {
            if (moveInComplete != null)
            {
                moveInComplete();
                moveInComplete = null;
            }
            if (_zoomState == zoomState.zoomOn)//回调中调用了相关关闭方法则不进行hold
            {
                _zoomHold();
            }
        }
        else
        {
            _cam.fieldOfView -= Time.deltaTime * zoomSpeed * (1.0f + zoomSpeedAdd);
        }
    }
    void _updateHold()
    {
        _fStartTime += Time.deltaTime;
        if (_fStartTime > holdTime)
        {
            _zoomBack();
        }
    }

    void _updateZoomBack()
    {
        if (_cam == null)
        {
            return;
        }
        // The view overshoots _baseZoom by up to one frame's step before it is snapped back.
        if (_cam.fieldOfView > _baseZoom)
        {
            this.enabled = false;
            moveInComplete = null;
            _cam.fieldOfView = _baseZoom; 
            _zoomState = zoomState.none;
            isPlaying = false;

            resetRoleDisplayHeight();
            m_bUseBackHeigh = false;
            resetMainCameraMoveHeight();
        }
        else
        {
            _cam.fieldOfView += Time.deltaTime * zoomSpeed * (1.0f + zoomSpeedAdd);
        }
    }

    void _zoomOn()
    {
        _fStartTime = 0f;
        _zoomState = zoomState.zoomOn;
    }

    void _zoomHold()
    {
        _fStartTime = 0f;
        _zoomState = zoomState.hold;
        _cam.fieldOfView = tarZoom;
    }

    void _zoomBack()
    {
        _fStartTime = 0f;
        _zoomState = zoomState.zoomBack;
        // With m_bUseBackHeigh set, the zoom-back runs at speed 10, and the follow camera drops to
        // height 8 with slower smoothing until the zoom ends.
        if (m_bUseBackHeigh)
        {
            setMainCameraMoveHeight();
        }
    }

    void resetRoleDisplayHeight()
    {
        // Does nothing when there is no role, player entity or player GameObject.
        if (TeldeRia.Common.Data.GameGlobal.IsRoleExist() == false)
            return;
        if(WorldSystem.Instance.PlayerSelf == null)
            return;
        if(WorldSystem.Instance.PlayerSelf.GameObj == null)
            return;

        GameObject playerSelf = WorldSystem.Instance.PlayerSelf.GameObj;
        var roleDisplayInfo = playerSelf.GetComponent<RoleInfoDisplay>();
        if (roleDisplayInfo)
            roleDisplayInfo.UpdateDisPlayInfoOffset();
    }

    void setMainCameraMoveHeight()
    {
        zoomSpeed = 10.0f;

        //设置主摄像机随角色移动的高度
        MainGame.currentMainGame.CameraControll.m_Height = _minMainCameraHeight;
        MainGame.currentMainGame.CameraControll.m_HeightSmoothLag = 1f;

    }
    void resetMainCameraMoveHeight()
    {
        MainGame.currentMainGame.CameraControll.m_Height = _proMainCameraHeight;
        MainGame.currentMainGame.CameraControll.m_HeightSmoothLag = 0.3f;
    }
}
