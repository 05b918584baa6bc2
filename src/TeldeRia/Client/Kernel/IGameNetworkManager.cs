using GameEngine.IO;
using GameModule.Map;
using GameModule.ConfigData;
using GameEngine;
using System.IO;    // for StreamReader file.
using ScriptRuntime;
using GameLibrary;
using TeldeRia.Client.Scene;
using GameEngine.Network;
using GameEngine.Sound;
using UnityEngine;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Entity;
using TeldeRia.Client.Network;
using GameModule.Skill;
using GameModule.Phy;
using GameEngine.Pipeline;
using GameEngine.Pool;
using GameEngine.Camera;
using GameEngine.Utilities;
using TeldeRia.Common;
using UnityEngine.UI;
using GetGoodsSuccessCache = GameModule.ConfigData.GetGoodsSuccessCache;
using GameModule.Skill.Trigers;
using ImpactSystem;
using TeldeRia.Client.Skill;

namespace TeldeRia.Client.Kernel
{   
    #region Interface
    /// <summary>
    /// 网络管理器接口
    /// </summary>
    public interface IGameNetworkManager
    {
        /// <summary>
        /// TcpClient is a method, not a property, and it returns the concrete TCPNetworkManager
        /// rather than an interface.
        /// </summary>
        TeldeRia.Network.Core.TCPNetworkManager TcpClient();
    }

    #endregion
}
