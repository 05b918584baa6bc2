/*
 * Merges the skinned meshes of several part objects into one SkinnedMeshRenderer on the root and
 * then destroys the parts. It collects every SkinnedMeshRenderer under the parts and combines
 * their meshes. It rebuilds the bone list by looking up each part bone's name in a name-to-index
 * map over the root's transforms. If any part mesh has several submeshes, those are split into
 * single-submesh meshes for the target mesh, and skinning data is copied from a plain combine.
 * With bMerge set, materials collapse into one atlased material; otherwise all of them are kept.
 */
namespace TeldeRia.Common
{
    using TeldeRia;
    using TeldeRia.Util;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class RoleObjectMerge
    {
        /// <summary>
        /// objParts may contain nulls, which contribute no renderers. bMerge is passed to
        /// CombineMeshes as mergeSubMeshes and also selects the texture-atlas path.
        /// </summary>
        public static void MergeMeshes(string skeletonName, GameObject root, List<GameObject> objParts, bool bMerge = true)
        {
            List<SkinnedMeshRenderer> renderers = new List<SkinnedMeshRenderer>();
            // The order of renderers fixes the order of combines, materials, uvList and bones, all
            // of which are appended in the main loop below.
            for (int i = 0; i < objParts.Count; i++)
            {
                if (objParts[i] != null)
                {
                    renderers.AddRange(objParts[i].GetComponentsInChildren<SkinnedMeshRenderer>());
                }
            }
            List<CombineInstance> subMeshCombines = null;
            // One multi-submesh mesh anywhere switches the whole merge to the split path.
            // Otherwise subMeshCombines stays null, and that null is the flag tested later.
            for (int k = 0; k < renderers.Count; k++)
            {
                SkinnedMeshRenderer renderer = renderers[k];
                if (renderer.sharedMesh.subMeshCount > 1)
                {
                    subMeshCombines = new List<CombineInstance>();
                    break;
                }
            }
            List<CombineInstance> combines = new List<CombineInstance>();
            List<Material> materials = new List<Material>();
            List<Transform> bones = new List<Transform>();
            List<Texture2D> mainTextures = new List<Texture2D>(20);
            List<Texture2D> bumpTextures = new List<Texture2D>(20);
            List<Texture2D> glossTextures = new List<Texture2D>(20);
            List<Texture2D> metalTextures = new List<Texture2D>(20);
            List<Vector2[]> uvList = new List<Vector2[]>();
            int uvCount = 0;
            // The Animator is turned off during the rebuild and turned back on at the end; a root
            // without one is skipped both times.
            Animator animator = root.GetComponent<Animator>();
            if (animator != null)
            {
                animator.enabled = false;
            }
            SkinnedMeshRenderer targetRenderer = root.GetComponent<SkinnedMeshRenderer>();
            if (null == targetRenderer)
            {
                root.AddComponent(typeof(SkinnedMeshRenderer));
                targetRenderer = root.GetComponent<SkinnedMeshRenderer>();
            }
            targetRenderer.enabled = false;
            Transform[] transforms = root.GetComponentsInChildren<Transform>();
            // The values in this dictionary are used as indices into transforms, so they must
            // follow the order that GetComponentsInChildren returns for the same root.
            Dictionary<string, int> boneIndexDict = NKSkeletonCacheDictionary.CalcBonesDict(skeletonName, root);
            for (int m = 0; m < renderers.Count; m++)
            {
                CombineInstance combine;
                SkinnedMeshRenderer partRenderer = renderers[m];
                materials.AddRange(partRenderer.sharedMaterials);
                if (subMeshCombines != null)
                {
                    int subIndex;
                    CombineInstance subCombine;
                    if (partRenderer.sharedMesh.subMeshCount > 1)
                    {
                        // Each submesh becomes its own mesh from NKMeshTool.CreateMesh and is
                        // added at submesh 0. For example, a part with 3 submeshes adds three
                        // entries here but one to combines.
                        for (subIndex = 0; subIndex < partRenderer.sharedMesh.subMeshCount; subIndex++)
                        {
                            subCombine = new CombineInstance {
                                mesh = TeldeRia.Util.NKMeshTool.CreateMesh(partRenderer.sharedMesh, subIndex),
                                subMeshIndex = 0
                            };
                            subMeshCombines.Add(subCombine);
                        }
                    }
                    else
                    {
                        subCombine = new CombineInstance {
                            mesh = partRenderer.sharedMesh,
                            subMeshIndex = 0
                        };
                        subMeshCombines.Add(subCombine);
                    }
                }
                // Every renderer also adds exactly one entry to combines, on either path. On the
                // split path that combined mesh supplies only skinning and secondary attributes.
                combine = new CombineInstance {
                    mesh = partRenderer.sharedMesh,
                    subMeshIndex = 0
                };
                uvList.Add(partRenderer.sharedMesh.uv);
                // uvCount is the total UV length across all parts and sizes the remapped UV array;
                // for example, parts with 300 and 200 UVs give 500.
                uvCount += partRenderer.sharedMesh.uv.Length;
                combines.Add(combine);
                for (int n = 0; n < partRenderer.bones.Length; n++)
                {
                    string boneName = partRenderer.bones[n].name;
                    int boneIndex = -1;
                    // Bone names missing from the dictionary are skipped, so bones holds only
                    // matched transforms, ordered by part and then by bone.
                    if (!boneIndexDict.TryGetValue(boneName, out boneIndex))
                    {
                        continue;
                    }
                    Transform bone = transforms[boneIndex];
                    bones.Add(bone);
                }
            }
            if (subMeshCombines != null)
            {
                targetRenderer.sharedMesh = new Mesh();
                // The final false argument means part transforms are not applied, so vertices keep
                // the coordinates stored in each mesh.
                targetRenderer.sharedMesh.CombineMeshes(subMeshCombines.ToArray(), bMerge, false);
            }
            Mesh combinedMesh = new Mesh();
            combinedMesh.CombineMeshes(combines.ToArray(), bMerge, false);
            if (subMeshCombines == null)
            {
                targetRenderer.sharedMesh = combinedMesh;
            }
            else
            {
                // On the split path, the target mesh takes its bindposes, bone weights, tangents
                // and uv2 from the whole-mesh combine instead of from the submesh combine.
                targetRenderer.sharedMesh.bindposes = combinedMesh.bindposes;
                targetRenderer.sharedMesh.boneWeights = combinedMesh.boneWeights;
                targetRenderer.sharedMesh.tangents = combinedMesh.tangents;
                targetRenderer.sharedMesh.uv2 = combinedMesh.uv2;
            }
            if (bMerge)
            {
                // mainTextures gets one entry per material, even when that entry is null. The
                // bump, gloss and metal lists get only textures that are present.
                for (int matIndex = 0; matIndex < materials.Count; matIndex++)
                {
                    Texture mainTexture = materials[matIndex].mainTexture;
                    mainTextures.Add(mainTexture as Texture2D);
                    Texture2D bumpTex = materials[matIndex].GetTexture("_BumpMap") as Texture2D;
                    if (bumpTex != null)
                    {
                        bumpTextures.Add(bumpTex);
                    }
                    Texture2D glossTex = materials[matIndex].GetTexture("_GlossTex") as Texture2D;
                    if (glossTex != null)
                    {
                        glossTextures.Add(glossTex);
                    }
                    Texture2D metalTex = materials[matIndex].GetTexture("_MetalnessTex") as Texture2D;
                    if (metalTex != null)
                    {
                        metalTextures.Add(metalTex);
                    }
                }
                // The merged material copies the shader and properties of the first material, so
                // the bMerge path needs at least one material or this index throws.
                Material material = new Material(materials[0].shader);
                material.CopyPropertiesFromMaterial(materials[0]);
                // Atlases start at 512 by 512. PackTextures runs with padding 0 and a maximum size
                // of 256, and returns one normalized rect per input texture.
                Texture2D mainAtlas = new Texture2D(0x200, 0x200, TextureFormat.ETC_RGB4, false);
                material.SetTexture("_MainTex", mainAtlas);
                Rect[] rects = mainAtlas.PackTextures(mainTextures.ToArray(), 0, 0x100);
                // A secondary atlas is built only when every material supplied that texture, that
                // is, when its count equals the number of rects. Otherwise the texture copied from
                // the first material stays in place.
                if (bumpTextures.Count == rects.Length)
                {
                    Texture2D bumpAtlas = new Texture2D(0x200, 0x200, TextureFormat.ETC_RGB4, false);
                    bumpAtlas.PackTextures(bumpTextures.ToArray(), 0, 0x100);
                    material.SetTexture("_BumpMap", bumpAtlas);
                    mainAtlas.Compress(false);
                }
                if (glossTextures.Count == rects.Length)
                {
                    Texture2D glossAtlas = new Texture2D(0x200, 0x200, TextureFormat.ETC_RGB4, false);
                    material.SetTexture("_GlossTex", glossAtlas);
                    glossAtlas.PackTextures(glossTextures.ToArray(), 0, 0x100);
                }
                if (metalTextures.Count == rects.Length)
                {
                    Texture2D metalAtlas = new Texture2D(0x200, 0x200, TextureFormat.ETC_RGB4, false);
                    material.SetTexture("_MetalnessTex", metalAtlas);
                    metalAtlas.PackTextures(metalTextures.ToArray(), 0, 0x100);
                    metalAtlas.name = "_MetalnessTex";
                }
                Vector2[] uvs = new Vector2[uvCount];
                int uvIndex = 0;
                // rects are indexed per material while uvList is indexed per renderer, so
                // partIndex picks the right rect only when each renderer has exactly one material.
                // Each UV is lerped into its rect: a rect spanning x 0.5 to 1.0 with u = 0.2 gives
                // 0.6.
                for (int partIndex = 0; partIndex < uvList.Count; partIndex++)
                {
                    foreach (Vector2 uv in uvList[partIndex])
                    {
                        uvs[uvIndex].x = Mathf.Lerp(rects[partIndex].xMin, rects[partIndex].xMax, uv.x);
                        uvs[uvIndex].y = Mathf.Lerp(rects[partIndex].yMin, rects[partIndex].yMax, uv.y);
                        uvIndex++;
                    }
                }
                targetRenderer.sharedMaterial = material;
                // uvs has uvCount entries and replaces the mesh's UVs, so its length must match
                // the merged mesh's vertex count.
                targetRenderer.sharedMesh.uv = uvs;
            }
            else
            {
                // Without merging, every collected material is assigned, in renderer order, and no
                // atlases are built.
                targetRenderer.sharedMaterials = materials.ToArray();
            }
            targetRenderer.bones = bones.ToArray();
            targetRenderer.enabled = true;
            if (animator != null)
            {
                animator.enabled = true;
            }
            // Each part GameObject passed in is destroyed once the target renderer is configured;
            // Object.Destroy takes effect at the end of the frame.
            for (int i = 0; i < objParts.Count; i++)
            {
                GameObject part = objParts[i];
                UnityEngine.Object.Destroy(part);
            }
        }
    }
}
