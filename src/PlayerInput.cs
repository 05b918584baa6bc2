/*
 * Provides debug hotkeys: each frame, Update polls the numeric keypad and the C and W keys. Each
 * key press fires one independent game action, such as opening a popup, sending a chat command,
 * requesting tasks, entering or leaving scenes, or playing a cutscene. Awake publishes the
 * instance through the static share field, so whichever instance wakes last is the one stored.
 * StartDramaWave and the W key both find or add an NKWaterWave on the UI camera and restart it; C
 * uses the tunable public fields and W uses fixed values. PlayCG starts the PlayCGIE coroutine and
 * first stops any earlier run through m_PlayCGCor.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Client;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using GameModule.Skill;
using TeldeRia.Client.Scene;
using DG.Tweening;
using TeldeRia.Common.EvnetSystem;
using JalraNia.TeldeRiaEngine;

/// <summary>
/// 测试操作输入
/// </summary>
public class PlayerInput : MonoBehaviour
{
    public static PlayerInput share;
    /// <summary>
    /// StartDramaWave passes these six values to NKWaterWave.Reset in declaration order.
    /// </summary>
    public float distFactor = 55.0f;//距离w系数
    public float timefactor = -25.0f;//频率w系数
    public float totalfactor = 5.0f;//波数
    public float width = 0.4f;//波长
    public float speed = 0.5f;//波速度
    public float totalTime = 4.0f;//波振动时间

    void Awake()
    {
        share = this;
    }

    public float strength;
    public int vibrato;
    public float randomness;


    private int monsterId;
    // Update is called once per frame
    void Update()
    {
        //-------------------2D   喇叭之恋弹框-------------------
        if (Input.GetKeyDown(KeyCode.Keypad0))
        {
            // A fresh trigger with ZoneID 1 is stored on the manager, map changes are stopped, and
            // then the popup is built from that same trigger.
            LaBaStateManager.Instance.m_labaTrigger = new TeldeRia.Common.Data.LaPaTrigger();
            LaBaStateManager.Instance.m_labaTrigger.ZoneID = 1;
            GlobalMethod.StopChangeMap(true);
            UISystem.Push(new LaBaPopContext(LaBaStateManager.Instance.m_labaTrigger), false);
        }

        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            // The message text is the command and the player's own name joined by one space, sent
            // with the formatted role name and an empty third argument.
            string s1 = "-finishtask";
            string s2 = PlayerInfo.GetStr(PlayerInfo.Type.Name);
            GameNetworkManager.SendChat(
        1,
        GameGlobal.FormatRoleName(GameGlobal.Data.roleData),
        string.Empty,
        s1 + " " + s2,
        JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.ChatType.TextOrSymbol,
        0,
        0);
        }

        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            TaskNode tNode = TaskManager.GetTaskNode(TaskClasses.YTLTask, 0);
            if (tNode != null)
            {
                // The copy is entered only when the first task node exists; otherwise the key does
                // nothing.
                GameNetworkManager.S_YTLEnterCopy(tNode.TargetMapCode1);
            }
        }

        if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            GameNetworkManager.S_GetYTLTask(125);
        }

        if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            GameNetworkManager.R_GetMasterTask();
        }

        if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            // Pairs the currently targeted character's Id with the player's own RoleID.
            MasterCG.InitMasterCG(TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo.Id, GameGlobal.Data.RoleID);
        }

        if (Input.GetKeyDown(KeyCode.Keypad6))
        {
            NewBeeFightMgr.Mgr.GoToNewBee();
        }

        if (Input.GetKeyDown(KeyCode.Keypad7))
        {
            NewBeeFightMgr.Mgr.LeaveNewBee();
        }

        if (Input.GetKeyDown(KeyCode.Keypad8))
        {
            // Dismounts first, then loads and spawns the cutscene at a fixed position with a 45
            // degree yaw. If the prefab lacks SwornCG, the instance is destroyed and the rest of
            // this Update, including the C and W checks, is skipped for that frame.
            HouseView.DownHorse(false);
            GameObject cgPrefab = Resources.Load("CG/SwornCG") as GameObject;
            if (cgPrefab != null)
            {
                GameObject go = Instantiate(cgPrefab);
                if (go != null)
                {
                    SwornCG cgClient = go.GetComponent<SwornCG>();
                    if (cgClient == null)
                    {
                        Destroy(go);
                        return;
                    }

                    go.transform.localPosition = new Vector3(-18.41f, -2.56f, 79.94f);
                    go.transform.localRotation = Quaternion.Euler(new Vector3(0, 45, 0));
                    cgClient.PlayCG();

                    // When the cutscene finishes, SwornPlayManager plays, and its completion
                    // callback shows two hint messages one after the other.
                    cgClient.finishAction = () =>
                    {
                        SwornPlayManager.Instance.Play(() =>
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("结拜成功"));

                            // 称号
                            HintMsgView.Hint(GameGlobal.GetLang("恭喜！你获得了称号123"));
                        });
                    };
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Keypad9))
        {
            // 加入副组 :测试
            UISystem.Push(new TeamJoinFirstFuBenContext(null, "飞洒飞洒"), false);
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            StartDramaWave();
        }


        if (Input.GetKeyDown(KeyCode.W))
        {
            NKWaterWave nkWaveDrama = GameGlobal.UICamera.gameObject.GetComponent<NKWaterWave>();
            if (nkWaveDrama == null)
            {
                nkWaveDrama = GameGlobal.UICamera.gameObject.AddComponent<NKWaterWave>();
            }
            // Uses the same find-or-add lookup as StartDramaWave, but with fixed values instead of
            // the inspector fields.
            nkWaveDrama.Reset(55f, -25f, 5f, 0.6f, 0.7f, 3f);
        }
    }

    /// <summary>
    /// 副本入场动画
    /// </summary>
    private void PlayCG()
    {
        // Stopping the earlier coroutine first keeps at most one load-and-play sequence running at
        // a time.
        if (m_PlayCGCor != null)
        {
            StopCoroutine(m_PlayCGCor);
            m_PlayCGCor = null;
        }
        m_PlayCGCor = StartCoroutine(PlayCGIE());
    }

    private IEnumerator PlayCGIE()
    {
        WaitForSeconds waitSec01 = new WaitForSeconds(0.1f);
        // The waiting indicator is hidden by the callback passed to Map01CG.Play below.
        HintMsgView.ShowNetWaiting(30, 1);
        ResourceRequest req = Resources.LoadAsync("CG/Map01CG");
        yield return req;
        GameObject cg = req.asset as GameObject;
        if (cg != null)
        {
            GameObject obj = GameObject.Instantiate(cg);
            if (obj != null)
            {
                Map01CG mapcg = obj.GetComponent<Map01CG>();
                // Playback waits until UISystem reports a normal root, checking every 0.1 seconds
                // with one reused WaitForSeconds.
                while (!UISystem.IsNormalRoot)
                    yield return waitSec01;
                mapcg.Play(() =>
                {
                    HintMsgView.HideNetWaiting();
                });
                mapcg.finishAction = () =>
                {
                    HintMsgView.Hint(GameGlobal.GetLang("剧情动画播放完成"));
                };
            }
        }
        yield return null;
    }

    private Coroutine m_PlayCGCor;

    public void StartDramaWave()
    {
        NKWaterWave nkWaveDrama = GameGlobal.UICamera.gameObject.GetComponent<NKWaterWave>();
        if (nkWaveDrama == null)
        {
            nkWaveDrama = GameGlobal.UICamera.gameObject.AddComponent<NKWaterWave>();
        }
        nkWaveDrama.Reset(distFactor, timefactor, totalfactor, width, speed, totalTime);
    }
}
