/*
 * Plays a team sworn-brotherhood ceremony on the characters of the current team and reports back
 * through a finish callback. Play collects up to memCount members that have a loaded game object
 * and registers their speech bubbles. It then starts one PlaySworn coroutine per member, and each
 * coroutine drives that character through a timed animation sequence. The pendingSworn counter,
 * together with the local player's role id, decides when EndSworn runs, and swornEnded limits it
 * to one run per Play. needWait is shared: the bubble script sets it, and the coroutines read it
 * later to stretch the kneeling pose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Client.Kernel;
using TeldeRia.Common;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Data;
using TeldeRia.Client.GameObjects;

/// <summary>
/// Plays the sworn ceremony for up to memCount team members. Each character runs its own PlaySworn
/// coroutine; the local player's one ends the whole play, or the last one when the local player
/// takes no part.
/// </summary>
public class SwornPlayManager: MonoBehaviour{
	private static SwornPlayManager _instance;
	
	[HideInInspector]
	public bool    isPlaying;

	public bool    InPlayCG;
	public GameObject swornCGObj;
	/// <summary>
	/// Upper bound on collected members. With 0, the test i &gt; -1 skips every member, no
	/// coroutine starts, and Play ends at once through EndSworn.
	/// </summary>
	public int     memCount;

	private List<RoleInfo> listCharInfo = new List<RoleInfo>();
	private float step_time_1 = 2f;
	private float step_time_2 = 16f;
	/// <summary>
	/// How long the third kneel clip is held, as needWait - 1.5 with a floor of 2 seconds.
	/// SetSingelSpeechState overwrites it whenever it builds a script, and otherwise it keeps its
	/// last value.
	/// </summary>
	private float needWait = 10f;
	private GameObject jiubeiObj;
	/// <summary>
	/// Number of running PlaySworn coroutines plus one guard that Play holds while starting them.
	/// </summary>
	private int pendingSworn;
	/// <summary>
	/// Set by EndSworn and reset by Play, so finish runs at most once per Play.
	/// </summary>
	private bool swornEnded;
	
	/// <summary>
	/// Lazily creates a host GameObject on first access and keeps it across scene loads with
	/// DontDestroyOnLoad.
	/// </summary>
	public static SwornPlayManager Instance
	{
		get
		{
			if(_instance == null) 
			{ 
				GameObject go = new GameObject("SwornPlayManager");
				DontDestroyOnLoad(go); 
				_instance = go.AddComponent<SwornPlayManager>(); 
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// The early returns for a missing team, empty roles or a play already running do not call
	/// finish.
	/// </summary>
	public void Play(System.Action finish) 
	{
		if (GameGlobal.Data.CurrentTeamData == null)
		{
			HintMsgView.Hint(GameGlobal.GetLang("结拜Error 307"));
			StopSwornPlay();
			return;
		}
		TeamData teamData = GameGlobal.Data.CurrentTeamData;
		if (teamData == null || teamData.TeamRoles == null ||  teamData.TeamRoles.Count <= 0)
			return;
		// Blocks re-entry until the play ends and clears isPlaying.
		if (isPlaying)
			return;
		isPlaying = true;
		swornEnded = false;
		listCharInfo.Clear();
		
		// i counts only members that were actually collected, so a member without RoleInfo or
		// GameObj frees its slot. For example, with memCount 2 and members A (no object), B and C,
		// the members B and C are collected.
		int i = 0;
		foreach (TeamMemberData member in teamData.TeamRoles)
		{
			if(i > SwornPlayManager.Instance.memCount - 1)
				continue;
			RoleInfo charInfo = WorldSystem.Instance.GetRoleInfo(member.RoleID);
			if (charInfo == null)
				continue;
			if (charInfo.GameObj == null)
				continue;
			charInfo.GameObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
			listCharInfo.Add(charInfo);
			i++;
		}
		
		GlobalMethod.PlayUISound("effect_07","effect");
		
		StopCoroutine("PlaySworn");
		// A coroutine runs synchronously up to its first yield, so one that bails out at once
		// decrements pendingSworn inside this loop. This guard keeps the count above zero until
		// every coroutine has started.
		pendingSworn++;
		foreach (RoleInfo charInfo in listCharInfo)
		{
			if (charInfo == null)
				continue;
			if (charInfo.View == null)
				continue;
			// The leader's id is the bubble team key. The first call builds the shared script and
			// sets needWait before any coroutine reads it, because coroutines first read needWait
			// after 1.7 seconds of yields.
			AddRoleBubble(charInfo.GameObj.transform, teamData.LeaderRoleID, charInfo.RoleData.RoleID);
			charInfo.View.CharacterAnimationInfo.IsJieBai_1 = true;
			pendingSworn++;
			StartCoroutine(PlaySworn(finish, charInfo));
		}
		// Releases the guard. If every coroutine already finished synchronously, or none started,
		// the play ends here.
		if (--pendingSworn <= 0)
			EndSworn(finish);
			
		
	}

	/// <summary>
	/// The per-character timeline runs Tudi_01, then 0.4 s, Tudi_02, 1.3 s, Tudi_03, the computed
	/// hold, Tudi_04, 1.5 s, and then the drink clip with the cup shown for 2.8 s. After that it
	/// restores the character.
	/// </summary>
	public IEnumerator PlaySworn(System.Action finish, RoleInfo charInfo)
	{
		if(charInfo==null||charInfo.GameObj==null||charInfo.RoleData==null){
			StopCoroutine("PlaySworn");
			StopSwornPlay ();
			if (--pendingSworn <= 0)
				EndSworn(finish);
			yield break;
		}
		GlobalMethod.HideWuqi(charInfo.GameObj);
		if(charInfo.MovementStateInfo != null)
			charInfo.MovementStateInfo.SetFaceDir(0f);
		charInfo.GameObj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
		// Switches to the Other animator controller for the ceremony clips. The Skill controller
		// is restored after the cup is hidden.
		NDKRoleSpore.Instance.SetAnimator(charInfo.GameObj, charInfo.Occupation, charInfo.RoleData.RoleSex, NDKRoleSpore.AniControllerName.Other);
		// Clip names are the occupation prefix plus a suffix. An unknown occupation yields just
		// the suffix, for example "Tudi_01".
		charInfo.PlayAnimation(string.Format("{0}{1}",GetOccupationName(charInfo.Occupation), "Tudi_01"));
		yield return new WaitForSeconds(0.4f);
		charInfo.PlayAnimation(string.Format("{0}{1}",GetOccupationName(charInfo.Occupation), "Tudi_02"));
		yield return new WaitForSeconds(1.3f);
		charInfo.PlayAnimation(string.Format("{0}{1}",GetOccupationName(charInfo.Occupation), "Tudi_03"));
		// With a four-member script, needWait 18 gives 16.5 seconds. With the default 10 it gives
		// 8.5 seconds. Any needWait below 3.5 is clamped to 2 seconds.
		float time = needWait - 1.5f;
		if(time < 2f)
			time = 2f;
		yield return new WaitForSeconds(time);
		charInfo.PlayAnimation(string.Format("{0}{1}",GetOccupationName(charInfo.Occupation), "Tudi_04"));
		yield return new WaitForSeconds(1.5f);
		ShowJiubei(charInfo.Occupation, true, charInfo.GameObj, "Dummy001/Bip001/Bip001 Prop1");
		charInfo.PlayAnimation(string.Format("{0}{1}",GetOccupationName(charInfo.Occupation), "hejiu"));
		yield return new WaitForSeconds(2.8f);
		ShowJiubei(charInfo.Occupation, false, charInfo.GameObj, "Dummy001/Bip001/Bip001 Prop1");
		charInfo.View.CharacterAnimationInfo.IsJieBai_1 = false;
		NDKRoleSpore.Instance.SetAnimator(charInfo.GameObj, charInfo.Occupation, charInfo.RoleData.RoleSex, NDKRoleSpore.AniControllerName.Skill);
		// Re-enables player control as soon as the character's sequence is over.
		MainGame.currentMainGame.EnableAllControl = true;
		charInfo.PlayAnimation(string.Format("{0}{1}",GetOccupationName(charInfo.Occupation), "Bstand"));
		if (charInfo.GameObj != null){
			GlobalMethod.ShowWuqi(charInfo.GameObj);
		}
		GameSystem.StopAction(charInfo.Id, false);
		
		// Every coroutine restores its own character; the local player's one, or the last one
		// left, calls finish, clears the bubbles and ends isPlaying, once.
		pendingSworn--;
		if (charInfo.RoleData.RoleID == GameGlobal.Data.CurrentSession.RoleID || pendingSworn <= 0){
			EndSworn(finish);
		}
		Instance.InPlayCG = false;
		
		// Drops the pooled cup asset once this character's cup has been hidden.
		TeldeRiaObjectPoolMgr.Instance.DestroyPoolByName("Equip/jiubei.unity3d");
		
	}
	
	/// <summary>
	/// finish runs before Clear and while isPlaying is still true. isPlaying is cleared last, so a
	/// new Play is only accepted after the bubbles are removed.
	/// </summary>
	private void EndSworn(System.Action finish)
	{
		if (swornEnded)
			return;
		swornEnded = true;
		finish();
		Clear();
		isPlaying = false;
	}

	/// <summary>
	/// Registers a role only if it is not yet in NpcList, so a repeated call for the same role is
	/// ignored. TalkRange becomes the bubble distance.
	/// </summary>
	public void AddRoleBubble(Transform trans, int teamID, int roleID, int TalkRange = 100)
	{
		if (!SpeechBubbleManager.single.NpcList.ContainsKey(roleID))
		{
			NpcBubbleData item = new NpcBubbleData();
			item.tranNpc = trans;
			item.TalkTeam = teamID;
			item.distance = TalkRange;
			SpeechBubbleManager.single.NpcList.Add(roleID, item);
			SetSingelSpeechState(item);
		}
	}
	
	/// <summary>
	/// Builds the ceremony script only once per TalkTeam key. Later members sharing the leader key
	/// reuse it.
	/// </summary>
	public void SetSingelSpeechState(NpcBubbleData npc)
		{
			if (!SpeechBubbleManager.single.Speechlist.ContainsKey(npc.TalkTeam))
			{
				TalkTeam defaultSetting = new TalkTeam
				{
					ID = 999,
					TalkerTeam = npc.TalkTeam,
					PlayType = 1,
					ColdDown = 50,
					TreasureMap = 0
				};
				List<BubbleTalk> tempAllBubbles = new List<BubbleTalk>();	
				
				TeamData teamData = GameGlobal.Data.CurrentTeamData;
				// With no team, returns without adding a script, and needWait keeps its previous
				// value.
				if (teamData == null || teamData.TeamRoles == null ||  teamData.TeamRoles.Count <= 0)
					return;
				
				float waitTime = 1;
				// Walks team order, not the collected list, so members Play skipped for lacking an
				// object still get a line.
				for (int i = 0; i < teamData.TeamRoles.Count; i ++)
				{	
					if(i > SwornPlayManager.Instance.memCount - 1)
						continue;
					// Start times accumulate as 1 + 3·i. For i = 0, 1, 2, 3 they are 1, 4, 10 and
					// 19.
					waitTime += 3 * i;
				
					string name1 = teamData.TeamRoles[i].RoleName;
					// Each member names the next one, and the last counted member (i + 1 ==
					// memCount, or the team's last) names member 0.
					string name2 = i + 1 != memCount && i + 1 < teamData.TeamRoles.Count ? teamData.TeamRoles[i+1].RoleName : teamData.TeamRoles[0].RoleName;
					
					tempAllBubbles.Add(
						new BubbleTalk
					{
						ID = 1, 
						TalkerTeam = npc.TalkTeam, 
						TalkerType = 1, 
						TalkID = teamData.TeamRoles[i].RoleID, 
						BeginTime = waitTime, 
						EndTime = 2f,
						Bubble = string.Format(GameGlobal.GetLang("在天帝叶凡的见证之下，我【{0}】愿与【{1}】结拜为异姓兄弟，荣辱与共，誓死相随。"), name1, name2)
					});
				}
				
				// With three members, the closing lines start at 12 and 15, and needWait becomes
				// 18.
				waitTime += 2f;
				
				tempAllBubbles.Add(
					new BubbleTalk
				{
					ID = 1, 
					TalkerTeam = npc.TalkTeam, 
					TalkerType = 1, 
					TalkID = npc.TalkTeam, 
					BeginTime = waitTime, 
					EndTime = 2f,
					Bubble = GameGlobal.GetLang("从今以后，生死相托，携手进退。")
				});
				
				waitTime += 3;
				
				tempAllBubbles.Add(
					new BubbleTalk
				{
					ID = 1, 
					TalkerTeam = npc.TalkTeam, 
					TalkerType = 1, 
					TalkID = npc.TalkTeam, 
					BeginTime = waitTime, 
					EndTime = 2f,
					Bubble = GameGlobal.GetLang("若有他人欺凌我等，纵使相隔千万里，必当前往诛之！")
				});
				
				waitTime += 3;
				needWait = waitTime;
				PlotBubble plotdata = new PlotBubble(tempAllBubbles, defaultSetting);
				SpeechBubbleManager.single.Speechlist.Add(npc.TalkTeam, plotdata);
			}
	}
	
	/// <summary>
	/// Undoes the registrations by removing the leader-keyed script and each member's NpcList
	/// entry. With no current team it returns and the entries stay.
	/// </summary>
	public void Clear()
	{
		TeamData teamData = GameGlobal.Data.CurrentTeamData;
		if (teamData == null || teamData.TeamRoles == null ||  teamData.TeamRoles.Count <= 0)
			return;
		SpeechBubbleManager.single.Speechlist.Remove(teamData.LeaderRoleID);
		foreach (TeamMemberData member in teamData.TeamRoles)
		{
		SpeechBubbleManager.single.NpcList.Remove(member.RoleID);
		}
	}

	/// <summary>
	/// Maps occupations 0 to 3 to clip prefixes. Any other value gives an empty prefix.
	/// </summary>
	private string GetOccupationName(int oc)
	{
		switch (oc)
		{
		case 0:
			return "ZS_";
		case 1:
			return "FS_";
		case 2:
			return "GS_";
		case 3:
			return "ZL_";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Looks for an existing cup under the prop bone first, then the deep arm chain for occupation
	/// 3, then the matching path under the mount node "zuoqi".
	/// </summary>
	private void ShowJiubei(int indexOcc, bool isState, GameObject leader, string path = "Dummy001/Bip001/Bip001 Prop1")
	{
		if (leader == null)
		{
			return;
		}
		Transform trans = leader.transform.Find(path + "/jiubei");	
		if (trans == null && indexOcc == 3)
			trans = leader.transform.Find("Dummy001/Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 Prop1/jiubei");
		if (trans == null)
			trans = leader.transform.Find(indexOcc == 3 ? "zuoqi/Dummy001/Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 Prop1/jiubei" : "zuoqi/Dummy001/MountPoint/Dummy001/Bip001/Bip001 Prop1/jiubei");
		GameObject theObj = null;
		if (trans != null)
		{
			theObj = trans.gameObject;
		}
		// Hiding only deactivates a cup that was found and never creates one.
		if (!isState)
		{
			if (theObj != null)
			{
				theObj.gameObject.SetActive(false);
			}
			return;
		}
		else
		{
			if (theObj == null)
			{
				// Showing creates the cup through GetNewObj when none exists on the rig.
				theObj = GetNewObj(indexOcc, leader, "jiubei", string.Empty);
			}
		}
		if (theObj == null)
		{
			return;
		}
		theObj.gameObject.SetActive(true);
	}

	/// <summary>
	/// The attach point is chosen from indexOcc alone, trying the unmounted bone before the "zuoqi"
	/// mount path.
	/// </summary>
	private GameObject GetNewObj(int indexOcc, GameObject theParent, string name, string path = "")
	{
		path = "Dummy001/Bip001/Bip001 Prop1";
		if (indexOcc == 3)
		{
			path = "Dummy001/Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 Prop1";
		}
		Transform parent = theParent.transform.Find(path);	
		if (parent == null)
		{
			if (indexOcc == 3)
			{
				parent = theParent.transform.Find("zuoqi/Dummy001/Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 Prop1");
			}
			else
			{
				parent = theParent.transform.Find("zuoqi/Dummy001/MountPoint/Dummy001/Bip001/Bip001 Prop1");
			}
		}
		GameObject obj = null;

		// If the asset arrives unparented, the callback looks the attach point up again on the
		// rig, parents the cup there and zeroes its position.
		obj = GlobalMethod.AddEquip(parent, name, delegate (TeldeRia.Common.ABLoaderData resData, GameObject equip)
		{
			if (equip.transform.parent == null)
			{			
				if (indexOcc == 3)
				{
					parent = theParent.transform.Find("Dummy001/Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 Prop1");
				}
				else
				{
					parent = theParent.transform.Find("Dummy001/Bip001/Bip001 Prop1");
				}
				if (parent == null)
				{
					if (indexOcc == 3)
					{
						parent = theParent.transform.Find("zuoqi/Dummy001/Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 Prop1");
					}
					else
					{
						parent = theParent.transform.Find("zuoqi/Dummy001/MountPoint/Dummy001/Bip001/Bip001 Prop1");
					}
				}
				
				equip.transform.SetParent(parent);
				equip.transform.localPosition = Vector3.zero;
			}
			equip.transform.localRotation = Quaternion.identity;
		});

		// Resets the returned object's local transform and activates it right away, whatever the
		// load callback does later.
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		obj.SetActive(true);
		return obj;

	}
	
	
	
	/// <summary>
	/// Destroys the CG object and restores control. It does not change isPlaying, pendingSworn or
	/// running coroutines.
	/// </summary>
	public void StopSwornPlay()
	{
		if (null != swornCGObj)
		{
			Destroy(swornCGObj);
			swornCGObj = null;
		}
		MainGame.currentMainGame.EnableAllControl = true;
	}
	
}
