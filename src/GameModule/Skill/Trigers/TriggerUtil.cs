using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using ScriptableData;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// Helpers the skill triggers share: target search, hit-state parsing, node lookup, the
    /// camera lock one trigger at a time may hold, and hit ids.
    /// </summary>
    public static class TriggerUtil
    {
        public const int CAMERA_CONTROL_FAILED = -1;

        private static int s_CameraControlId = CAMERA_CONTROL_FAILED;
        private static int s_NextCameraControlId = 0;
        private static long s_NextHitCountId = 0;

        public static float ConvertToSecond(long ms)
        {
            return ms / 1000.0f;
        }

        /// <summary>
        /// Takes (true) or gives back (false) the camera; taking it while another trigger holds
        /// it fails. followPlayer tells whether the camera keeps following the player meanwhile.
        /// </summary>
        public static int ControlCamera(bool isControl, bool followPlayer = true)
        {
            if (!isControl)
            {
                s_CameraControlId = CAMERA_CONTROL_FAILED;
                return CAMERA_CONTROL_FAILED;
            }
            if (s_CameraControlId != CAMERA_CONTROL_FAILED)
                return CAMERA_CONTROL_FAILED;
            s_CameraControlId = ++s_NextCameraControlId;
            return s_CameraControlId;
        }

        public static bool IsControledCamera(int controlId)
        {
            return controlId != CAMERA_CONTROL_FAILED && controlId == s_CameraControlId;
        }

        public static GameObject GetCameraObj()
        {
            Camera camera = GameGlobal.MainCamera;
            return camera != null ? camera.gameObject : null;
        }

        public static long NextHitCountId()
        {
            return ++s_NextHitCountId;
        }

        /// <summary>The hit state a script names (kStand, kStiffness, ...); an unknown name is kDefault.</summary>
        public static BeHitState GetBeHitStateFromStr(string str)
        {
            BeHitState state;
            return System.Enum.TryParse(str, out state) ? state : BeHitState.kDefault;
        }

        /// <summary>`stateimpact(state, impactId, ...)`: the impacts sent to a target in that hit state.</summary>
        public static StateImpact ParseStateImpact(CallData callData)
        {
            StateImpact stateImpact = new StateImpact();
            stateImpact.m_State = GetBeHitStateFromStr(callData.GetParamId(0));
            for (int i = 1; i < callData.GetParamNum(); ++i)
                stateImpact.m_Impacts.Add(new ImpactData(int.Parse(callData.GetParamId(i))));
            return stateImpact;
        }

        public static void SetObjVisible(GameObject obj, bool visible)
        {
            if (obj == null)
                return;
            foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>(true))
                renderer.enabled = visible;
        }

        /// <summary>The named child of the object (searched anywhere below it), or a scene root object when inRoot.</summary>
        public static Transform GetNode(GameObject obj, string name, bool inRoot)
        {
            if (inRoot)
            {
                GameObject found = GameObject.Find(name);
                return found != null ? found.transform : null;
            }
            return obj != null ? TeldeRia.Client.Kernel.GameSystem.FindChildRecursive(obj.transform, name) : null;
        }

        /// <summary>After a trigger moved a character's object, its logic position follows.</summary>
        public static void UpdatePosition(GameObject obj)
        {
            NKCharacterInfo info = obj != null ? WorldSystem.Instance.GetCharInfoByObj(obj) : null;
            if (info == null)
                return;
            Vector3 pos = obj.transform.position;
            info.MovementStateInfo.SetPosition(pos.x, pos.y, pos.z);
        }

        public static void UpdateObjPosition(GameObject obj)
        {
            UpdatePosition(obj);
        }

        /// <summary>Characters whose objects stand within radius of center and within degree/2 of forward, seen from pos.</summary>
        public static List<GameObject> FindTargetInSector(Vector3 center, float radius, Vector3 forward, Vector3 pos, float degree)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (NKCharacterInfo info in AllCharacters())
            {
                GameObject obj = info.GameObj;
                if (obj == null)
                    continue;
                Vector3 target = obj.transform.position;
                if ((target - center).sqrMagnitude > radius * radius)
                    continue;
                Vector3 dir = target - pos;
                dir.y = 0;
                if (degree < 360f && dir.sqrMagnitude > 0 && Vector3.Angle(forward, dir) > degree / 2)
                    continue;
                result.Add(obj);
            }
            return result;
        }

        private static IEnumerable<NKCharacterInfo> AllCharacters()
        {
            foreach (RoleInfo role in WorldSystem.Instance.Roles.Values)
                yield return role;
            foreach (NpcInfo npc in WorldSystem.Instance.Npcs.Values)
                yield return npc;
            foreach (PetsInfo pet in WorldSystem.Instance.RolePets.Values)
                yield return pet;
        }

        /// <summary>
        /// Keeps the objects in the relation to the sender: enemies, friends (not enemies, not
        /// itself), its owner, or its summons (marked signForSkill, when that is not 0).
        /// </summary>
        public static List<GameObject> FiltByRelation(GameObject sender, List<GameObject> objs, CharacterRelation relation, int signForSkill)
        {
            List<GameObject> result = new List<GameObject>();
            NKCharacterInfo senderInfo = WorldSystem.Instance.GetCharInfoByObj(sender);
            if (senderInfo == null)
                return result;
            foreach (GameObject obj in objs)
            {
                NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(obj);
                if (info == null)
                    continue;
                bool keep = false;
                switch (relation)
                {
                    case CharacterRelation.RELATION_ENEMY:
                        keep = SkillDamageManager.IsEnemy(sender, obj);
                        break;
                    case CharacterRelation.RELATION_FRIEND:
                        keep = obj != sender && !SkillDamageManager.IsEnemy(sender, obj);
                        break;
                    case CharacterRelation.RELATION_OWNER:
                        keep = info.Id == senderInfo.OwnerId;
                        break;
                    case CharacterRelation.RELATION_FITSIGNSONS:
                        NpcInfo npc = info.CastNpcInfo();
                        keep = npc != null && npc.SummonOwnerId == senderInfo.Id && (signForSkill == 0 || npc.SignForSkill == signForSkill);
                        break;
                }
                if (keep)
                    result.Add(obj);
            }
            return result;
        }
    }
}
