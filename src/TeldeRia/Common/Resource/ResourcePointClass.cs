/*
 * Reports resource-load start and end events to the SDK, and keeps a per-role list of paths whose
 * end has already been reported. That list is saved to PlayerPrefs as JSON and reloaded from
 * there. ReadResourcePoint should run before the hit-point calls, so paths reported in earlier
 * sessions stay suppressed. Writing is separate and must be called for new entries to persist.
 */
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TeldeRia.Common.Resource
{

    public class ResourcePointClass
    {

        /// <summary>
        /// Serializable wrapper, because JsonUtility cannot serialize a bare List as the root
        /// object.
        /// </summary>
        [Serializable]
        public class ResourcePoint
        {
            public List<string> listsStart = new List<string>();
            public List<string> listsEnd = new List<string>();
        }
        public static List<string> m_listABPointStart = new List<string>();
        public static List<string> m_listABPointEnd = new List<string>();

        public static void WriteResourcePoint()
        {
            ResourcePoint pRP = new ResourcePoint();
            // The live static lists are assigned, not copied, so the JSON reflects their contents
            // at the moment of the call.
            pRP.listsStart = m_listABPointStart;
            pRP.listsEnd = m_listABPointEnd;

            string szJson = UnityEngine.JsonUtility.ToJson(pRP);
            // Key includes the role ID, e.g. role 1001 uses "ResourcePoint_1001", so each role
            // keeps its own list.
            PlayerPrefs.SetString("ResourcePoint_" + GameGlobal.Data.RoleID.ToString(), szJson);
        }

        public static void ReadResourcePoint()
        {
            if (PlayerPrefs.HasKey("ResourcePoint_" + GameGlobal.Data.RoleID.ToString()))
            {
                string szJson = PlayerPrefs.GetString("ResourcePoint_" + GameGlobal.Data.RoleID.ToString());
                ResourcePoint pRP = UnityEngine.JsonUtility.FromJson<ResourcePoint>(szJson);
                if (pRP != null)
                {
                    // Replaces the static lists wholesale with the deserialized ones. Nothing
                    // changes when no key exists for the current role.
                    m_listABPointStart = pRP.listsStart;
                    m_listABPointEnd = pRP.listsEnd;
                }
            }
        }

        public static bool IsContainPath(string path)
        {
            // True only when the path contains "specialeffect" and one of the listed names.
            // string.Contains is case-sensitive, so "Monster_202_Skill01" and
            // "monster_202_skill01" are distinct matches.
            if(path.Contains("specialeffect"))
            {
                if (path.Contains("pangding_shifang_1") || path.Contains("fs_attack3_n") || path.Contains("monster_211_die") || path.Contains("zl_attack3_n") 
                    || path.Contains("fs_skill01") || path.Contains("zl_Skill04_02") || path.Contains("monster_210_skill01") || path.Contains("monster_215_skill03")
                    || path.Contains("monster_213_skill1") || path.Contains("monster_213_skill01") || path.Contains("monster_211_skill06_cast") || path.Contains("pet_qianzhuwandu_cast")
                    || path.Contains("monster_022_skill") || path.Contains("monster_022_skill01") || path.Contains("changjing_word2") || path.Contains("changjing_word")
                    || path.Contains("monster_218_skill02") || path.Contains("monster_yanhua") || path.Contains("Monster_202_Skill01"))
                {
                    return true;
                }
                 return false;
            }
            return false;
        }

        public static void HitPointStart(string path)
        {
            // Nothing is added to any list here, so the start event fires on every call until
            // HitPointEnd records the path. There is no IsContainPath filter at this point.
            if (!m_listABPointEnd.Contains(path))
            {
                Debug.Log("ResourcesLoad--ResourcesLoadStart--" + string.Format("资源路径###Path={0}", path));
                NKBaseSDK.StartHitPoint("ResourcesLoad", "ResourcesLoadStart", string.Format("资源路径###Path={0}", path));
            }
        }

        public static void HitPointEnd(string path)
        {
            if (!IsContainPath(path))
            {
                return;
            }
            // Adding before reporting means each qualifying path is reported once per list
            // lifetime, and a second call for the same path is silent.
            if (!m_listABPointEnd.Contains(path))
            {
                m_listABPointEnd.Add(path);
                Debug.Log("ResourcesLoad--ResourcesLoadEnd--" + string.Format("资源路径###Path={0}", path));
                NKBaseSDK.StartHitPoint("ResourcesLoad", "ResourcesLoadEnd", string.Format("资源路径###Path={0}", path));
            }
        }
    }
}
