/*
 * Runs a short scripted pet scene on the pet object it is attached to. Init hides the main UI and
 * the player's own pet. It then places this pet and the monsters from config, and starts the
 * animation, rotation and effect tasks. The three effects load asynchronously, and their task
 * starts only once all three have arrived. Update drives the tasks on a fixed timeline: the
 * monsters die at 5 s, and at 9 s OnFinish reports the task to the server, removes everything it
 * made and restores the hidden UI and pet.
 */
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

public class PetDramaView : MonoBehaviour
{
	private float _totalDuration;

	private Animator _petAnimator;

	private PetAnimationTask _animationTask;

	private PetRotationTask _rotationTask;

	private PetEffectTask _effectTask;

	/// <summary>
	/// Three slots, each filled into a fixed index by its own load callback, so the load order does
	/// not matter.
	/// </summary>
	private GameObject[] _effectList;

	private GameObject _monsterObj;

	/// <summary>
	/// Keeps the "Die" animation from being played again on later frames.
	/// </summary>
	private bool _isMonsterDie;

	private List<GameObject> _monsterList = new List<GameObject>();

	private List<Vector3> _monsterPosList = new List<Vector3>();

	private List<float> _monsterDegreeYList = new List<float>();

	private Vector3 _petPos;

	private int _taskId;

	private float _petDegreeY;

	/// <summary>
	/// Counts effects that loaded with a non-null object; the effect task starts when it reaches 3.
	/// </summary>
	private int _loadedEffectNum;

	/// <summary>
	/// InitPos must run before InitPetObj and InitMonsters, which read the positions it fills. The
	/// UI hide, pet hide, sealed-area call and canSingleFinger change are all undone in OnFinish.
	/// </summary>
	public void Init(int taskId)
	{
		this._taskId = taskId;
		LogicEvnetSystem.Publish("setShow", "MainUIView", new object[]
		{
			false,
			UIType.MainUI
		});
		if (WorldSystem.Instance.PetSelf != null && WorldSystem.Instance.PetSelf.GameObj != null)
		{
			WorldSystem.Instance.PetSelf.GameObj.SetActive(false);
		}
		this.InitPos();
		this.InitPetObj();
		this.InitMonsters();
		this.InitAnimationTask();
		this.InitRotationTask();
		this.InitEffectTask();
		GameGlobal.HideInSealedArea(false, true, true);
		MainGame.currentMainGame.canSingleFinger = false;
	}

	private void InitAnimationTask()
	{
		// Uses the same 2, 2.5 and 2 second durations as the effect list, so each effect runs
		// beside one state; the Animator is taken from this object.
		List<string> animationNames = new List<string>();
		animationNames.Add("Stand");
		animationNames.Add("Attack03");
		animationNames.Add("Attack02");
		List<float> durations = new List<float>();
		durations.Add(2f);
		durations.Add(2.5f);
		durations.Add(2f);
		this._animationTask = new PetAnimationTask();
		this._animationTask.m_petAnimator = base.transform.gameObject.GetComponent<Animator>();
		this._animationTask.SetAnimationList(animationNames, durations);
		this._animationTask.StartTask();
	}

	private void InitRotationTask()
	{
		// Both lists stay empty, so StartTask computes no rate and the rotation task's Update
		// returns at once.
		List<Quaternion> targetRotations = new List<Quaternion>();
		List<float> durations = new List<float>();
		this._rotationTask = new PetRotationTask();
		this._rotationTask.m_petObj = base.transform.gameObject;
		this._rotationTask.SetTargeList(targetRotations, durations);
		this._rotationTask.StartTask();
	}

