/*
 * Appends an item to a list after trimming its oldest front items, so for a positive maxLength the
 * list ends with at most maxLength elements.
 */
namespace TeldeRia.Common.Extensions
{
    using System;
    using System.Collections.Generic;

    public static class ListExtension
    {
        public static void AddLastElementWithMaxLength<T>(this List<T> list, T t, int maxLength)
        {
            if (list == null)
            {
                NKDebugTool.LogError("AddLastElementWithMaxLength list is null!");
                return;
            }
            if (list.Count >= maxLength)
            {
                // Count 5 with maxLength 3 removes 3 items, leaving 2 plus the new item.
                list.RemoveRange(0, Math.Min(list.Count - maxLength + 1, list.Count));
            }
            list.Add(t);
        }
    }
}
