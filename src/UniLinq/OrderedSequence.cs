/*
 * One key level in a chain of sort levels. CreateContext builds comparison contexts from the last
 * level back to the first. Example: for keys a then b, b's Sort calls CreateContext(null), making
 * ctx_b. Its parent then wraps it as ctx_a with child ctx_b, so a is compared first and b only
 * breaks ties.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
    internal class OrderedSequence<TElement, TKey> : OrderedEnumerable<TElement>
    {
        private readonly IComparer<TKey> comparer;
        private readonly SortDirection direction;
        private readonly OrderedEnumerable<TElement> parent;
        private readonly Func<TElement, TKey> selector;

        internal OrderedSequence(IEnumerable<TElement> source, Func<TElement, TKey> key_selector, IComparer<TKey> comparer, SortDirection direction)
            : base(source)
        {
            selector = key_selector;
            // A null comparer falls back to Comparer<TKey>.Default.
            this.comparer = comparer ?? Comparer<TKey>.Default;
            this.direction = direction;
        }

        internal OrderedSequence(OrderedEnumerable<TElement> parent, IEnumerable<TElement> source, Func<TElement, TKey> keySelector, IComparer<TKey> comparer, SortDirection direction)
            : this(source, keySelector, comparer, direction)
        {
            this.parent = parent;
        }

        public override IEnumerator<TElement> GetEnumerator()
        {
            return base.GetEnumerator();
        }

        public override SortContext<TElement> CreateContext(SortContext<TElement> current)
        {
            SortContext<TElement> context = new SortSequenceContext<TElement, TKey>(selector, comparer, direction, current);

            if (parent != null)
            {
                // The parent wraps this context as its child, so the earlier key stays outermost.
                return parent.CreateContext(context);
            }

            return context;
        }

        protected override IEnumerable<TElement> Sort(IEnumerable<TElement> source)
        {
            // Only the level being enumerated builds the full context chain; earlier levels are
            // reached through their parent links.
            return QuickSort<TElement>.Sort(source, CreateContext(null));
        }
    }
}
