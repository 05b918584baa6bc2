/*
 * Turns vertical drags into motion of the child circles along a shared arc. While a drag is in
 * progress, the circle buttons, the bone followers and both sex toggles are switched off. On
 * release, the circle nearest one of six reference heights is snapped to that slot. Bone names and
 * preset angles are then handed out outward from it in both directions. Start must run before any
 * drag, because it fills the arrays and the cached end circles that the handlers read.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;


public class UICreateRoleMoveTool : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Toggle malTog;
    public Toggle femalTog;
    /// <summary>
    /// Radians per unit of vertical drag delta, applied by each circle. For example, a delta of 50
    /// turns each circle by 0.05 rad.
    /// </summary>
    public float speed = 0.001f;



    public Vector3 CenterPosOffset;
    public float shortRadius;
    public float longRadius;
    [HideInInspector]
    public float[] moveRadian = new float[] { 13.11f, 12.88f, 12.66f, 12.41f, 12.175f, 11.945f };
    float[] moveRadian2;
    public UICreateRoleCircle[] circles;

    [HideInInspector]
    public string[] boneNames = new string[] { "bone15", "bone3", "bone7", "bone9", "bone8", "bone16" };
    [HideInInspector]
    public float[] bonePos;


    private RectTransform lastRectTrans;
    private RectTransform firstRectTrans;
    // Use this for initialization
    void Start()
    {
        // Start overwrites these values every time, so inspector edits to them have no effect at
        // runtime.
        CenterPosOffset = new Vector3(-418.8f, 530, 0);
        shortRadius = 530;
        longRadius = 530;
        // The initial layout uses the four middle slot angles, moveRadian[1] to moveRadian[4].
        moveRadian2 = new float[] {12.88f, 12.66f, 12.41f, 12.175f };
        moveRadian = new float[] { 13.11f, 12.88f, 12.66f, 12.41f, 12.175f, 11.945f };

        boneNames = new string[] { "bone15", "bone3", "bone7", "bone9", "bone8", "bone16" };
        bonePos = new float[] { 249.73f, 160.25f, 48.15f, -82.27f, -201.47f, -287.05f };

        // Circle order follows hierarchy order. There must be at least one child circle, because
        // the first and last are cached below as the drag limits.
        circles = this.GetComponentsInChildren<UICreateRoleCircle>();
        // These paths are resolved relative to the parent and must exist, or GetComponent is
        // called on null.
        malTog = transform.parent.Find("Sex/Top/maleButton").GetComponent<Toggle>();
        femalTog = transform.parent.Find("Sex/Bottom/femaleButton").GetComponent<Toggle>();

        lastRectTrans = circles[circles.Length - 1].GetComponent<RectTransform>();
        firstRectTrans = circles[0].GetComponent<RectTransform>();

        for (int i = 0; i < circles.Length; i++)
        {

            circles[i].index = i;
            // moveRadian2 has only 4 entries, so circles from the fifth onward take the else branch.
            if (i < moveRadian2.Length)
            {
                circles[i].curRadian = moveRadian2[i];

            }
            else
            {
                // The fifth circle takes the last slot and later ones continue 0.23 rad apart
                // below it, e.g. i = 7 gives 11.945 - 0.69 = 11.255.
                circles[i].curRadian = moveRadian[moveRadian.Length-1] - 0.23f*(i - moveRadian2.Length);
            }

            circles[i].gameObject.GetComponent<Button>().enabled = true;
            circles[i].InitData(this);
        }

    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        for (int i = 0; i < circles.Length; i++)
        {
            UICreateRoleCircle circle = circles[i];
            // The followers are switched off so the drag controls the positions. SetBoneName turns
            // them back on only for circles that receive a non-empty bone name.
            circle.gameObject.GetComponent<BoneFollowerGraphic>().enabled = false;
            circle.gameObject.GetComponent<Button>().enabled = false;
        }
        malTog.enabled = false;
        femalTog.enabled = false;
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 delta = eventData.delta;
        // Upward drags are ignored while the last circle is to the right of the first but still
        // below x = -2. Downward drags mirror this rule using the first circle.
        if (delta.y>0)
        {
            if (lastRectTrans.anchoredPosition3D.x>firstRectTrans.anchoredPosition3D.x)
            {
                if (lastRectTrans.anchoredPosition3D.x < -2)
                {
                    return;
                }
            }
        }
        else if (delta.y<0)
        {
            if (firstRectTrans.anchoredPosition3D.x > lastRectTrans.anchoredPosition3D.x)
            {
                if (firstRectTrans.anchoredPosition3D.x < -2)
                {
                    return;
                }
            }
        }
        for (int i = 0; i < circles.Length; i++)
        {

            UICreateRoleCircle circle = circles[i];
            // Every circle receives the same delta, so the angular spacing between them is kept.
            circle.OnDrag(eventData.delta.y);
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {

        // Snapping runs before the buttons and toggles are switched back on.
        SetBoneName();

        for (int i = 0; i < circles.Length; i++)
        {
            UICreateRoleCircle circle = circles[i];
            if (circle.boneName!="None")
            {

            }
            circle.gameObject.GetComponent<Button>().enabled = true;
        }
        malTog.enabled = true;
        femalTog.enabled = true;
    }
    void SetBoneName()
    {
        // Only a circle within 100 units of some bonePos can be chosen, and ties keep the first
        // pair found. If no circle qualifies, index and index2 stay 0, so circle 0 is matched to
        // slot 0.
        float cmpPos = 100f;
        int index = 0;
        int index2=0;
        for (int i = 0; i < circles.Length; i++)
        {
           float yValue = circles[i].GetComponent<RectTransform>().anchoredPosition3D.y;
            float xValue = circles[i].GetComponent<RectTransform>().anchoredPosition3D.x;
            // Circles further left than x = -30 are not considered for the match.
            if (xValue<-30)
            {
                continue;
            }
            for (int j = 0; j < bonePos.Length; j++)
            {
                if (Mathf.Abs(yValue- bonePos[j])<cmpPos)
                {
                    cmpPos = Mathf.Abs(yValue - bonePos[j]);
                    index =i;
                    index2 = j;
                }
            }
        }
        circles[index].SetBoneName(boneNames[index2]);
        


        int n = 0;
        // Walks forward from the matched circle through consecutive slots, and circles past the
        // last slot get no bone. For example, index 2 with index2 4 gives circle 2 bone8, circle 3
        // bone16, and circle 4 an empty name.
        for (int i = index; i < circles.Length; i++)
        {
            if (index2+n< boneNames.Length)
            {
                circles[i].SetBoneName(boneNames[index2 + n]);
            }
            else
            {
                circles[i].SetBoneName(string.Empty);
            }
            n++;
        }

        // Walks backward in the same way. With index 2 and index2 4, circle 1 gets bone9 and
        // circle 0 gets bone7.
        n = index2 - 1;
        for (int i = index - 1; i >= 0; i--)
        {
            if (n >= 0)
            {
                circles[i].SetBoneName(boneNames[n]);
            }
            else
            {
                circles[i].SetBoneName(string.Empty);
            }
            n--;
        }

        // Forward angles past the last slot continue 0.23 rad below it. For example, index2 + n =
        // 6 gives 11.945 - 0.23 = 11.715. Only curRadian is stored here; the RectTransform moves
        // the next time a circle's OnDrag recomputes the position.
        n = 0;
        for (int i = index; i < circles.Length; i++)
        {
            if (index2 + n < moveRadian.Length)
            {
                circles[i].curRadian = moveRadian[index2 + n];
            }
            else
            {
                circles[i].curRadian = moveRadian[moveRadian.Length - 1] - 0.23f * (index2 + n - moveRadian.Length + 1);
            }
            n++;
        }


        n = index2 - 1;
        int x = 0;
        for (int i = index - 1; i >= 0; i--)
        {
            // Circles before slot 0 are placed 0.23 rad per step beyond moveRadian[0].
            if (n >= 0)
            {
                circles[i].curRadian = moveRadian[n];
            }
            else
            {
                // For example, with index 3 and index2 1, circle 2 gets moveRadian[0], circle 1 (x
                // = 1) gets 13.11 + 0.23 = 13.34, and circle 0 (x = 2) gets 13.57.
                circles[i].curRadian = moveRadian[0] + 0.23f * (x + 1 - index2);
            }
            n--;
            x++;
        }
    }
}
