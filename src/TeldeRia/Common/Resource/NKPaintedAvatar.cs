/*
 * Pools GameObjects by keeping each one in either a play list (in use) or a wait list (inactive
 * and parked). NKPaintedAvatar is a marker component that records an object's resource name and
 * whether it survives scene loads. OnCreate puts new objects straight into the play list,
 * GetWaitPoolObject moves one from wait to play and reactivates it, and OnCheckBackToWaitPool
 * deactivates it and moves it back. The random getters return fresh clones instead of pooled
 * objects. Destroy spares objects marked to persist and DestroyForce removes everything, while
 * "Player_Other" pools report each move to NKPaintedAvatarMgr.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;

namespace TeldeRia.Common.Resource {
  public class NKPaintedAvatar : MonoBehaviour
  {
    bool _bDontDestroy;
    string _strResName = string.Empty;
    float _fMaxHoldTime = -1f;
    public NKPaintedAvatar()
    {
      ;
    }
    /// <summary>
    /// The pool calls this only when it adds the component itself; a persistent object survives
    /// scene loads and is later skipped by the pool's Destroy.
    /// </summary>
    public void OnInit(bool bDontDestroy = false, float fMaxHoldTime = -1f)
    {
      _bDontDestroy = bDontDestroy;
      _fMaxHoldTime = fMaxHoldTime;
      if (_bDontDestroy)
      {
        DontDestroyOnLoad(gameObject);
      }
    }
    public bool GetDontDestroy()
    {
      return _bDontDestroy;
    }
    public void OnUpdate()
    {
      ;
    }
    public void SetResName(string name)
    {
      _strResName = name;
    }
    public string GetResName()
    {
      return _strResName;
    }
  }

  /// <summary>
  /// 池资源
  /// </summary>
  public class NKPaintedAvatarPool
  {

    public string m_strName;        // 池名
    /// <summary>
    /// Caps _currCount in OnCreate and m_preLoadCount in IsPoolFull.
    /// </summary>
    public int m_maxCount = 16;        // 最大池数量
    public string m_strTypeName;
    /// <summary>
    /// This class never increments it; it only decrements it alongside _currCount whenever an entry
    /// is dropped or destroyed.
    /// </summary>
    public int m_preLoadCount;

    List<GameObject> _lstWaitObjects = new List<GameObject>();     // 等待列表
    List<GameObject> _lstPlayObjects = new List<GameObject>();     // 玩耍列表

    /// <summary>
    /// Goes up only in OnCreate; moving objects between the lists leaves it unchanged.
    /// </summary>
    int _currCount;       // 当前玩耍列表中数量
    float _fCurrTime;
    float _fMaxHoldTime;
    int _waitCount;
    int _playCount;
    public int WaitCount
    {
      get
      {
        if (_lstWaitObjects == null)
        {
          return 0;
        }
        return _lstWaitObjects.Count;
      }
    }
    public int PlayCount
    {
      get
      {
        if (_lstPlayObjects == null)
        {
          return 0;
        }
        return _lstPlayObjects.Count;
      }
    }
   
    /// <summary>
    /// Runs only after OnCreate has set a positive hold time. For example, with 5 s at 60 fps the
    /// timer passes 5 after about 301 frames, then resets and calls RandomClearObj.
    /// </summary>
    public void Update()
    {
      if (_fMaxHoldTime > 0f)
      {
        _fCurrTime += Time.deltaTime;
        if (_fCurrTime > _fMaxHoldTime)
        {
          _fCurrTime = 0;
          RandomClearObj();
        }
      }
    }
    /// <summary>
    /// Objects arriving once _currCount has reached m_maxCount, and null objects, are ignored. An
    /// object that already has the component keeps its earlier settings and name.
    /// </summary>
    public void OnCreate(string name, GameObject obj, bool bDontDestroy = false, float holdTime = -1f)
    {
      if (_currCount >= m_maxCount)
      {
        return;
      }
      if (obj == null)
      {
        return;
      }
      // Only objects that are destroyed with the scene are registered with PelrovoResManager.
      if (!bDontDestroy)
      {
        if (PelrovoResManager.instance != null)
        {
          PelrovoResManager.instance.AddPool(name);
        }
      }
      NKPaintedAvatar paintedAvatar = obj.GetComponent<NKPaintedAvatar>();
      if (paintedAvatar == null)
      {
        paintedAvatar = obj.AddComponent<NKPaintedAvatar>();
        paintedAvatar.OnInit(bDontDestroy,holdTime);
        paintedAvatar.SetResName(name);
      }
      // Each call overwrites the pool-wide hold time, so the most recently created object decides
      // whether Update runs; -1 turns it off.
      _fMaxHoldTime = holdTime;

      _lstPlayObjects.Add(obj);
      _currCount++;

      if(m_strTypeName == "Player_Other")
      {
        NKPaintedAvatarMgr.Instance.OnAddPlayCount(obj);
      }
    }

    /// <summary>
    /// Compares m_preLoadCount, not the number of objects actually registered.
    /// </summary>
    public bool IsPoolFull()
    {
      if (m_preLoadCount >= m_maxCount)
      {
        return true;
      }
      return false;
    }

    void RandomClearObj()
    {
    }

    /// <summary>
    /// The clone is not tracked by the pool, and the original stays in the play list.
    /// </summary>
    public GameObject GetPlayPoolObject_Random()
    {
      if (_lstPlayObjects.Count < 1)
      {
        return null;
      }
      // The integer overload excludes the upper bound, so the index is always below Count.
      int randomIndex = Random.Range(0, _lstPlayObjects.Count);
      if (randomIndex >= _lstPlayObjects.Count)
      {
        randomIndex = 0;
      }
      if (_lstPlayObjects.Count > 0)
      {
        GameObject obj = _lstPlayObjects[randomIndex];
        // A destroyed entry returns null and lowers the counts, but it stays in the list.
        if (obj == null)
        {
          --_currCount;
          --m_preLoadCount;
          return null;
        }
        GameObject newObj = GameObject.Instantiate(obj);
        return newObj;
      }
      return null;
    }

    public GameObject GetPlayWaitObject_Random()
    {
      if (_lstWaitObjects.Count < 1)
      {
        return null;
      }
      int randomIndex = Random.Range(0, _lstWaitObjects.Count);
      if (randomIndex >= _lstWaitObjects.Count)
      {
        randomIndex = 0;
      }
      if (_lstWaitObjects.Count > 0)
      {
        GameObject obj = _lstWaitObjects[randomIndex];
        if (obj == null)
        {
          --_currCount;
          --m_preLoadCount;
          return null;
        }
        GameObject newObj = GameObject.Instantiate(obj);
        // Wait objects are kept inactive, so the clone has to be activated.
        newObj.SetActive(true);
        return newObj;
      }
      return null;
    }

    /// <summary>
    /// 获取一个等待池资源
    /// </summary>
    /// <returns></returns>
    public GameObject GetWaitPoolObject()
    {
      // Destroyed wait entries are purged first, so the entry at index 0 below refers to a live
      // object.
      checkEmptyObj();

      if (_lstPlayObjects.Count > 0)
      {
        // Walks backwards so that RemoveAt does not shift entries that have not been visited yet.
        for (int i = _lstPlayObjects.Count - 1; i >= 0; i--)
        {
          GameObject obj = _lstPlayObjects[i];
          if (obj == null)
          {
            --_currCount;
            --m_preLoadCount;

            _lstPlayObjects.RemoveAt(i);
          }
        }
      }

      if(_lstWaitObjects.Count > 0)
      {
        // Returned objects are appended at the end, so taking index 0 hands out the
        // longest-waiting object.
        GameObject obj = _lstWaitObjects[0];
        if(GameGlobal.Data.m_PreNewBeeFight)
        {
          // Re-enables the controller that OnCheckBackToWaitPool disabled, but only while this
          // flag is set.
          CharacterController unit = obj.GetComponent<CharacterController>();
          if (unit != null)
          {
            unit.enabled = true;
          }
        }
        if (obj == null)
        {
          --_currCount;
          --m_preLoadCount;

          _lstWaitObjects.RemoveAt(0);

          return null;
        }
		
        _lstWaitObjects.Remove(obj);
        obj.SetActive(true);

        _lstPlayObjects.Add(obj);

        if(m_strTypeName == "Player_Other")
        {
          NKPaintedAvatarMgr.Instance.OnAddPlayCount(obj);
        }

        return obj;
      }
      return null;
    }

    void checkEmptyObj()
    {
      // After RemoveAt the same index is checked again. For example, [A, null, null, B] removes
      // both nulls and lowers each counter by 2.
      for(int i=0;i<_lstWaitObjects.Count;i++)
      {
        GameObject tempObj = _lstWaitObjects[i];
        if(null == tempObj)
        {
          _lstWaitObjects.RemoveAt(i);
          i--;

          --_currCount;
          --m_preLoadCount;
        }
      }
    }
    /// <summary>
    /// Only objects that carry NKPaintedAvatar are accepted. The object is added to the wait list
    /// even if it was not in this pool's play list.
    /// </summary>
    public bool OnCheckBackToWaitPool(GameObject obj)
    {
      if (obj != null)
      {
        NKPaintedAvatar painted = obj.GetComponent<NKPaintedAvatar>();
        if (painted != null)
        {
          if(m_strTypeName == "DropPack")
          {
            // Detaching it means it no longer follows, or gets destroyed with, its former parent.
            obj.transform.parent = null;
          }
          obj.SetActive(false);

		  CharacterController unit = obj.GetComponent<CharacterController>();
		  if (unit != null)
		  {
            unit.enabled = false;
		  }

          if (_lstPlayObjects.Contains(obj))
          {
            _lstPlayObjects.Remove(obj);
          }
		  

          _lstWaitObjects.Add(obj);

          if(m_strTypeName == "Player_Other")
          {
            NKPaintedAvatarMgr.Instance.OnAddWaitCount(obj);
          }

          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Ignores the persist flag. The counters drop once per entry, null entries included.
    /// </summary>
    public void DestroyForce()
    {
      for (int i = _lstWaitObjects.Count - 1; i >= 0; i--)
      {
        Object.Destroy(_lstWaitObjects[i]);
        --_currCount;
        --m_preLoadCount;
      }
      _lstWaitObjects.Clear();

      for (int i = _lstPlayObjects.Count - 1; i >= 0; i--)
      {
        if (_lstPlayObjects[i] != null)
        {
          Object.Destroy(_lstPlayObjects[i]);
        }
        --_currCount;
        --m_preLoadCount;

      }
      _lstPlayObjects.Clear();
    }

    public void Destroy()
    {
      for (int i = _lstWaitObjects.Count - 1; i >= 0; i--)
      {
        // A live entry is kept when its component says it should persist, and a null entry is only
        // dropped; iterating backwards keeps Remove from skipping entries.
        if (_lstWaitObjects[i] != null)
        {
          NKPaintedAvatar script = _lstWaitObjects[i].GetComponent<NKPaintedAvatar>();
          if(!script.GetDontDestroy())
          {
            Object.Destroy(_lstWaitObjects[i]);
            _lstWaitObjects.Remove(_lstWaitObjects[i]);

            --_currCount;
            --m_preLoadCount;

          }
        }
        else
        {
          _lstWaitObjects.Remove(_lstWaitObjects[i]);

          --_currCount;
          --m_preLoadCount;
        }
      }
      for (int i = _lstPlayObjects.Count - 1; i >= 0; i--)
      {
        if (_lstPlayObjects[i] != null)
        {
          NKPaintedAvatar script = _lstPlayObjects[i].GetComponent<NKPaintedAvatar>();
          if(!script.GetDontDestroy())
          {
            Object.Destroy(_lstPlayObjects[i]);
            _lstPlayObjects.Remove(_lstPlayObjects[i]);

            --_currCount;
            --m_preLoadCount;
          }
        }
        else
        {
          _lstPlayObjects.Remove(_lstPlayObjects[i]);

          --_currCount;
          --m_preLoadCount;
        }
      }
    }
  }
}
