/*
 * Compares positions by keys computed once in Initialize. Ties go to the child context. When there
 * is no child, ties are broken by original position, so equal elements keep their input order.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
    internal class SortSequenceContext<TElement, TKey> : SortContext<TElement>
    {
        private readonly IComparer<TKey> comparer;
        private readonly Func<TElement, TKey> selector;
        private TKey[] keys;

        public SortSequenceContext(Func<TElement, TKey> selector, IComparer<TKey> comparer, SortDirection direction, SortContext<TElement> child_context)
            : base(direction, child_context)
        {
            this.selector = selector;
            this.comparer = comparer;
        }

        public override void Initialize(TElement[] elements)
        {
            if (child_context != null)
            {
                // The child is set up first, so every level has its keys before any comparison.
                child_context.Initialize(elements);
            }

            keys = new TKey[elements.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                keys[i] = selector(elements[i]);
            }
        }

        public override int Compare(int first_index, int second_index)
        {
            int comparison = comparer.Compare(keys[first_index], keys[second_index]);

            if (comparison == 0)
            {
                if (child_context != null)
                {
                    // The child's result is returned as is; the child applies its own direction.
                    return child_context.Compare(first_index, second_index);
                }

                // The descending branch is negated below, so equal keys still keep input order.
                // Example: positions 2 and 5 descending give 5-2=3, returned as -3, so 2 comes
                // first.
                comparison = direction == SortDirection.Descending
                    ? second_index - first_index
                    : first_index - second_index;
            }

            return direction == SortDirection.Descending ? -comparison : comparison;
        }
    }
}
