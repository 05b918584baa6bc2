using System;
using System.Collections.Generic;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Network.Core;
using UnityEngine;
using UIFramework;

/// <summary>
/// Scripted pet scene: the pet plays its attack animations, monsters die at 5 seconds, and at 9
/// seconds the task is reported and everything is torn down.
/// </summary>
public class PetDramaView : MonoBehaviour
{
	private float _totalDuration;

	private Animator _petAnimator;

	private PetAnimationTask _animationTask;

	private PetRotationTask _rotationTask;

	private PetEffectTask _effectTask;

	private GameObject[] _effectList;

	private GameObject _monsterObj;

	private bool _isMonsterDie;

	private List<GameObject> _monsterList = new List<GameObject>();

	private List<Vector3> _monsterPosList = new List<Vector3>();

	private List<float> _monsterDegreeYList = new List<float>();

	private Vector3 _petPos;

	private int _taskId;

	private float _petDegreeY;

	private int _loadedEffectNum;

	/// <summary>
	/// Hides the main UI and the player's real pet for the length of the scene. OnFinish restores
	/// both.
	/// </summary>
	public void Init(int taskId)
	{
		this._taskId = taskId;
		LogicEvnetSystem.Publish("setShow", "MainUIView", new object[]
		{
			false,
			UIType.MainUI
		});
		bool flag = WorldSystem.Instance.PetSelf != null && WorldSystem.Instance.PetSelf.GameObj != null;
		if (flag)
		{
			WorldSystem.Instance.PetSelf.GameObj.SetActive(false);
		}
		// InitPos must run before InitPetObj, which reads _petPos and _petDegreeY, and before
		// monsters load, which read the position lists.
		this.InitPos();
		this.InitPetObj();
		this.InitMonsters();
		this.InitAnimationTask();
		this.InitRotationTask();
		this.InitEffectTask();
		GameGlobal.HideInSealedArea(false, true, true);
		MainGame.currentMainGame.canSingleFinger = false;
	}

	/// <summary>
	/// Stand for 2 seconds, Attack03 for 2.5, then Attack02 for 2. These timings match the effect
	/// durations in PostLoadEffect, so the animations and effects stay in step.
	/// </summary>
	private void InitAnimationTask()
	{
		List<string> list = new List<string>();
		list.Add("Stand");
		list.Add("Attack03");
		list.Add("Attack02");
		List<float> list2 = new List<float>();
		list2.Add(2f);
		list2.Add(2.5f);
		list2.Add(2f);
		this._animationTask = new PetAnimationTask();
		this._animationTask.m_petAnimator = base.transform.gameObject.GetComponent<Animator>();
		this._animationTask.SetAnimationList(list, list2);
		this._animationTask.StartTask();
	}

	/// <summary>
	/// The lists are empty, so the rotation task starts but never rotates anything.
	/// </summary>
	private void InitRotationTask()
	{
		List<Quaternion> list = new List<Quaternion>();
		List<float> list2 = new List<float>();
		this._rotationTask = new PetRotationTask();
		this._rotationTask.m_petObj = base.transform.gameObject;
		this._rotationTask.SetTargeList(list, list2);
		this._rotationTask.StartTask();
	}

