/*
 * Switches a role's skinned meshes to one cached translucent material. SetPlayerUnreal finds the
 * role's NKCharacterInfo and fills its OrignalMeshDic only while that dictionary is empty.
 * DelPlayerUnreal writes the dictionary's arrays back onto their renderers and then empties it, so
 * the next SetPlayerUnreal records again.
 */
using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using UnityEngine;

namespace TeldeRia.Common.Effect
{
    /// <summary>
    /// The "unreal" look of a role (invincibility shield, lost soul): its body meshes turn
    /// translucent. The role's own materials are kept in its OrignalMeshDic until they are put back.
    /// </summary>
    public class NKEffectInterface
    {
        /// <summary>
        /// Created on the first read of Instance and never reset.
        /// </summary>
        private static NKEffectInterface _instance;
        private Material _unrealMaterial;

        public static NKEffectInterface Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NKEffectInterface();
                }
                return _instance;
            }
        }

        public void SetPlayerUnreal(GameObject obj, bool isSelf = true)
        {
            // With isSelf true, the local player's info is used whatever obj is; otherwise the
            // info is looked up from obj.
            NKCharacterInfo info = isSelf ? WorldSystem.Instance.PlayerSelf : WorldSystem.Instance.GetCharInfoByObj(obj);
            if (obj == null || info == null)
            {
                return;
            }
            // The material is built once and shared by every role made unreal. An alpha of 0.4
            // draws the mesh at 40% opacity.
            if (_unrealMaterial == null)
            {
                _unrealMaterial = new Material(Shader.Find("Transparent/Diffuse"));
                _unrealMaterial.color = new Color(1f, 1f, 1f, 0.4f);
            }
            // Already translucent meshes keep the originals recorded the first time.
            bool record = info.OrignalMeshDic == null || info.OrignalMeshDic.Count == 0;
            if (record)
            {
                info.OrignalMeshDic = new Dictionary<Renderer, Material[]>();
            }
            // Only SkinnedMeshRenderers on active children are changed, because
            // GetComponentsInChildren skips inactive ones by default. Plain MeshRenderers keep
            // their materials.
            foreach (SkinnedMeshRenderer renderer in obj.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                Material[] mats = renderer.sharedMaterials;
                if (record)
                {
                    info.OrignalMeshDic[renderer] = mats;
                }
                for (int i = 0; i < mats.Length; i++)
                {
                    mats[i] = _unrealMaterial;
                }
                // Assigning sharedMaterials replaces this renderer's slots without Unity creating
                // the per-renderer material copies that the materials property would create.
                renderer.sharedMaterials = mats;
            }
        }

        public void DelPlayerUnreal(GameObject obj, Dictionary<Renderer, Material[]> orignalMeshDic, bool isSelf = true)
        {
            if (obj == null || orignalMeshDic == null)
            {
                return;
            }
            foreach (KeyValuePair<Renderer, Material[]> pair in orignalMeshDic)
            {
                // A renderer destroyed since it was recorded compares equal to null under Unity's
                // overloaded ==, so it is skipped.
                if (pair.Key != null)
                {
                    pair.Key.sharedMaterials = pair.Value;
                }
            }
            orignalMeshDic.Clear();
        }
    }
}
