using UnityEngine;
using GameEngine.IO;
using GameEngine;
using GameEngine.Asset;
using GameModule.ConfigData;
using GameEngine.Network;
using GameLibrary;
using SimpleThread;
using TeldeRia.Client.GameObjects;
using GameEngine.Sound;
using TeldeRia.Common;
using GameEngine.Pool;
using TeldeRia.Common.Resource;
using GameEngine.Utilities;

namespace TeldeRia.Client.Scene
{
}
