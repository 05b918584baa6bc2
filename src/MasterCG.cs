/*
 * Runs the master-and-student cutscene. The static InitMasterCG stores the two role IDs and gets
 * the instance it plays: the first call loads and instantiates the CG/MasterCG prefab through
 * MeltaZoLoadAysnMgr, and later calls reuse the live one. It then places the instance at a fixed
 * world position and calls PlayCG on its MasterCG component. PlayCG builds the two character
 * models under M_Pos and S_Pos, starts the Cutscene child named CG and hides the ShadowPorject
 * object. StartCG, AnimChange, StateChange and EndCG use the Animators that the model-creation
 * callbacks store, so they rely on those callbacks having run.
 */
using System;
using CinemaDirector;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;

public class MasterCG : MonoBehaviour
{
    /// <summary>
    /// Set by InitMasterCG before any loading, and matched against each TeamRoles entry's RoleID in
    /// LoadModel.
    /// </summary>
    private static int MasterID;
    private static int StudentID;
    /// <summary>
    /// The one instantiated prefab shared by the static calls. After EndCG destroys it, Unity's
    /// overloaded null comparison treats it as null, so the next InitMasterCG loads the prefab
    /// again.
    /// </summary>
    private static GameObject MasterCGGm;
    private static MasterCG masterCG;

    public Transform M_Pos;
    public Transform S_Pos;
    private GameObject ShadowPorject;
    private Cutscene CG;
    private Animator M_Anim;
    private Animator S_Anim;
    private int M_Occupation;
    private int S_Occupation;

    /// <summary>
    /// Reset to false each time PlayCG starts the cutscene and set to true when AnimChange receives
    /// index 1.
    /// </summary>
    public static bool isRmoveWuqi = false;

    public void Awake()
    {
        CG = transform.Find("CG").GetComponent<Cutscene>();
    }

    // 播放cg
    public void PlayCG()
    {
        try
        {
            // Models are built only when neither Animator exists yet, so replaying the same
            // instance reuses them; if just one is set, neither is rebuilt.
            if (null == M_Anim && null == S_Anim)
            {
                LoadModel();
            }
            if (CG != null)
            {
                LogicEvnetSystem.Publish("NpcShow", "Show");
                isRmoveWuqi = false;
                // cg_play is handed to PlayMasterCG as its callback; when it fires is decided by
                // the Cutscene.
                CG.PlayMasterCG(cg_play);
            }
            // The lookup runs only while the field is empty; any exception raised in this block is
            // logged by the catch below rather than thrown.
            if (!ShadowPorject)
            {
                ShadowPorject = GameObject.Find("ShadowPorject").gameObject;
            }
            if (ShadowPorject)
            {
                ShadowPorject.SetActive(false);
            }
        }
        catch (Exception e)
        {
            NKDebugTool.LogError("拜师失败：" + e.Message);
        } 
    }

    /// <summary>
    /// Takes the last child of M_Pos, then that child's last child, and passes it to
    /// GlobalMethod.HideWuqi; GetChild throws if either level has no children.
    /// </summary>
    void cg_play()
    {
        NKDebugTool.Log("MasterCG---Update");
        Transform tf = M_Pos.GetChild(M_Pos.childCount - 1);
        GameObject w = tf.GetChild(tf.childCount - 1).gameObject;
        GlobalMethod.HideWuqi(w);
    }

    /// <summary>
    /// With team data, the master and student are the TeamRoles entries whose RoleID equals
    /// MasterID and StudentID, and nothing is built unless both are found. Without team data, both
    /// slots get a model of the local role. Each model's callback zeroes its local rotation and
    /// stores its Animator.
    /// </summary>
    private void LoadModel()
    {
        TeamMemberData master = null;
        TeamMemberData student = null;
        if (GameGlobal.Data.CurrentTeamData != null)
        {
            if (GameGlobal.Data.CurrentTeamData.TeamRoles == null) { return; }

            foreach (var m in GameGlobal.Data.CurrentTeamData.TeamRoles)
            {
                // Because of the else-if, a role matching both IDs is taken only as master, which
                // leaves student null and stops the build below.
                if (m.RoleID == MasterID)
                {
                    master = m;
                    M_Occupation = m.Occupation;
                }
                else if (m.RoleID == StudentID)
                {
                    student = m;
                    S_Occupation = m.Occupation;
                }
            }
            if (master == null || student == null) { return; }
            //创建主控模型
            GlobalMethod.CreatePlayer3dModel(master.Occupation, master.RoleSex, master.RoleName, M_Pos, master.GoodsData, master.WingData, null, 1f, (GameObject go) =>
            {
                if (go != null)
                {
                    go.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    M_Anim = go.GetComponent<Animator>();
                    GlobalMethod.HideWuqi(M_Anim.gameObject);
                }
            }, -1, NDKRoleSpore.AniControllerName.Other);

            //创建演示模型
            GlobalMethod.CreatePlayer3dModel(student.Occupation, student.RoleSex, student.RoleName, S_Pos, student.GoodsData, student.WingData, null, 1f, (GameObject go) =>
            {
                if (go != null)
                {
                    go.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    S_Anim = go.GetComponent<Animator>();
                    GlobalMethod.HideWuqi(S_Anim.gameObject);
                }

            }, -1, NDKRoleSpore.AniControllerName.Other);
        }
        else
        {
            var rd = GameGlobal.Data.roleData;
            M_Occupation = rd.Occupation;
            S_Occupation = rd.Occupation;

            GlobalMethod.CreatePlayer3dModel(rd.Occupation, rd.RoleSex, rd.RoleName, M_Pos, rd.GoodsDataList, rd.MyWingData, null, 1f, (GameObject go) =>
            {
                if (go != null)
                {
                    go.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    M_Anim = go.GetComponent<Animator>();
                    GlobalMethod.HideWuqi(M_Anim.gameObject);
                }

            }, -1, NDKRoleSpore.AniControllerName.Other);

            GlobalMethod.CreatePlayer3dModel(rd.Occupation, rd.RoleSex, rd.RoleName, S_Pos, rd.GoodsDataList, rd.MyWingData, null, 1f, (GameObject go) =>
            {
                if (go != null)
                {
                    go.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    S_Anim = go.GetComponent<Animator>();
                    GlobalMethod.HideWuqi(S_Anim.gameObject);
                }
            }, -1, NDKRoleSpore.AniControllerName.Other);
        }
        
    }

