/*
 * Places one circle on an elliptical arc from its angle curRadian, and can attach it to a named
 * Spine bone through its BoneFollowerGraphic. UICreateRoleMoveTool sets curRadian and calls
 * InitData at startup. It then calls OnDrag on every drag event and SetBoneName when a drag ends.
 */
using UnityEngine;
using Spine.Unity;

public class UICreateRoleCircle : MonoBehaviour
{
    [HideInInspector]
    public float curRadian;

    UICreateRoleMoveTool uicrm;
    BoneFollowerGraphic bfg;
    public string boneName;
    public int index;
    public float yValue;
    public float radian;
    public void InitData(UICreateRoleMoveTool uicrm)
    {
        this.uicrm = uicrm;
        
    }


    // Use this for initialization
    void Start()
    {
        bfg = this.GetComponent<BoneFollowerGraphic>();
    }

    public void SetBoneName(string bName)
    {
        // An empty name detaches the circle. The follower is switched off and boneName becomes
        // "None", the value the tool's end-drag loop compares against.
        if (bName == string.Empty)
        {
            bfg.enabled = false;
            boneName = "None";
            bfg.SetBone("None");
        }
        else
        {
            boneName = bName;
            bfg.enabled = true;
            bfg.boneName = bName;
            bfg.SetBone(bName);
        }



    }
    void Update()
    {
        // Copies the live y position and angle into public fields every frame, so they can be
        // inspected.
        yValue = GetComponent<RectTransform>().anchoredPosition3D.y;
        radian = curRadian;
    }

    internal void OnDrag(float offset)
    {

        curRadian += uicrm.speed * offset;
        // Gives a point on an ellipse around CenterPosOffset, shifted down by longRadius. At angle
        // π/2 (plus any multiple of 2π) the point is exactly CenterPosOffset. InitData must have
        // run, or uicrm is null here.
        Vector3 movePos = uicrm.CenterPosOffset + new Vector3(uicrm.shortRadius * Mathf.Cos(curRadian), uicrm.longRadius * Mathf.Sin(curRadian) - uicrm.longRadius, 0);
        GetComponent<RectTransform>().anchoredPosition3D = movePos;
    }



    internal void DragEnd()
    {

    }
}
