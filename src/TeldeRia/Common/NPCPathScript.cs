/*
 * Holds a path string on a behaviour; SetPath overwrites it.
 */
namespace TeldeRia.Common
{
    public class NPCPathScript : NKMonoBehaviour
    {
        public string path = string.Empty;

        public void SetPath(string _path)
        {
            path = _path;
        }
    }
}
