using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of a component's object under a parent for reuse. SyncCreateCells fills
/// the pool up to its size, one copy a frame; GetCell hands one out (null when empty) and
/// RecycleCell takes one back.
/// </summary>
public class ComponentPool<T> where T : Component
{
    private readonly int size;
    private readonly T template;
    private readonly Transform parent;
    private readonly Stack<T> cells = new Stack<T>();

    public ComponentPool(int size, T template, Transform parent)
    {
        this.size = size;
        this.template = template;
        this.parent = parent;
    }

    public int CellCount
    {
        get { return cells.Count; }
    }

    public IEnumerator SyncCreateCells()
    {
        while (cells.Count < size)
        {
            RecycleCell(Object.Instantiate(template));
            yield return null;
        }
    }

    public T GetCell()
    {
        return cells.Count > 0 ? cells.Pop() : null;
    }

    public void RecycleCell(T cell)
    {
        cell.gameObject.SetActive(false);
        cell.transform.SetParent(parent, false);
        cells.Push(cell);
    }
}
