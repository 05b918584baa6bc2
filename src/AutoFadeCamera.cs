/*
 * Each frame casts a ray from the local player toward this camera and fades every AutoFade object
 * in the way. It keeps a list of faded objects and updates each one until it has returned to full
 * opacity.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ClientDramaTool;
using TeldeRia.Client.Scene;

public class AutoFadeCamera : MonoBehaviour
{
    private RaycastHit[] hitsCache = new RaycastHit[8];
    private List<AutoFade> fadeItems = new List<AutoFade>();
    public LayerMask testFadeLayer;
    public float testFadeDistance = 15;
    private Transform mTransform;
    Transform PlayerTrans;

    void Awake()
    {
        mTransform = transform;
    }

    void Update()
    {
        if (WorldSystem.Instance.PlayerSelf == null || WorldSystem.Instance.PlayerSelf.GameObj == null)
        {
            return;
        }

        PlayerTrans = WorldSystem.Instance.PlayerSelf.GameObj.transform;
        // The ray length is recomputed every frame as the camera-to-player distance, so the
        // inspector value is overwritten; hitsCache holds at most eight hits per cast.
        testFadeDistance = Vector3.Distance(mTransform.position, PlayerTrans.position);
        int numHit = Physics.RaycastNonAlloc(PlayerTrans.position, mTransform.position - PlayerTrans.position, hitsCache, testFadeDistance, testFadeLayer.value);
        if (numHit > 0)
        {
            for (int i = numHit - 1; i >= 0; i--)
            {
                var clickedFade = hitsCache[i].collider.gameObject.GetComponent<AutoFade>();
                if (clickedFade != null)
                {
                    //停止淡出
                    clickedFade.StayFrame();

                    // Every hit object is held by StayFrame, but FadeIn runs only when it is first
                    // added, so an object that is already fading is not restarted.
                    if (!fadeItems.Contains(clickedFade))
                    {
                        fadeItems.Add(clickedFade);
                        clickedFade.FadeIn();
                    }
                }
            }
        }

        //透明后需要恢复的对象
        for (int i = fadeItems.Count - 1; i >= 0; i--)
        {
            if (fadeItems[i].UpdateFade())
            {
                fadeItems.RemoveAt(i);
            }
        }
    }
}
