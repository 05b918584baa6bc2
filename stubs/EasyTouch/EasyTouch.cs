// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): gesture events and picking settings; this desktop player has no touch input, so no gesture is raised.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 swipeVector;
        public float deltaPinch;
        public GameObject pickedObject;
    }

    public static class EasyTouch
    {
        public delegate void GestureHandler(Gesture gesture);
        public static event GestureHandler On_SimpleTap, On_SwipeStart, On_Swipe, On_SwipeEnd, On_TouchStart2Fingers, On_TouchUp2Fingers, On_PinchIn, On_PinchOut;

        /// <summary>
        /// These settings are only stored here, unlike EasyTouch, which picks the touched object
        /// with them.
        /// </summary>
        static readonly List<Camera> cameras = new List<Camera>();
        static LayerMask pickableLayers = -1;
        static bool autoSelect = true, autoUpdatePickedObject = true;

        public static void AddCamera(Camera cam) { if (!cameras.Contains(cam)) cameras.Add(cam); }
        public static void RemoveCamera(Camera cam) { cameras.Remove(cam); }
        public static void SetEnableAutoSelect(bool enable) { autoSelect = enable; }
        public static void SetAutoUpdatePickedObject(bool value) { autoUpdatePickedObject = value; }
        public static LayerMask Get3DPickableLayer() { return pickableLayers; }
        public static void Set3DPickableLayer(LayerMask mask) { pickableLayers = mask; }
    }
}
