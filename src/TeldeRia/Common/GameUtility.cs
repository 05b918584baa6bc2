using System.Collections.Generic;
using TeldeRia.Util;
using UnityEngine;

namespace TeldeRia.Common
{
    public static class GameUtility
    {
        // Sets the layer of go and everything under it, except the objects in except (and what is under them).
        public static void ReplaceLayerInChildren(GameObject go, int layer, ICollection<GameObject> except = null)
        {
            if (go == null || (except != null && except.Contains(go)))
            {
                return;
            }
            go.layer = layer;
            foreach (Transform child in go.transform)
            {
                ReplaceLayerInChildren(child.gameObject, layer, except);
            }
        }

        public static void ReplaceTagInChildren(GameObject go, string tag, ICollection<GameObject> except = null)
        {
            if (go == null || (except != null && except.Contains(go)))
            {
                return;
            }
            go.tag = tag;
            foreach (Transform child in go.transform)
            {
                ReplaceTagInChildren(child.gameObject, tag, except);
            }
        }

        // Puts child under parent; resetLocal also zeroes its local position and rotation and sets scale 1.
        public static void AddChild(this GameObject parent, GameObject child, bool resetLocal = true)
        {
            if (parent == null || child == null)
            {
                return;
            }
            child.transform.SetParent(parent.transform, false);
            if (resetLocal)
            {
                child.transform.localPosition = Vector3.zero;
                child.transform.localRotation = Quaternion.identity;
                child.transform.localScale = Vector3.one;
            }
        }

        // Depth-first search of root and its descendants; null when none has the name.
        public static GameObject FindGameObjectByName(this GameObject root, string name)
        {
            if (root == null)
            {
                return null;
            }
            if (root.name == name)
            {
                return root;
            }
            foreach (Transform child in root.transform)
            {
                GameObject found = FindGameObjectByName(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static List<string> FindGameObjectFirstChildName(this GameObject go)
        {
            List<string> names = new List<string>();
            foreach (Transform child in go.transform)
            {
                names.Add(child.name);
            }
            return names;
        }

        // An empty object that receives the bundle's object when it has loaded (see ABLoaderManager.AddLoader).
        public static GameObject GetEmptyLoader(string name, string path, bool toReplaceEffectShader = false, bool autoDestroySelf = false,
            AssetbundleLoaderComplete complete = null, string ownerName = null, int triggerType = -1, AssetbundleLoaderComplete loadOK = null,
            int layer = -1, float particlescale = 1f, bool forceSyncLoad = true, bool isCache = false, float localScale = 1f,
            bool isUsePool = true, bool cachePersit = false)
        {
            return ABLoaderManager.Instance.AddLoader(name, path, toReplaceEffectShader, autoDestroySelf, complete, ownerName, triggerType, loadOK, layer,
                particlescale, forceSyncLoad, isCache, localScale, isUsePool, cachePersit);
        }

        // A loader put under parent (when given).
        public static GameObject GetEmptyLoader(string name, string path, bool toReplaceEffectShader, GameObject parent, AssetbundleLoaderComplete complete)
        {
            GameObject loader = GetEmptyLoader(name, path, toReplaceEffectShader, false, complete);
            if (parent != null)
            {
                AddChild(parent, loader);
            }
            return loader;
        }

        // Loads a monster or NPC model under go; a layer of 0 or more is applied to it before complete runs.
        public static MonsterNpcLoader LoadNPC(GameObject go, string resName, int layer, MonsertNPCLoaderComplete complete)
        {
            MonsterNpcLoader loader = go.AddComponent<MonsterNpcLoader>();
            loader.ResName = resName;
            loader.Complete = (l, obj) =>
            {
                if (layer >= 0)
                {
                    ReplaceLayerInChildren(obj, layer);
                }
                if (complete != null)
                {
                    complete(l, obj);
                }
            };
            return loader;
        }

        public static void AddBoxCollider(GameObject go, Vector3 center, Vector3 size)
        {
            BoxCollider box = go.GetComponent<BoxCollider>();
            if (box == null)
            {
                box = go.AddComponent<BoxCollider>();
            }
            box.center = center;
            box.size = size;
        }

        public static GameObject UIResources(string name, bool unused = false)
        {
            return Resources.Load<GameObject>(name);
        }

        private static readonly Dictionary<string, GameModule.Skill.Trigers.EffectManager> effectManagers = new Dictionary<string, GameModule.Skill.Trigers.EffectManager>();

        // Puts a loaded effect in the effect manager of its owner, which stops or speeds up its effects together.
        public static void SetEffectManagerParams(GameObject effect, string ownerName, int triggerType)
        {
            string key = (ownerName ?? string.Empty) + "/" + triggerType;
            GameModule.Skill.Trigers.EffectManager manager;
            if (!effectManagers.TryGetValue(key, out manager))
            {
                effectManagers[key] = manager = new GameModule.Skill.Trigers.EffectManager();
            }
            manager.AddEffect(effect);
        }

        // Binds the effect's materials to this build's shaders of the same names (bundles carry their own copies).
        public static void ReplaceEffectShader(GameObject effect)
        {
            foreach (Renderer renderer in effect.GetComponentsInChildren<Renderer>(true))
            {
                foreach (Material material in renderer.sharedMaterials)
                {
                    Shader shader = material == null || material.shader == null ? null : Shader.Find(material.shader.name);
                    if (shader != null)
                    {
                        material.shader = shader;
                    }
                }
            }
        }

        // Server time in whole seconds since 1970.
        public static int GetTimer()
        {
            return (int)(TimeManager.GetCorrectLocalTimeTick() / 1000);
        }
    }
}
