/*
 * Pairs a game object with the damage cooldown still left for it.
 */
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    public class DamageObjectInfo
    {
        public GameObject obj;
        public float remainDamageCD;
    }

}
