/*
 * Event arguments bundling a GameObject, start and end positions, and X and Y speeds.
 */
using UnityEngine;
using System;

public class FunOpenViewArgs2 : EventArgs
{
    public float speedX;
    public float speedY;
    public GameObject funObj;
    public Vector3 startPos;
    public Vector3 endPos;
}
