/*
 * Process-wide cache behind a lazily created singleton that holds assets by name, a fixed set of
 * leader hit-effect names, the shadow projector prefab and one persistent leader avatar model.
 * Preloads register a callback with NKAssetResourceLoadMgr, and the callback stores the loaded
 * object in the name-keyed dictionary, where the first entry for a name wins. The avatar model is
 * instantiated from a source object, kept across scene loads and parked at x 999999 via
 * RoleModelPos. Each SetLeaderAvatarModel call ends by publishing a SetLeaderAvatarModel event
 * with the current model. GetShowLeaderAvatarModel removes RoleModelPos and hands out that same
 * object.
 */
using System;
using System.Collections.Generic;


using UnityEngine;
using TeldeRia.Common.Resource;

namespace TeldeRia.Common.Resource
{
    public class NKForeverCachMgr
    {
        /// <summary>
        /// Created on first read of Instance; setting it to null makes the next read build a fresh
        /// instance with empty caches.
        /// </summary>
        private static NKForeverCachMgr _instance;
        private GameObject _ShadowProjector;
        private GameObject _leaderAvatarModel;
         /// <summary>
         /// Filled once by InitLeaderHitEffect and read by IsLeaderHitEffect.
         /// </summary>
         private HashSet<string> _setHitEffects = new HashSet<string>();
         /// <summary>
         /// Keyed by the loader's path or caller's name; entries are never replaced or removed
         /// here.
         /// </summary>
         private Dictionary<string, UnityEngine.Object> _dicCachResourceObjs = new Dictionary<string,UnityEngine.Object>();
        private List<TeldeRia.Common.Data.GoodsData> _savedGoodsDataList = null;
        private List<ClothesNode> _savedDressPartList = null;

        public static NKForeverCachMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NKForeverCachMgr();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
        public void Init()
        {
            InitLeaderHitEffect();
        }

        public void InitLeaderHitEffect()
        {
            // Only fills an empty set, so repeated Init calls add nothing.
            if(_setHitEffects.Count < 1)
            {
                _setHitEffects.Add("baodian_zhanshi01");
                _setHitEffects.Add("baodian_zhanshi02");

                _setHitEffects.Add("baodianhong_fashi");
                _setHitEffects.Add("baodianlan_fashi");
            }
        }

        public bool IsLeaderHitEffect(string name)
        {
            if (_setHitEffects.Contains(name))
            {
                return true;
            }
            return false;
        }
        public void PreLoadAssetResource(string name, bool bUnload = true)
        {
            // A name already cached is not requested again. A name requested twice before its
            // first load finishes registers two callbacks, and AddCachResourceObj keeps only the
            // first object.
            if(!_dicCachResourceObjs.ContainsKey(name))
            {
                NKAssetResourceLoadMgr.Instance.OnRegistCallBack(name, PreLoadDoneCallBack, bUnload);
            }
            
        }
        public void PreLoadDoneCallBack(NKAssetResourceLoadReq req)
        {
            // Stores through Instance, not this, so the object lands in whichever instance the
            // singleton currently points to.
            Instance.AddCachResourceObj(req.m_path, req.m_loadObj);
        }
        public void PreloadShadowProjector()
        {
            // Passes false for bUnload, whereas PreLoadAssetResource defaults to true.
            NKAssetResourceLoadMgr.Instance.OnRegistCallBack("ShadowProjector", LoadDoneShadowProjector, false);
        }

        public void LoadDoneShadowProjector(NKAssetResourceLoadReq req)
        {
            _ShadowProjector = req.m_loadObj as GameObject;
            Instance.AddCachResourceObj(req.m_path, req.m_loadObj);
        }

        public GameObject GetShadowProjector()
        {
            // If the preload callback has not run yet, this falls back to a synchronous
            // Resources.Load and keeps the result in the field.
            if (_ShadowProjector == null)
            {
                _ShadowProjector = Resources.Load("ShadowProjector") as GameObject;
            }
            return _ShadowProjector;
        }

