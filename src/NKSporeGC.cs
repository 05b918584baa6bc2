/*
 * Resets client scene, UI, audio and guide state when a scene is deep-cleared, and holds handlers
 * that take a GameObject passed as a plain object. OnDeepClearScene clears its state directly,
 * then starts loadEmptyFirst, which clears some of it at once and the rest after a half-second
 * wait. The other handlers cast their argument and act only on the components or nearby colliders
 * of that object.
 */
using UnityEngine;
using System.Collections;
using TeldeRia.Util;
using TeldeRia.Client.Scene;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class NKSporeGC : MonoBehaviour
{

	/// <summary>
	/// Tick before which ShakeCameraAtDramaFish ignores calls; it starts at 0, so the first call
	/// always runs.
	/// </summary>
	private long targetShakeTime = 0;

	public void OnDeepClearScene()
	{
		NKRolesSpore.Instance.OnClear();
		WorldSystem.Instance.enableMutiChangeMap = true;

		UISystem.guideManager.gameObject.SetActive(false);
		UISystem.guideManager.ClearCheckNodesFromHead(-1);

		// 死亡界面；
		if(!UISystem.IsUIOpen(UIFramework.UIType.DieView, true))
			DieView.SetCameraColorToGray(false);
		HintMsgView.SetDying(false);

		SpeechBubbleManager.single.HideAutoFight();
		SpeechBubbleManager.single.DistroySpeechBubble(false);

		LogicEvnetSystem.Publish("HideXunlu","Showxunlu");

		// Passing true makes the coroutine wait 0.5 s before it resets the guide config and hides
		// the extra chat view, so those two steps run after this method has returned.
		StartCoroutine(loadEmptyFirst(true));
	}


	
	/// <summary>
	/// With the default false there is no yield, so every step runs inside the StartCoroutine call.
	/// </summary>
	IEnumerator loadEmptyFirst(bool bselector = false)
	{
		CMDView.roleName = string.Empty;

		GameGlobal.BackgroundAudio43D.StopPlay();

		// 本地角色重置
		RoleSelectorView.lastReceiveKeepAliveTick = -1 ;
		
		if(bselector)
			yield return new WaitForSeconds(0.5f);

		
		DataTableManager.Get<ConfigGuide>().ResetAll();
		MainUIView.ShowExtraChatView(false);
	}
	
	public void OnPlayGame()
	{
		// The early return also skips the drug or equipment popup refresh below.
		if(!GameGlobal.IsRoleExist())
			return ;
		// A value of zero or less starts the new-player fight; any positive value runs the drama
		// callback instead.
		if(GameGlobal.Data.roleData.NewPlayerStoryEnd<=0)
		{
			NewBeeFightMgr.Mgr.Init();	
		}
		else
		{
			DramaManager.Share.InvokeCallBack();
		}

		GlobalMethod.RefreshDrugOrEquipPopup();
	}

	public void AddLookAtCamera(object obj)
	{
		GameObject go = obj as GameObject;
		go.transform.TryGetComponent<LookAtMainCamera>(true);
	}

	public void AddEffectOrder(object obj)
	{
		GameObject go = obj as GameObject;
		if (go != null)
		{
			// An existing UIEffectOrder is refreshed rather than a second one being added.
			UIEffectOrder order = go.GetComponent<UIEffectOrder>();
			if (order != null)
			{
				order.Refresh();
			}
			else
			{
				go.AddComponent<UIEffectOrder>();
			}
		}
	}

	public void ShakeCameraAtDramaFish(object obj)
	{
		long time = TimeManager.GetCorrectLocalTimeTick();

		if(targetShakeTime > time)
			return;

		// A call at tick T blocks every call before T + 6000, and the window is set even if obj is
		// not a GameObject.
		targetShakeTime = time + 6000L;

		GameObject go = obj as GameObject;
		if(null != go)
		{
			// Only colliders within 3 units of the object are checked, and each whose name
			// contains the text gets the Hit animation.
			Collider[] objList = Physics.OverlapSphere(go.transform.position, 3.0f);
			if(null != objList && objList.Length>0)
			{
				for(int i = 0; i < objList.Length; i++)
				{
					Collider item = objList[i];
					if(item.gameObject.name.Contains("bianfuyu"))
					{
						Animator animator = item.GetComponent<Animator>();
						animator.CrossFade("Hit", 0.1f);
					}
				}
			}
		}
	}

	public void DestroyRoleInfoDisplay(object obj)
	{
		GameObject go = obj as GameObject;
		if(null != go)
		{
			// Only these four tags lose their RoleInfoDisplay, and other tags are left unchanged.
			switch (go.tag)
			{
				case "Leader":
				case "LeaderPet":
				case "OtherPet":
				case "Other":
					RoleInfoDisplay info_display = go.GetComponent<RoleInfoDisplay>();
					if(info_display)
					{					
						Destroy(info_display);
					}
					break;
			}
		}
	}
}
