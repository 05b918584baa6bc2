/*
 * Drives a skill test scene from an immediate-mode GUI: Awake sets up game systems and cameras,
 * Update ticks the game, and OnGUI buttons fill a fake session, load scene 1, spawn test players
 * and monsters near the local player and make a monster cast a skill. The session role and every
 * spawned entity take ids from one counter, so none collide.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TeldeRia.Client;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using System;
using TeldeRia.Common;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Entity;
using UnityEngine;

public class SkillTestGameLogic : MonoBehaviour {
    public Camera MainCamera;
    public Camera UICamera;
    public Camera UIForwardCamera;

    /// <summary>
    /// Ids of added test players; only the count is read here, in the hebingTex toggle label.
    /// </summary>
    private LinkedList<int> roleIDs = new LinkedList<int>();

    /// <summary>
    /// GenNextId hands out 500000, 500001 and so on in call order.
    /// </summary>
    private int m_NextId = 500000;

    private string RoleIDStr = "10001";

    private string MonsterIDStr = "1";
    /// <summary>
    /// Id of the last spawned monster; zero means none yet and hides the skill button.
    /// </summary>
    private int MonsterID;

	// Use this for initialization
	void Awake () {
            RoleIDStr = "10001";
            MonsterIDStr = "1";
            NKDateTime.Init();
            GameSystem.init();
            InitData();

            GameGlobal.BackgroundAudio43D = gameObject.AddComponent<NetAudioSrc>();

            // -1 is Unity's SleepTimeout.NeverSleep, keeping the screen on.
            Screen.sleepTimeout = -1;

            WorldSystem.Instance.LoadGameConfigAB(() =>
                { 
                });
        }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        GameGlobal.MainCamera = MainCamera;
        GameGlobal.UICamera = UICamera;
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    private void UIInit()
    {
        UISystem.Destroy();
        UISystem.Create();
    }
	
    #region 临时数据

    bool bGameInitCompleted;

    private int GenNextId()
    {
        int nextId = m_NextId;
        m_NextId++;
        return nextId;
    }
    private IEnumerator LoadData()
    {
        // Adding 0.5 per frame takes 200 frames from 0 to 100 before the login view is pushed.
        while (testPercent < 100)
        {
            testPercent += 0.5f;
            LoadingGameView.SetPercent(testPercent, 0);
            yield return null;
        }
        UISystem.Push(new LoginContext(), false);
    }
    float testPercent = 0f;


    #endregion

	// Update is called once per frame
	void Update () {
            GameSystem.Tick();
        }

    #region OnGUI处理
    void OnGUI()
    {
        try
        {
            RoleIDStr = GUI.TextField(new Rect(120, 10, 100, 50), RoleIDStr);
            GUI.TextField(new Rect(200, 10, 100, 50), MainGame.fps + "");

            // int.Parse throws on text that is not a whole number; the catch rethrows it, so later
            // controls are not drawn that pass.
            int roleID = int.Parse(RoleIDStr);

            if (GUI.Button(new Rect(0, 10, 100, 50), "模拟启动 "))
            {
                // Fills the session by hand: the field's number becomes the occupation, position
                // and life are set directly, and the server time offset is zeroed and marked
                // loaded.
                GameGlobal.Data.CurrentSession.RoleID = GenNextId();
                GameGlobal.Data.CurrentSession.roleData = new RoleData();
                GameGlobal.Data.CurrentSession.roleData.Occupation = roleID;
                GameGlobal.Data.CurrentSession.roleData.PosX = 60000;
                GameGlobal.Data.CurrentSession.roleData.PosY = 80000;
                GameGlobal.Data.CurrentSession.roleData.LifeV = 60000;
                GameGlobal.Data.CurrentSession.roleData.MaxLifeV = 60000;
                WorldSystem.Instance.IsSkillTest = true;
                WorldSystem.Instance.IsWaitRoomServerConnect = true;
                TimeManager.LocalTimeSubServerTime = 0;
                TimeManager.LoadedServerTime = true;
                WorldSystem.Instance.LoadScene(1, 60000, 80000, 0, () =>
                {

                });
            }

            if (GUI.Button(new Rect(0, 100, 100, 50), "添加测试角色"))
            {
                System.Random r = new System.Random();
                RoleData data = new RoleData();
                data.RoleID = GenNextId();
                data.LifeV = 1000;
                data.MaxLifeV = 1000;
                data.Level = 1;

                Vector3 pos = GameSystem.Instance.PlayerSelf.transform.position;

                // Positions are kept in thousandths of a unit: with pos.x 5 and a roll of -3
                // (range -10 to 9), PosX is 2000, and SetPosition below divides by 1000 again.
                data.PosX = (int)((r.Next(-10, 10) + pos.x) * 1000.0f);
                data.PosY = (int)((r.Next(-10, 10) + pos.z + 3) * 1000.0f);

                data.Occupation = r.Next(0, 2);
                var roleid = data.Occupation;
                // Each check sees the already-mapped value, and 10001 to 10003 match none of 0 to
                // 2, so occupation 0 gives 10001 and 1 gives 10002.
                roleid = (roleid == 0 ? 10001 : roleid);
                roleid = (roleid == 1 ? 10002 : roleid);
                roleid = (roleid == 2 ? 10003 : roleid);
                var role = WorldSystem.Instance.CreateRole(data.RoleID, roleid, data.Level,data.RoleSex);
                role.RoleData = data;
                // Height is sampled from the terrain at that x/z spot.
                role.MovementStateInfo.SetPosition(data.PosX / 1000.0f, GameSystem.Instance.SampleTerrainHeight(data.PosX / 1000.0f, data.PosY / 1000.0f), data.PosY / 1000.0f);
                role.MovementStateInfo.SetFaceDir(Mathf.PI * 0.5f);
                EntityManager.Instance.CreateOtherPlayerSelfView(data, data.RoleID);
                roleIDs.AddLast(data.RoleID);
            }

            WorldSystem.Instance.hebingTex = GUI.Toggle(new Rect(150, 100, 100, 50), WorldSystem.Instance.hebingTex, "合并贴图" + roleIDs.Count);


            MonsterIDStr = GUI.TextField(new Rect(120, 200, 100, 50), MonsterIDStr);

            int monsterId = int.Parse(MonsterIDStr);

            if (GUI.Button(new Rect(0, 200, 100, 50), "添加怪"))
            {
                MonsterData data = new MonsterData();
                data.RoleID = GenNextId();
                data.LifeV = 1000;
                data.MaxLifeV = 1000;
                data.Level = 1;
                data.MonsterLevel = 1;
                data.ExtensionID = monsterId;

                Vector3 pos = GameSystem.Instance.PlayerSelf.transform.position;

                // The monster spawns 3 units past the player on z, with no random offset.
                data.PosX = (int)(pos.x * 1000.0f);
                data.PosY = (int)((pos.z + 3) * 1000.0f);

                WorldSystem.Instance.CreateMonsterEntity(data);
                MonsterID = data.RoleID;
            }
            if (MonsterID != 0)
            {
                if (GUI.Button(new Rect(0, 280, 100, 50), "怪物释放技能"))
                {
                    NpcInfo npcInfo = WorldSystem.Instance.GetNpcInfo(MonsterID);
                    if (npcInfo.SkillStateInfo.GetAllSkill().Count > 0)
                    {
                        // Next's upper bound is exclusive, so the index stays inside the skill
                        // list.
                        var skillInfo = npcInfo.SkillStateInfo.GetAllSkill()[
                            Helper.Random.Next(0, npcInfo.SkillStateInfo.GetAllSkill().Count)];
                        npcInfo.SkillController.ForceStartSkill(skillInfo.SkillId, null);
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            throw e;
        }
    }
    #endregion
}