        // 获取昆要逆天的阴影投影
        public GameObject GetKunShadowProjector()
        {
            // Not cached, so every call goes through Resources.Load.
            GameObject shadowProjector = Resources.Load("KunShadowProjector") as GameObject;
            return shadowProjector;
        }
        public void SetLeaderAvatarModel(GameObject obj, bool bClone = false)
        {
            if (_leaderAvatarModel != null)
            {
                // Defaults are a far-off x position plus obj's rotation, scale, layer and parent.
                // They are replaced by the current model's values when that model is an active
                // UI-layer object, so a clone takes the old model's place in the UI.
                Vector3 RelativePosition = new Vector3(999999f, 0f, 0f);
                Vector3 RelativeEulerAngles = obj.transform.eulerAngles;
                Vector3 RelativeScale = obj.transform.localScale;
                bool RelativeActiveSelf = true;
                int relativelayer=obj.layer;
                Transform RelativeParent = obj.transform.parent; 
                if (_leaderAvatarModel.layer == LayerMask.NameToLayer("UI") && _leaderAvatarModel.activeSelf)
                {
                    RelativePosition = _leaderAvatarModel.transform.localPosition;
                    RelativeEulerAngles = _leaderAvatarModel.transform.eulerAngles;
                    RelativeScale = _leaderAvatarModel.transform.localScale;
                    RelativeActiveSelf = true;
                    relativelayer = LayerMask.NameToLayer("UI");
                    RelativeParent = _leaderAvatarModel.transform.parent;
                }

                // Without bClone, obj is ignored and the existing model stays; only the parking
                // step below runs.
                if (bClone )
                {
                    // The old model's NOTDestroyScript gets SetNeedClone(false) before the old
                    // model is destroyed.
                    NOTDestroyScript nodes = _leaderAvatarModel.GetComponent<NOTDestroyScript>();
                    if (null != nodes)
                    {
                        nodes.SetNeedClone(false);
                    }
                    UnityEngine.Object.Destroy(_leaderAvatarModel);
                    _leaderAvatarModel = null;
                    // The copy is stripped of WeaponLoader, CharacterController, the
                    // Effectroot/chuansong child and AudioSource. Destroy removes the controller
                    // at the end of the frame, while the others go immediately.
                    GameObject go = UnityEngine.Object.Instantiate(obj);
                    WeaponLoader wLoader = go.GetComponent<WeaponLoader>();
                    if (null != wLoader)
                    {
                        UnityEngine.Object.DestroyImmediate(wLoader);
                    }
                    CharacterController controller = go.GetComponent<CharacterController>();
                    if (controller != null)
                    {
                        UnityEngine.Object.Destroy(controller);
                    }
                    go.SetActive(RelativeActiveSelf);
                    go.transform.parent = RelativeParent;
                    go.transform.eulerAngles = RelativeEulerAngles;
                    go.transform.localScale = RelativeScale;
                    RoleModelPos rolePos = go.GetComponent<RoleModelPos>();
                    if (rolePos == null)
                    {
                        rolePos = go.AddComponent<RoleModelPos>();
                    }
                    rolePos.SetlocalPosition(RelativePosition);

                    Transform chuansong = go.transform.Find("Effectroot/chuansong");
                    if (chuansong != null)
                    {
                        GameObject.DestroyImmediate(chuansong.gameObject);
                    }
                    AudioSource audio = go.GetComponent<AudioSource>();
                    if (null != audio)
                    {
                        UnityEngine.Object.DestroyImmediate(audio);
                    }

                    // Applies the chosen layer through GameUtility before the copy is kept across
                    // scene loads.
                    GameUtility.ReplaceLayerInChildren(go, relativelayer);
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    _leaderAvatarModel = go;
                }

                // Only a root-level model is parked at x 999999, both directly and through
                // RoleModelPos. A model reparented under the UI keeps its copied local position.
                if (null == _leaderAvatarModel.transform.parent)
                {
                    _leaderAvatarModel.transform.position = new Vector3(999999f, 0f, 0f);
                    RoleModelPos rolePos = _leaderAvatarModel.GetComponent<RoleModelPos>();
                    if (rolePos == null)
                    {
                        rolePos = _leaderAvatarModel.AddComponent<RoleModelPos>();
                    }
                    rolePos.SetlocalPosition(new Vector3(999999f, 0f, 0f));
                }

            }
            else
            {
                // First call: a new instance of obj with no parent, forced active and parked at x
                // 999999.
                _leaderAvatarModel = UnityEngine.Object.Instantiate(obj);
                _leaderAvatarModel.SetActive(true);
                RoleModelPos rolePos = _leaderAvatarModel.GetComponent<RoleModelPos>();
                if (rolePos == null)
                {
                    rolePos = _leaderAvatarModel.AddComponent<RoleModelPos>();
                }

                CharacterController controller = _leaderAvatarModel.GetComponent<CharacterController>();
                if(controller != null)
                {
                    UnityEngine.Object.Destroy(controller);
                }

                rolePos.SetlocalPosition(new Vector3(999999f, 0f, 0f));
                UnityEngine.Object.DontDestroyOnLoad(_leaderAvatarModel);
            }
            // Both branches reach here. ClearRoleEff runs on the model, a new NOTDestroyScript is
            // added with SetNeedClone(true), and the event carries the model to subscribers.
            if (_leaderAvatarModel != null)
            {
                TeldeRia.Common.Data.GameGlobal.ClearRoleEff(_leaderAvatarModel.transform);
                NOTDestroyScript nodestroyScript = _leaderAvatarModel.AddComponent<NOTDestroyScript>();
                nodestroyScript.SetNeedClone(true);
            }
            TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.SetLeaderAvatarModel,_leaderAvatarModel);
        }
        /// <summary>
        /// Returns the shared model itself, not a copy. RoleModelPos is removed first, so the
        /// caller sets the position. Later calls to the set or clone methods add RoleModelPos back.
        /// </summary>
        public GameObject GetShowLeaderAvatarModel(bool bShow = true)
        {
            if (_leaderAvatarModel == null)
            {
                return null;
            }
          
            RoleModelPos rolePos = _leaderAvatarModel.GetComponent<RoleModelPos>();
            if (null != rolePos)
            {
                UnityEngine.Object.DestroyImmediate(rolePos);
            }

            if (_leaderAvatarModel != null)
            {
                _leaderAvatarModel.SetActive(bShow);
            }	

            if (_leaderAvatarModel != null)
            {
                TeldeRia.Common.Data.GameGlobal.ClearRoleEff(_leaderAvatarModel.transform);
            }

            return _leaderAvatarModel;
        }

