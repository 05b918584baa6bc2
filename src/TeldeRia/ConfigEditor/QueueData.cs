using System.Collections.Generic;

/// <summary>
/// A first-in first-out queue.
/// </summary>
public class QueueData<T> : Queue<T>
{
    public void EnQueue(T item)
    {
        Enqueue(item);
    }

    public T DeQueue()
    {
        return Dequeue();
    }
}
