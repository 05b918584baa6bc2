using GameEngine.IO;
using GameLibrary;
using GameEngine;
using GameModule.ConfigData;
using GameEngine.Network;
using ScriptRuntime;
using GameEngine.Pool;

namespace TeldeRia.Client
{
}
