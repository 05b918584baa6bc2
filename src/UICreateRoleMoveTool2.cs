/*
 * Drives UICreateRoleCircle2 children along an arc from vertical drags, and raises optional
 * beginDrag and endDrag callbacks. Start2 is not a Unity message, so it must be called before any
 * drag; it sets the radii, the angles and the circle list. With exactly four circles, each drag
 * event moves the circles by a step derived from how far circle 1 or circle 2 is from a y limit,
 * and release restores a fixed layout. With more than four, drag deltas pass through until an end
 * circle reaches its limits. Release then chooses a snap layout from imoveType. OnEndDrag only
 * sets each circle's target newP; Update then animates toward it.
 */
using System;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;
using UIFramework;
using JalraNia.TeldeRiaEngine;


public class UICreateRoleMoveTool2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Start2 overwrites this with the circle count. With fewer than four circles, neither drag
    /// branch nor any end-drag layout runs.
    /// </summary>
    public int occuptionNum=4;
    public Button malTog;
    public Button femalTog;
    public float speed;

    /// <summary>
    /// y limits and thresholds for the four-circle branch. ofsset2 is where eased movement starts,
    /// ofsset1 is where the fixed step ofsset3 takes over.
    /// </summary>
    public float upOffset = 190;
    public float downOffset = -240;
    public float ofsset1 = 100;
    public float ofsset2 = 50;
    public float ofsset3 = 7;

    public float firstPos;
    public float lastPos;

    /// <summary>
    /// Angle gap between neighbouring circles in every resting layout. It matches the 0.26 spacing
    /// of moveRadian.
    /// </summary>
    private float offsetMiddle = 0.26f;

    public Vector3 CenterPosOffset;
    public float shortRadius;
    public float longRadius;
    public float[] moveRadian;


    public UICreateRoleCircle2[] circles;
    private RectTransform lastRectTrans;
    private RectTransform firstRectTrans;
    /// <summary>
    /// Units per second used by Update's MoveTowards. With 350, a 175-unit gap closes in 0.5 s.
    /// </summary>
    public float moveSpeed;
    bool malState = false;
    bool femalState = false;
    public System.Action beginDrag;
    public System.Action endDrag;

    private bool isStartTime = false;


    private float moreOffsetY;


    private float moreOffset;


    /// <summary>
    /// Set to 1 when a downward drag meets the first circle's limits, to 2 when an upward drag
    /// meets the last circle's limits, and 0 otherwise. OnEndDrag reads it to pick a layout.
    /// </summary>
    private int imoveType =0;
    public float dragMoveControl;



    float dragOffset;
    float dragOffsetY;


    float offsetEventY;

    private bool newDemand = true;

    public RoleCreatorView rcv;
    /// <summary>
    /// Must run before the drag handlers, which read the circles, radii and angles it sets.
    /// </summary>
    public void Start2()
    {

        moveRadian = new float[] { 12.96f, 12.7f, 12.44f, 12.18f, 11.92f};
        dragMoveControl = 60;
        CenterPosOffset = new Vector3(-370f, 500, 0);
        shortRadius = 500;
        longRadius = 500;

        speed = 0.0033f;

        firstPos = moveRadian[0];
        // Resting angle of the last circle in the imoveType 2 layout. Each earlier circle sits
        // 0.26 rad higher.
        lastPos = 12.25f;

        circles = this.GetComponentsInChildren<UICreateRoleCircle2>();
        malTog = transform.parent.parent.Find("Sex/Top/maleButton").GetComponent<Button>();
        femalTog = transform.parent.parent.Find("Sex/Bottom/femaleButton").GetComponent<Button>();

        lastRectTrans = circles[circles.Length - 1].gameObject.GetComponent<RectTransform>();
        firstRectTrans = circles[0].gameObject.GetComponent<RectTransform>();

        GetComponent<Image>().enabled = true;

        for (int i = 0; i < circles.Length; i++)
        {
            circles[i].index = i;
            circles[i].gameObject.GetComponent<Button>().enabled = true;
            circles[i].InitData(this);
            // Spreads the circles 0.26 rad apart from firstPos. For example, circle 3 gets 12.96 -
            // 0.78 = 12.18, which equals moveRadian[3].
            circles[i].curRadian = firstPos-i*offsetMiddle;
            circles[i].OnDrag(0.1f);
        }

        occuptionNum = circles.Length;
        if (occuptionNum <= 4)
        {
            moveSpeed = 350f;
        }
        else if (occuptionNum > 4)
        {
            moveSpeed = 350f;

        }

        rcv = UISystem.GetUIObjectByUIType(UIType.RoleCreator).GetComponent<RoleCreatorView>();
    }



    public void OnBeginDrag(PointerEventData eventData)
    {
        if (beginDrag!=null)
        {
            beginDrag();
        }
        for (int i = 0; i < circles.Length; i++)
        {
            if (null != circles[i])
            {
                circles[i].gameObject.GetComponent<Button>().enabled = false;
            }

        }
        if (null != malTog)
        {
            malTog.enabled = false;
        }
        if (null != femalTog)
        {
            femalTog.enabled = false;
        }
    }
   
    private int newDemandType;
    public void OnDrag(PointerEventData eventData)
    {
 
        Vector2 delta = eventData.delta;

        if (delta.y==0)
        {
            return;
        }


    offsetEventY = eventData.delta.y;

        // Deltas beyond ±25 become ±20, while values from 20 to 25 pass unchanged. For example, 24
        // stays 24 but 30 becomes 20.
        if (offsetEventY> 25)
        {
            offsetEventY =20;
        }
        if (offsetEventY < -25)
        {
            offsetEventY = -20;
        }
        if (occuptionNum == 4)
        {

            if (offsetEventY < 0)
            {
                // Only the direction of the drag is used here, not its size. For example, circle 2
                // at y = -100 gives -140, below -ofsset1, so the step is -7. At y = -180 it gives
                // -60, so the step is -60/60 = -1. Between -ofsset2 and 0 no branch assigns, so
                // dragOffset keeps its value from the previous event.
                dragOffsetY = downOffset - circles[2].rect.anchoredPosition3D.y;
                if (dragOffsetY < -ofsset2)
                {
                    dragOffset = dragOffsetY / dragMoveControl;
                }
                if (dragOffsetY < -ofsset1)
                {
                    dragOffset = -ofsset3;
                }
                if (dragOffsetY >= 0)
                {
                    dragOffset = 0;
                }
            }

            if (offsetEventY > 0)
            {
                // Mirrors the downward case, using circle 1 and upOffset.
                dragOffsetY = upOffset - circles[1].rect.anchoredPosition3D.y;
                if (dragOffsetY > ofsset2)
                {
                    dragOffset = dragOffsetY / dragMoveControl;
                }
                if (dragOffsetY > ofsset1)
                {
                    dragOffset = ofsset3;
                }
                if (dragOffsetY <= 0)
                {
                    dragOffset = 0;
                }
            }


            for (int i = 0; i < circles.Length; i++)
            {
                UICreateRoleCircle2 circle = circles[i];
                circle.OnDrag(dragOffset);
            }
        }
        else if (occuptionNum>4)
        {
            imoveType = 0;

            if (offsetEventY<0)
            {
                // Once the first circle is right of x = 25 and below y = 60, the downward drag is
                // dropped and imoveType is set to 1.
                if (circles[0].rect.anchoredPosition3D.x>25)
                {
                    if (circles[0].rect.anchoredPosition3D.y < 60)
                    {
                        imoveType = 1;
                        return;
                    }
                }

                if (circles[0].rect.anchoredPosition3D.x > 90 && circles[0].rect.anchoredPosition3D.y < 195)
                {
                    // Pulls the circles back in proportion to the distance above y = 60. For
                    // example, y = 160 gives 0.061 × 100 = 6.1, passed as -6.1. At exactly y = 60
                    // no pull is applied and imoveType stays 0.
                    moreOffsetY = circles[0].rect.anchoredPosition3D.y-60;
                    if (moreOffsetY <=0)
                    {
                        moreOffset = 0;
                    }
                    else
                    {

                        moreOffset = 0.061f * moreOffsetY;

                        imoveType = 1;
                    }
                    for (int i = 0; i < circles.Length; i++)
                    {
                        circles[i].OnDrag(-moreOffset);
                    }
                }
                else
                {
                    for (int i = 0; i < circles.Length; i++)
                    {
                        circles[i].OnDrag(offsetEventY);
                    }
                }

            }
            else if (offsetEventY>0)
            {

                if (circles[circles.Length - 1].rect.anchoredPosition3D.x > 25)
                {
                    if (circles[circles.Length - 1].rect.anchoredPosition3D.y > -70)
                    {
                        imoveType = 2;
                        return;
                    }
                }

                if (circles[circles.Length - 1].rect.anchoredPosition3D.x > 90 && circles[circles.Length - 1].rect.anchoredPosition3D.y > -190)
                {
                    // Mirror of the downward case, measured against y = -66. For example, y = -166
                    // gives 100, so the pull is 6.7. A y between -70 and -66 gives a negative
                    // value and no pull.
                    moreOffsetY =-66- circles[circles.Length - 1].rect.anchoredPosition3D.y;
                    if (moreOffsetY <= 0)
                    {
                        moreOffset = 0;
                    }

                    else
                    {

                        moreOffset = 0.067f * moreOffsetY;

                        imoveType = 2;
                    }
                    for (int i = 0; i < circles.Length; i++)
                    {
                        circles[i].OnDrag(moreOffset);
                    }
                }
                else
                {
                    for (int i = 0; i < circles.Length; i++)
                    {
                        circles[i].OnDrag(offsetEventY);
                    }
                }

            }
        }
        if (newDemand)
        {
            if (offsetEventY > 0)
            {
                // Records the last drag direction: 1 for upward, 2 otherwise.
                newDemandType = 1;
            }
            else if (offsetEventY <= 0)
            {
                newDemandType = 2;
            }
        }
    }




    public void OnEndDrag(PointerEventData eventData)
    {
        if (endDrag!=null)
        {
            endDrag();
        }

        for (int i = 0; i < circles.Length; i++)
        {
            if (null != circles[i])
            {
                circles[i].gameObject.GetComponent<Button>().enabled = true;
            }

        }
        if (null != malTog)
        {
            malTog.enabled = true;
        }
        if (null != femalTog)
        {
            femalTog.enabled = true;
        }



        // With four circles, release always restores the Start2 spacing. Each circle's current
        // position is saved in oldP and the target in newP; Update does the moving.
        if (occuptionNum == 4)
        {
            for (int i = 0; i < circles.Length; i++)
            {
                circles[i].curRadian = firstPos-(i*offsetMiddle);


                circles[i].oldP = circles[i].rect.anchoredPosition3D;


                circles[i].newP = CenterPosOffset + new Vector3(shortRadius * Mathf.Cos(circles[i].curRadian), longRadius * Mathf.Sin(circles[i].curRadian) - longRadius, 0);


            }

        }
        else if (occuptionNum>4)
        {
            if (imoveType==1)
            {
                for (int i = 0; i < circles.Length; i++)
                {
                    circles[i].curRadian = firstPos - (i * offsetMiddle);


                    circles[i].oldP = circles[i].rect.anchoredPosition3D;


                    circles[i].newP = CenterPosOffset + new Vector3(shortRadius * Mathf.Cos(circles[i].curRadian), longRadius * Mathf.Sin(circles[i].curRadian) - longRadius, 0);


                }
            }
            else if (imoveType==2)
            {
                int n = 0;


                // Lays the circles out backward from the last one. For example, the last circle
                // gets 12.25, the one before it 12.51, and the one before that 12.77.
                for (int i = circles.Length-1; i >=0 ; i--)
                {
                    circles[i].curRadian = lastPos+ (n * offsetMiddle);
                    circles[i].oldP = circles[i].rect.anchoredPosition3D;
                    n++;

                    circles[i].newP = CenterPosOffset + new Vector3(shortRadius * Mathf.Cos(circles[i].curRadian), longRadius * Mathf.Sin(circles[i].curRadian) - longRadius, 0);

                }
            }
            else if(imoveType==0)
            {
                // Finds the single circle and slot pair with the smallest angle gap (which must be
                // under 100 rad), then shifts every circle by that gap. The nearest circle lands
                // exactly on a slot and the spacing is kept. For example, 12.75 next to slot 12.7
                // gives moveY = -0.05.
                float yValue = 100f;
                float moveY = 100f;
                for (int i = 0; i < circles.Length; i++)
                {
                    float beginY = circles[i].curRadian;

                    for (int j = 0; j < moveRadian.Length; j++)
                    {
                        if (Mathf.Abs(beginY - moveRadian[j]) < yValue)
                        {
                            yValue = Mathf.Abs(beginY - moveRadian[j]);
                            moveY = moveRadian[j] - beginY;
                        }
                    }
                }

                for (int i = 0; i < circles.Length; i++)
                {
                    circles[i].oldP = circles[i].rect.anchoredPosition3D;
                    circles[i].curRadian += moveY;
                    circles[i].newP = CenterPosOffset + new Vector3(shortRadius * Mathf.Cos(circles[i].curRadian), longRadius * Mathf.Sin(circles[i].curRadian) - longRadius, 0);
                }
            }
        }

    }

    /// <summary>
    /// A newP of Vector3.zero means no pending target. It is reset to zero once reached, so the
    /// origin itself cannot be used as a target.
    /// </summary>
    void Update()
    {
      
        for (int i=0;i< circles.Length;i++)
        {
            if (circles[i].newP!=Vector3.zero)
            {
                if (circles[i].rect.anchoredPosition3D != circles[i].newP)
                {
                    // MoveTowards never overshoots. At 60 fps and 350 units per second, each step
                    // is about 5.8 units.
                    circles[i].rect.anchoredPosition3D = Vector3.MoveTowards(circles[i].rect.anchoredPosition3D, circles[i].newP, Time.deltaTime * moveSpeed);
                }
                else
                {
                    circles[i].newP = Vector3.zero;
                }
            }
        }
    }
}
