using System;
using UnityEngine;

namespace UIFramework
{
    /// <summary>
    /// Base of every screen. ContextManager calls OnPreEnter when the screen is pushed, OnPause and
    /// OnResume when another screen covers and uncovers it, PreExit and OnExit when it is popped.
    /// OnPreEnter asks UIRootLayerManager to reorder the root's screens; OnEnter follows once
    /// OnPreEnter has returned and the screen is active, in its next LateUpdate (so on the first
    /// opening after Start has run StartEx, and after the reorder has given it its sorting order),
    /// and notifyOpenDone is raised right after it.
    /// </summary>
    public class BaseView : MonoBehaviour
    {
        public UIType UItype;
        /// <summary>The backdrop decoAndCacheUI puts behind modal screens, or null.</summary>
        public GameObject blackBak;
        protected BaseContext enterContext;
        protected Action notifyOpenDone;
        private bool waitEnter;
        private bool firstSibling;

        public virtual void StartEx()
        {
        }

        public virtual void OnPreEnter(BaseContext context)
        {
            enterContext = context;
            waitEnter = true;
            UIRootLayerManager.bRecal = true;
        }

        public virtual void OnEnter(BaseContext context)
        {
            enterContext = context;
        }

        public virtual void OnPause(BaseContext context)
        {
        }

        public virtual void OnResume(BaseContext context)
        {
        }

        public virtual void PreExit()
        {
        }

        public virtual void OnExit(BaseContext context)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>Keeps this screen first under its root, so drawn below the others there.</summary>
        protected void ViewSetAsFirstSibling()
        {
            firstSibling = true;
            transform.SetAsFirstSibling();
        }

        private void Start()
        {
            StartEx();
        }

        private void LateUpdate()
        {
            if (firstSibling && transform.GetSiblingIndex() != 0)
            {
                transform.SetAsFirstSibling();
                UIRootLayerManager.bRecal = true;
            }
            if (waitEnter)
            {
                waitEnter = false;
                OnEnter(enterContext);
                if (notifyOpenDone != null)
                {
                    notifyOpenDone();
                }
            }
        }
    }
}
