using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using UnityEngine;

namespace TeldeRia.InputControl
{
    /// <summary>
    /// The local player's control: whether move input is taken (from when the scene has loaded),
    /// and the control direction a cast takes, which is where the player is steering now.
    /// </summary>
    public class PlayerControl
    {
        private static PlayerControl s_Instance = new PlayerControl();

        public bool EnableMoveInput;

        public static PlayerControl Instance
        {
            get { return s_Instance; }
        }

        /// <summary>The player's logic facing and skill direction follow its object's heading (radians from +z).</summary>
        public void UpdateControlDir()
        {
            RoleInfo self = WorldSystem.Instance.PlayerSelf;
            GameObject obj = self != null ? self.GameObj : null;
            if (!EnableMoveInput || obj == null)
                return;
            Vector3 forward = obj.transform.forward;
            float dir = Mathf.Atan2(forward.x, forward.z);
            if (dir < 0)
                dir += Mathf.PI * 2;
            self.MovementStateInfo.SetFaceDir(dir);
            self.MovementStateInfo.SetSkillDir(dir);
        }
    }
}
