// Stand-in for the behaviac runtime: an agent that runs behaviour trees. The stand-in has no tree interpreter, so no tree loads and a tick fails.
using System;
using System.Collections;
using System.Collections.Generic;

namespace behaviac
{
    public enum EBTStatus { BT_INVALID, BT_SUCCESS, BT_FAILURE, BT_RUNNING }

    public static class Debug
    {
        public static void LogWarning(string message) { UnityEngine.Debug.LogWarning(message); }
    }

    public class Workspace
    {
        public enum EFileFormat { EFF_bson }
        static Workspace instance;

        // The first use loads the game's generated agent descriptions.
        public static Workspace Instance { get { if (instance == null) { instance = new Workspace(); AgentMeta.LoadGenerated(); } return instance; } }
        public string FilePath { get; set; }
        public EFileFormat FileFormat { get; set; }
    }

    public class Agent : UnityEngine.MonoBehaviour
    {
        static readonly Dictionary<string, Type> instanceNames = new Dictionary<string, Type>();
        static readonly Dictionary<string, Agent> instances = new Dictionary<string, Agent>();
        bool active = true;
        string currentTree;

        public static void RegisterInstanceName<T>(string name) where T : Agent { instanceNames[name] = typeof(T); }
        public static void UnRegisterInstanceName<T>(string name) where T : Agent { instanceNames.Remove(name); instances.Remove(name); }

        // Only a name registered for the agent's type can be bound.
        public static bool BindInstance(Agent agent, string name)
        {
            if (!instanceNames.TryGetValue(name, out var type) || !type.IsInstanceOfType(agent)) return false;
            instances[name] = agent;
            return true;
        }
        public static T GetInstance<T>(string name) where T : Agent { return instances.TryGetValue(name, out var a) ? a as T : null; }

        public void SetActive(bool value) { active = value; }
        public bool btload(string relativePath) { return false; }
        public void btsetcurrent(string relativePath) { currentTree = relativePath; }
        /// <summary>
        /// Resetting does nothing here, since no tree ever runs.
        /// </summary>
        public void btresetcurrrent() { }
        /// <summary>
        /// Whatever tree btsetcurrent named, an active agent fails at once here instead of ticking
        /// that tree as behaviac does.
        /// </summary>
        public EBTStatus btexec() { return active ? EBTStatus.BT_FAILURE : EBTStatus.BT_INVALID; }

        public static void LogMessage(string message) { UnityEngine.Debug.Log(message); }
        public static void VectorAdd(IList vector, object element) { vector.Add(element); }
        public static void VectorClear(IList vector) { vector.Clear(); }
        public static bool VectorContains(IList vector, object element) { return vector.Contains(element); }
        public static int VectorLength(IList vector) { return vector.Count; }
        public static void VectorRemove(IList vector, object element) { vector.Remove(element); }
    }
}
