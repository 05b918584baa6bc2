/*
 * Abstract comparer over element positions. Initialize must receive the element array before
 * Compare is used. A non-null child context breaks ties.
 */
using System.Collections.Generic;

namespace UniLinq
{
    internal abstract class SortContext<TElement> : IComparer<int>
    {
        protected SortContext<TElement> child_context;
        protected SortDirection direction;

        protected SortContext(SortDirection direction, SortContext<TElement> child_context)
        {
            this.direction = direction;
            this.child_context = child_context;
        }

        public abstract int Compare(int first_index, int second_index);

        public abstract void Initialize(TElement[] elements);
    }
}
