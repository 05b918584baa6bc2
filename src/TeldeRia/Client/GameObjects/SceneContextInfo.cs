namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// The character managers of the scene the world runs, handed to each character it creates.
    /// </summary>
    public class SceneContextInfo
    {
        public NpcManager NpcManager;
        public RoleManager RoleManager;
        public PetsManager RolePetManager;
    }
}
