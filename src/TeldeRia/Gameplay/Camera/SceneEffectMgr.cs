/*
 * Holds a list of SceneEffect objects and stops, restarts or destroys all of them together through
 * one shared instance. OnDestroyScene calls DestroyEffect on each effect, destroys it as a Unity
 * object, and then empties the list so later calls have nothing to act on.
 */
using System;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Util;

namespace TeldeRia.Gameplay.Camera
{
    public class SceneEffectMgr
    {
        private static SceneEffectMgr _instance;
        private System.Collections.Generic.List<SceneEffect> _effectList = new System.Collections.Generic.List<SceneEffect>();
        /// <summary>
        /// Private, so Instance is the only way to reach the shared list.
        /// </summary>
        private SceneEffectMgr()
        {

        }

        public static SceneEffectMgr Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SceneEffectMgr();
                return _instance;
            }
        }

        public void OnLoadScene(int mapCode)
        {
            if (GameGlobal.ISLowMemory)
            {
            }
        }

        public void StopAllEffects()
        {
            for (int i = 0; i < _effectList.Count; i++)
            {
                _effectList[i].Stop();
            }
        }

        public void RestartAllEffects()
        {
            for (int i = 0; i < _effectList.Count; i++)
            {
                _effectList[i].Restart();
            }
        }

        public void OnDestroyScene()
        {
            for (int i = 0; i < _effectList.Count; i++)
            {
                _effectList[i].DestroyEffect();
                // Unity destroys the object at the end of the current frame, not immediately. The
                // list still holds the references until the Clear below.
                UnityEngine.Object.Destroy(_effectList[i]);
            }
            _effectList.Clear();
        }
    }
}
