/*
 * Builds a fixed list of scene objects to spawn for a map. GetMapObjData clears the shared
 * ObjDataList, runs the builder for map code 1111 or 1, and returns that same dictionary. Each
 * builder calls SceneObject once per object, and SceneObject files the record under its script
 * type, so objects of one type share one list. Any other code yields an empty dictionary.
 */
using System.Collections.Generic;
using UnityEngine;


public class SceneObjDataMgr {
	

	private static SceneObjDataMgr _Instance;


	/// <summary>
	/// Shared result buffer. Each GetMapObjData call clears and refills it, so a reference returned
	/// earlier sees its contents replaced.
	/// </summary>
	public Dictionary<SceneObjectScriptType, List<MapObjData>> ObjDataList = new Dictionary<SceneObjectScriptType, List<MapObjData>>();

	public SceneObjDataMgr() { }


	public static SceneObjDataMgr Instance {
		get {
			if (_Instance == null) {
				_Instance = new SceneObjDataMgr();
			}
			return _Instance;
		}
    }


    public Dictionary<SceneObjectScriptType, List<MapObjData>> GetMapObjData(int MapCode){
        // Clearing first keeps a previous map's records out of this result. An unknown code
        // returns this dictionary empty, never null.
        ObjDataList.Clear();
        if (MapCode == 1111) {
            Map1111Obj();
        } else if (MapCode == 1) {
            Map1Obj();
        }
        return ObjDataList;
    }


    /// <summary>
    /// Under ISLowMemory only TaiJiDoor1 is added. Otherwise there are four keys, and DancerCP
    /// holds three records.
    /// </summary>
    private void Map1111Obj() {
        if (!TeldeRia.Common.Data.GameGlobal.ISLowMemory) {
            SceneObject(SceneObjectScriptType.DancerCP, "gamemodels/sceneobj/DancerCP.unity3d", new Vector3(60.21f, 71.2f, 52.24f),new Vector3(0, 190.7f, 0),Vector3.one, "DancerCP1");
            SceneObject(SceneObjectScriptType.DancerCP, "gamemodels/sceneobj/DancerCP.unity3d", new Vector3(59.68f, 71.2f, 48.77f), new Vector3(0, 190.7f, 0), Vector3.one, "DancerCP2");
            SceneObject(SceneObjectScriptType.DancerCP, "gamemodels/sceneobj/DancerCP.unity3d", new Vector3(59.06f, 71.2f, 45.26f), new Vector3(0, 190.7f, 0), Vector3.one, "DancerCP3");
            SceneObject(SceneObjectScriptType.DancerAudioPlayer, "gamemodels/sceneobj/DancerAudio.unity3d", new Vector3(59.02f, 71.2f, 48.53f), new Vector3(0,10.5f,0),Vector3.one, "DancerAudio");
        }
        SceneObject(SceneObjectScriptType.TaiJiDoor, "gamemodels/sceneobj/TaiJiDoor.unity3d", new Vector3(64.5f, 71.2f, 69.7f), new Vector3(0, 11.67f, 0), Vector3.one, "TaiJiDoor1");
        // The door above is added in both cases; this return skips only the soldier trigger.
        if (TeldeRia.Common.Data.GameGlobal.ISLowMemory) { return; }
        SceneObject(SceneObjectScriptType.SoldierActionTrigger, "gamemodels/npcparts/SoldierActionTrigger.unity3d", new Vector3(61.66f, 71.3f, 60.64f),new Vector3(0, 11.3f, 0),Vector3.one, "SoldierActionTrigger1");
    }


    private void Map1Obj() {
        SceneObject(SceneObjectScriptType.MainCityFlower, "gamemodels/sceneobj/zc_hua.unity3d", new Vector3(76.2f, 54, 108), Vector3.zero,Vector3.one,"zc_hua");
    }




    /// <summary>
    /// Rotation is kept as Euler degrees until spawn. The first record of a type creates its list,
    /// and later records append, so order within a type follows call order.
    /// </summary>
    private void SceneObject(SceneObjectScriptType type, string path, Vector3 pos, Vector3 rotation, Vector3 scale, string name) {
        MapObjData objData = new MapObjData();
        objData.sceneObjectScriptType = type;
        objData.path = path;
        objData.position = pos;
        objData.rotation = rotation;
        objData.Scale = scale;
        objData.name = name;
        if (ObjDataList.ContainsKey(objData.sceneObjectScriptType)) {
            ObjDataList[objData.sceneObjectScriptType].Add(objData);
        } else {
            List<MapObjData> list = new List<MapObjData>();
            list.Add(objData);
            ObjDataList.Add(objData.sceneObjectScriptType,list);
        }
    }

}
