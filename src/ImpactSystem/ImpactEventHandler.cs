/*
 * Delegate shapes for impact and effect events, each passing the NKCharacterInfo sender and an
 * impact id.
 */
using GameModule.Impact;
using TeldeRia;
using TeldeRia.Client.GameObjects;
using ScriptRuntime;
using UnityEngine;

namespace ImpactSystem
{
    public delegate void EffectEventHandler(NKCharacterInfo obj, int impactId, int effectId);
    /// <summary>
    /// srcPos is qualified because both ScriptRuntime and UnityEngine are imported, which would
    /// make a bare Vector3 ambiguous.
    /// </summary>
    public delegate void SendImpactEventHandler(NKCharacterInfo sender, int targetId, int impactId, ScriptRuntime.Vector3 srcPos, float srcDir,string mountPt,float posx,float posz);
    public delegate void ImpactEventHandler(NKCharacterInfo sender, int targetId, int impactId);
}
