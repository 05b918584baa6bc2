/*
 * Create stores the NpcInfo and builds its actor from the movement state's position and facing.
 * Update copies a game-side position change into that state, runs movement, skips idle and move
 * animation while a game animation plays, then handles death. Destroy tears the actor down and
 * forgets the info.
 */
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;

namespace TeldeRia.Client.Entity
{
    /// <summary>
    /// Drives an NPC's or monster's scene actor: creation at its logic position and scale,
    /// movement sync and animation.
    /// </summary>
    public class NpcView : CharacterView
    {
        private NpcInfo m_Npc;

        internal void Create(NpcInfo npc)
        {
            m_Npc = npc;
            // A null npc is still stored, so Update keeps the frame time but does nothing else.
            if (npc == null)
                return;
            ObjectInfo.SpriteType = TeldeRia.Common.Enum.GSpriteTypes.NPC;
            MovementStateInfo move = npc.MovementStateInfo;
            CreateActor(npc.Id, npc.Model, move.GetPosition3D(), move.GetFaceDir(), npc.Scale);
            InitAnimationSets();
        }

        /// <summary>Movement before animation, so animation sees this frame's position.</summary>
        internal void Update(float deltaTime)
        {
            m_deltaTime = deltaTime;
            if (m_Npc == null)
                return;
            if (ObjectInfo.DataChangedByGame)
            {
                UnityEngine.Vector3 pos = m_Npc.Pos;
                m_Npc.MovementStateInfo.SetPosition(pos.x, pos.y, pos.z);
                // Clearing the flag makes the copy happen once per change.
                ObjectInfo.DataChangedByGame = false;
            }
            UpdateMovement();
            if (!ObjectInfo.IsGameAnimation)
            {
                UpdateIdle();
                UpdateMoveAnimation();
            }
            UpdateDead();
        }

        internal void Destroy()
        {
            DestroyActor();
            m_Npc = null;
        }

        internal override NKCharacterInfo GetOwner()
        {
            return m_Npc;
        }
    }
}