        /// <summary>
        /// Unlike GetShowLeaderAvatarModel, this leaves the active state and RoleModelPos
        /// untouched.
        /// </summary>
        public GameObject GetLeaderAvatarModel()
        {
            if (_leaderAvatarModel != null)
            {
                TeldeRia.Common.Data.GameGlobal.ClearRoleEff(_leaderAvatarModel.transform);
            }
            return _leaderAvatarModel;
        }
        /// <summary>
        /// Adopts go as the model. The previous model is not destroyed here; only the reference to
        /// it is dropped.
        /// </summary>
        public void CloneleaderAvatarModel(GameObject go)
        {
            if (_leaderAvatarModel != null)
            {
                _leaderAvatarModel = null;
            }
            _leaderAvatarModel = go;
            UnityEngine.Object.DontDestroyOnLoad(go);
            _leaderAvatarModel.SetActive(true);
            RoleModelPos rolePos = _leaderAvatarModel.GetComponent<RoleModelPos>();
            if (rolePos == null)
            {
                rolePos = _leaderAvatarModel.AddComponent<RoleModelPos>();
            }
            rolePos.SetlocalPosition(new Vector3(999999f, 0f, 0f));
            TeldeRia.Common.Data.GameGlobal.ClearRoleEff(_leaderAvatarModel.transform);

        }
        private void GoSetActive(object sender, EventArgs e)
        {

        }
      
        /// <summary>
        /// First write wins: a later object under the same name is ignored.
        /// </summary>
        public void AddCachResourceObj(string name, UnityEngine.Object obj)
        {
            if(!_dicCachResourceObjs.ContainsKey(name))
            {
                _dicCachResourceObjs.Add(name, obj);
            }                        
        }

        /// <summary>
        /// Unknown names give null rather than throwing.
        /// </summary>
        public UnityEngine.Object GetCachResourceObj(string name)
        {
            if(_dicCachResourceObjs.ContainsKey(name))
            {
                return _dicCachResourceObjs[name];
            }
            return null;
        }

        public void Destroy()
        {
        }
    }
}
