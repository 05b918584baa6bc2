using GameEngine.Asset;
using GameLibrary;
using GameEngine.IO;
using GameModule.ConfigData;
using TeldeRia.Client;
using UnityEngine;
using GameModule.Skill;
using GameEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Network;
using GameEngine.Utilities;
using GameEngine.Pool;
using TeldeRia.Common;
using GameModule.Skill.Trigers;

namespace TeldeRia.Client.Scene
{
    /// <summary>
    /// Only the bool state is passed; no reason for the change comes with it.
    /// </summary>
    public delegate void  OnAutoFightEvent(bool state);
}
