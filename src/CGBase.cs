/*
 * Runs the cutscene found on the child named "CG" and hides or restores the scene and UI around
 * it. PlayCG hides the UI root and the shadow object, starts the cutscene and hides the main
 * camera from the cutscene callback. EndCG reverses those steps, stops the cutscene, closes the
 * talking view, invokes finishAction and destroys the object. The isNormalDestroy flag, shared by
 * the play, start and end paths, lets OnDisable restore the scene only when the object is disabled
 * without going through EndCG. The empty index hooks are virtual so they can be overridden.
 */
using System;
using CinemaDirector;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using UnityEngine;
using UIFramework;
using TeldeRia.Common.Data;

public class CGBase : MonoBehaviour
{
    public Action finishAction;

    Cutscene CG;
    private GameObject m_ShadowObj;

    private Camera mainCamera;

    void Awake()
    {
        CG = transform.Find("CG").GetComponent<Cutscene>();
        m_ShadowObj = GameObject.Find("ShadowPorject");
    }

    public virtual void PlayCG()
    {
        UISystem.SwitchRoot(false, true);
        HideShadow();
        if (CG == null)
        {
            return;
        }
        // The main camera is hidden from the callback passed to Play rather than right away.
        CG.Play(() =>
        {
            HideMainCamera();
            return;
        });
        // Cleared so that if the object is disabled before EndCG runs, OnDisable still restores
        // the camera, shadow and UI.
        isNormalDestroy = false;
    }
    
    public virtual void StartCG()
    {
        isNormalDestroy = false;
        UISystem.Push(new CGTalkingContext());
    }
    public virtual void EndCG()
    {
        HideMainCamera(false);
        HideShadow(false);
        if (CG != null)
        {
            CG.Stop();
        }
        UISystem.CloseView(UIType.CGTalkingView, false);
        UISystem.SwitchRoot(true,true);

        if (finishAction != null)
            finishAction();
        // Set before Destroy so that OnDisable, which Unity calls while destroying the object,
        // does not repeat the restore EndCG has just done.
        isNormalDestroy = true;
        GameObject.Destroy(gameObject);
    }

    public virtual void CameraChange(int index)
    {

    }

    public virtual void AnimChange(int index)
    {

    }

    public virtual void StateChange(int index)
    {
        
    }

    public virtual void AudioPlay(int index)
    {

    }
    /// <summary>
    /// Passing true deactivates the shadow object and false reactivates it. Returns whether the
    /// object was found in Awake.
    /// </summary>
    bool HideShadow(bool state = true)
    {
        if (m_ShadowObj != null)
        {
            m_ShadowObj.gameObject.SetActive(!state);
            return true;
        }
        return false;
    }

     
    void HideMainCamera(bool state = true)
    {
        // The camera is looked up by name on first use and then cached. If none is found, each
        // call searches again and changes nothing.
        if (mainCamera == null)
        {
            GameObject cameraObj = GameObject.Find("MainCamera");
            if (cameraObj != null)
                mainCamera = cameraObj.GetComponent<Camera>();
        }
        if (mainCamera != null)
        {
            mainCamera.enabled = !state;
        }
    }

    bool isNormalDestroy;
    void OnDisable()
    {
        if (!isNormalDestroy)
        {
            HideMainCamera(false);
            HideShadow(false);
            UISystem.CloseView(UIType.CGTalkingView, false);
            UISystem.SwitchRoot(true, true);
        }
    }

    void Destroy()
    {
        
    }
}
