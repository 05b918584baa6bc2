/*
 * Base class for sorted sequences. It holds the unsorted source and sorts it again through Sort on
 * every enumeration, so the sort is deferred and repeated. CreateOrderedEnumerable adds a
 * secondary key level.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq
{
    internal abstract class OrderedEnumerable<TElement> : IOrderedEnumerable<TElement>
    {
        private readonly IEnumerable<TElement> source;

        protected OrderedEnumerable(IEnumerable<TElement> source)
        {
            this.source = source;
        }

        public abstract SortContext<TElement> CreateContext(SortContext<TElement> current);

        protected abstract IEnumerable<TElement> Sort(IEnumerable<TElement> source);

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public virtual IEnumerator<TElement> GetEnumerator()
        {
            return Sort(source).GetEnumerator();
        }

        public IOrderedEnumerable<TElement> CreateOrderedEnumerable<TKey>(Func<TElement, TKey> selector, IComparer<TKey> comparer, bool descending)
        {
            SortDirection direction = descending ? SortDirection.Descending : SortDirection.Ascending;
            // The new level gets this object as parent and the same unsorted source, so a single
            // sort uses all keys rather than re-sorting sorted output.
            return new OrderedSequence<TElement, TKey>(this, source, selector, comparer, direction);
        }
    }
}
