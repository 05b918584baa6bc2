/*
 * Copies the source into an array, sorts an array of indexes with the context as IComparer<int>,
 * then yields elements in sorted index order. Sorting indexes lets the contexts look up
 * precomputed keys by position. The tie-break on index keeps the result stable even though
 * Array.Sort is not.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
    internal class QuickSort<TElement>
    {
        private readonly SortContext<TElement> context;
        private readonly TElement[] elements;
        private readonly int[] indexes;

        private QuickSort(IEnumerable<TElement> source, SortContext<TElement> context)
        {
            List<TElement> items = new List<TElement>();
            foreach (TElement item in source)
            {
                items.Add(item);
            }

            elements = items.ToArray();
            indexes = CreateIndexes(elements.Length);
            this.context = context;
        }

        private static int[] CreateIndexes(int length)
        {
            int[] result = new int[length];
            for (int i = 0; i < length; i++)
            {
                result[i] = i;
            }
            return result;
        }

        /// <summary>
        /// With zero or one element, Initialize is skipped, so key selectors are never called.
        /// </summary>
        private void PerformSort()
        {
            if (elements.Length <= 1)
            {
                return;
            }

            context.Initialize(elements);
            Array.Sort(indexes, context);
        }

        /// <summary>
        /// This is an iterator, so buffering and sorting happen on the first MoveNext, not when
        /// Sort is called.
        /// </summary>
        public static IEnumerable<TElement> Sort(IEnumerable<TElement> source, SortContext<TElement> context)
        {
            QuickSort<TElement> sorter = new QuickSort<TElement>(source, context);
            sorter.PerformSort();

            for (int i = 0; i < sorter.elements.Length; i++)
            {
                yield return sorter.elements[sorter.indexes[i]];
            }
        }
    }
}
