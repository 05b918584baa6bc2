/*
 * Queues spawn events for other players and creates them in the world one at a time on a timer. It
 * also advances queued skeleton loads, instantiates preloaded resources and assigns animator
 * controllers. OnSaveOther decodes each event's role data, skips the player's team and keeps at
 * most one pending event per role id, held both in an ordered list and in a dictionary.
 * OnCheckDestroy drops a pending event. Update runs UpdateOther, which takes the head of the list
 * through OnShowOther only in the show and takeCity states, at the pace that OnChangeState sets.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Client;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.GameObjects;
using TeldeRia.Network;
using TeldeRia.Network.EventSystem;
using TeldeRia.Common;
using TeldeRia.Util;
using TeldeRia.Network.Tool;
using TeldeRia.Common.Resource;
using UnityEngine.Profiling;

public class NDKRoleSpore
{
    /// <summary>
    /// Gates the queue: OnSaveOther accepts events in every state except NoSave, while UpdateOther
    /// creates queued roles only in show and takeCity.
    /// </summary>
    public enum NDKRoleSporeState
    {
        idle,
        take,
        takeCity,
        show,
        NoSave
    }
    public enum AniControllerName
    {
        Main,
        Skill,
        Other,
        NewBee,
    }

    /// <summary>
    /// Seconds accumulated since the last queued role was shown; it is compared against
    /// _fOtherInterval.
    /// </summary>
    private float _fCurrOtherTime = 0;
    private float _fOtherInterval = 0.75f;

    /// <summary>
    /// Created on first access to Instance and never replaced afterwards.
    /// </summary>
    private static NDKRoleSpore _instance = null;
    public static NDKRoleSpore Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NDKRoleSpore();
            }
            return _instance;
        }
    }
    private NDKRoleSporeState _state = NDKRoleSporeState.idle;
    /// <summary>
    /// Only take and takeCity change the interval; the other states keep the last value. Going from
    /// take to show therefore shows one role on every frame with a positive deltaTime, and going
    /// from takeCity to show shows one about every 0.5 s.
    /// </summary>
    public void OnChangeState(NDKRoleSporeState state)
    {
        _state = state;
        //状态转换强制显示
        if (_state == NDKRoleSporeState.take)
        {
            _fOtherInterval = 0f;
        }
        else if (_state == NDKRoleSporeState.takeCity)
        {
            _fOtherInterval = 0.5f;
        }
    }

    public NDKRoleSporeState GetNDKRoleSporeState()
    {
        return _state;
    }

    //列表顺序保存
    private List<NetworkEventArgs> _lstNetEvents = new List<NetworkEventArgs>();
    //字典覆盖保存
    private Dictionary<int, NetworkEventArgs> _dicNetEvents = new Dictionary<int, NetworkEventArgs>();

    /// <summary>
    /// Returns true only when the event was queued. It returns false in NoSave, when the role data
    /// can't be decoded, or when the role is in the player's team.
    /// </summary>
    public bool OnSaveOther(NetworkEventArgs e)
    {
        if (_state == NDKRoleSporeState.take
            || _state == NDKRoleSporeState.takeCity
            || _state == NDKRoleSporeState.idle
            || _state == NDKRoleSporeState.show)
        {
            RoleData roleData = null;
            // An event carries either a parsed RoleDataMini in protoObj or raw bytes in bytesData,
            // and the same branch is repeated in OnShowOther.
            RoleDataMini roleDataMini = e.protoObj as RoleDataMini;
            if (roleDataMini == null)
            {
                roleData = DataHelper.BytesToObject<RoleData>(e.bytesData, 0, e.bytesData.Length);
            }
            else
            {
                roleData = GameGlobal.ClientDataToRoleDataMini(roleDataMini);
            }

            if (roleData != null)
            {
                if (IsMyTeam(roleData.RoleID))
                {
                    return false;
                }
                if (GameSystem.IsSameTeamWithMe(roleData.RoleID))
                {
                    return false;
                }

                // A role sent again replaces its older event and moves to the end of the list, so
                // ordering follows the latest arrival: [A1, B1] plus A2 becomes [B1, A2].
                if (!_dicNetEvents.ContainsKey(roleData.RoleID))
                {
                    _lstNetEvents.Add(e);
                    _dicNetEvents.Add(roleData.RoleID, e);
                }
                else
                {
                    NetworkEventArgs oldE = _dicNetEvents[roleData.RoleID];
                    _lstNetEvents.Remove(oldE);
                    _lstNetEvents.Add(e);
                    _dicNetEvents[roleData.RoleID] = e;
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes a role that was queued but not yet shown, so it is never created later; unknown ids
    /// are ignored.
    /// </summary>
    public void OnCheckDestroy(int id)
    {
        if (_dicNetEvents.ContainsKey(id))
        {
            _lstNetEvents.Remove(_dicNetEvents[id]);
            _dicNetEvents.Remove(id);
        }
    }

    /// <summary>
    /// Handles only the head of the queue and returns ReCreateOther's result, or true when the
    /// queue is empty or the data is null. The head is removed from the list whether creation
    /// worked or not, so a failed role is not retried.
    /// </summary>
    private bool OnShowOther()
    {
        bool ret = true;

        if (_lstNetEvents.Count > 0)
        {
            NetworkEventArgs e = _lstNetEvents[0];
            RoleData roleData = null;

            RoleDataMini roleDataMini = e.protoObj as RoleDataMini;
            if (roleDataMini == null)
            {
                roleData = DataHelper.BytesToObject<RoleData>(e.bytesData, 0, e.bytesData.Length);
            }
            else
            {
                roleData = GameGlobal.ClientDataToRoleDataMini(roleDataMini);
            }

            if (roleData != null)
            {
                // Name colour is set up from the role data before the role object is created.
                PKModeManager.Instance.AddNameColor(roleData);
                PKModeManager.Instance.ChangeNameColor(roleData);

                if (WorldSystem.Instance.RoleMgr.HasRole(roleData.RoleID))
                {
                    LogSystem.Error("角色重复");
                    ret = false;
                }
                ret = WorldSystem.Instance.ReCreateOther(roleData, false);
                if (_dicNetEvents.ContainsKey(roleData.RoleID))
                {
                    _dicNetEvents.Remove(roleData.RoleID);
                }
            }
            else
            {
                NKDebugTool.LogError("OnShowOther failed!! roledata == null!!");
                // Without role data the role id is unknown, so the dictionary entry is found by
                // reference. The break is required because removing during a foreach would make
                // the next MoveNext throw.
                foreach (KeyValuePair<int, NetworkEventArgs> kvPair in _dicNetEvents)
                {
                    if (kvPair.Value == e)
                    {
                        _dicNetEvents.Remove(kvPair.Key);
                        break;
                    }
                }
            }
            _lstNetEvents.Remove(e);

            return ret;
        }
        return true;
    }

    
    /// <summary>
    /// Outside show and takeCity the timer keeps its value rather than resetting. At 0.75 s with a
    /// deltaTime of 0.033, about 23 calls pass between roles.
    /// </summary>
    protected void UpdateOther()
    {
        if (_state == NDKRoleSporeState.show || _state == NDKRoleSporeState.takeCity)
        {
            _fCurrOtherTime += Time.deltaTime;
            if (_fCurrOtherTime > _fOtherInterval)
            {
                _fCurrOtherTime = 0f;
                bool needProcess = false;
                needProcess = OnShowOther();
            }

        }
    }

    /// <summary>
    /// A single try covers all three steps, so an exception in UpdateOther also skips skeleton and
    /// preload processing for that call. Only the stack trace is logged.
    /// </summary>
    public void Update()
    {
        try
        {
            UpdateOther();
            this._updateCachSkeletons();
            UpdatePreLoading();
        }
        catch (Exception e)
        {
            NKDebugTool.LogError("Update:" + e.StackTrace);
        }
    }

    /// <summary>
    /// Clears only the pending spawn queue and the state; the interval, the timer and the skeleton
    /// and resource caches keep their contents.
    /// </summary>
    public void OnCleanUp()
    {
        _dicNetEvents.Clear();
        _lstNetEvents.Clear();
        _state = NDKRoleSporeState.idle;
    }

    //缓存角色skeleton
    private Dictionary<string, ResourceRequest> _dicCachRoleSkeletons = new Dictionary<string, ResourceRequest>();
    /// <summary>
    /// Holds one parked instance per resource path, created by UpdatePreLoading.
    /// </summary>
    private Dictionary<string, GameObject> _dicCachResObjs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Does not load anything itself. It queues an NDKSporeAysnRes that _updateCachSkeletons
    /// advances on each Update until it reports finished.
    /// </summary>
    public void OnCreateRoleSkeleton(int id, string path, SharedGameObjectInfo info, Vector3 pos, float faceDir)
    {
        NDKSporeAysnRes aysn = new NDKSporeAysnRes();
        aysn.Init(id, path, info, pos, faceDir);
        _lstSporeRes.Add(aysn);
    }
    /// <summary>
    /// Requests stay in _dicCachRoleSkeletons after completing, and the ContainsKey check keeps a
    /// finished path from being instantiated again on later calls.
    /// </summary>
    public void UpdatePreLoading()
    {
        Dictionary<string, ResourceRequest>.Enumerator iter = _dicCachRoleSkeletons.GetEnumerator();
        while (iter.MoveNext())
        {
            string path = iter.Current.Key;
            ResourceRequest req = iter.Current.Value;

            if (req.isDone && !_dicCachResObjs.ContainsKey(path))
            {
                GameObject obj = GameObject.Instantiate(req.asset) as GameObject;
                // The instance persists across scene loads. With its CharacterController disabled,
                // it is moved to (999, 0, 0).
                GameObject.DontDestroyOnLoad(obj);
                _dicCachResObjs.Add(path, obj);
                CharacterController cc = obj.GetComponent<CharacterController>();
                if (cc != null)
                {
                    cc.enabled = false;
                }
                obj.transform.position = new Vector3(999, 0, 0);
            }
        }
    }

    private List<NDKSporeAysnRes> _lstSporeRes = new List<NDKSporeAysnRes>();

    /// <summary>
    /// Iterates backwards so RemoveAt doesn't shift entries not yet visited. A finished entry is
    /// removed on the call after it finishes, not in the same call.
    /// </summary>
    private void _updateCachSkeletons()
    {
        for (int i = _lstSporeRes.Count - 1; i >= 0; i--)
        {
            NDKSporeAysnRes res = _lstSporeRes[i];
            if (res.m_bFinished)
            {
                _lstSporeRes.RemoveAt(i);
            }
            else
            {
                res.Update();
            }
        }
    }

	//判断是不是自己队伍
	public bool IsMyTeam(int id)
	{
		// Returns true when the id matches any member's RoleID in the current team, and false when
		// there is no data or no team.
		if (GameGlobal.Data != null && GameGlobal.Data.CurrentTeamData != null)
		{
			for (int i = 0; i < GameGlobal.Data.CurrentTeamData.TeamRoles.Count; i++)
			{
				if (GameGlobal.Data.CurrentTeamData.TeamRoles != null)
				{
					TeamMemberData data = GameGlobal.Data.CurrentTeamData.TeamRoles[i];
					if (data != null)
					{
						if (id == data.RoleID)
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

    /// <summary>
    /// Each list has four entries, indexed by AniControllerName: Main 0, Skill 1, Other 2, NewBee
    /// 3.
    /// </summary>
    static readonly List<string> fs_fList = new List<string>
    {
        "Animator/FS_FS_Animator_Controller_Main.unity3d",
        "Animator/FS_FS_Animator_Controller_Skills.unity3d",
        "Animator/FS_FS_Animator_Controller_Others.unity3d",
        "Animator/FS_FS_Animator_Controller_JQ.unity3d",
    };

    static readonly List<string> fs_mList = new List<string>
    {
        "Animator/FS_CW_Animator_Controller_Main.unity3d",
        "Animator/FS_CW_Animator_Controller_Skills.unity3d",
        "Animator/FS_CW_Animator_Controller_Others.unity3d",
        "Animator/FS_CW_Animator_Controller_JQ.unity3d",
    };


    static readonly List<string> gs_fList = new List<string>
    {
        "Animator/GS_GS_Animator_Controller_Main.unity3d",
        "Animator/GS_GS_Animator_Controller_Skills.unity3d",
        "Animator/GS_GS_Animator_Controller_Others.unity3d",
        "Animator/GS_GS_Animator_Controller_JQ.unity3d",
    };


    static readonly List<string> gs_mList = new List<string>
    {
        "Animator/GS_ZT_Animator_Controller_Main.unity3d",
        "Animator/GS_ZT_Animator_Controller_Skills.unity3d",
        "Animator/GS_ZT_Animator_Controller_Others.unity3d",
        "Animator/GS_ZT_Animator_Controller_JQ.unity3d",
    };


    static readonly List<string> wa_fList = new List<string>
    {
        "Animator/ZS_ZN_Animator_Controller_Main.unity3d",
        "Animator/ZS_ZN_Animator_Controller_Skills.unity3d",
        "Animator/ZS_ZN_Animator_Controller_Others.unity3d",
        "Animator/ZS_ZN_Animator_Controller_JQ.unity3d",
    };


    static readonly List<string> wa_mList = new List<string>
    {
        "Animator/ZS_ZS_Animator_Controller_Main.unity3d",
        "Animator/ZS_ZS_Animator_Controller_Skills.unity3d",
        "Animator/ZS_ZS_Animator_Controller_Others.unity3d",
        "Animator/ZS_ZS_Animator_Controller_JQ.unity3d",
    };

    static readonly List<string> zl_fList = new List<string>
    {
        "",
        "Animator/ZL_ZL_Animator_Controller_Skills.unity3d",
        "",
        "Animator/ZL_ZL_Animator_Controller_JQ.unity3d",
    };

    /// <summary>
    /// Accepts sex 0 or 1 and occupation 0 to 3; any other value returns null. Occupation 3 returns
    /// zl_fList for both sexes. For example, sex 1 with occupation 2 gives gs_fList.
    /// </summary>
    public List<string> GetAnimatorString(int occupation, int sex)
    {
        switch (sex)
        {
            case 0:
                {
                    if (occupation == 0)
                    {
                        return wa_mList;
                    }
                    else if (occupation == 1)
                    {
                        return fs_mList;
                    }
                    else if (occupation == 2)
                    {
                        return gs_mList;
                    }
                    else if (occupation == 3)
                    {
                        return zl_fList;
                    }
                }
                break;
            case 1:
                {
                    if (occupation == 0)
                    {
                        return wa_fList;
                    }
                    else if (occupation == 1)
                    {
                        return fs_fList;
                    }
                    else if (occupation == 2)
                    {
                        return gs_fList;
                    }
                    else if (occupation == 3)
                    {
                        return zl_fList;
                    }
                }
                break;
            default:
                break;
        }
        return null;
    }

    /// <summary>
    /// Returns false when no list matches. NewBee is fetched synchronously through GetObject and
    /// applied at once. Other states register a load callback and pass obj as user data, so
    /// loadDoneFunc can find the target later; Other, for example, uses index 2.
    /// </summary>
    public bool SetAnimator(GameObject obj, int occupation, int sex, AniControllerName state)
    {
        List<string> acName = GetAnimatorString(occupation, sex);
        if (acName == null || acName.Count <= 0)
        {
            return false;
        }

        if (state == AniControllerName.Skill)
        {
            NKAssetBundleLoadMgr.Instance.OnRegistCallBack(acName[(int)state], loadDoneFunc, false, obj);
        }

        if (state == AniControllerName.NewBee)
        {
            RuntimeAnimatorController rac = (RuntimeAnimatorController)NKAssetBundleLoadMgr.Instance.GetObject(acName[(int)state], false);
            SetRuntimeAnimatorController(obj, rac);
        }
        else
        {
            NKAssetBundleLoadMgr.Instance.OnRegistCallBack(acName[(int)state], loadDoneFunc, false, obj);
        }
        return true;
    }

    /// <summary>
    /// m_sysUser returns the GameObject that SetAnimator passed in at registration.
    /// </summary>
    void loadDoneFunc(NKAssetBundleLoadRequest req)
    {
        GameObject ob = req.m_sysUser as GameObject;
        SetRuntimeAnimatorController(ob, (RuntimeAnimatorController)req.m_loadObj);
    }

    /// <summary>
    /// An object without an Animator is left unchanged and no error is reported.
    /// </summary>
    void SetRuntimeAnimatorController(GameObject obj, RuntimeAnimatorController rac)
    {
        Animator animator = obj.GetComponent<Animator>();
        if (animator != null)
        {
            animator.runtimeAnimatorController = rac;
        }
    }
}
