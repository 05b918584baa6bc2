/*
 * Callback types for damage, money and rage events, each passing the receiving character's id
 * first.
 */
using UnityEngine;
using GameModule.Skill;
using TeldeRia.Client.GameObjects;
using GameModule.Skill.Trigers;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Act_Move;
using ImpactSystem;
using GameModule.Impact;

namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// HP and np damage come as separate amounts, together with the mount point and damage type.
    /// </summary>
    public delegate void DamageDelegation(int receiver, int caster,bool isShootDamage, bool isCritical, int hpDamage, int npDamage,string mountPt,int damageType);
    public delegate void GainMoneyDelegation(int receiver, int money);
    public delegate void RageDelegation(int receiver, int caster, int rage);
}

