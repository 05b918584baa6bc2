/*
 * When a collider named "Leader" enters this trigger, it publishes a teleport-map event to the
 * lobby group carrying m_TeleportCode. Every other collider is ignored.
 */
namespace TeldeRia.Common.Common
{
    using TeldeRia.Common;
    using TeldeRia.Common.EvnetSystem;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class SenceTextCollide : MonoBehaviour
    {
        public int m_TeleportCode;

        private void OnTriggerEnter(Collider other)
        {
            if (other.name == "Leader")
            {
                LogicEvnetSystem.Publish(LogicEventName.EVE_TELEPORT_MAP, LogicEventName.GROUP_LOBBY, new object[] { this.m_TeleportCode });
            }
        }
    }
}
