/*
 * Event arguments carrying a single Vector3 target position, endVct.
 */
using UnityEngine;
using System;

public class FunOpenViewArgs : EventArgs
{
    public Vector3 endVct;

}
