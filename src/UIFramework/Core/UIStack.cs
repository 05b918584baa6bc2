using System.Collections.Generic;

namespace UIFramework.Core
{
    /// <summary>
    /// The stack of open contexts, top last. Unlike Stack it can be indexed from the bottom and
    /// entries can be removed from the middle, as the close logic does.
    /// </summary>
    public class UIStack<T>
    {
        private List<T> _list = new List<T>();

        public int Count { get { return _list.Count; } }

        public T this[int index] { get { return _list[index]; } }

        public List<T> GetList()
        {
            return _list;
        }

        public void Push(T item)
        {
            _list.Add(item);
        }

        public T Peek()
        {
            return _list[_list.Count - 1];
        }

        public void Remove(T item)
        {
            _list.Remove(item);
        }
    }
}
