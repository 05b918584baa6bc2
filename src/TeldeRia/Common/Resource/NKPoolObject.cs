/*
 * Wraps one pooled GameObject instance and tracks whether it is idle, in timed use, or kept in use
 * with no time limit. Create stores the instance, applies tag-based hiding for the current memory
 * or performance level, optionally marks it to survive scene loads, and parks it through OnWait.
 * OnPlay shows it and restarts the timer. Update, run each frame by the owning pool, sends a
 * play-state object back to wait once its hold time has passed, and Destroy removes the GameObject
 * itself.
 */
using UnityEngine;
using TeldeRia.Common.Data;

namespace TeldeRia.Common.Resource
{
    public class NKPoolObject
    {
        /// <summary>
        /// Update times only the play state, so an object in stayAlive is never returned to wait by
        /// the timer; none is just the default value before Create runs OnWait.
        /// </summary>
        public enum PoolObjectState
        {
            none = 0, //没有被使用
            wait = 1, //insert
            play = 2, //被使用中
            stayAlive = 3,//驻场状态，不会被销毁
        }

        /// <summary>
        /// With disable the active flag is toggled. With OutOfCamera the object stays active and
        /// OnWait moves it far away, while OnPlay leaves its position unchanged.
        /// </summary>
        public enum PoolHideType
        {
            OutOfCamera = 0, //隐藏到相机以外
            disable = 1, //通过disable 来隐藏
        }

        public string m_strName;
        public GameObject m_object;
        public PoolObjectState m_state;
        public bool m_bDontDestroy;
        public PoolHideType m_hideType = PoolHideType.disable;
        /// <summary>
        /// _holdTime is how many seconds a play-state object stays out before Update parks it;
        /// _currTime is the elapsed seconds, reset by both OnPlay and OnWait.
        /// </summary>
        private float _holdTime;
        private float _currTime;


        public void Create(string name, GameObject obj, float holdTime, bool bDontDestroy = false, PoolHideType type = PoolHideType.disable)
        {
            m_strName = name;
            m_object = obj;
            // 添加检查特效低内存不可见的东西放在这里
            EffectShowOrHideByQualityOrLowMemory();
            m_bDontDestroy = bDontDestroy;
            if (m_bDontDestroy)
            {
                // The owning pool's Destroy also skips objects that have this flag, so such
                // instances outlive both scene loads and a normal pool clear.
                GameObject.DontDestroyOnLoad(m_object);
            }
            _holdTime = holdTime;
            m_hideType = type;
            // Every new instance starts parked, so it is hidden or moved off-screen before any
            // use.
            OnWait();
        }

        //添加检查特效低内存不可见的东西
        public void EffectShowOrHideByQualityOrLowMemory()
        {
            if (m_object == null)
            {
                return;
            }

            // Low memory takes priority over the performance setting. The high level re-enables
            // both tag groups, and the middle level hides only ZhongUsageHide while leaving
            // LowUsageHide objects as they were. The low level hides both groups. Children are
            // gathered with inactive ones included, so tags on already hidden children are still
            // handled.
            if (GameGlobal.ISLowMemory)
            {
                Transform[] AllChildTransform = m_object.GetComponentsInChildren<Transform>(true);
                foreach (Transform o in AllChildTransform)
                {
                    GameObject go = o.gameObject;
                    if (go.tag.Equals("LowUsageHide") || go.tag.Equals("ZhongUsageHide"))
                    {
                        go.SetActive(false);
                    }
                }
            }
            else if (JalraNia.TeldeRiaEngine.TeldeRiaUtils.NKPerformanceControl.PerformanceType == JalraNia.TeldeRiaEngine.TeldeRiaUtils.PerformanceTypes.HiUsage)
            {
                Transform[] AllChildTransform = m_object.GetComponentsInChildren<Transform>(true);
                foreach (Transform o in AllChildTransform)
                {
                    GameObject go = o.gameObject;
                    if (go.tag.Equals("LowUsageHide") || go.tag.Equals("ZhongUsageHide"))
                    {
                        go.SetActive(true);
                    }
                }
            }
            else if (JalraNia.TeldeRiaEngine.TeldeRiaUtils.NKPerformanceControl.PerformanceType == JalraNia.TeldeRiaEngine.TeldeRiaUtils.PerformanceTypes.ZhongUsage)
            {
                Transform[] AllChildTransform = m_object.GetComponentsInChildren<Transform>(true);
                foreach (Transform o in AllChildTransform)
                {
                    GameObject go = o.gameObject;
                    if (go.tag.Equals("ZhongUsageHide"))
                    {
                        go.SetActive(false);
                    }
                }
            }
            else if (JalraNia.TeldeRiaEngine.TeldeRiaUtils.NKPerformanceControl.PerformanceType == JalraNia.TeldeRiaEngine.TeldeRiaUtils.PerformanceTypes.LowUsage)
            {
                Transform[] AllChildTransform = m_object.GetComponentsInChildren<Transform>(true);
                foreach (Transform o in AllChildTransform)
                {
                    GameObject go = o.gameObject;
                    if (go.tag.Equals("LowUsageHide") || go.tag.Equals("ZhongUsageHide"))
                    {
                        go.SetActive(false);
                    }
                }
            }

        }


        public void Update()
        {
            if (m_state == PoolObjectState.play)
            {
                _currTime += Time.deltaTime;
                // The comparison is strict: with a hold time of 2 and 0.02 s frames, the object
                // goes back to wait at roughly the 101st frame, when the total first passes 2.
                if (_currTime > _holdTime)
                {
                    OnWait();
                }
            }
        }

		public void OnPlay(bool useStayAlive){
            // The state is set even when the GameObject is gone, so the pool still moves the entry
            // and later drops it as null.
            _currTime = 0f;
			if(useStayAlive){
				m_state = PoolObjectState.stayAlive;//进入驻场状态
			}else{
				m_state = PoolObjectState.play;
			}
            if (m_object == null)
            {
                return;
            }

            if (m_hideType == PoolHideType.disable)
            {
                m_object.SetActive(true);
            }
        }

        public void OnWait()
        {
            _currTime = 0f;
            m_state = PoolObjectState.wait;
            if (m_object == null)
            {
                return;
            }
            // Detaching from its parent keeps the idle instance from being moved or destroyed
            // together with whatever it was attached to while in use.
            m_object.transform.parent = null;
            if (m_hideType == PoolHideType.disable)
            {
                m_object.SetActive(false);
            }
            else if (m_hideType == PoolHideType.OutOfCamera)
            {
                m_object.transform.position = new Vector3(-1000f, -1000f, -1000f);
            }
        }

        public void Destroy(){
            if (m_object != null)
            {
                NKDebugTool.LogWarning("Destroy: m_object.name == " + m_object.name);
                // Only the GameObject is destroyed; the wrapper keeps its state, and the pool
                // lists are cleared by the caller.
                GameObject.Destroy(m_object);
            }
        }
    }
}
