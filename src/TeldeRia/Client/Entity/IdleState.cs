/*
 * Whether a character is idle, and if so as user or NPC.
 */
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Client.Network;
using TeldeRia.Client.GameObjects;


namespace TeldeRia.Client.Entity
{
    public enum IdleState
    {
        kNotIdle = 0,
        kUserIdle = 1,
        kNpcIdle = 2
    }
}
