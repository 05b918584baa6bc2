/*
 * Drives a close-up camera that frames either an NPC or the leader's own avatar. SetNpcCamById
 * creates the camera rig from Resources on first use, picks a culling mask for the target kind and
 * finds the target object. If an NPC object is not there yet, a timer polls the NPC resource
 * registry and retries. CamAction reparents the rig to the target, picks a post-processing profile
 * by platform and performance tier, places the camera from the NPC config table or from
 * per-occupation offsets, and turns off the main camera. SetNpcCamBack undoes this: it reattaches
 * the rig to the manager and turns the main camera back on.
 */
using DG.Tweening;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.ResManager;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Config;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Platform;
using TeldeRia.Util;
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
public class NpcCameraManage : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. InitCam and NpcCameraProtect reach the manager through it, so Awake must
    /// run before Init.
    /// </summary>
    public static NpcCameraManage Instance;

    public static Camera NpcCamera;
    /// <summary>
    /// Rig root. It stays null until InitCam runs, and Init uses that null to decide whether to
    /// create the rig.
    /// </summary>
    private Transform NpcCameraTrans;
    private PostProcessingBehaviour NpcCamPro;

    /// <summary>
    /// The rig is reattached to this transform in SetNpcCamBack. It is set in InitCam.
    /// </summary>
    private Transform CameraRoot;
    private const int huiyiMapCode = 2116;
    /// <summary>
    /// Filled by GetRoleCamPos for the player camera. They keep their earlier values, starting at
    /// 0, when there is no role data or the occupation is outside 0 to 3.
    /// </summary>
    private float roleCamRotX = 0;
    private float roleCamPosY = 0;
    private float roleCamPosZ = 0;

    int cullMask;
    /// <summary>
    /// Target id from the previous SetNpcCamById call. A different id makes CamAction play the
    /// 5-second rotation sweep.
    /// </summary>
    int lastId = 0;
    int NpcId = 0;
    GameObject npcobj;

    /// <summary>
    /// Replaced on each NPC wait in SetNpcCamera and disposed by SetNpcCamBack.
    /// </summary>
    NKTimer timer = new NKTimer("WaitNpc");
    public void Init()
    {
        if (NpcCameraTrans == null)
        {
            InitCam();
        }
    }

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Instantiates the rig prefab under this manager and tags it with NotUnloadObject. The camera
    /// stays off until CamAction enables it.
    /// </summary>
    void InitCam()
    {
        GameObject go = Resources.Load("NpcCamera/npcCameraTrans") as GameObject;
        GameObject go_Inst = GameObject.Instantiate(go);
        var tempNotUnloadObject = go_Inst.AddComponent<NotUnloadObject>();

        CameraRoot = NpcCameraManage.Instance.transform;

        go_Inst.transform.SetParent(NpcCameraManage.Instance.transform, false);
        NpcCameraTrans = go_Inst.transform;

        NpcCamera = go_Inst.transform.Find("npcCamera").GetComponent<Camera>();
        NpcCamera.enabled = false;
    }

    public void SetNpcCamById(int NpcId)
    {
        // Returns before Init and before lastId changes, so nothing happens while NPC hiding is
        // on.
        if(GameGlobal.Data.SysSetting.HideNPC)return;
        this.NpcId = NpcId;
        Init();
        // -1 selects the leader avatar. Any other value is treated as an NPC id.
        if (NpcId == -1)
        {
            SetPlayerCamera();
        }
        else
        {
            SetNpcCamera();
        }

        lastId = NpcId;
    }

    void SetPlayerCamera()
    {
        // The complement of the OR'd layer bits renders every layer except these five. This mask
        // hides Npc and keeps UIForward; the mask in SetNpcCamera does the opposite.
        cullMask = ~((1 << LayerMask.NameToLayer("Player")) //player
                        | (1 << LayerMask.NameToLayer("Monster"))
                        | (1 << LayerMask.NameToLayer("Npc"))
                        | (1 << LayerMask.NameToLayer("NoRender"))
                        | (1 << LayerMask.NameToLayer("Leader")));

        NpcCamera.cullingMask = cullMask;

        if (NKForeverCachMgr.Instance.GetLeaderAvatarModel() != null)
        {
                CamAction(NpcId ,NKForeverCachMgr.Instance.GetLeaderAvatarModel());
        }
        else
        {
            NKDebugTool.LogError("NKForeverCachMgr.Instance.GetLeaderAvatarModel()模型为空");
        }


    }

    void SetNpcCamera()
    {

        cullMask = ~((1 << LayerMask.NameToLayer("Player")) //player
                        | (1 << LayerMask.NameToLayer("Leader")) //player
                        | (1 << LayerMask.NameToLayer("Monster"))
                        | (1 << LayerMask.NameToLayer("NoRender"))
                        | (1 << LayerMask.NameToLayer("UIForward"))); // UI
        NpcCamera.cullingMask = cullMask;


        // Both WorldSystem and NPCResManager._PlayingNpcs are looked up with NpcId plus this fixed
        // offset as the key.
        NpcInfo npcInfo = WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612736 + NpcId);
        if (npcInfo != null && npcInfo.GameObj != null)//npcinfo存在，有obj
        {
            npcobj = npcInfo.GameObj;
        }
        else//npcinfo为空或没有obj
        {
            //尝试用NPCResManager得到一个npc的gameobject模型
            //有obj对应npc id

            if (NPCResManager.Instance._PlayingNpcs
                       .ContainsKey(1610612736 + NpcId))
            {
                npcobj = NPCResManager.Instance._PlayingNpcs[1610612736 + NpcId];
            }
            else
            {
                npcobj = null;
            }


            if (npcobj != null)
            {
                TeldeRia.Client.GameObjects.NpcInfo n = WorldSystem.Instance.GetCharInfoByObj(npcobj) as TeldeRia.Client.GameObjects.NpcInfo;
                if (n != null)
                {
                    NKDebugTool.LogError("npcinfo为空时拿到了obj，对应npcinfo的id为:" + n.Id);
                }
            }
            else
            {
                 NKDebugTool.LogError("npc还没被创建");
            }


            // Disposes the previous wait timer before making a new one, so a new request replaces
            // any earlier poll.
            timer.Dispose();
            timer = new NKTimer("WaitNpc");
            // Up to 200 ticks, each the length of the current frame time. At 30 fps that is 200 ×
            // 0.033 s, about 6.7 seconds. CheckNpcObj disposes the timer once the object shows up.
            timer.Times = 200;
            timer.Interval = TimeSpan.FromSeconds(Time.deltaTime);

            timer.Tick = new DispatcherTimerEventHandler(CheckNpcObj);

            timer.Start();

        }

        // npcobj may already be set by the fallback lookup. Otherwise the timer callback calls
        // CamAction later.
        if (npcobj != null)
        {
            CamAction(NpcId, npcobj);
        }


    }

    void CamAction(int id, GameObject obj)
    {
        NpcCamPro = NpcCamera.gameObject.GetComponent<PostProcessingBehaviour>();

        // iOS and macOS platforms get the iOS post-processing profile; all others get the default
        // one.
        if (PelvoNex.Platform == NKRuntimePlatform.IPhonePlayer || PelvoNex.Platform == NKRuntimePlatform.IPhoneSimulator
                                                                  || PelvoNex.Platform == NKRuntimePlatform.OSXEditor ||
                                                                  PelvoNex.Platform == NKRuntimePlatform.OSXPlayer)
        {
            NpcCamPro.profile = MainGame.currentMainGame.npcCamPro_IOS;
        }
        else
        {
            NpcCamPro.profile = MainGame.currentMainGame.npcCamPro;
        }
        

        // Post-processing starts off and is turned on only for the high tier when memory is not
        // low.
        NpcCamPro.enabled = false;
        var perType = NKPerformanceControl.PerformanceType;

        switch (perType)
        {
            case PerformanceTypes.LowUsage:
                NpcCamPro.enabled = false;
                break;
            case PerformanceTypes.ZhongUsage:
                NpcCamPro.enabled = false;
                break;
            case PerformanceTypes.HiUsage:

                if (GameGlobal.ISLowMemory)
                {
                    NpcCamPro.enabled = false;
                }
                else
                {
                    NpcCamPro.enabled = true;
                }

                break;
            default:
                break;
        }


        // Parenting the rig to the target makes the camera follow it. The rig's own local offset
        // is reset to zero at the end of this method.
        NpcCameraTrans.transform.SetParent(obj.transform);


        // Looks up the NpcId field, not the id parameter. When no row comes back, SetRoleCamByOcc
        // places the camera from role offsets.
        NPCInfoNode npcInfo = TeldeRia.Common.Manager.DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(NpcId);
        if (npcInfo != null)
        {
            NpcCamera.transform.localPosition = new Vector3(0, npcInfo.NpcCameraY, npcInfo.NpcCameraZ);
            var rotx = npcInfo.NpcCameraX;
            // A new target starts at yaw 178 and rotates linearly to 182 over 5 seconds. The same
            // target snaps straight to 182.
            if (id != lastId)
            {
                NpcCamera.transform.localRotation = Quaternion.Euler(new Vector3(rotx, 178, 0));
                NpcCamera.transform.DOLocalRotate(new Vector3(rotx, 182, 0), 5.0f).SetEase(Ease.Linear);
            }
            else
            {
                NpcCamera.transform.localRotation = Quaternion.Euler(new Vector3(rotx, 182, 0));
            }
            //上面单机引擎的npc配置表，下面是我们自己的hard code的offset.
        }
        else
        {
            SetRoleCamByOcc(NpcId);
        }

        NpcCamera.enabled = true;
		// Far clip comes from config by scene and performance tier. It stays unchanged when there
		// is no entry.
		var clippingConfig = DataTableManager.Get<ConfigClippingPlanes>().GetClippingPlaneNodeBySceneID(WorldSystem.Instance.SceneID,(int)NKPerformanceControl.PerformanceType);
        
        if(clippingConfig!=null)
            NpcCamera.farClipPlane = clippingConfig.CameraClipFar;


        // Turned off while the NPC camera renders; SetNpcCamBack turns it back on.
        GameGlobal.MainCamera.enabled = false;
        NpcCameraTrans.transform.localPosition = Vector3.zero;
        NpcCameraTrans.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Uses the same yaw rule as CamAction, with the offsets that GetRoleCamPos computes for the
    /// current role.
    /// </summary>
    void SetRoleCamByOcc(int id){
        GetRoleCamPos();

            NpcCamera.transform.localPosition = new Vector3(0, roleCamPosY, roleCamPosZ);
            if (id != lastId)
            {
                NpcCamera.transform.localRotation = Quaternion.Euler(new Vector3(roleCamRotX, 178, 0));
                NpcCamera.transform.DOLocalRotate(new Vector3(roleCamRotX, 182, 0), 5.0f).SetEase(Ease.Linear);
            }
            else
            {
                NpcCamera.transform.localRotation = Quaternion.Euler(new Vector3(roleCamRotX, 182, 0));
            }
    }


    /// <summary>
    /// Post-processing shutdown and rig reattachment happen only when all three references exist.
    /// The main camera is turned back on and the wait timer disposed in every case.
    /// </summary>
    public void SetNpcCamBack()
    {
        if (NpcCamera != null && NpcCamPro != null && NpcCameraTrans != null)
        {
            NpcCamPro.enabled = false;
            NpcCamera.enabled = false;

            if (CameraRoot != null)
            {
                NpcCameraTrans.transform.SetParent(CameraRoot);
            }

            NpcCameraTrans.transform.localScale = Vector3.one;


            

        }
        if (GameGlobal.MainCamera != null)
        {
            GameGlobal.MainCamera.enabled = true;

        }

        timer.Dispose();

    }
    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeCamEffect()
    {
        // Adds an NKWaterWave to the main camera if it lacks one, then restarts it with fixed
        // parameters.
        var waterwave = GameGlobal.MainCamera.gameObject.GetComponent<NKWaterWave>();
        if (waterwave == null)
        {
            waterwave = GameGlobal.MainCamera.gameObject.AddComponent<NKWaterWave>();
        }
        waterwave.Reset(60, -30, 1, 0.3F, 0.3F, 1.5f);
    }
    /// <summary>
    /// Timer tick. It does nothing until the NPC shows up in the registry; then it frames the NPC
    /// and disposes the timer that fired, which stops further ticks.
    /// </summary>
    private void CheckNpcObj(object sender, EventArgs args)
    {
        if (!NPCResManager.Instance._PlayingNpcs
                    .ContainsKey(1610612736 + NpcId))
        {
            return;
        }

        npcobj = NPCResManager.Instance._PlayingNpcs[1610612736 + NpcId];

        if (npcobj != null)
        {
            CamAction(NpcId, npcobj);
        }
        NKTimer timer = sender as NKTimer;
        timer.Dispose();

    }

    /// <summary>
    /// Each occupation from 0 to 3 maps to a rotation and offsets per sex. For example, occupation
    /// 2 with sex 1 gives rotX 5, Y 1.55, Z 1.9.
    /// </summary>
    void GetRoleCamPos()
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.roleData ==null)
            return;
        
        if (TeldeRia.Common.Data.GameGlobal.Data.roleData.Occupation == 0)//战士
        {
            if (GameGlobal.Data.RoleSex == 0)  //男
            {
                roleCamRotX = 10;
                roleCamPosY = 1.85f;
                roleCamPosZ = 2.2f;
            }
            else  //女
            {
                roleCamRotX = 10;
                roleCamPosY = 1.87f;
                roleCamPosZ = 2.2f;
            }
        }
        else if (TeldeRia.Common.Data.GameGlobal.Data.roleData.Occupation == 1)//法师
        {
            if (GameGlobal.Data.RoleSex == 0)  //男
            {
                roleCamRotX = 10;
                roleCamPosY = 1.85f;
                roleCamPosZ = 2.2f;
            }
            else  //女
            {
                roleCamRotX = 10;
                roleCamPosY = 1.78f;
                roleCamPosZ = 2.0f;
            }
        }
        else if (TeldeRia.Common.Data.GameGlobal.Data.roleData.Occupation == 2)//道士
        {
            if (GameGlobal.Data.RoleSex == 0)  //男
            {
                roleCamRotX = 5;
                roleCamPosY = 1.6f;
                roleCamPosZ = 1.9f;
            }
            else  //女
            {
                roleCamRotX = 5;
                roleCamPosY = 1.55f;
                roleCamPosZ = 1.9f;
            }
        }
        else if (TeldeRia.Common.Data.GameGlobal.Data.roleData.Occupation == 3)//孤影
        {
            if (GameGlobal.Data.RoleSex == 0)  //男
            {
                roleCamRotX = 10;
                roleCamPosY = 1.85f;
                roleCamPosZ = 2.2f;
            }
            else  //女
            {
                roleCamRotX = 10;
                roleCamPosY = 1.78f;
                roleCamPosZ = 2.0f;
            }
        }
    }
}
