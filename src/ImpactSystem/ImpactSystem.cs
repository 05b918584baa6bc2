using GameModule.Impact;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using UnityEngine;

namespace ImpactSystem
{
    /// <summary>
    /// Puts impacts (hit reactions) on characters and runs them: a new impact tells the running
    /// ones (which may end), then starts; each frame they tick until their time is up.
    /// </summary>
    public sealed class ImpactSystem
    {
        private const float c_DefaultDuration = 0.5f;
        private static ImpactSystem s_Instance = new ImpactSystem();

        public static ImpactSystem Instance
        {
            get { return s_Instance; }
        }

        /// <summary>Duration is in ms (0 or less: half a second). False when the target is not there or dead.</summary>
        public bool SendImpactToCharacter(NKCharacterInfo sender, int impactId, int targetId, int skillId, int duration, ScriptRuntime.Vector3 srcPos, float srcDir, string mountPt, float posx, float posz)
        {
            NKCharacterInfo target = WorldSystem.Instance.GetCharacterById(targetId);
            if (target == null || target.IsDead())
                return false;
            ImpactLogicInfo info = new ImpactLogicInfo();
            info.Sender = sender;
            info.Target = target;
            info.ImpactId = impactId;
            info.SkillId = skillId;
            info.LogicId = ImpactLogicManager.Instance.GetLogicId(impactId);
            info.StartTime = Time.time;
            info.Duration = duration > 0 ? duration / 1000f : c_DefaultDuration;
            info.IsActive = true;
            foreach (ImpactLogicInfo running in target.SkillStateInfo.Impacts)
            {
                if (running.IsActive)
                    Logic(running).OnOtherImpact(info.LogicId, running, running.ImpactId == impactId);
            }
            target.SkillStateInfo.Impacts.RemoveAll(i => !i.IsActive);
            target.SkillStateInfo.Impacts.Add(info);
            Logic(info).StartImpact(info);
            return true;
        }

        public void OnGameStopImpact(NKCharacterInfo target, int impactId)
        {
            foreach (ImpactLogicInfo info in target.SkillStateInfo.Impacts)
            {
                if (info.ImpactId == impactId && info.IsActive)
                    Logic(info).StopImpact(info);
            }
            DropEnded(target);
        }

        /// <summary>Runs the character's impacts one frame and drops the ended ones.</summary>
        public void Tick(NKCharacterInfo target)
        {
            foreach (ImpactLogicInfo info in target.SkillStateInfo.Impacts.ToArray())
            {
                if (info.IsActive)
                    Logic(info).Tick(info);
            }
            DropEnded(target);
        }

        /// <summary>Ended impacts go; with none left the hit reaction ends.</summary>
        private static void DropEnded(NKCharacterInfo target)
        {
            target.SkillStateInfo.Impacts.RemoveAll(i => !i.IsActive);
            if (target.SkillStateInfo.Impacts.Count == 0 && target.ObjInfo != null)
                target.ObjInfo.IsImpactGameAnimation = false;
        }

        private static IGameImpactLogic Logic(ImpactLogicInfo info)
        {
            return GameImpactLogicManager.Instance.GetImpactLogic(info.LogicId);
        }
    }
}
