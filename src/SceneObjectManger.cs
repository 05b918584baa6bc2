/*
 * Spawns a map's scene objects from asset bundles and attaches behaviour to them. CreateSceneRes
 * empties the spawned-object index and passes each previously loaded bundle path to
 * RemoveLoadRequestByDic. It then fetches the map's records from SceneObjDataMgr and registers one
 * load callback per script type. When a bundle arrives, SceneObjLoadComplete records its path and
 * instantiates the loaded prefab once per record. It places each instance, adds the component and
 * layer setup chosen by its type, and indexes it in allSceneObjects.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Data;
using TeldeRia.Common;

public class SceneObjectManger {

	private static SceneObjectManger _Instance;


    /// <summary>
    /// Filled only by SceneObjLoadComplete and emptied at the start of CreateSceneRes. Clearing
    /// drops the references only; this class does not destroy the GameObjects.
    /// </summary>
    public Dictionary<SceneObjectScriptType, List<GameObject>> allSceneObjects = new Dictionary<SceneObjectScriptType, List<GameObject>>();

    /// <summary>
    /// Bundle paths whose callback has fired, with no duplicates. Nothing here removes entries, so
    /// the list keeps every path across map changes.
    /// </summary>
    private List<string> ABPatchList = new List<string>();

	private SceneObjectManger() {  }


	public static SceneObjectManger Instance {
		get {
			if (_Instance == null) {
				_Instance = new SceneObjectManger();
			}
			return _Instance;
		}
    }


    public void CreateSceneRes(int MapCode) { 
        allSceneObjects.Clear();
        // Earlier paths are handed to the loader before any request for the new map is registered.
        for (int i = 0; i < ABPatchList.Count; i++) { 
           NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABPatchList[i]);
        }

        Dictionary<SceneObjectScriptType, List<MapObjData>> MapObjData = SceneObjDataMgr.Instance.GetMapObjData(MapCode);
        if (MapObjData != null) { 
            foreach(KeyValuePair<SceneObjectScriptType,List<MapObjData>> item in MapObjData){
                // Only the first record's path is requested, while the whole list travels as user
                // data, so every record of a type is built from that one bundle. For code 1111
                // without low memory, DancerCP gives one request and three instances.
                if (item.Value != null && item.Value.Count > 0) { 
                    TeldeRia.Common.Resource.NKAssetBundleLoadMgr.Instance.OnRegistCallBack(item.Value[0].path, new NKAssetBundleLoadRequest.loadDoneFunc(SceneObjLoadComplete), item.Value, null, null, null, null, null, false, false, false);

                }
            }
        }
    }


    void SceneObjLoadComplete(NKAssetBundleLoadRequest req) {
        // The Contains check keeps a path that loads several times to a single entry.
        if (!ABPatchList.Contains(req.m_path)) { 
            ABPatchList.Add(req.m_path);
        }

        GameObject obj = req.m_loadObj as GameObject;
        // The list comes back as passed to OnRegistCallBack. The cast expects the List<MapObjData>
        // supplied by CreateSceneRes.
        List<MapObjData> list = req.m_sysUser as List<MapObjData>;
        for (int i = 0; i < list.Count; i++) { 
            GameObject go = GameObject.Instantiate(obj);
            MapObjData data = list[i];
            go.name = data.name;
            go.transform.position = data.position;
            // The rotation (0, 190.7, 0) turns the instance 190.7 degrees about the Y axis.
            go.transform.rotation = Quaternion.Euler(data.rotation);
            go.transform.localScale = data.Scale;
            // The cases that call ReplaceLayerInChildren use this index. HuDie_Brige sets the same
            // named layer on the root only.
            int Layer = LayerMask.NameToLayer("SceneApha");
            switch (data.sceneObjectScriptType) {
                case SceneObjectScriptType.Kun:
                    // Each case adds its component only when the prefab lacks one, so a component
                    // already on the prefab is not duplicated.
                    if (go.GetComponent<KunAnim>() == null) {
                        go.AddComponent<KunAnim>();
                    }
                    break;


                //呼蝶吊桥
                case SceneObjectScriptType.HuDie_Brige:
                    if (go.GetComponent<HuDieBrige>() == null) {
                        go.AddComponent<HuDieBrige>();
                    }
                    go.layer = LayerMask.NameToLayer("SceneApha");
                    break;

                case SceneObjectScriptType.HuDie_Brige_Trigger:
                    if (go.GetComponent<HuDieBrigeTrigger>() == null) {
                        go.AddComponent<HuDieBrigeTrigger>();
                    }
                    GameUtility.ReplaceLayerInChildren(go, Layer);
                    break;
 

                case SceneObjectScriptType.HuDie_Audio_Trigger:
                    if (go.GetComponent<HuDie_Audio_Trigger>() == null) {
                        go.AddComponent<HuDie_Audio_Trigger>();
                    }
                    GameUtility.ReplaceLayerInChildren(go, Layer);
                    break;


                case SceneObjectScriptType.HuDie_Fly:
                    if (go.GetComponent<HuDie_Fly>() == null) {
                        go.AddComponent<HuDie_Fly>();
                    }
                    // GetComponent returns one Collider, so only that one is destroyed if the
                    // prefab has several.
                    Collider col1 = go.GetComponent<Collider>();
                    if (col1 != null) { 
                        GameObject.Destroy(col1);
                    }
                    break;


                case SceneObjectScriptType.HuDie_Fly_Trigger:
                    if (go.GetComponent<HuDie_Fly_Trigger>() == null) {
                        go.AddComponent<HuDie_Fly_Trigger>();
                    }
                    GameUtility.ReplaceLayerInChildren(go, Layer);
                    break;





                //飞羽吊桥
                case SceneObjectScriptType.FeiYu_Brige:
                    if (go.GetComponent<FeiyuBrige>() == null) {
                        go.AddComponent<FeiyuBrige>();
                    }
                    GameUtility.ReplaceLayerInChildren(go, Layer);
                    // The bridge starts inactive. Its trigger box is still set up: size 10 by 3 by
                    // 13, centred 10 units above the pivot.
                    go.SetActive(false);
                    BoxCollider colider = go.GetComponent<BoxCollider>();
                    if (colider == null) {
                        colider = go.AddComponent<BoxCollider>();
                    }
                    colider.center = new Vector3(0, 10, 0);
                    colider.size = new Vector3(10, 3, 13);
                    colider.isTrigger = true;
                    break;

                case SceneObjectScriptType.FeiYu_Brige_Trigger:
                    if (go.GetComponent<FeiyuBrigeTrigger>() == null) {
                        go.AddComponent<FeiyuBrigeTrigger>();
                    }
                    GameUtility.ReplaceLayerInChildren(go, Layer);
                    break;
                case SceneObjectScriptType.Kun_Audio:
                    if (go.GetComponent<Kun_Audio_Player>() == null) {
                        go.AddComponent<Kun_Audio_Player>();
                    }
                    GameUtility.ReplaceLayerInChildren(go, Layer);
                    break;
 


                case SceneObjectScriptType.MainCityFlower:
                    if (go.GetComponent<MainCityFlower>() == null) {
                        go.AddComponent<MainCityFlower>();
                    }
                    break;

                case SceneObjectScriptType.MainCityFlowerTrigger:
                    if (go.GetComponent<MainCityFlowerTrigger>() == null) {
                        go.AddComponent<MainCityFlowerTrigger>();
                    }
                    GameUtility.ReplaceLayerInChildren(go, Layer);
                    break;

                case SceneObjectScriptType.TaiJiDoor:
                    // Both paths are relative to the spawned root. The Door/Door child is hidden
                    // at spawn, and its parent Door receives the obstacle trigger.
                    Transform DoorObstacleobj = go.transform.Find("Door/Door");
                    Transform DoorObstacleTriggerobj = go.transform.Find("Door");
                    if (DoorObstacleobj != null) { 
                        DoorObstacleobj.gameObject.SetActive(false);
                    }
                    if (go.GetComponent<TaiJiDoorTrigger>() == null) {
                        go.AddComponent<TaiJiDoorTrigger>();
                    }

                    // Unlike Door/Door, Door is used without a null check, so the prefab must
                    // contain it.
                    if (DoorObstacleTriggerobj.GetComponent<TaiJiDoorObstacleTrigger>() == null) {
                        DoorObstacleTriggerobj.gameObject.AddComponent<TaiJiDoorObstacleTrigger>();
                    }
                    GameUtility.ReplaceLayerInChildren(go, Layer);
                    break;
                case SceneObjectScriptType.DancerCP:
                    if (go.GetComponent<DancerCPTrigger>() == null) {
                        go.AddComponent<DancerCPTrigger>();
                    }
                    GameUtility.ReplaceLayerInChildren(go, Layer);
                    break;
               case SceneObjectScriptType.SoldierActionTrigger:
                    if (go.GetComponent<SoldierActionTrigger>() == null) {
                        go.AddComponent<SoldierActionTrigger>();
                    }
                    GameUtility.ReplaceLayerInChildren(go, Layer);
                    break;

                case SceneObjectScriptType.KunShakeAnim:
                    if (go.GetComponent<KunShakeAnim>() == null) {
                        go.AddComponent<KunShakeAnim>();
                    }
                    GameUtility.ReplaceLayerInChildren(go, Layer);
                    // This runs after the hierarchy-wide replacement so that call cannot undo it.
                    // The prefab must contain Npc_kun.
                    Transform kunTransform = go.transform.Find("Npc_kun");
                    kunTransform.gameObject.layer = LayerMask.NameToLayer("Default");
                    break;
                case SceneObjectScriptType.DancerAudioPlayer:
                    if (go.GetComponent<DancerAudioPlayer>() == null) {
                        go.AddComponent<DancerAudioPlayer>();
                    }
                    GameUtility.ReplaceLayerInChildren(go, Layer);
                    break;

                // A type with no case is still spawned and indexed, keeping the prefab's own
                // components and layer.
                default:
                    break;
            }
            // Instances are stored under their record's type, in record order.
            if (allSceneObjects.ContainsKey(data.sceneObjectScriptType)) {
                allSceneObjects[data.sceneObjectScriptType].Add(go);
            } else {
                List<GameObject> objList = new List<GameObject>();
                objList.Add(go);
                allSceneObjects.Add(data.sceneObjectScriptType,objList);
            }
        }
    }
}
