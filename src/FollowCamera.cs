/*
 * Lets touch gestures orbit and zoom a camera: one-finger swipes turn the parent transform around
 * its Y axis, and pinches change the field of view within a 30 to 60 degree range. A flag set on
 * two-finger touch start and cleared on two-finger touch up suppresses swipe rotation while
 * pinching. Handlers are subscribed to EasyTouch's static events in Start and removed in
 * OnDestroy, and each enable restores the position and rotation stored by SetDefaultPosition and
 * SetDefaultRotation.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    private Vector3 _DefaultPos;
    private Vector3 _DefaultRotation;
    private float _maxFov = 60f;
    private float _minFov = 30f;
    private float _LastTwoFingerDistance;
    private Camera _Camera;
    private bool _isUsingTwoFinger;

    private void Awake()
    {
        // Expects a Camera on this same object; both pinch handlers read and write its field of
        // view.
        _Camera = transform.GetComponent<Camera>();
    }
    // Use this for initialization
    private void Start()
    {
        EasyTouch.On_SwipeStart += OnSwipeStart;
        EasyTouch.On_Swipe += OnSwipe;
        EasyTouch.On_SwipeEnd += OnSwipEnd;
        EasyTouch.On_TouchStart2Fingers += OnTouchStart2Fingers;
        EasyTouch.On_TouchUp2Fingers += On_TouchUp2Fingers;
        EasyTouch.On_PinchIn += OnPinchIn;
        EasyTouch.On_PinchOut += OnPinchOut;
    }

    // Update is called once per frame
    private void Update()
    {
    }

    void OnEnable()
    {
        // Applies whatever defaults are stored at this moment; values set after enabling take
        // effect only on the next enable.
        ResetPos();
    }

    void OnDestroy()
    {
        EasyTouch.On_SwipeStart -= OnSwipeStart;
        EasyTouch.On_Swipe -= OnSwipe;
        EasyTouch.On_SwipeEnd -= OnSwipEnd;
        EasyTouch.On_TouchStart2Fingers -= OnTouchStart2Fingers;
        EasyTouch.On_TouchUp2Fingers -= On_TouchUp2Fingers;
        EasyTouch.On_PinchIn -= OnPinchIn;
        EasyTouch.On_PinchOut -= OnPinchOut;
    }

    public void SetDefaultPosition(Vector3 pos)
    {
        _DefaultPos = pos;
    }

    public void SetDefaultRotation(Vector3 rot)
    {
        _DefaultRotation = rot;
    }

    private void ResetPos()
    {
        transform.localPosition = _DefaultPos;
        transform.localRotation = Quaternion.Euler(_DefaultRotation);
    }

    private void OnSwipeStart(Gesture gesture)
    {
    }

    private void OnSwipe(Gesture gesture)
    {
        // Skipped while two fingers are down, so a pinch does not also rotate. Rotation needs a
        // parent transform, keeps only its Y angle, and turns 0.3 degrees per unit of swipe x, so
        // an x of 100 turns it 30 degrees.
        if (_isUsingTwoFinger)
            return;
        // 结合具体模型的角度进行调试
        transform.parent.localEulerAngles = new Vector3(0, transform.parent.localEulerAngles.y + gesture.swipeVector.x * 0.3f, 0);
    }

    private void OnSwipEnd(Gesture gesture)
    {
    }

    private void OnTouchStart2Fingers(Gesture gesture)
    {
        _isUsingTwoFinger = true;
    }

    private void On_TouchUp2Fingers(Gesture gesture)
    {
        _isUsingTwoFinger = false;
    }

    void OnPinchIn(Gesture gesture)
    {
        float finalDelta = gesture.deltaPinch * Time.deltaTime;
        finalDelta = _Camera.fieldOfView + finalDelta;
        // Clamped after adding: at 58 degrees with a scaled delta of 5, the result of 63 becomes
        // 60.
        finalDelta = finalDelta > _maxFov ? _maxFov : finalDelta;
        finalDelta = finalDelta < _minFov ? _minFov : finalDelta;
       
        _Camera.fieldOfView = finalDelta;
    }

    void OnPinchOut(Gesture gesture)
    {
        float finalDelta = gesture.deltaPinch * Time.deltaTime;
        // Pinching out subtracts the same scaled delta, narrowing the view toward the 30-degree
        // floor.
        finalDelta = _Camera.fieldOfView - finalDelta;
        finalDelta = finalDelta > _maxFov ? _maxFov : finalDelta;
        finalDelta = finalDelta < _minFov ? _minFov : finalDelta;

        _Camera.fieldOfView = finalDelta;
    }
}
