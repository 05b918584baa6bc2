/*
 * Keeps static maps from logic object id to scene GameObject, to shared info and to pending
 * dead-monster records, plus the player's own id, all emptied by init. CreateGameObject stores the
 * info at once and registers a monster's scene object later from a bundle callback, or hands other
 * ids to the role skeleton loader, so for a while an id has info but no object. Tick advances the
 * world and then destroys dead objects whose delay has run out. The notice methods turn a
 * GameObject back into its id with IdOf, a scan of the object map that gives -1 for anything
 * unregistered.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Util;
using UnityEngine;

namespace TeldeRia.Client.Kernel
{
    /// <summary>
    /// The engine side of the world: the scene object of each logic object id with its shared
    /// info, the player's own object, and the notices the skill system sends to the game logic.
    /// </summary>
    public class GameSystem
    {
        /// <summary>
        /// Single shared instance; the maps are static, so any instance would read and write the
        /// same data.
        /// </summary>
        public static readonly GameSystem Instance = new GameSystem();
        public static readonly object SyncLock = new object();

        /// <summary>
        /// An entry can outlive its GameObject, so readers check the stored object against null
        /// before using it.
        /// </summary>
        private static readonly Dictionary<int, GameObject> objects = new Dictionary<int, GameObject>();
        private static readonly Dictionary<int, SharedGameObjectInfo> infos = new Dictionary<int, SharedGameObjectInfo>();
        private static readonly Dictionary<int, DeadObject> deadObjects = new Dictionary<int, DeadObject>();
        /// <summary>
        /// Stays -1 until MarkPlayerSelf, so PlayerSelf and PlayerSelfInfo look up -1 and find
        /// nothing before then.
        /// </summary>
        private static int playerSelfId = -1;

        private class DeadObject
        {
            public long DeadTime;
            public long ReleaseTime;
            public MonsterNode Monster;
        }

        private IGameNetworkManager networkManager;

        /// <summary>
        /// Falls back to the GameNetworkManager singleton whenever no manager has been set or it
        /// was set to null.
        /// </summary>
        public IGameNetworkManager NetworkManager { get { return networkManager ?? Singleton<GameNetworkManager>.Instance; } set { networkManager = value; } }

        /// <summary>
        /// Returns null while the player id is unset or its object has not been registered yet.
        /// </summary>
        public GameObject PlayerSelf { get { return GetGameObject(playerSelfId); } }

        public SharedGameObjectInfo PlayerSelfInfo { get { return GetSharedGameObjectInfoById(playerSelfId); } }

        #region Objects

        /// <summary>
        /// Only the references are dropped: Destroy is not called here, so scene objects still
        /// alive are no longer tracked by this class.
        /// </summary>
        public static void init()
        {
            objects.Clear();
            infos.Clear();
            deadObjects.Clear();
            playerSelfId = -1;
        }

        // Runs the world's logic tick and removes the dead objects whose release time has passed.
        public static void Tick()
        {
            WorldSystem.Instance.Tick();
            long now = TimeManager.GetCorrectLocalTime();
            // The loop walks a copy because DestroyGameObject removes from deadObjects, which
            // would otherwise break the enumeration.
            foreach (KeyValuePair<int, DeadObject> dead in new List<KeyValuePair<int, DeadObject>>(deadObjects))
            {
                // For example, a monster that died at 10000 with a release time of 3000 is removed
                // on the first tick where now is 13000 or later.
                if (now - dead.Value.DeadTime >= dead.Value.ReleaseTime)
                {
                    DestroyGameObject(dead.Key);
                }
            }
        }

        // The object of a logic object is loaded asynchronously; RememberGameObject registers it.
        public static void CreateGameObject(int id, string model, SharedGameObjectInfo info, Vector3 pos, float dir)
        {
            // The id and info are stored before loading starts, so info lookups already work while
            // the model is still loading.
            info.m_ActorId = id;
            infos[id] = info;
            NpcInfo npc = WorldSystem.Instance.GetNpcInfo(id);
            // Only an NpcInfo that carries a monster node takes the bundle path; roles, plain NPCs
            // and unknown ids all go to the skeleton loader below.
            if (npc != null && npc.m_monsterNode != null)
            {
                // A monster's model is its own bundle (Monster/ResName), placed where the monster stands.
                TeldeRia.Common.Resource.NKAssetBundleLoadMgr.Instance.OnRegistCallBack(StringUtils.substitute("Monster/{0}.unity3d", model), req =>
                {
                    GameObject obj = UnityEngine.Object.Instantiate(req.m_loadObj) as GameObject;
                    obj.transform.position = pos;
                    // dir is in radians; for example, pi/2 turns the object 90 degrees about y.
                    obj.transform.rotation = Quaternion.Euler(0, RadianToDegree(dir), 0);
                    // Until this runs, GetGameObject(id) returns null even though the info is
                    // already stored.
                    Instance.RememberGameObject(id, obj, info);
                    // In the client-side fight (the beginner stage) the client runs the monster's state machine.
                    if (NDKSporeMgr.Instance.m_bUseClientFight)
                    {
                        AIMonsterMachineMgr.Instance.OnCreatMonsterStg(npc);
                    }
                });
                return;
            }
            NDKRoleSpore.Instance.OnCreateRoleSkeleton(id, model, info, pos, dir);
        }

        public void RememberGameObject(int id, GameObject obj, SharedGameObjectInfo info)
        {
            // Replaces any earlier object for the id without destroying it; a null info keeps the
            // info already stored.
            objects[id] = obj;
            if (info != null)
            {
                infos[id] = info;
            }
        }

        // The player's own object stays over scene loads (WorldSystem.ClearScene keeps its view).
        public static void MarkPlayerSelf(int id)
        {
            playerSelfId = id;
            // The object is read through PlayerSelf here, so the id must already be registered by
            // RememberGameObject.
            UnityEngine.Object.DontDestroyOnLoad(Instance.PlayerSelf);
        }

        public static void DestroyGameObject(int id)
        {
            GameObject obj;
            // Unity's Destroy takes effect at the end of the frame, but the maps below are cleared
            // now, so lookups miss at once.
            if (objects.TryGetValue(id, out obj) && obj != null)
            {
                UnityEngine.Object.Destroy(obj);
            }
            // All three maps are cleared even when no object was found, so a leftover info or dead
            // record is removed too.
            objects.Remove(id);
            infos.Remove(id);
            deadObjects.Remove(id);
        }

        public GameObject GetGameObject(int id)
        {
            GameObject obj;
            // A destroyed object compares equal to null under Unity's equality, so a stale entry
            // reads as missing.
            return objects.TryGetValue(id, out obj) && obj != null ? obj : null;
        }

        public bool ExistGameObject(GameObject obj)
        {
            // ContainsValue scans every entry, so the cost grows with the number of objects.
            return obj != null && objects.ContainsValue(obj);
        }

        public SharedGameObjectInfo GetSharedGameObjectInfoById(int id)
        {
            SharedGameObjectInfo info;
            infos.TryGetValue(id, out info);
            return info;
        }

        public SharedGameObjectInfo GetSharedGameObjectInfo(GameObject obj)
        {
            // A null or unregistered object maps to id -1 and so, normally, to no info.
            return GetSharedGameObjectInfoById(IdOf(obj));
        }

        private static int IdOf(GameObject obj)
        {
            if (obj != null)
            {
                // Linear search: the cost grows with the object count and is paid by every notice
                // below.
                foreach (KeyValuePair<int, GameObject> pair in objects)
                {
                    if (pair.Value == obj)
                    {
                        return pair.Key;
                    }
                }
            }
            return -1;
        }

        // A dead monster stays for releaseTime milliseconds from deadTime, then Tick removes it.
        public void AddDeadGameObject(int id, long deadTime, long releaseTime, MonsterNode monster)
        {
            // A second call for the same id replaces the earlier record, restarting its delay from
            // the new deadTime.
            deadObjects[id] = new DeadObject { DeadTime = deadTime, ReleaseTime = releaseTime, Monster = monster };
        }

        /// <summary>
        /// This lookup and the three after it forward to WorldSystem's own records, not to the maps
        /// here.
        /// </summary>
        public RoleInfo GetRoleInfo(int id)
        {
            return WorldSystem.Instance.GetRoleInfo(id);
        }

        public NKCharacterInfo GetAutoFightInfo(int id)
        {
            return WorldSystem.Instance.GetAutoFightInfo(id);
        }

        public NpcInfo GetNPCInfo(int id)
        {
            return WorldSystem.Instance.GetNpcInfo(id);
        }

        public PetsInfo GetRolePetInfo(int roleId)
        {
            return WorldSystem.Instance.GetRolePetInfo(roleId);
        }

        public static bool IsSameTeamWithMe(int roleId)
        {
            TeamData team = GameGlobal.Data.CurrentTeamData;
            // False when there is no team or no role list; otherwise true if any member has this
            // role id.
            return team != null && team.TeamRoles != null && team.TeamRoles.Exists(r => r.RoleID == roleId);
        }

        public static void UpdateGameObjectLocalPosition(int id, float x, float y, float z)
        {
            GameObject obj = Instance.GetGameObject(id);
            if (obj != null)
            {
                // Sets localPosition, which equals the world position only for an object without a
                // parent.
                obj.transform.localPosition = new Vector3(x, y, z);
            }
        }

        // x, z on the ground.
        public static void UpdateGameObjectLocalPosition2D(int id, float x, float z)
        {
            // The height is sampled at the target x and z, so the object lands on the ground found
            // there, or at 0 when there is none.
            UpdateGameObjectLocalPosition(id, x, Instance.SampleTerrainHeight(x, z), z);
        }

        // A dash: the object moves straight to the place.
        public static void SprintPosition(int id, float x, float y, float z)
        {
            // Same as UpdateGameObjectLocalPosition: an instant set with no interpolation.
            UpdateGameObjectLocalPosition(id, x, y, z);
        }

        public static void SetGameObjectVisible(int id, bool visible)
        {
            GameObject obj = Instance.GetGameObject(id);
            if (obj != null)
            {
                // SetActive(false) also stops its components' updates and hides its children.
                obj.SetActive(visible);
            }
        }

        // The ground height under (x, z): the first collider hit from above, else 0.
        public float SampleTerrainHeight(float x, float z)
        {
            bool found;
            return SampleTerrainHeight(x, z, out found);
        }

        // found: whether there is ground under (x, z).
        public float SampleTerrainHeight(float x, float z, out bool found)
        {
            RaycastHit hit;
            // The ray starts at height 1000 and runs 2000 down, so ground between 1000 and -1000
            // is found. For example, ground at 12.5 returns 12.5; with nothing there the result is
            // 0 and found is false.
            found = Physics.Raycast(new Vector3(x, 1000f, z), Vector3.down, out hit, 2000f);
            return found ? hit.point.y : 0f;
        }

        public static Transform FindChildRecursive(Transform parent, string name)
        {
            if (parent == null)
            {
                return null;
            }
            // Transform.Find checks direct children first and also accepts slash-separated paths;
            // only after that does the search go deeper.
            Transform found = parent.Find(name);
            if (found != null)
            {
                return found;
            }
            // The search is depth-first in child order, so with duplicate names the first match in
            // that order wins.
            foreach (Transform child in parent)
            {
                found = FindChildRecursive(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public void CleanChildEffect(Transform parent)
        {
            if (parent == null)
            {
                return;
            }
            // Destroy takes effect at the end of the frame, so the children being walked do not
            // change during the loop; parent itself stays.
            foreach (Transform child in parent)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        // The water splash under the player.
        public void OnDestroyShuihua()
        {
            GameObject player = PlayerSelf;
            // The whole player hierarchy is searched, but only the first object named shuihua is
            // removed.
            Transform splash = player == null ? null : FindChildRecursive(player.transform, "shuihua");
            if (splash != null)
            {
                UnityEngine.Object.Destroy(splash.gameObject);
            }
        }

        public static void SendMessage(string objName, string method, object arg, bool requireReceiver)
        {
            // GameObject.Find matches only active objects by name and scans the scene on each
            // call.
            GameObject obj = GameObject.Find(objName);
            if (obj != null)
            {
                // With requireReceiver set and no such method on the object, Unity logs an error
                // instead of ignoring the call.
                obj.SendMessage(method, arg, requireReceiver ? SendMessageOptions.RequireReceiver : SendMessageOptions.DontRequireReceiver);
            }
        }

        public static void PublishGameEvent(string name, string group, params object[] args)
        {
            LogicEvnetSystem.Publish(name, group, args);
        }

        public static void PlaySound(int id, string path, float dir)
        {
            GameObject obj = Instance.GetGameObject(id);
            NetAudioSrc src = obj == null ? null : obj.GetComponent<NetAudioSrc>() ?? obj.AddComponent<NetAudioSrc>();
            // Nothing plays while the game audio setting is switched off.
            if (src != null && !GameGlobal.Data.SysSetting.CloseGameAudio)
            {
                src.PlayAudio(path);
            }
        }

        #endregion

        #region Movement

        // Walks the player to (x, y) in thousandths of a unit (a route's NKPoint).
        public void SetLeaderDestinationImpl(int x, int y)
        {
            // For example, (12500, -3000) becomes (12.5, -3.0); the second value is used as z.
            SetLeaderDestinationImpl(x * 0.001f, y * 0.001f);
        }

        // Walks the player to (x, z) in world units (a point's Vector3).
        public void SetLeaderDestinationImpl(float x, float z)
        {
            GameObject player = PlayerSelf;
            Agent agent = player == null ? null : player.GetComponent<Agent>();
            if (agent != null)
            {
                // y comes from the ground sample, so the destination follows the terrain at the
                // target.
                agent.SetDestination(new Vector3(x, SampleTerrainHeight(x, z), z));
            }
        }

        public void StopLeader()
        {
            GameObject player = PlayerSelf;
            Agent agent = player == null ? null : player.GetComponent<Agent>();
            if (agent != null)
            {
                // The second argument is false here; StopAction passes its keepAnimation in that
                // place.
                agent.Stop(true, false);
            }
        }

        public static void StopAction(int id, bool keepAnimation)
        {
            GameObject obj = Instance.GetGameObject(id);
            Agent agent = obj == null ? null : obj.GetComponent<Agent>();
            if (agent != null)
            {
                agent.Stop(true, keepAnimation);
            }
        }

        // The joystick's input: a push walks the player toward its heading, a release (no move) stops it; the server is
        // told each move (from, to, walking) and its end, in thousandths of a unit.
        public void SetJoystickInfo(GestureArgs args)
        {
            GameObject player = PlayerSelf;
            // Joystick input is ignored until the player object carries an Agent.
            Agent agent = player == null ? null : player.GetComponent<Agent>();
            if (agent == null)
            {
                return;
            }
            if (args.airWelGamePosX == 0f && args.airWelGamePosY == 0f)
            {
                agent.Stop(true, false);
                // The facing sent is the y rotation truncated to whole degrees; for example, 271.8
                // becomes 271.
                TeldeRia.Client.Network.TCPGameManager.Instance.SpriteMoveEnd(ServerPoint(player.transform.position), (int)player.transform.eulerAngles.y);
                return;
            }
            // towards is in radians with 0 along +z; for example, towards = pi/2 gives a step of
            // (1, 0, 0).
            Vector3 step = new Vector3(Mathf.Sin(args.towards), 0f, Mathf.Cos(args.towards));
            // The length of the stick offset sets how far ahead the target lies; for example,
            // offsets (3, 4) put it 5 units away.
            Vector3 target = player.transform.position + step * new Vector2(args.airWelGamePosX, args.airWelGamePosY).magnitude;
            target.y = SampleTerrainHeight(target.x, target.z);
            agent.SetDestination(target);
            TeldeRia.Client.Network.TCPGameManager.Instance.SpriteMoveTo(ServerPoint(player.transform.position), ServerPoint(target), (int)GPetActions.Walk, (int)ExtActionTypes.EXTACTION_NONE);
        }

        private static NKPoint ServerPoint(Vector3 position)
        {
            // Casting truncates toward zero, so 1.2345 becomes 1234 and -0.0009 becomes 0; y is
            // dropped.
            return new NKPoint((int)(position.x * 1000f), (int)(position.z * 1000f));
        }

        /// <summary>
        /// Uses Unity's constants, so pi radians gives 180 degrees; Deg2Rad below is the reverse.
        /// </summary>
        public static float RadianToDegree(float radian)
        {
            return radian * Mathf.Rad2Deg;
        }

        public static float Deg2Rad(float degree)
        {
            return degree * Mathf.Deg2Rad;
        }

        #endregion

        #region Animation

        private static Animator AnimatorOf(GameObject obj)
        {
            return obj == null ? null : obj.GetComponentInChildren<Animator>();
        }

        // The animator state of an animation type: its name without "AT_".
        public string GetAnimationNameByType(GameObject obj, Animation_Type type)
        {
            // A member named AT_Run would give Run; Replace removes every occurrence of AT_, not
            // only a leading one.
            return type.ToString().Replace("AT_", string.Empty);
        }

        public static bool CheckHasAni(GameObject obj, string name)
        {
            Animator animator = AnimatorOf(obj);
            // Only layer 0 is checked, by the hash of the state name.
            return animator != null && animator.HasState(0, Animator.StringToHash(name));
        }

        public static void PlayMecAnimator(int id, string name, float crossTime, bool restart)
        {
            Animator animator = AnimatorOf(Instance.GetGameObject(id));
            if (animator != null)
            {
                // Layer 0. restart starts the state at normalized time 0; otherwise Unity's
                // default offset of negative infinity is passed.
                animator.CrossFade(name, crossTime, 0, restart ? 0f : float.NegativeInfinity);
            }
        }

        public static void SetMecAnimationSpeed(int id, float speed)
        {
            Animator animator = AnimatorOf(Instance.GetGameObject(id));
            if (animator != null)
            {
                // Scales playback of every state on the animator: 1 is normal speed and 0 freezes
                // it.
                animator.speed = speed;
            }
        }

        #endregion

        #region Notices to the game logic

        /// <summary>
        /// Shorthand for the shared notification object, read on every call.
        /// </summary>
        private static GameLogicNotification Logic { get { return GameLogicNotification.Instance; } }

        public static void NotifyGameStartSkill(GameObject obj, SkillCategory category, NKCharacterInfo target, int dir)
        {
            // With no target, the position sent is the caster's own; dir is passed on unchanged.
            Vector3 pos = target != null ? target.Pos : obj.transform.position;
            Logic.OnGameStartSkill(IdOf(obj), category, pos.x, pos.y, pos.z, dir);
        }

        public static void NotifyGameStopSkill(GameObject obj, int skillId)
        {
            Logic.OnGameStopSkill(IdOf(obj), skillId);
        }

        public static void NotifyGameBreakSkill(GameObject obj, SkillCategory category)
        {
            Logic.OnGameBreakSkill(IdOf(obj), category);
        }

        public static void NotifyGameChangeAttack(GameObject obj, SkillCategory category)
        {
            Logic.OnChangeAttack(IdOf(obj), category);
        }

        // canPush: 1 when the move may push the player aside.
        public static void NotifyGameMoveControlStart(GameObject obj, int skillId, bool isSkill, int canPush)
        {
            // 0 gives false and any other value gives true.
            NotifyGameMoveControlStart(obj, skillId, isSkill, canPush != 0);
        }

        public static void NotifyGameMoveControlStart(GameObject obj, int skillId, bool isSkill, bool canPush = true)
        {
            SharedGameObjectInfo info = Instance.GetSharedGameObjectInfo(obj);
            if (info != null)
            {
                // The flags are set before the notice; an unregistered object still sends the
                // notice, with id -1.
                info.IsGameMoveControl = true;
                info.m_CanPush = canPush;
            }
            Logic.OnGameControlMoveStart(IdOf(obj), skillId, isSkill);
        }

        public static void NotifyGameMoveControlFinish(GameObject obj, int skillId, bool isSkill)
        {
            SharedGameObjectInfo info = Instance.GetSharedGameObjectInfo(obj);
            if (info != null)
            {
                info.IsGameMoveControl = false;
                // Finishing always restores pushing, whatever value the start set.
                info.m_CanPush = true;
            }
            Logic.OnGameControlMoveStop(IdOf(obj), skillId, isSkill);
        }

        public static void NotifyGameAnimationStart(GameObject obj, bool isSkill = false)
        {
            SharedGameObjectInfo info = Instance.GetSharedGameObjectInfo(obj);
            if (info != null)
            {
                // Exactly one of the skill and impact flags is set: isSkill true marks a skill
                // animation, false an impact one.
                info.IsGameAnimation = true;
                info.IsSkillGameAnimation = isSkill;
                info.IsImpactGameAnimation = !isSkill;
            }
        }

        public static void NotifyGameAnimationFinish(GameObject obj, bool isSkill = false)
        {
            SharedGameObjectInfo info = Instance.GetSharedGameObjectInfo(obj);
            if (info != null)
            {
                // All three flags are cleared, whichever kind of animation started.
                info.IsGameAnimation = false;
                info.IsSkillGameAnimation = false;
                info.IsImpactGameAnimation = false;
            }
        }

        public static void NotifyGameRemoveSkillBreakSection(GameObject obj, int skillId, int breakType)
        {
            Logic.OnGameRemoveSkillBreakSection(IdOf(obj), skillId, breakType);
        }

        // The object moves as the skill script drives it, without the logic's path.
        public static void NotifyGameSimulateMove(GameObject obj)
        {
            SharedGameObjectInfo info = Instance.GetSharedGameObjectInfo(obj);
            if (info != null)
            {
                // Only IsGameMoveControl is set here; m_CanPush keeps its value.
                info.IsGameMoveControl = true;
            }
            Logic.OnGameSimulateMove(IdOf(obj));
        }

        // The summons of obj that carry the sign release skillId.
        public static void NotifyGameSonsReleaseSkill(GameObject obj, int sign, int skillId)
        {
            Logic.OnGameSonsReleaseSkill(IdOf(obj), sign, skillId);
        }

        public static void NotifyGameDestroyObj(GameObject obj)
        {
            // The object itself is neither destroyed nor removed from the maps here.
            Logic.OnGameDestroyObj(IdOf(obj));
        }

        public static void NotifyGameDestroySummonObject(GameObject obj)
        {
            Logic.OnGameDestroySummonObject(IdOf(obj));
        }

        public static void LogicLog(string format, params object[] args)
        {
            // Formatting happens in NKDebugTool, so a bad format string throws there.
            NKDebugTool.LogFormat(format, args);
        }

        public static void LogicErrorLog(string format, params object[] args)
        {
            NKDebugTool.LogErrorFormat(format, args);
        }

        #endregion
    }
}
