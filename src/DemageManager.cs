using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools the floating damage numbers: copies of the damage UI prefab made ahead of time under
/// their parent, and the shown ones handed back hidden (the local player's in their own pool).
/// </summary>
public class DemageManager
{
    private const int c_PreloadCount = 10;
    private static DemageManager s_Instance = new DemageManager();

    public GameObject DemageUIPrefab;
    private Queue<GameObject> m_Pool = new Queue<GameObject>();
    private Queue<GameObject> m_SelfPool = new Queue<GameObject>();

    public static DemageManager Instance
    {
        get { return s_Instance; }
    }

    /// <summary>Makes the pooled copies under parent, one a frame.</summary>
    public IEnumerator PreLoadDemageUI(Transform parent)
    {
        for (int i = 0; i < c_PreloadCount && DemageUIPrefab != null; ++i)
        {
            GameObject ui = Object.Instantiate(DemageUIPrefab, parent);
            ui.SetActive(false);
            m_Pool.Enqueue(ui);
            yield return null;
        }
    }

    public void HideDemage(GameObject ui, bool selfUse)
    {
        if (ui == null)
            return;
        ui.SetActive(false);
        (selfUse ? m_SelfPool : m_Pool).Enqueue(ui);
    }

    public void Clear()
    {
        foreach (GameObject ui in m_Pool)
            Object.Destroy(ui);
        foreach (GameObject ui in m_SelfPool)
            Object.Destroy(ui);
        m_Pool.Clear();
        m_SelfPool.Clear();
    }
}
