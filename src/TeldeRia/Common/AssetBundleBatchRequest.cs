/*
 * Collects role part objects loaded by path and hands them to one completion callback together.
 * The constructor stores its arguments and then registers a RoleResManager load callback for every
 * path right away. Each loaded object is instantiated as a copy, kept across scene loads, and then
 * analyzed through GameGlobal against the role root.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using System.Collections.Generic;
using System;

namespace TeldeRia.Common
{
    public class AssetBundleBatchRequest
    {
        private Action<List<GameObject>> _CompleteCallBack;
        private List<string> _PartPaths = new List<string>();
        private List<GameObject> _CompleteGameObjects = new List<GameObject>();
        private GameObject _Roleroot;
        public AssetBundleBatchRequest(GameObject roleRoot,List<string> partPaths, Action<List<GameObject>> callBack)
        {
            _Roleroot = roleRoot;
            _PartPaths = partPaths;
            _CompleteCallBack = callBack;
            StartCallBack();
        }
        void StartCallBack()
        {
            foreach (var item in _PartPaths)
            {
                RoleResManager.Instance.OnRegistCallBack(item, (GameObject go) => {
                    // The copy is added before the analysis runs, so for the last part the
                    // completion callback fires before that part is analyzed.
                    AddCompleteGo(go);
                    GameGlobal.PlayerGameObjectResAnalyze(item, _Roleroot);
                }, true);
            }
        }
        private void AddCompleteGo(GameObject go)
        {
            GameObject tmpGO = GameObject.Instantiate(go);
            tmpGO.transform.localPosition = new Vector3(100, 100, 100);
            GameObject.DontDestroyOnLoad(tmpGO);
            _CompleteGameObjects.Add(tmpGO);
            // The callback fires when the number of copies reaches the number of paths, for
            // example 3 of 3. Because the test is >=, any extra arrival fires it again with the
            // longer list. Exceptions from the callback are logged and not rethrown.
            if (_CompleteGameObjects.Count >= _PartPaths.Count && _CompleteCallBack != null)
            {
                try
                {
                    _CompleteCallBack(_CompleteGameObjects);
                }
                catch (Exception e)
                {
                    NKDebugTool.LogError("AddComplete E" + e.ToString());
                }
            }
        }
 
    }
}
