/*
 * Groups elements by key from a dictionary of lists. A Dictionary cannot hold a null key, so
 * elements with a null key are kept in a separate grouping. Groups keep the source lists rather
 * than copies, and the key comparer is reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq
{
    public class Lookup<TKey, TElement> : IEnumerable<IGrouping<TKey, TElement>>, ILookup<TKey, TElement>
    {
        private readonly Dictionary<TKey, IGrouping<TKey, TElement>> groups;
        private readonly IGrouping<TKey, TElement> nullGrouping;

        internal Lookup(Dictionary<TKey, List<TElement>> lookup, IEnumerable<TElement> nullKeyElements)
        {
            groups = new Dictionary<TKey, IGrouping<TKey, TElement>>(lookup.Comparer);
            foreach (KeyValuePair<TKey, List<TElement>> entry in lookup)
            {
                groups.Add(entry.Key, new Grouping<TKey, TElement>(entry.Key, entry.Value));
            }

            if (nullKeyElements != null)
            {
                // A null nullKeyElements means there is no null group. An empty but non-null
                // sequence still creates one, and it is counted.
                nullGrouping = new Grouping<TKey, TElement>(default(TKey), nullKeyElements);
            }
        }

        public int Count
        {
            // The null group counts as one extra group.
            get { return nullGrouping != null ? groups.Count + 1 : groups.Count; }
        }

        public IEnumerable<TElement> this[TKey key]
        {
            get
            {
                // For a value-type TKey, key == null is always false, so this branch applies only
                // to reference or nullable keys.
                if (key == null && nullGrouping != null)
                {
                    return nullGrouping;
                }

                IGrouping<TKey, TElement> group;
                // Checking key != null first stops TryGetValue from throwing on a null key when no
                // null group exists.
                if (key != null && groups.TryGetValue(key, out group))
                {
                    return group;
                }

                // An unknown key yields an empty sequence rather than throwing.
                return new TElement[0];
            }
        }

        public IEnumerator<IGrouping<TKey, TElement>> GetEnumerator()
        {
            // The null group is always yielded first, then the others in dictionary order.
            if (nullGrouping != null)
            {
                yield return nullGrouping;
            }

            foreach (IGrouping<TKey, TElement> group in groups.Values)
            {
                yield return group;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool Contains(TKey key)
        {
            if (key == null)
            {
                return nullGrouping != null;
            }
            return groups.ContainsKey(key);
        }

        public IEnumerable<TResult> ApplyResultSelector<TResult>(Func<TKey, IEnumerable<TElement>, TResult> resultSelector)
        {
            if (nullGrouping != null)
            {
                // Lazily yields one selector result per group, in the same order that
                // GetEnumerator yields the groups.
                yield return resultSelector(nullGrouping.Key, nullGrouping);
            }

            foreach (IGrouping<TKey, TElement> group in groups.Values)
            {
                yield return resultSelector(group.Key, group);
            }
        }
    }
}