	private void InitEffectTask()
	{
		this._effectList = new GameObject[3];
		NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/pangding_xuexing.unity3d", delegate(NKAssetBundleLoadRequest obj)
		{
			NKPoolObject nkpoolObject = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("CommonObjPool", obj.m_path, obj.m_loadObj as GameObject, -1f, false, NKPoolObject.PoolHideType.disable);
			GameObject effectObj = nkpoolObject.m_object;
			if (effectObj != null)
			{
				// Slot 0 is parented to the main camera so it stays in view, while slots 1 and 2
				// are parented to the pet and follow it.
				effectObj.transform.SetParent(GameGlobal.MainCamera.transform);
				effectObj.transform.localPosition = new Vector3(0f, -2.4f, 18f);
				effectObj.transform.localScale = Vector3.one;
				effectObj.transform.localRotation = new Quaternion(0f, 180f, 0f, 1f);
				effectObj.SetActive(false);
				this._effectList[0] = effectObj;
				this._loadedEffectNum++;
				// If any load yields a null object, the count never reaches 3 and no effect plays.
				if (this._loadedEffectNum == 3)
				{
					this.PostLoadEffect();
				}
			}
		}, false, null, false);
		NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/pangding_xuli.unity3d", delegate(NKAssetBundleLoadRequest obj)
		{
			NKPoolObject nkpoolObject = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("CommonObjPool", obj.m_path, obj.m_loadObj as GameObject, -1f, false, NKPoolObject.PoolHideType.disable);
			GameObject effectObj = nkpoolObject.m_object;
			if (effectObj != null)
			{
				effectObj.transform.SetParent(base.transform);
				effectObj.transform.localPosition = new Vector3(0f, 1f, 0f);
				effectObj.transform.localScale = Vector3.one;
				effectObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
				effectObj.SetActive(false);
				this._effectList[1] = effectObj;
				this._loadedEffectNum++;
				if (this._loadedEffectNum == 3)
				{
					this.PostLoadEffect();
				}
			}
		}, false, null, false);
		NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/pangding_shifang_1.unity3d", delegate(NKAssetBundleLoadRequest obj)
		{
			NKPoolObject nkpoolObject = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("CommonObjPool", obj.m_path, obj.m_loadObj as GameObject, -1f, false, NKPoolObject.PoolHideType.disable);
			GameObject effectObj = nkpoolObject.m_object;
			if (effectObj != null)
			{
				effectObj.transform.SetParent(base.transform);
				effectObj.transform.localPosition = Vector3.zero;
				effectObj.transform.localScale = Vector3.one;
				effectObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
				effectObj.SetActive(false);
				this._effectList[2] = effectObj;
				this._loadedEffectNum++;
				if (this._loadedEffectNum == 3)
				{
					this.PostLoadEffect();
				}
			}
		}, false, null, false);
	}

	private void InitPos()
	{
		// Each entry is "x,z,yDegrees", separated by '|'. The first entry is the pet and each
		// further one adds a monster. For example, "10,20,90|12,22,180" places the pet at x 10, z
		// 20 facing 90°, and one monster at x 12, z 22 facing 180°. An empty value leaves the pet
		// at zero with no monsters. A malformed number makes float.Parse throw.
		string valueByName = DataTableManager.Get<ConfigSystemParams>().GetValueByName("PetDramaPoints");
		if (valueByName != string.Empty)
		{
			string[] points = valueByName.Split(new char[]
			{
				'|'
			});
			string[] coords = points[0].Split(new char[]
			{
				','
			});
			float x = float.Parse(coords[0]);
			float z = float.Parse(coords[1]);
			this._petDegreeY = float.Parse(coords[2]);
			this._petPos = this.CalculatePos(x, z);
			for (int i = 1; i < points.Length; i++)
			{
				coords = points[i].Split(new char[]
				{
					','
				});
				float monsterX = float.Parse(coords[0]);
				float monsterZ = float.Parse(coords[1]);
				this._monsterPosList.Add(this.CalculatePos(monsterX, monsterZ));
				// Angles are added in the same order as the positions, so both lists share
				// indices.
				this._monsterDegreeYList.Add(float.Parse(coords[2]));
			}
		}
	}

	/// <summary>
	/// Runs once, from whichever load callback brings the count to 3; the list follows slot order,
	/// not load order.
	/// </summary>
	private void PostLoadEffect()
	{
		List<GameObject> effects = new List<GameObject>();
		effects.Add(this._effectList[0]);
		effects.Add(this._effectList[1]);
		effects.Add(this._effectList[2]);
		List<float> durations = new List<float>();
		durations.Add(2f);
		durations.Add(2.5f);
		durations.Add(2f);
		this._effectTask = new PetEffectTask();
		this._effectTask.SetEffectList(effects, durations);
		this._effectTask.StartTask();
	}

	private void InitPetObj()
	{
		// Scaled to 1.5 and put on the Monster layer, like the spawned monsters.
		base.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		base.transform.localPosition = this._petPos;
		base.transform.localRotation = Quaternion.Euler(0f, this._petDegreeY, 0f);
		base.transform.gameObject.layer = LayerMask.NameToLayer("Monster");
		base.transform.gameObject.SetActive(true);
	}

	private void InitMonsters()
	{
		// int.Parse throws if the parameter is missing or not a number; an unknown ID loads
		// nothing and the scene runs with no monsters.
		int monsterID = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("PetDramaMonsterID"));
		if (DataTableManager.Get<ConfigMonsters>().MonsterXmlNode.ContainsKey(monsterID))
		{
			string path = string.Format("Monster/{0}", DataTableManager.Get<ConfigMonsters>().MonsterXmlNode[monsterID].ResName);
			NKAssetBundleLoadMgr.Instance.OnRegistCallBack(path, delegate(NKAssetBundleLoadRequest obj)
			{
				this._monsterObj = (obj.m_loadObj as GameObject);
				this.MonsterLoaderCallBack();
			}, false, null, false);
		}
	}

	/// <summary>
	/// Makes one copy of the loaded prefab per configured position, and none when there are no
	/// positions; OnMonstersDie and OnFinish read the list later.
	/// </summary>
	private void MonsterLoaderCallBack()
	{
		for (int i = 0; i < this._monsterPosList.Count; i++)
		{
			GameObject monster = UnityEngine.Object.Instantiate<GameObject>(this._monsterObj);
			monster.transform.localPosition = this._monsterPosList[i];
			monster.transform.localScale = Vector3.one;
			monster.transform.localRotation = Quaternion.Euler(0f, this._monsterDegreeYList[i], 0f);
			monster.layer = LayerMask.NameToLayer("Monster");
			monster.SetActive(true);
			this._monsterList.Add(monster);
		}
	}

	private Vector3 CalculatePos(float x, float z)
	{
		// The height is sampled from the terrain at (x, z), so the config gives only ground
		// coordinates.
		return new Vector3(x, GameSystem.Instance.SampleTerrainHeight(x, z), z);
	}

	private void Update()
	{
		if (this._animationTask != null)
		{
			this._animationTask.Update();
		}
		if (this._rotationTask != null)
		{
			this._rotationTask.Update();
		}
		if (this._effectTask != null)
		{
			this._effectTask.Update();
		}
		// The timeline counts from the first Update, not from the effect loads. The Destroy in
		// OnFinish ends Update calls after that frame, so the finish at 9 s runs once.
		this._totalDuration += Time.deltaTime;
		if (_totalDuration >= 5.0 && !this._isMonsterDie)
		{
			this.OnMonstersDie();
		}
		if (_totalDuration >= 9.0)
		{
			this.OnFinish();
		}
	}

	private void OnMonstersDie()
	{
		for (int i = 0; i < this._monsterList.Count; i++)
		{
			// Each monster prefab needs an Animator with a "Die" state, otherwise GetComponent
			// returns null and this throws.
			this._monsterList[i].GetComponent<Animator>().Play("Die");
		}
		this._isMonsterDie = true;
	}

	private void OnFinish()
	{
		// The payload is "roleID:taskId", for example "1001:7", sent under the pet drama task
		// command.
		string strJson = string.Format("{0}:{1}", GameGlobal.Data.roleData.RoleID, this._taskId);
		GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, strJson, (int)TCPServerCmds.CMD_SPR_PETDRAMA_TASK));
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
		if (WorldSystem.Instance.PetSelf != null && WorldSystem.Instance.PetSelf.GameObj != null)
		{
			WorldSystem.Instance.PetSelf.GameObj.SetActive(true);
		}
		// Undoes the sealed-area hide and the single-finger block set in Init.
		GameGlobal.QuitSealedArea();
		MainGame.currentMainGame.canSingleFinger = true;
		UnityEngine.Object.Destroy(base.transform.gameObject);
	}
}
