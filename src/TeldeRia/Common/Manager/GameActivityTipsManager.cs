using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using UnityEngine;

namespace TeldeRia.Common.Manager
{
    /// <summary>
    /// The red-dot tips. Views register handlers on a tip id and the game sets counts; a tip lights
    /// its parents along the tree below (ids from ActivityTipTypes and ActiveTipDef).
    /// </summary>
    public static class GameActivityTipsManager
    {
        // Parent id, then its children.
        private static readonly int[][] Tree =
        {
            new[] { 3001, 3000, 3016, 20001, 20002, 20003 },
            new[] { 3000, 3010, 3030, 3040, 3050, 3060, 3070, 3071, 3072, 3080, 3081, 3888 },
            new[] { 3010, 3011, 3012 }, new[] { 3060, 3061 },
            new[] { 2000, 2001, 2100, 2200 }, new[] { 2100, 2101, 2102 }, new[] { 2200, 2201, 2202 },
            new[] { 4000, 4100, 4200 }, new[] { 4100, 4110, 4120, 4130 },
            new[] { 5000, 5100, 5200, 5500, 5600 }, new[] { 5100, 5101 }, new[] { 5200, 5210 }, new[] { 5210, 5211 },
            new[] { 5500, 5510 }, new[] { 5510, 5511 },
            new[] { 6000, 6100, 6200, 6300 }, new[] { 6100, 6101, 6102 }, new[] { 6200, 6201, 6202, 6203, 6204, 6205, 6206, 6207 },
            new[] { 7000, 7001 }, new[] { 17001, 17100 },
            new[] { 20003, 20011, 20012, 20013, 20014, 20015, 20016, 20017 }, new[] { 21001, 21002, 21003 },
        };

        public static Dictionary<int, ActivityTipItem> ActivityTipItemDict = new Dictionary<int, ActivityTipItem>();

        static GameActivityTipsManager()
        {
            foreach (ActivityTipTypes t in System.Enum.GetValues(typeof(ActivityTipTypes)))
            {
                GetOrAdd((int)t);
            }
            foreach (int[] row in Tree)
            {
                ActivityTipItem parent = GetOrAdd(row[0]);
                parent.Children = parent.Children ?? new List<ActivityTipItem>();
                for (int i = 1; i < row.Length; i++)
                {
                    ActivityTipItem child = GetOrAdd(row[i]);
                    child.Parent = parent;
                    parent.Children.Add(child);
                }
            }
        }

        private static ActivityTipItem GetOrAdd(int type)
        {
            ActivityTipItem item;
            if (!ActivityTipItemDict.TryGetValue(type, out item))
            {
                item = new ActivityTipItem(type);
                ActivityTipItemDict[type] = item;
            }
            return item;
        }

        public static ActivityTipItem GetActivityTipItem(int type)
        {
            ActivityTipItem item;
            ActivityTipItemDict.TryGetValue(type, out item);
            return item;
        }

        /// <summary>
        /// Adds handler to the tip (handlers stack). callNow runs it at once with the current
        /// state; selfCalc lets the handler set the tip's IsActive from its children.
        /// </summary>
        public static void RegActivityTipItem(int type, ActivityTipEventHandler handler, bool callNow = true, bool selfCalc = false)
        {
            ActivityTipItem item = GetOrAdd(type);
            item.Handlers += handler;
            item.SelfCalc |= selfCalc;
            if (callNow && handler != null)
            {
                handler(type, item);
            }
        }

        /// <summary>Shows icon while the tip is active.</summary>
        public static void RegTipNormal(ActivityTipTypes type, Transform icon)
        {
            RegActivityTipItem((int)type, (s, e) =>
            {
                if (icon != null)
                {
                    icon.gameObject.SetActive(e.IsActive);
                }
            }, true, false);
        }

        public static void OnChangeItemCountValue(int type, int count)
        {
            OnChangeItemCountValue(GetOrAdd(type), count);
        }

        public static void OnChangeItemCountValue(ActivityTipItem item, int count)
        {
            if (item == null)
            {
                return;
            }
            item.Count = count;
            item.Refresh();
        }

        /// <summary>Works every tip out again from its count and children and tells its handlers.</summary>
        public static void RefreshAllTips()
        {
            foreach (ActivityTipItem item in ActivityTipItemDict.Values)
            {
                item.Refresh();
            }
        }

        /// <summary>On entering the game: every handler shows its tip's state as it is now.</summary>
        public static void OnLanding()
        {
            foreach (ActivityTipItem item in ActivityTipItemDict.Values)
            {
                item.Notify();
            }
        }

        /// <summary>Clears every tip, as for a role just entering the game.</summary>
        public static void ResetTipsState()
        {
            foreach (ActivityTipItem item in ActivityTipItemDict.Values)
            {
                item.Count = 0;
            }
            foreach (ActivityTipItem item in ActivityTipItemDict.Values)
            {
                item.IsActive = false;
            }
        }

        /// <summary>
        /// The server's icon-state notice. ActivityIconStateData carries no fields in this
        /// build, so there is no state to apply.
        /// </summary>
        public static void ServerUpdateIconStateData(ActivityIconStateData msg)
        {
        }
    }
}
