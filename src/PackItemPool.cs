/*
 * Keeps one lazily created pool of PackItem components that holds at most defaultCount idle cells.
 * InitPool, which does nothing unless the game is playing, creates a parent transform once and
 * registers an asynchronous load of the item prefab. The load callback builds the ComponentPool
 * from that prefab and starts a coroutine to fill it. Getting an item takes a pooled cell or
 * instantiates a new copy, and recycling resets an item and then either pools it or destroys it
 * when the pool is full.
 */
using UnityEngine;
using System.Collections;
using TeldeRia.Util;
using System.Collections.Generic;

public class PackItemPool
{
    private static PackItemPool instance;
    public static PackItemPool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PackItemPool();
            }
            return instance;
        }
    }

    private ComponentPool<PackItem> _itemPool;
    public PackItem _resItemObj;
    public int defaultCount = 25;
    private Transform parentRoot;

    public bool IsFull
    {
        get
        {
            // A pool that does not exist yet counts as full, so items recycled before the load
            // callback runs are destroyed rather than pooled.
            return _itemPool == null || defaultCount <= _itemPool.CellCount;
        }
    }

    public bool HasCell
    {
        get
        {
            return _itemPool.CellCount > 0;
        }
    }    

    public void InitPool()
    {
        if (!TeldeRia.Common.Data.GameGlobal.Data.PlayGame) return;

        // Because parentRoot is set only here, repeated calls create no second root and register
        // no second load.
        if (parentRoot == null)
        {
            NDKSporeMgr.Instance.ProfierBeginSample("DevTest:ProfierBeginSample");
            GameObject parentRootObj = new GameObject("PackItemRoot");
            parentRootObj.transform.SetParent(TeldeRia.Client.Scene.WorldSystem.Instance.DataObjRoot.transform);
            parentRoot = parentRootObj.transform;
            NDKSporeMgr.Instance.ProfierEndSample(null);
            MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2("View/PackItem", LoadAndCreateCallBack, null, null, null, false);
        }
    }

    IEnumerator syncLoadAndCreate()
    {
        yield return _itemPool.SyncCreateCells();
    }

    public void LoadAndCreateCallBack(MeltaZoLoadAysnReq req)
    {
        // On later callbacks the existing pool is kept and only the filling coroutine starts
        // again.
        if (_resItemObj == null)
        {
            GameObject prefab = req.m_loadObj as GameObject;
            _resItemObj = prefab.GetComponent<PackItem>();
            prefab.name = "_resItemObj";
            _resItemObj.transform.SetParent(TeldeRia.Client.Scene.WorldSystem.Instance.DataObjRoot.transform);
            _itemPool = new ComponentPool<PackItem>(defaultCount, _resItemObj, parentRoot);
        }
        MainGame.currentMainGame.StartCoroutine(syncLoadAndCreate());
    }

    public PackItem GetPackItem()
    {
        PackItem packItem = null;
        if (HasCell) packItem = _itemPool.GetCell();
        if (packItem == null) packItem = Object.Instantiate<PackItem>(_resItemObj);
        return packItem;
    }

    public void RecycleCells(List<PackItem> cells)
    {
        if (IsFull)
        {
            for (int i = 0; i < cells.Count; i++) Object.Destroy(cells[i].gameObject);
            return;
        }

        // For example, with defaultCount 25 and 20 pooled cells, maxCount is 5, so of 8 cells the
        // first 5 are recycled and the last 3 destroyed.
        var maxCount = defaultCount - _itemPool.CellCount;
        for (int i = 0; i < cells.Count; i++)
        {
            var cell = cells[i];
            if (i < maxCount)
            {
                RecycleCell(cell);
            }
            else
            {
                Object.Destroy(cell.gameObject);
            }
        }

    }

    public void RecycleCell(PackItem packItem)
    {
        // The item is reset before the full check, so this happens whether it is pooled or
        // destroyed.
        packItem.GoodInfo = null;
        packItem.ClickItem = null;
        packItem.SecMask = CheckedInPackItem.Unchecked;
        if (IsFull)
        {
            Object.Destroy(packItem.gameObject);
            return;
        }
        _itemPool.RecycleCell(packItem);
    }

    public void Destroy()
    {
        if (_resItemObj != null) Object.Destroy(_resItemObj.gameObject);
    }
}
