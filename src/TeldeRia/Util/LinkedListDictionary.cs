using System.Collections.Generic;

namespace TeldeRia.Util
{
    /// <summary>
    /// A dictionary that keeps its entries in the order they were added (a linked list), with
    /// lookups by key through an index of the list nodes.
    /// </summary>
    public class LinkedListDictionary<TKey, TValue>
    {
        private readonly LinkedList<KeyValuePair<TKey, TValue>> list = new LinkedList<KeyValuePair<TKey, TValue>>();
        private readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> index = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>();

        public int Count { get { return index.Count; } }

        public TValue this[TKey key] { get { return index[key].Value.Value; } }

        // Like Dictionary.Add, a key that is there already throws.
        public void AddLast(TKey key, TValue value)
        {
            index.Add(key, null);
            index[key] = list.AddLast(new KeyValuePair<TKey, TValue>(key, value));
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> node;
            bool found = index.TryGetValue(key, out node);
            value = found ? node.Value.Value : default(TValue);
            return found;
        }

        public bool Remove(TKey key)
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> node;
            if (!index.TryGetValue(key, out node))
            {
                return false;
            }
            list.Remove(node);
            return index.Remove(key);
        }

        public void Clear()
        {
            list.Clear();
            index.Clear();
        }
    }
}