    /// <summary>
    /// Maps occupations 0 to 3 to an animation state prefix, and any other value to an empty
    /// prefix; for occupation 2, AnimChange(1) plays GS_Tudi or GS_Shifu.
    /// </summary>
    private string GetOccupationName(int oc)
    {
        switch (oc)
        {
            case 0: return "ZS_";
            case 1: return "FS_";
            case 2: return "GS_";
            case 3: return "ZL_";
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Pushes the MasterCGContext view and switches the UI root before running HideWuqi on both
    /// models; throws if either Animator has not been stored yet.
    /// </summary>
    public void StartCG()
    {
        LogicEvnetSystem.Publish("NpcShow", "Show");
        MasterCGContext cgcontext = new MasterCGContext();
        UISystem.Push(cgcontext, false);
        UISystem.SwitchRoot(false, true);
        GlobalMethod.HideWuqi(S_Anim.gameObject);
        GlobalMethod.HideWuqi(M_Anim.gameObject);
        
    }

    /// <summary>
    /// Restores player control, stops the cutscene and shows ShadowPorject again. Destroy only
    /// takes effect at the end of the frame, so the SwitchRoot call after it still runs.
    /// </summary>
    public void EndCG()
    {
        MainGame.currentMainGame.EnableAllControl = true;
        CG.Stop();
        if (ShadowPorject)
        {
            ShadowPorject.SetActive(true);
        }
        Destroy(gameObject);
        UISystem.SwitchRoot(true, true);
    }

    /// <summary>
    /// Index 1 plays the student's Tudi state and the master's Shifu state, each prefixed by
    /// occupation; every other index does nothing.
    /// </summary>
    public void AnimChange(int index)
    {
        string masteroccupation = GetOccupationName(M_Occupation);
        string studentoccupation = GetOccupationName(S_Occupation);
        switch (index)
        {
            case 0:
                break;
            case 1:
                isRmoveWuqi = true;
                S_Anim.Play(studentoccupation + "Tudi");
                M_Anim.Play(masteroccupation + "Shifu");
                break;
        }
    }

    /// <summary>
    /// Runs HideWuqi on both models before publishing the index to UI listeners under
    /// EVE_MasterCGStateChange.
    /// </summary>
    public void StateChange(int index)
    {
        GlobalMethod.HideWuqi(S_Anim .gameObject);
        GlobalMethod.HideWuqi(M_Anim.gameObject);
        LogicEvnetSystem.Publish(LogicEventName.EVE_MasterCGStateChange, LogicEventName.GROUP_UI, index);
    }
    /// <summary>
    /// The IDs are stored first on both paths so LoadModel sees them, whether the prefab is loaded
    /// now or replayed.
    /// </summary>
    public static void InitMasterCG(int masterID,int studentID)
    {
        MasterID = masterID;
        StudentID = studentID;
        if (null == MasterCGGm)
        {
            MeltaZoLoadAysnMgr.Instance.OnRegistCallBack("CG/MasterCG", callBackMasterCgInit);
        }
        else
        {
            playCG();
        }

    }
    /// <summary>
    /// A null load result leaves MasterCGGm unset, so nothing plays and no error is logged here.
    /// </summary>
    private static void callBackMasterCgInit(MeltaZoLoadAysnReq result)
    {
        GameObject masterCGTypeObj = result.m_loadObj as GameObject;
        if (null != masterCGTypeObj)
        {
            MasterCGGm = GameObject.Instantiate(masterCGTypeObj);
            if (MasterCGGm)
            {
                playCG();
            }
        }
    }
    /// <summary>
    /// Turns off player control before playing and moves the instance to the same fixed position on
    /// every call.
    /// </summary>
    private static void playCG()
    {
        if (MasterCGGm)
        {
            MainGame.currentMainGame.EnableAllControl = false;
            LogicEvnetSystem.Publish("NpcShow", "Show");
            MasterCGGm.transform.localPosition = new Vector3(115.98f, -0.06f, 80.21f);
            masterCG = MasterCGGm.GetComponent<MasterCG>();
            masterCG.PlayCG();
        }
        else
        {
            NKDebugTool.LogError("MasterCG初始化失败");
        }
    }

    /// <summary>
    /// Restores player control whenever the object is destroyed, as EndCG also does.
    /// </summary>
    void OnDestroy()
    {
        MainGame.currentMainGame.EnableAllControl = true;
    }

}
