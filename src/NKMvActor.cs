/*
 * Supplies the model that the NKMvAction components on this object animate. On enable it takes a
 * model from the NKMvResMgr cache. If there is none, it loads a bundle named after this object
 * asynchronously and parents the result as a same-named child. It then restarts every NKMvAction
 * and NKCameraBasic here so they pick up the model. On destruction, and when an NKMvEpisode stops,
 * it reports itself back to the cache manager.
 */
using UnityEngine;
using TeldeRia;
using TeldeRia.Common;

//演员类  包括资源加载到释放全流程
public class NKMvActor : MonoBehaviour
{
    GameObject _gameObj;
    Animator _animator;

    [ContextMenuItem("RePlay", "ReplayAction")]
    public bool m_bEdit = false;
    public bool m_bCachActor = false;   
    public bool m_bResourceLoad = false;

    public Animator ActorAnim
    {
        get { return _animator; }
    }

    public GameObject ActorObj
    {
        get { return _gameObj; }
    }

    void OnEnable()
    {
        // Both branches run the same steps. If a model is already held, they only restart the
        // dependent components.
        if (m_bEdit)
        {
            OnResetEdit();
        }       
        else
        {
            OnReset();
        }
    }

    void OnReset()
    {
        if (this._gameObj == null)
        {
            _gameObj = NKMvResMgr.Instance.OnGetCachActorObj(this);
            if (_gameObj != null)
            {
                _animator = _gameObj.GetComponent<Animator>();
                _resetActions();
            }
            // Loading is asynchronous, so the dependent components restart only when
            // RoleLeftLoadComplete runs.
            if (_gameObj == null)
            {
                CreateRoleModel(this.gameObject.name, delegate(GameObject go)
                {
                    RoleLeftLoadComplete(go);                  
                });
            }         
        }
        else
        {
            _resetActions();
        }
    }

    void OnResetEdit()
    {
        if (this._gameObj == null)
        {
            _gameObj = NKMvResMgr.Instance.OnGetCachActorObj(this);
            if (_gameObj != null)
            {
                _animator = _gameObj.GetComponent<Animator>();
                _resetActions();
            }
            if (_gameObj == null)
            {
                CreateRoleModel(this.gameObject.name, delegate(GameObject go)
                {
                    RoleLeftLoadComplete(go);
                });

            }
  
        }
        else
        {
            _resetActions();
        }
    }

    void Update()
    {
    }

    void _checkSetActor()
    {
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            GameObject child = this.gameObject.transform.GetChild(i).gameObject;
            if (child.name == this.gameObject.name)
            {
                _gameObj = child;
                _animator = _gameObj.GetComponent<Animator>();
                return;
            }
        }
    }

    private void CreateRoleModel(string resName, System.Action<GameObject> completeAction)
    {
        string str = resName;
        // The bundle name is the text before the first '-' plus ".unity3d", so "Guard-2" loads
        // "Guard.unity3d". Split always returns at least one element, so a name with no '-' is
        // used whole.
        string[] tempStr = resName.Split('-');
        if (tempStr.Length > 0)
        {
            str = tempStr[0];           
        }

        // A fresh empty object named after this actor is handed to the loader.
        GameObject _model = new GameObject();
        string unityName_1 = str + ".unity3d";
        _model.gameObject.name = resName;
        MonsterNpcLoader loaderEvent = GameUtility.LoadNPC(_model, unityName_1, -1, delegate(MonsterNpcLoader loader, GameObject go1)
        {
            RoleLoaderComplete(loader, go1, completeAction);
        });
    }

    void RoleLeftLoadComplete(GameObject go)
    {
        if (null == go)
        {
            return;
        }

        // Parenting keeps the world pose, then local position and rotation are zeroed so the model
        // sits exactly on this object.
        go.transform.SetParent(this.gameObject.transform, true);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        
        // The model is found by name, which works because RoleLoaderComplete renamed it to this
        // object's name.
        _checkSetActor();
        _resetActions();
    }

    void RoleLoaderComplete(MonsterNpcLoader loader, GameObject go, System.Action<GameObject> action = null)
    {
        // Without a callback the loaded object is neither renamed nor parented.
        if (null != action)
        {
            string resName = loader.ResName;
            string[] name = loader.ResName.Split('.');
            if (name.Length > 1)
            {
                resName = name[0];
            }
            go.name = this.gameObject.name;
            action(go);
        }
    }

    void _resetActions()
    {
        NKMvAction[] actions = this.gameObject.GetComponents<NKMvAction>();
        int i = 0;
        for (i = 0; i < actions.Length; i++ )
        {
            // Disabling and then enabling reruns each component's OnEnable. Clearing the edit flag
            // in between makes them take the non-edit reset.
            actions[i].enabled = false;
            actions[i].m_bEdit = false;
            actions[i].enabled = true;
        }

        NKCameraBasic basinCam = this.gameObject.GetComponent<NKCameraBasic>();
        if (basinCam != null)
        {
            basinCam.enabled = false;
            basinCam.m_bOnEdit = false;
            basinCam.enabled = true;
        }
    }

    public void OnDestroy()
    {
        //如果自身被回收了 则呢缓存池也检查下
        NKMvResMgr.Instance.OnCheckCachActor(this);
    }
}
