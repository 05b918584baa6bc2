/*
 * Stores a character's logic position as three public floats, and its facing, wanted facing, move
 * and skill angles as private fields. SetFaceDir moves both the facing and the wanted facing,
 * while SetWantFaceDir changes only the wanted one, so a pending turn shows as the two values
 * differing. Reset puts every field back to its start value, run mode included, so an instance can
 * be reused.
 */
using System;

namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// A character's logic position and directions (radians about the up axis, 0 facing +z) and
    /// whether it is walking, running or moved by a skill.
    /// </summary>
    public class MovementStateInfo
    {
        private float m_FaceDir;
        private float m_WantFaceDir;
        private float m_MoveDir;
        private float m_SkillDir;

        public float PositionX;
        public float PositionY;
        public float PositionZ;
        public bool IsMoving;
        public bool IsSkillMoving;
        public bool IsMoveMeetObstacle;
        public MovementMode MovementMode = MovementMode.Run;
        public ScriptRuntime.Vector3 TargetPosition;

        /// <summary>
        /// Recomputed from m_MoveDir on each read; a move direction of 0 gives 1 here and 0 from
        /// MoveDirSinAngle.
        /// </summary>
        public double MoveDirCosAngle
        {
            get { return Math.Cos(m_MoveDir); }
        }

        public double MoveDirSinAngle
        {
            get { return Math.Sin(m_MoveDir); }
        }

        public void SetPosition(float x, float y, float z)
        {
            PositionX = x;
            PositionY = y;
            PositionZ = z;
        }

        public ScriptRuntime.Vector3 GetPosition3D()
        {
            return new ScriptRuntime.Vector3(PositionX, PositionY, PositionZ);
        }

        public void SetFaceDir(float dir)
        {
            // Setting the wanted facing as well cancels any pending turn.
            m_FaceDir = dir;
            m_WantFaceDir = dir;
        }

        public float GetFaceDir()
        {
            return m_FaceDir;
        }

        public void SetWantFaceDir(float dir)
        {
            m_WantFaceDir = dir;
        }

        public float GetWantFaceDir()
        {
            return m_WantFaceDir;
        }

        public void SetMoveDir(float dir)
        {
            m_MoveDir = dir;
        }

        public float GetMoveDir()
        {
            return m_MoveDir;
        }

        public void SetSkillDir(float dir)
        {
            m_SkillDir = dir;
        }

        /// <summary>Squared distance on the ground plane from the position to TargetPosition.</summary>
        public float CalcDistancSquareToTarget()
        {
            // Height is ignored, so a target straight above gives 0. For example, from (1, 5, 1)
            // to (4, 0, 5) gives 9 + 16 = 25, the square of a ground distance of 5.
            float dx = TargetPosition.X - PositionX;
            float dz = TargetPosition.Z - PositionZ;
            return dx * dx + dz * dz;
        }

        public void Reset()
        {
            SetPosition(0, 0, 0);
            m_FaceDir = m_WantFaceDir = m_MoveDir = m_SkillDir = 0;
            IsMoving = false;
            IsSkillMoving = false;
            IsMoveMeetObstacle = false;
            MovementMode = MovementMode.Run;
            TargetPosition = ScriptRuntime.Vector3.Zero;
        }
    }
}
