using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bone name -> index in root.GetComponentsInChildren&lt;Transform&gt;() for each skeleton, worked out
/// once per skeleton name (every model of a skeleton has the same bone order).
/// </summary>
public static class NKSkeletonCacheDictionary
{
    private static readonly Dictionary<string, Dictionary<string, int>> skeletons = new Dictionary<string, Dictionary<string, int>>();

    public static Dictionary<string, int> CalcBonesDict(string skeletonName, GameObject root)
    {
        Dictionary<string, int> bones;
        if (!skeletons.TryGetValue(skeletonName, out bones))
        {
            bones = new Dictionary<string, int>();
            Transform[] transforms = root.GetComponentsInChildren<Transform>();
            for (int i = 0; i < transforms.Length; i++)
            {
                // With two bones of one name the first is used.
                if (!bones.ContainsKey(transforms[i].name))
                {
                    bones.Add(transforms[i].name, i);
                }
            }
            skeletons[skeletonName] = bones;
        }
        return bones;
    }
}
