/*
 * A static registry of IGameObject entries, looked up by a linear search on Name. Readers get a
 * copy of the list. Clear ties the registry to the scene by destroying each entry's 3D object.
 */
using System.Collections.Generic;

namespace TeldeRia.Common.Manager
{
    // The scene's named objects (see IGameObject), found by name.
    public static class GameObjectManager
    {
        private static readonly List<IGameObject> objects = new List<IGameObject>();

        public static List<IGameObject> GetObjectsList()
        {
            return new List<IGameObject>(objects);
        }

        public static void Add(IGameObject obj)
        {
            // No duplicate check is made, so the same object can be listed twice.
            objects.Add(obj);
        }

        // Forgets every object and destroys their scene objects.
        public static void Clear()
        {
            foreach (IGameObject obj in objects)
            {
                if (obj.The3DGameObject != null)
                {
                    // Destroy takes effect at the end of the frame, after the list has already
                    // been emptied.
                    UnityEngine.Object.Destroy(obj.The3DGameObject);
                }
            }
            objects.Clear();
        }

        public static IGameObject FindSprite(string name)
        {
            // The first match wins when names repeat, and null is returned when none matches.
            return objects.Find(o => o.Name == name);
        }
    }
}
