/*
 * Owns the on-screen movement joystick: on Awake it finds the JoyStickInput child, wires its
 * ETCJoystick into the ReceiveInput component on the same object and dims its background and thumb
 * images. Static members let other code show, hide or end input without a reference, so they point
 * at whichever instance woke last. Hiding and the stop methods fire the joystick's onMoveEnd so
 * movement listeners see a release before input goes away. FadeOutJoyStick and ColorJoyStick
 * switch between a dimmed idle look and full opacity, toggling MainGame's pinch flag alongside.
 */
using System;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class JoyStickInput : MonoBehaviour
{
    public static JoyStickInput Instance;

    /// <summary>
    /// Setting the flag also shows or hides the joystick immediately, even when the value does not
    /// change.
    /// </summary>
    public static bool JoyStickEnable
    {
        get { return m_JoyStickEnable; }
        set
        {
            m_JoyStickEnable = value;

            if (m_JoyStickEnable)
                ShowJoyStick();
            else
                HideJoyStick();
        }
    }

    private static GameObject m_JoyStickObj;
    public GameObject m_JoyStick;
    public static ETCJoystick joyStickScript;
    private static bool m_JoyStickEnable = true;
    private Image bg, thumb;
    private Sequence fadeSq_bg, fadeSq_thumb;
    /// <summary>
    /// Alpha of the dimmed look, used at startup and as the fade-out target.
    /// </summary>
    private float fadeAlpha = 0.3f;


    void Awake()
    {
        // Instance is set before Init so the static helpers can reach this object.
        Instance = this;
        Init();
    }

    public void Init()
    {
        try
        {
            m_JoyStickObj = transform.Find("JoyStickInput").gameObject;
            if (m_JoyStickObj != null)
            {
                m_JoyStickObj.transform.parent = transform;
                m_JoyStickObj.transform.localScale = Vector3.one;

                joyStickScript = m_JoyStickObj.GetComponentInChildren<ETCJoystick>();
                if (joyStickScript != null)
                {
                    // Joystick events reach the game only through ReceiveInput on this object;
                    // without it the joystick is logged and left unwired.
                    var rinput = this.gameObject.GetComponent<ReceiveInput>();
                    if (rinput != null)
                    {
                        rinput.AddJoyStickEvent(joyStickScript);
                    }
                    else
                    {
                        NKDebugTool.LogError("[JoyStick] rinput == null");
                    }
                }
                else
                {
                    NKDebugTool.LogError("[JoyStick] joyStickScript == null");
                }

                ETCJoystick _joyStick = m_JoyStickObj.GetComponentInChildren<ETCJoystick>();
                if(null != _joyStick)
                {
                    // Both images start at fadeAlpha so the joystick begins in the dimmed state.
                    bg = _joyStick.GetComponent<Image>();
                    thumb = _joyStick.thumb.GetComponent<Image>();
                    bg.color = new Color(1, 1, 1, fadeAlpha);
                    thumb.color = new Color(1, 1, 1, fadeAlpha);
                }

            }
            else
            {
                NKDebugTool.LogError("[m_JoyStickObj] joyStickScript == null");
            }
        }
        catch (Exception err)
        {
            // Any failure during setup is logged with its stack trace instead of escaping Awake.
            NKDebugTool.LogError(string.Format("Exception {0}\n{1}", err.Message, err.StackTrace));
        }
    }

    void Update()
    {

    }

    static void ShowJoyStick()
    {
        if(m_JoyStickObj != null)
        {
            ETCJoystick _joyStick = m_JoyStickObj.GetComponentInChildren<ETCJoystick>();
            if (null != _joyStick)
            {
                // Recentres the thumb so it does not reappear offset from a previous drag.
                _joyStick.thumb.anchoredPosition = Vector2.zero;
            }
        }
        if (Instance != null && Instance.gameObject != null)
        {
            Instance.gameObject.SetActive(true);
        }
    }

    static void HideJoyStick()
    {
        if (m_JoyStickObj != null)
        {
            ETCJoystick _joyStick = m_JoyStickObj.GetComponentInChildren<ETCJoystick>();
            if (null != _joyStick)
            {
                // Fires onMoveEnd before the object is deactivated so listeners treat the stick as
                // released.
                _joyStick.onMoveEnd.Invoke();
            }
        }
        if (Instance != null && Instance.gameObject != null)
        {
            Instance.gameObject.SetActive(false);
        }
    }

    public void FadeOutJoyStick()
    {
        // Running sequences are killed first so an older fade cannot finish over the new one.
        if (fadeSq_thumb != null) { fadeSq_thumb.Kill(); fadeSq_thumb = null; }
        
        // Each sequence waits one second, then fades to fadeAlpha over one second, two seconds in
        // all.
        fadeSq_thumb = DOTween.Sequence();
        var fade_thumb = thumb.DOFade(fadeAlpha, 1f);
        fadeSq_thumb.AppendInterval(1f);
        fadeSq_thumb.Append(fade_thumb);

        if (fadeSq_bg != null) { fadeSq_bg.Kill(); fadeSq_bg = null;}                       
        fadeSq_bg = DOTween.Sequence();
        var fade_bg = bg.DOFade(fadeAlpha, 1f);
        fadeSq_bg.AppendInterval(1f);
        fadeSq_bg.Append(fade_bg);
        // The background snaps to local position (150, 150) at once, not after the fade.
        bg.transform.localPosition = new Vector3(150, 150, 0f);
        // Pinching is allowed while the joystick is faded out and turned off again by
        // ColorJoyStick.
        MainGame.currentMainGame.canPinchFinger = true;
    }

    public void ColorJoyStick()
    {
        // Killing the fades first keeps a pending fade-out from dimming the images after they are
        // made opaque.
        if (fadeSq_bg != null) { fadeSq_bg.Kill(); fadeSq_bg = null; }

        bg.color = new Color(1, 1, 1, 1);
        if (fadeSq_thumb != null) { fadeSq_thumb.Kill(); fadeSq_thumb = null; }
        thumb.color = new Color(1, 1, 1, 1);
        MainGame.currentMainGame.canPinchFinger = false;
    }

    public static void StopAgentAndInput()
    {
        if (m_JoyStickObj != null)
        {
            ETCJoystick _joyStick = m_JoyStickObj.GetComponentInChildren<ETCJoystick>();
            if (null != _joyStick)
            {
                _joyStick.onMoveEnd.Invoke();
            }
        }

        if (WorldSystem.Instance.PlayerSelf != null)
        {
            GameObject obj = WorldSystem.Instance.PlayerSelf.GameObj;
            // The player's GameObj must carry an Agent component here; its Stop is called after
            // the joystick release.
            obj.GetComponent<Agent>().Stop(true, false);
        }
    }

    public static void EndInput()
    {
        if (m_JoyStickObj != null)
        {
            ETCJoystick _joyStick = m_JoyStickObj.GetComponentInChildren<ETCJoystick>();
            if (null != _joyStick)
            {
                // This caller checks onMoveEnd for null before invoking it.
                if (null != _joyStick.onMoveEnd)
                {
                    _joyStick.onMoveEnd.Invoke();
                }
            }
        }
    }
}
