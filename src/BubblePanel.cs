/*
 * Shows floating text bubbles over scene objects: Pop projects a point above a unit into the
 * parent canvas and spawns a BubbleText there, while WorldToUIPoint gives a similar
 * world-to-canvas mapping.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubblePanel : MonoBehaviour
{
    public BubbleText bubblePrefab;

    Canvas mCanvas;

    public static Vector3 WorldToUIPoint(Canvas canvas, Transform worldGo)
    {
        var pos = Camera.main.WorldToScreenPoint(worldGo.position);
        var worldPoint = canvas.worldCamera.ScreenToWorldPoint(pos);
        Vector3 uiPos = new Vector3(worldPoint.x, worldPoint.y, canvas.GetComponent<RectTransform>().anchoredPosition3D.z);
        return uiPos;
    }

    internal void Pop(GameObject u, string context)
    {
        NKDebugTool.Log("---UnitBubble : " + u.name + " - " + context);

        if(bubblePrefab == null)
            return;
        if(mCanvas == null)
            mCanvas = GetComponentInParent<Canvas>();

        Vector2 localpos;
        // Projects a point 5 units above the unit through the main camera, then into the canvas
        // rect's local space using the canvas camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(mCanvas.transform as RectTransform,Camera.main.WorldToScreenPoint(u.transform.position+Vector3.up*5),mCanvas.worldCamera,out localpos);
        var go = Instantiate(bubblePrefab, localpos, Quaternion.identity);
        go.Content.text = context;
        go.transform.SetParent(transform,false);
    }
}
