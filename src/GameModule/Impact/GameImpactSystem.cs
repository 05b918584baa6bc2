using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Impact
{
    /// <summary>
    /// The scene side of impacts: the death reaction of an actor.
    /// </summary>
    public sealed class GameImpactSystem
    {
        private static GameImpactSystem s_Instance = new GameImpactSystem();

        public static GameImpactSystem Instance
        {
            get { return s_Instance; }
        }

        /// <summary>The actor's hit reactions end and its object is marked dead, so its view plays the death.</summary>
        public void SendDeadImpact(int actorId)
        {
            NKCharacterInfo info = WorldSystem.Instance.GetCharacterById(actorId);
            if (info == null || info.ObjInfo == null)
                return;
            info.SkillStateInfo.RemoveAllImpact();
            info.ObjInfo.IsImpactGameAnimation = false;
            info.ObjInfo.IsDead = true;
        }
    }
}
