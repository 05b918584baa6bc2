using System.Collections.Generic;
using TeldeRia.Client.Scene;
using UnityEngine;
using UnityEngine.AI;

namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// Walks a character to a destination: each frame it moves the object straight toward it at
    /// agent.speed (times the rate given with the destination), turns it that way and plays the
    /// move animation, then idles on arrival or Stop. While disabled it does nothing.
    /// </summary>
    public class Agent : MonoBehaviour
    {
        // Facing (degrees) another role takes when its walk ends, by role id; -1 for none.
        public static Dictionary<int, int> dicOtherRoleDirCorrection = new Dictionary<int, int>();

        public NavMeshAgent agent;
        public float fNormalSpeed = 4f;
        // Set when walking to an NPC to talk to it; the click is sent already, so arrival does nothing more.
        public bool IsClickNPC;
        // Debug switch of the cheat console.
        public bool AgentBool;
        // True while moving straight to a point without path finding.
        public bool noPathFindMove;
        public int RoleID;

        private bool moving;
        private float rate = 1f;
        private Quaternion? targetRotation;

        private void Awake()
        {
            agent = GetComponent<NavMeshAgent>() ?? gameObject.AddComponent<NavMeshAgent>();
            agent.speed = fNormalSpeed;
        }

        public void BindRole(int roleId)
        {
            RoleID = roleId;
        }

        /// <summary>Starts walking to dest; speedRate scales the speed, direct skips path finding.</summary>
        public void SetDestination(Vector3 dest, bool autoFind = false, float speedRate = 1f, bool direct = false)
        {
            agent.destination = dest;
            rate = speedRate > 0f ? speedRate : 1f;
            noPathFindMove = direct;
            moving = true;
            ActorAnimatorController.Get(gameObject)?.PlayMove();
        }

        /// <summary>Stops walking; playIdle goes back to the idle animation unless keepAnimation.</summary>
        public void Stop(bool playIdle = true, bool keepAnimation = false)
        {
            moving = false;
            noPathFindMove = false;
            if (playIdle && !keepAnimation)
            {
                ActorAnimatorController.Get(gameObject)?.PlayIdle();
            }
        }

        /// <summary>The speed is the normal speed times the role's move-speed factor.</summary>
        public void UpdateSpeed(float moverSpeed)
        {
            agent.speed = fNormalSpeed * moverSpeed;
        }

        public void CancelAutoFight()
        {
            WorldSystem.Instance.CancelAutoFight();
        }

        public void SetTargetRotation(Quaternion rotation)
        {
            targetRotation = rotation;
        }

        public bool CalculatePath(Vector3 target, NavMeshPath path)
        {
            return agent.CalculatePath(target, path);
        }

        private void Update()
        {
            if (targetRotation.HasValue)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation.Value, 720f * Time.deltaTime);
                if (transform.rotation == targetRotation.Value) targetRotation = null;
            }
            if (!moving)
            {
                return;
            }
            Vector3 to = agent.destination - transform.position;
            to.y = 0f;
            float step = agent.speed * rate * Time.deltaTime;
            if (to.magnitude <= step)
            {
                transform.position = agent.destination;
                IsClickNPC = false;
                int dir;
                if (dicOtherRoleDirCorrection.TryGetValue(RoleID, out dir) && dir >= 0)
                {
                    transform.rotation = Quaternion.Euler(0f, dir, 0f);
                    dicOtherRoleDirCorrection[RoleID] = -1;
                }
                Stop();
                return;
            }
            transform.position += to.normalized * step;
            transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
