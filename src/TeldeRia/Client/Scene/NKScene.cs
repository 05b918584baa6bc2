/*
 * Callback for auto-fight being switched, given the new on or off state.
 */
using TeldeRia.Client;
using UnityEngine;
using GameModule.Skill;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Network;
using TeldeRia.Common;
using GameModule.Skill.Trigers;

namespace TeldeRia.Client.Scene
{
    public delegate void  OnAutoFightEvent(bool state);
}
