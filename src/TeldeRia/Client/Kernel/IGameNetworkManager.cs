/*
 * Contract for a network manager that hands out its TCP client.
 */
using System.IO;    // for StreamReader file.
using ScriptRuntime;
using TeldeRia.Client.Scene;
using UnityEngine;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Entity;
using TeldeRia.Client.Network;
using GameModule.Skill;
using TeldeRia.Common;
using UnityEngine.UI;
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
        /// Returns the TCPNetworkManager that callers send and receive through.
        /// </summary>
        TeldeRia.Network.Core.TCPNetworkManager TcpClient();
    }

    #endregion
}
