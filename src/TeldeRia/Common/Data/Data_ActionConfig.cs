/*
 * Turns one DBC row into a model's animation table: jump speeds, an action-name prefix and, for
 * each Animation_Type, a list of Data_ActionInfo. Each list is built from the strings
 * DBCUtil.ExtractNodeByPrefix returns for a column prefix. Each string is split at @ into an
 * animation name, which gets the prefix prepended, and a sound id. CollectDataFromDBC creates both
 * dictionaries, so it must run before any lookup. For each type it also records a default name:
 * the first entry's name, or the bare prefix when the list is empty. Callers then take the first
 * entry of a type, a random entry or all entries.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Enum;
using TeldeRia.DataPool;
using TeldeRia.Util;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// IData row keyed by GetId, which returns m_ModelId.
    /// </summary>
    public class Data_ActionConfig: IData
    {
        public int m_ModelId;
        public Data_ActionInfo m_Default;
        /// <summary>
        /// Set only by CollectDataFromDBC, with one key per listed type. A type with no usable
        /// entries maps to an empty list rather than a missing key.
        /// </summary>
        public Dictionary<Animation_Type, List<Data_ActionInfo>> m_ActionContainer;
        /// <summary>
        /// Default animation name per type: the first parsed entry's full name, or m_ActionPrefix
        /// alone when the type has no entries.
        /// </summary>
        public Dictionary<Animation_Type, string> m_ActionAnimNameContainer;
        public float m_JumpSpeed;
        public float m_JumpSpeedTwo;
        public float JumpAniSpeed;
        /// <summary>
        /// Prepended to every parsed animation name. ExtractAction reads it, so it must be set
        /// before the actions are extracted.
        /// </summary>
        public string m_ActionPrefix;

        /// <summary>
        /// The indexer on m_ActionContainer throws KeyNotFoundException unless the type's list was
        /// stored first. That is why each ExtractAction assignment comes directly before its call
        /// here.
        /// </summary>
        private void AddActionAnimName(Animation_Type at)
        {
            if (m_ActionContainer[at].Count > 0)
            {
                m_ActionAnimNameContainer[at] = m_ActionContainer[at][0].m_AnimName;
            }
            else
            {
                m_ActionAnimNameContainer[at] = m_ActionPrefix;
            }
        }

        public bool CollectDataFromDBC(DBC_Row node)
        {
            // Missing scalar columns fall back to defaults: model id 0, each jump value 1 and an
            // empty prefix.
            m_ModelId = DBCUtil.ExtractNumeric<int>(node, "ModelId", 0, false);
            m_JumpSpeed = DBCUtil.ExtractNumeric<float>(node, "JumpSpeed", 1f, false);
            m_JumpSpeedTwo = DBCUtil.ExtractNumeric<float>(node, "JumpSpeedTwo", 1f, false);
            JumpAniSpeed = DBCUtil.ExtractNumeric<float>(node, "JumpAniSpeed", 1f, false);
            m_ActionPrefix = DBCUtil.ExtractString(node, "ActionPrefix", string.Empty, false);
            // Fresh dictionaries on every call, so loading a row again replaces earlier entries
            // instead of merging with them.
            m_ActionContainer = new Dictionary<Animation_Type, List<Data_ActionInfo>>();
            m_ActionAnimNameContainer = new Dictionary<Animation_Type, string>();

            // Column prefixes do not always match the enum names. AT_NpcIdelFree reads
            // NpcIdleFree, AT_Hurt0 reads Hurt_0, and AT_SkillSection1 to 9 read SkillSection01 to
            // 09.
            m_ActionContainer[Animation_Type.AT_Idle] = ExtractAction(node, "Idle");
            AddActionAnimName(Animation_Type.AT_Idle);
            m_ActionContainer[Animation_Type.AT_Jump1Start] = ExtractAction(node, "Jump1Start");
            AddActionAnimName(Animation_Type.AT_Jump1Start);
            m_ActionContainer[Animation_Type.AT_Jump2Start] = ExtractAction(node, "Jump2Start");
            AddActionAnimName(Animation_Type.AT_Jump2Start);
            m_ActionContainer[Animation_Type.AT_Jump1Hold] = ExtractAction(node, "Jump1Hold");
            AddActionAnimName(Animation_Type.AT_Jump1Hold);
            m_ActionContainer[Animation_Type.AT_Jump2Hold] = ExtractAction(node, "Jump2Hold");
            AddActionAnimName(Animation_Type.AT_Jump2Hold);
            m_ActionContainer[Animation_Type.AT_Jump1End] = ExtractAction(node, "Jump1End");
            AddActionAnimName(Animation_Type.AT_Jump1End);
            m_ActionContainer[Animation_Type.AT_Jump2End] = ExtractAction(node, "Jump2End");
            AddActionAnimName(Animation_Type.AT_Jump2End);
            m_ActionContainer[Animation_Type.AT_NpcIdelFree] = ExtractAction(node, "NpcIdleFree");
            AddActionAnimName(Animation_Type.AT_NpcIdelFree);
            m_ActionContainer[Animation_Type.AT_FlyUp] = ExtractAction(node, "FlyUp");
            AddActionAnimName(Animation_Type.AT_FlyUp);
            m_ActionContainer[Animation_Type.AT_FlyDown] = ExtractAction(node, "FlyDown");
            AddActionAnimName(Animation_Type.AT_FlyDown);
            m_ActionContainer[Animation_Type.AT_FlyHurt] = ExtractAction(node, "FlyHurt");
            AddActionAnimName(Animation_Type.AT_FlyHurt);
            m_ActionContainer[Animation_Type.AT_FlyDownGround] = ExtractAction(node, "FlyDownGround");
            AddActionAnimName(Animation_Type.AT_FlyDownGround);
            m_ActionContainer[Animation_Type.AT_OnGround] = ExtractAction(node, "OnGround");
            AddActionAnimName(Animation_Type.AT_OnGround);
            m_ActionContainer[Animation_Type.AT_Grab] = ExtractAction(node, "Grab");
            AddActionAnimName(Animation_Type.AT_Grab);
            m_ActionContainer[Animation_Type.AT_CombatStand] = ExtractAction(node, "CombatStand");
            AddActionAnimName(Animation_Type.AT_CombatStand);
            m_ActionContainer[Animation_Type.AT_CombatRun] = ExtractAction(node, "CombatRun");
            AddActionAnimName(Animation_Type.AT_CombatRun);
            m_ActionContainer[Animation_Type.AT_Walk] = ExtractAction(node, "Walk");
            AddActionAnimName(Animation_Type.AT_Walk);
            m_ActionContainer[Animation_Type.AT_Run] = ExtractAction(node, "Run");
            AddActionAnimName(Animation_Type.AT_Run);
            m_ActionContainer[Animation_Type.AT_Born] = ExtractAction(node, "Born");
            AddActionAnimName(Animation_Type.AT_Born);
            m_ActionContainer[Animation_Type.AT_Hurt0] = ExtractAction(node, "Hurt_0");
            AddActionAnimName(Animation_Type.AT_Hurt0);
            m_ActionContainer[Animation_Type.AT_Hurt1] = ExtractAction(node, "Hurt_1");
            AddActionAnimName(Animation_Type.AT_Hurt1);
            m_ActionContainer[Animation_Type.AT_Hurt2] = ExtractAction(node, "Hurt_2");
            AddActionAnimName(Animation_Type.AT_Hurt2);
            m_ActionContainer[Animation_Type.AT_Dead] = ExtractAction(node, "Dead");
            AddActionAnimName(Animation_Type.AT_Dead);
            m_ActionContainer[Animation_Type.AT_Taunt] = ExtractAction(node, "Taunt");
            AddActionAnimName(Animation_Type.AT_Taunt);
            m_ActionContainer[Animation_Type.AT_GetUp] = ExtractAction(node, "GetUp");
            AddActionAnimName(Animation_Type.AT_GetUp);
            m_ActionContainer[Animation_Type.AT_SkillSection1] = ExtractAction(node, "SkillSection01");
            AddActionAnimName(Animation_Type.AT_SkillSection1);
            m_ActionContainer[Animation_Type.AT_SkillSection2] = ExtractAction(node, "SkillSection02");
            AddActionAnimName(Animation_Type.AT_SkillSection2);
            m_ActionContainer[Animation_Type.AT_SkillSection3] = ExtractAction(node, "SkillSection03");
            AddActionAnimName(Animation_Type.AT_SkillSection3);
            m_ActionContainer[Animation_Type.AT_SkillSection4] = ExtractAction(node, "SkillSection04");
            AddActionAnimName(Animation_Type.AT_SkillSection4);
            m_ActionContainer[Animation_Type.AT_SkillSection5] = ExtractAction(node, "SkillSection05");
            AddActionAnimName(Animation_Type.AT_SkillSection5);
            m_ActionContainer[Animation_Type.AT_SkillSection6] = ExtractAction(node, "SkillSection06");
            AddActionAnimName(Animation_Type.AT_SkillSection6);
            m_ActionContainer[Animation_Type.AT_SkillSection7] = ExtractAction(node, "SkillSection07");
            AddActionAnimName(Animation_Type.AT_SkillSection7);
            m_ActionContainer[Animation_Type.AT_SkillSection8] = ExtractAction(node, "SkillSection08");
            AddActionAnimName(Animation_Type.AT_SkillSection8);
            m_ActionContainer[Animation_Type.AT_SkillSection9] = ExtractAction(node, "SkillSection09");
            AddActionAnimName(Animation_Type.AT_SkillSection9);
            m_ActionContainer[Animation_Type.AT_SkillSection10] = ExtractAction(node, "SkillSection10");
            AddActionAnimName(Animation_Type.AT_SkillSection10);
            m_ActionContainer[Animation_Type.AT_SkillSection11] = ExtractAction(node, "SkillSection11");
            AddActionAnimName(Animation_Type.AT_SkillSection11);
            m_ActionContainer[Animation_Type.AT_SkillSection12] = ExtractAction(node, "SkillSection12");
            AddActionAnimName(Animation_Type.AT_SkillSection12);
            m_ActionContainer[Animation_Type.AT_SkillSection13] = ExtractAction(node, "SkillSection13");
            AddActionAnimName(Animation_Type.AT_SkillSection13);
            m_ActionContainer[Animation_Type.AT_SkillSection14] = ExtractAction(node, "SkillSection14");
            AddActionAnimName(Animation_Type.AT_SkillSection14);
            m_ActionContainer[Animation_Type.AT_SkillSection15] = ExtractAction(node, "SkillSection15");
            AddActionAnimName(Animation_Type.AT_SkillSection15);
            m_ActionContainer[Animation_Type.AT_SkillSection16] = ExtractAction(node, "SkillSection16");
            AddActionAnimName(Animation_Type.AT_SkillSection16);
            m_ActionContainer[Animation_Type.AT_SkillSection17] = ExtractAction(node, "SkillSection17");
            AddActionAnimName(Animation_Type.AT_SkillSection17);
            m_ActionContainer[Animation_Type.AT_SkillSection18] = ExtractAction(node, "SkillSection18");
            AddActionAnimName(Animation_Type.AT_SkillSection18);
            m_ActionContainer[Animation_Type.AT_SkillSection19] = ExtractAction(node, "SkillSection19");
            AddActionAnimName(Animation_Type.AT_SkillSection19);
            m_ActionContainer[Animation_Type.AT_SkillSection20] = ExtractAction(node, "SkillSection20");
            AddActionAnimName(Animation_Type.AT_SkillSection20);
            // Always returns true.
            return true;
        }

        public virtual int GetId()
        {
            return m_ModelId;
        }

        /// <summary>
        /// Returns 0 both for a type with no key and for a type with an empty list. Throws if
        /// called before CollectDataFromDBC, because m_ActionContainer is still null then.
        /// </summary>
        public int GetActionCountByType(Animation_Type type)
        {
            List<Data_ActionInfo> list;
            if (!m_ActionContainer.TryGetValue(type, out list))
            {
                return 0;
            }
            return list.Count;
        }

        public Data_ActionInfo GetRandomActionByType(Animation_Type type)
        {
            int count = GetActionCountByType(type);
            if (count > 0)
            {
                // Picks an index from Helper.Random within the count entries. The method returns
                // null when the type has no entries.
                int i = Helper.Random.Next(count);
                return m_ActionContainer[type][i];
            }
            return null;
        }
        /// <summary>
        /// Returns the same entry AddActionAnimName used for the type's default name, or null when
        /// the list is empty.
        /// </summary>
        public Data_ActionInfo GetFirstActionByType(Animation_Type type)
        {
            int count = GetActionCountByType(type);
            if (count > 0)
            {
                return m_ActionContainer[type][0];
            }
            return null;
        }
        /// <summary>
        /// Returns the stored list itself, so a caller's changes alter this config. An unknown type
        /// gets a new empty list, which is not stored.
        /// </summary>
        public List<Data_ActionInfo> GetAllActionByType(Animation_Type type)
        {
            List<Data_ActionInfo> list;
            if (m_ActionContainer.TryGetValue(type, out list))
            {
                return list;
            }
            return new List<Data_ActionInfo>();
        }

        /// <summary>
        /// Blank strings are skipped, so a row whose matching columns are all empty yields an empty
        /// list.
        /// </summary>
        private List<Data_ActionInfo> ExtractAction(DBC_Row node, string prefix)
        {
            List<Data_ActionInfo> acts = new List<Data_ActionInfo>();
            List<string> actNames = DBCUtil.ExtractNodeByPrefix(node, prefix);
            if (actNames.Count == 0)
            {
                return acts;
            }
            foreach (var item in actNames)
            {
                if (string.IsNullOrEmpty(item))
                {
                    continue;
                }

                string modelPath, effectType;
                if (!_ParseModelPath(item, out modelPath, out effectType))
                {
                    string errMsg = string.Format("[Err]:ActionConfigProvider.ExtractAction anim name error:{0}", item);
                    throw new System.Exception(errMsg);
                }

                Data_ActionInfo action = new Data_ActionInfo();
                // E.g. prefix "Mob_" and entry "Attack@12" give m_AnimName "Mob_Attack" and
                // m_SoundId "12". Without an @ the sound id is empty.
                action.m_AnimName = this.m_ActionPrefix + modelPath;
                action.m_SoundId = effectType;
                acts.Add(action);
            }
            return acts;
        }

        private static bool _ParseModelPath(string path, out string outModelPath, out string outSoundId)
        {
            // Empty pieces are kept, so "Attack@" gives an empty sound id and "@12" gives an empty
            // path. Pieces after the second are ignored, e.g. "A@1@2" keeps sound id "1".
            string[] infos = path.Split(new string[] { "@" }, StringSplitOptions.None);
            if (infos != null)
            {
                outModelPath = infos.Length > 0 ? infos[0] : string.Empty;
                outSoundId = infos.Length > 1 ? infos[1] : string.Empty;
            }
            else
            {
                outModelPath = string.Empty;
                outSoundId = string.Empty;
            }
            return true;
        }

        /// <summary>
        /// One parsed entry: the full animation name and the text after @, kept as a string.
        /// </summary>
        public class Data_ActionInfo
        {
            public string m_AnimName;
            public string m_SoundId;
        }
    }
}
