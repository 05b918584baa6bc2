/*
 * Pairs a key with a sequence and enumerates that sequence each time. It keeps a reference rather
 * than a copy, so later changes to the source collection show through.
 */
using System.Collections;
using System.Collections.Generic;

namespace UniLinq
{
    internal class Grouping<K, T> : IGrouping<K, T>
    {
        private readonly IEnumerable<T> group;

        public Grouping(K key, IEnumerable<T> group)
        {
            this.group = group;
            Key = key;
        }

        public K Key { get; set; }

        public IEnumerator<T> GetEnumerator()
        {
            return group.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return group.GetEnumerator();
        }
    }
}
