/*
 * Flies the object along a fixed loop of seven waypoints at height 80, with a shadow projector
 * parented beneath it. InitKunfishData loads the waypoints and turns movement on. From then on,
 * Update calls UpdatePara each frame. UpdatePara turns toward the current waypoint, moves a fixed
 * step, and on arrival pops the next waypoint until none remain.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


public class KunFishToFlyEvent : MonoBehaviour
{
    private GameObject ShadowPorject;

    private bool isMove;
    private Vector3 tarPos;
    public float speed = 1f;
    private List<Vector3> targets = new List<Vector3>();
    private List<Vector3> savetargets = new List<Vector3>();

    public float m_fAngleX = 0.5f;
    public float m_fAngleY = 1f;
    public float m_fAngleZ = 0.5f;
    private float _speedAll = 1f;
    public float m_fAddSpeed = 0.1f;

    public float minDis = 1f;

    void Awake()
    {

    }
    void Start()
    {
        //投影
        ShadowPorject = Instantiate(TeldeRia.Common.Resource.NKForeverCachMgr.Instance.GetKunShadowProjector());
        ShadowPorject.transform.parent = this.transform;
        ShadowPorject.name = "KunShadowPorject";
        ShadowPorject.layer = LayerMask.NameToLayer("KunFish");
        // Tilted 90 degrees about X so the projector's forward axis points straight down.
        ShadowPorject.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
        ShadowPorject.transform.localPosition = new Vector3(0, 28.0f, -1.4f);
    }

    void Update()
    {
        if (isMove)
        {
            UpdatePara();
        }
    }

    //设置路号
    public void InitKunfishData(bool IsMove)
    {

        savetargets.Add(new Vector3(21.5f, 80.0f, 118.0f));
        savetargets.Add(new Vector3(48.0f, 80.0f, 54.4f));
        savetargets.Add(new Vector3(89.0f, 80.0f, 17.7f));
        savetargets.Add(new Vector3(149.4f, 80.0f, 70.0f));
        savetargets.Add(new Vector3(211.0f, 80.0f, 62.5f));
        savetargets.Add(new Vector3(160.0f, 80.0f, 128.6f));
        savetargets.Add(new Vector3(48.0f, 80.0f, 148.7f));

        isMove = IsMove;

        // This assigns the same list, not a copy, so each waypoint removed below also leaves
        // savetargets. A second call appends seven more points to whatever remains.
        targets = savetargets;
        tarPos = targets[0];
        targets.RemoveAt(0);

    }

    public void UpdatePara()
    {
        var dis = Vector3.Distance(transform.position, tarPos);

        // The arrival test uses full 3D distance, height included, while the steering below
        // ignores height.
        if (dis < minDis)
        {
            transform.position = tarPos;

            //继续移动
            if (targets.Count > 0)
            {
                tarPos = targets[0];
                targets.RemoveAt(0);
            }
            else
            {
                isMove = false;
            }

        }
        else
        {
            //y
            Vector3 toTar = tarPos - transform.position;
            toTar.y = 0;
            // Example: facing +Z with the target on +X gives 90, a full turn in one frame. A
            // target straight behind gives 180, which is clamped, so the turn takes two frames.
            float bb = Vector3.SignedAngle(transform.forward, toTar, Vector3.up);
            // The yaw step turns toward the target, at most 90 degrees per frame.
            transform.rotation = transform.rotation * Quaternion.Euler(0, Mathf.Clamp(bb, -90, 90), 0);
            //z
            float cc = 0.15f;

            // A fixed 0.15 units along local forward per frame, so flight speed follows the frame
            // rate.
            transform.Translate(Vector3.forward * cc);
        }

    }

}
