/*
 * At Start, collects the shared materials of every renderer under this object and moves those
 * whose names contain one of three weapon-trail fragments to render queue 4500. Because shared
 * materials are edited, every renderer using those materials is affected.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleCreatorWeapon : MonoBehaviour {

    void Start()
    {
        if (null != gameObject)
        {
            List<Renderer> renders = new List<Renderer>();
            List<Material> materials = new List<Material>();
            renders.AddRange(gameObject.GetComponentsInChildren<Renderer>());

            for (int i = 0; i < renders.Count; i++)
            {
                Renderer r = renders[i];
                materials.AddRange(r.sharedMaterials);
            }

            for (int y = 0; y < materials.Count; y++)
            {
                if (null != materials[y])
                {
                    //刀光，刀光不能在最底层，改为4500，如果特效材质排序改变这里也需要改一下
                    if (materials[y].name.Contains("cj_gs_m_wuqi") || materials[y].name.Contains("cj_zs_wuqi") || materials[y].name.Contains("cj_fs_m_wuqi"))
                        materials[y].renderQueue = 4500;
                }
            }
        }
    }

    void Update()
    {

    }
}
