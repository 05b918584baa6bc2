using System.Collections.Generic;

namespace TeldeRia.Common
{
    /// <summary>
    /// One red-dot tip. A leaf is active while its Count is above 0; a parent while any child is
    /// active, unless it decides itself (SelfCalc: its handlers set IsActive from Children).
    /// Every change runs the handlers and then updates the parent.
    /// </summary>
    public class ActivityTipItem
    {
        public int type;
        public int Count;
        public bool SelfCalc;
        public ActivityTipItem Parent;
        public List<ActivityTipItem> Children;
        public ActivityTipEventHandler Handlers;
        private bool active;

        public ActivityTipItem(int type)
        {
            this.type = type;
        }

        public bool IsActive
        {
            get { return active; }
            set
            {
                if (!value && Children == null)
                {
                    Count = 0;
                }
                if (active == value)
                {
                    return;
                }
                active = value;
                Notify();
                if (Parent != null)
                {
                    Parent.Refresh();
                }
            }
        }

        public void Notify()
        {
            if (Handlers != null)
            {
                Handlers(type, this);
            }
        }

        /// <summary>Works out IsActive again from Count and the children.</summary>
        public void Refresh()
        {
            if (SelfCalc)
            {
                Notify();
                return;
            }
            IsActive = Count > 0 || (Children != null && Children.Exists(c => c.IsActive));
        }
    }
}
