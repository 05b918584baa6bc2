/*
 * Moves this UI element around the edges of a rectangle centred on its start point, corner to
 * corner at a steady speed. Start sets scale 5 and speed 160, zeroes the anchored position and
 * calls StartPlay with the inspector offset. StartPlay builds the four corners, and Update then
 * walks them in a loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectRoundTool : MonoBehaviour
{
    public float speed;
    public Vector2 offset;
    private float offsetX;
    private float offsetY;
    private float offsetXx;
    private float offsetYy;
    private Vector3 targetPos;
    private Vector3 InitPos;
    private List<Vector3> targets = new List<Vector3>();
    /// <summary>
    /// -1 keeps Update idle until StartPlay sets it.
    /// </summary>
    private int index = -1;

    private RectTransform RectTrans;

    void Start()
    {
        this.transform.localScale = new Vector3(5f, 5f, 5f);
        speed = 160;
        RectTrans = GetComponent<RectTransform>();
        RectTrans.anchoredPosition3D = Vector3.zero;
        InitPos = RectTrans.anchoredPosition3D;
        StartPlay(offset);
    }

    public void StartPlay(Vector2 offsetValue)
    {
        targets.Clear();
        offset = offsetValue;
        // offset is the full rectangle size, so each corner sits half of it from the centre:
        // offset (100, 40) gives corners (50, 20), (-50, 20), (-50, -20), (50, -20).
        offsetX = InitPos.x + offset.x / 2;
        offsetY = InitPos.y + offset.y / 2;
        offsetXx = InitPos.x - offset.x/2;
        offsetYy = InitPos.y - offset.y/2;

        targets.Add(new Vector3(offsetX, offsetY, InitPos.z));
        targets.Add(new Vector3(offsetXx, offsetY, InitPos.z));
        targets.Add(new Vector3(offsetXx, offsetYy, InitPos.z));
        targets.Add(new Vector3(offsetX, offsetYy, InitPos.z));

        if (null == RectTrans)
        {
            RectTrans = GetComponent<RectTransform>();
        }
        // The element is put on corner 0 and heads for corner 1.
        index = 0;
        index++;
        targetPos = targets[index];
        RectTrans.anchoredPosition3D = new Vector3(offsetX, offsetY, InitPos.z);
    }

    private void OnDisable()
    {
    }

    void Update()
    {
        if (index != -1)
        {
            if (RectTrans.anchoredPosition3D == targetPos) {
                index++;
                index = index % 4;
                targetPos = targets[index];
            }
            RectTrans.anchoredPosition3D = Vector3.MoveTowards(RectTrans.anchoredPosition3D, targetPos, Time.deltaTime * speed);
        }
    }
}
