/*
 * Keeps prefab pools in the PathologicalGames pool named "Spawn" and records, by name, each prefab
 * registered through this class. Init must run first because it fetches that pool.
 * CreatePrefabPool registers a prefab once per name, preloading one instance. SpawnObj and Despawn
 * pass straight through to the pool, and CleanAllPool empties both the pool and the record.
 */
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

public class PoolManagerControll : Singleton<PoolManagerControll>{
	private SpawnPool spawnPool;
	private Dictionary<string,PrefabPool> PrefabPoolDic = new Dictionary<string,PrefabPool>();
	
	private bool waitClean = false;
	public bool WaitClean{get{return waitClean;} set {waitClean = value;} }
	public void Init(){
		spawnPool = PathologicalGames.PoolManager.Pools["Spawn"];
		WaitClean = false;
	}
	
	public void CleanAllPool(){
		// The pool is only told to clean when this class has registered at least one prefab, but
		// the record is emptied either way.
		if (PrefabPoolDic.Count > 0) {spawnPool.CleanAllPool();}
		PrefabPoolDic.Clear();
	}
	
	public bool HasePrefabPool(string prefabName){
		if (!PrefabPoolDic.ContainsKey(prefabName)) { return false;}
		return true;
	}
	
	public void CreatePrefabPool(string prefabName, Transform obj){
		if (PrefabPoolDic.ContainsKey(prefabName) || obj == null){return;}
		
		PrefabPool prefabPool = AddPrefabPool(obj,1); //创建prefab
		PrefabPoolDic.Add(prefabName,prefabPool);
	}
	
	public Transform SpawnObj(string prefabName){
		Transform prefb = spawnPool.Spawn(prefabName);
		
		// A null result is logged but still returned, so callers must check it.
		if (prefb == null) Debug.LogError(ToString() + " SpawnObj == null");
		
		return prefb;
	} 
	
	/// 增加prefab
	private PrefabPool AddPrefabPool(Transform obj, int initPrefabCount) {
		PrefabPool prefabPool = new PrefabPool(obj);
		prefabPool.preloadAmount = initPrefabCount;
		prefabPool.limitInstances = false;		
		prefabPool.cullDespawned = true; 		//剔除多余的实例
		prefabPool.cullAbove = 1;				//剔除长度为1
		prefabPool.cullDelay = 300;				//剔除时间间隔
		prefabPool.cullMaxPerPass = 5;			//一次剔除次数

		spawnPool._perPrefabPoolOptions.Add(prefabPool);
		spawnPool.CreatePrefabPool(prefabPool);
		
		return prefabPool;
	}
	
	public void Despawn(Transform obj){
		spawnPool.Despawn(obj);
	}
}