	/// <summary>
	/// Loads three effects asynchronously. The effect task starts only after all three callbacks
	/// succeed, in any order. If any effect fails to load, its slot stays null and the effects
	/// never play.
	/// </summary>
	private void InitEffectTask()
	{
		this._effectList = new GameObject[3];
		NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/pangding_xuexing.unity3d", delegate(NKAssetBundleLoadRequest obj)
		{
			NKPoolObject nkpoolObject = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("CommonObjPool", obj.m_path, obj.m_loadObj as GameObject, -1f, false, NKPoolObject.PoolHideType.disable);
			GameObject gameObject = nkpoolObject.m_object;
			bool flag = gameObject == null;
			if (!flag)
			{
				gameObject.transform.SetParent(GameGlobal.MainCamera.transform);
				gameObject.transform.localPosition = new Vector3(0f, -2.4f, 18f);
				gameObject.transform.localScale = Vector3.one;
				// This is a raw quaternion, not Euler angles. Unity normalises it, so it is not a
				// 180 degree turn.
				gameObject.transform.localRotation = new Quaternion(0f, 180f, 0f, 1f);
				gameObject.SetActive(false);
				this._effectList[0] = gameObject;
				this._loadedEffectNum++;
				bool flag2 = this._loadedEffectNum == 3;
				if (flag2)
				{
					this.PostLoadEffect();
				}
			}
		}, false, null, false);
		NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/pangding_xuli.unity3d", delegate(NKAssetBundleLoadRequest obj)
		{
			NKPoolObject nkpoolObject = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("CommonObjPool", obj.m_path, obj.m_loadObj as GameObject, -1f, false, NKPoolObject.PoolHideType.disable);
			GameObject gameObject = nkpoolObject.m_object;
			bool flag = gameObject == null;
			if (!flag)
			{
				gameObject.transform.SetParent(base.transform);
				gameObject.transform.localPosition = new Vector3(0f, 1f, 0f);
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
				gameObject.SetActive(false);
				this._effectList[1] = gameObject;
				this._loadedEffectNum++;
				bool flag2 = this._loadedEffectNum == 3;
				if (flag2)
				{
					this.PostLoadEffect();
				}
			}
		}, false, null, false);
		NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/pangding_shifang_1.unity3d", delegate(NKAssetBundleLoadRequest obj)
		{
			NKPoolObject nkpoolObject = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("CommonObjPool", obj.m_path, obj.m_loadObj as GameObject, -1f, false, NKPoolObject.PoolHideType.disable);
			GameObject gameObject = nkpoolObject.m_object;
			bool flag = gameObject == null;
			if (!flag)
			{
				gameObject.transform.SetParent(base.transform);
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
				gameObject.SetActive(false);
				this._effectList[2] = gameObject;
				this._loadedEffectNum++;
				bool flag2 = this._loadedEffectNum == 3;
				if (flag2)
				{
					this.PostLoadEffect();
				}
			}
		}, false, null, false);
	}

	/// <summary>
	/// PetDramaPoints format is "x,z,degY|x,z,degY|...". The first entry places the pet and each
	/// later entry places one monster. The Y value is taken from the terrain.
	/// </summary>
	private void InitPos()
	{
		string valueByName = DataTableManager.Get<ConfigSystemParams>().GetValueByName("PetDramaPoints");
		// If the value is empty, the pet stays at the origin and no monsters spawn. Any malformed
		// number throws from float.Parse.
		bool flag = valueByName != string.Empty;
		if (flag)
		{
			string[] array = valueByName.Split(new char[]
			{
				'|'
			});
			string[] array2 = array[0].Split(new char[]
			{
				','
			});
			float x = float.Parse(array2[0]);
			float z = float.Parse(array2[1]);
			this._petDegreeY = float.Parse(array2[2]);
			this._petPos = this.CalculatePos(x, z);
			for (int i = 1; i < array.Length; i++)
			{
				array2 = array[i].Split(new char[]
				{
					','
				});
				float x2 = float.Parse(array2[0]);
				float z2 = float.Parse(array2[1]);
				this._monsterPosList.Add(this.CalculatePos(x2, z2));
				this._monsterDegreeYList.Add(float.Parse(array2[2]));
			}
		}
	}

	private void PostLoadEffect()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(this._effectList[0]);
		list.Add(this._effectList[1]);
		list.Add(this._effectList[2]);
		List<float> list2 = new List<float>();
		list2.Add(2f);
		list2.Add(2.5f);
		list2.Add(2f);
		this._effectTask = new PetEffectTask();
		this._effectTask.SetEffectList(list, list2);
		this._effectTask.StartTask();
	}

	private void InitPetObj()
	{
		base.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		base.transform.localPosition = this._petPos;
		base.transform.localRotation = Quaternion.Euler(0f, this._petDegreeY, 0f);
		base.transform.gameObject.layer = LayerMask.NameToLayer("Monster");
		base.transform.gameObject.SetActive(true);
	}

	private void InitMonsters()
	{
		// Throws if the parameter is not an integer. An unknown monster ID means no monsters load.
		int monsterID = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("PetDramaMonsterID"));
		bool flag = DataTableManager.Get<ConfigMonsters>().MonsterXmlNode.ContainsKey(monsterID);
		if (flag)
		{
			string path = string.Format("Monster/{0}", DataTableManager.Get<ConfigMonsters>().MonsterXmlNode[monsterID].ResName);
			NKAssetBundleLoadMgr.Instance.OnRegistCallBack(path, delegate(NKAssetBundleLoadRequest obj)
			{
				this._monsterObj = (obj.m_loadObj as GameObject);
				this.MonsterLoaderCallBack();
			}, false, null, false);
		}
	}

	private void MonsterLoaderCallBack()
	{
		for (int i = 0; i < this._monsterPosList.Count; i++)
		{
			// Spawns one monster per configured point, using the loaded prefab.
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._monsterObj);
			gameObject.transform.localPosition = this._monsterPosList[i];
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localRotation = Quaternion.Euler(0f, this._monsterDegreeYList[i], 0f);
			gameObject.layer = LayerMask.NameToLayer("Monster");
			gameObject.SetActive(true);
			this._monsterList.Add(gameObject);
		}
	}

	private Vector3 CalculatePos(float x, float z)
	{
		return new Vector3(x, GameSystem.Instance.SampleTerrainHeight(x, z), z);
	}

	/// <summary>
	/// Timings are measured from the first frame: monsters die at 5 seconds and the scene finishes
	/// at 9. OnFinish destroys this object, so it runs only once.
	/// </summary>
	private void Update()
	{
		bool flag = this._animationTask != null;
		if (flag)
		{
			this._animationTask.Update();
		}
		bool flag2 = this._rotationTask != null;
		if (flag2)
		{
			this._rotationTask.Update();
		}
		bool flag3 = this._effectTask != null;
		if (flag3)
		{
			this._effectTask.Update();
		}
		this._totalDuration += Time.deltaTime;
		bool flag4 = _totalDuration >= 5.0 && !this._isMonsterDie;
		if (flag4)
		{
			this.OnMonstersDie();
		}
		bool flag5 = _totalDuration >= 9.0;
		if (flag5)
		{
			this.OnFinish();
		}
	}

	private void OnMonstersDie()
	{
		for (int i = 0; i < this._monsterList.Count; i++)
		{
			this._monsterList[i].GetComponent<Animator>().Play("Die");
		}
		this._isMonsterDie = true;
	}

	private void OnFinish()
	{
		// The packet body is "roleID:taskId", sent as command 2523.
		string strJson = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, this._taskId);
		GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, strJson, 2523));
		// Destroying a null slot from an effect that failed to load is tolerated by Unity.
		for (int i = this._effectList.Length - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(this._effectList[i]);
		}
		for (int j = this._monsterList.Count - 1; j >= 0; j--)
		{
			UnityEngine.Object.Destroy(this._monsterList[j]);
		}
		LogicEvnetSystem.Publish("setShow", "MainUIView", new object[]
		{
			true,
			UIType.MainUI
		});
		bool flag = WorldSystem.Instance.PetSelf != null && WorldSystem.Instance.PetSelf.GameObj != null;
		if (flag)
		{
			WorldSystem.Instance.PetSelf.GameObj.SetActive(true);
		}
		GameGlobal.QuitSealedArea();
		MainGame.currentMainGame.canSingleFinger = true;
		UnityEngine.Object.Destroy(base.transform.gameObject);
	}
}
