/*
 * Turns one DBC row into a model's action effect settings: move and roll intervals, a prefix, and
 * a Data_ActionEffectInfo for each of five types (two jump starts, two landings and run). Each of
 * those columns holds name|deleteTime|speed|attach. The name gets the prefix prepended and the
 * delete time is divided by 1000. Missing or unparsable fields fall back to defaults, so after
 * CollectDataFromDBC each of the five types has an entry.
 */
using System;
using System.Collections.Generic;
using TeldeRia.DataPool;
using TeldeRia.Common.Enum;

namespace TeldeRia.Common.Data
{
    public class Data_ActionEffectConfig : IData
    {
        public int m_ModelId;
        public Dictionary<Animation_Type, Data_ActionEffectInfo> m_ActionEffectContainer;
        public int m_MoveInterval;
        public int m_RollInterval;
        public string m_ActionPrefix;

        public bool CollectDataFromDBC(DBC_Row node)
        {
            m_ModelId = DBCUtil.ExtractNumeric<int>(node, "ModelId", 0, false);
            // Each interval defaults to 100 when its column is absent.
            m_MoveInterval = DBCUtil.ExtractNumeric<int>(node, "MoveInterval", 100, false);
            m_RollInterval = DBCUtil.ExtractNumeric<int>(node, "RollInterval", 100, false);
            m_ActionPrefix = DBCUtil.ExtractString(node, "ActionPrefix", string.Empty, false);
            m_ActionEffectContainer = new Dictionary<Animation_Type, Data_ActionEffectInfo>();
            m_ActionEffectContainer[Animation_Type.AT_Jump1Start] = ExtractAction(node, "Jump_1");
            m_ActionEffectContainer[Animation_Type.AT_Jump2Start] = ExtractAction(node, "Jump_2");
            // Both landing types read ground columns: AT_Jump1End reads JumpGround and AT_Jump2End
            // reads JumpGround1.
            m_ActionEffectContainer[Animation_Type.AT_Jump1End] = ExtractAction(node, "JumpGround");
            m_ActionEffectContainer[Animation_Type.AT_Jump2End] = ExtractAction(node, "JumpGround1");
            m_ActionEffectContainer[Animation_Type.AT_Run] = ExtractAction(node, "Run");

            return true;
        }

        public virtual int GetId()
        {
            return m_ModelId;
        }

        /// <summary>
        /// Returns null for any type outside the five that CollectDataFromDBC fills, such as
        /// AT_Idle.
        /// </summary>
        public Data_ActionEffectInfo GetActionEffectNameByType(Animation_Type type)
        {
            Data_ActionEffectInfo name;
            if (m_ActionEffectContainer.TryGetValue(type, out name))
            {
                return name;
            }
            return null;
        }

        private Data_ActionEffectInfo ExtractAction(DBC_Row node, string prefix)
        {
            string effectName = DBCUtil.ExtractString(node, prefix, string.Empty, false);
            string modelPath;
            float deleteTime, speed;
            bool attach;
            if (!_ParseModelPath(effectName, out modelPath, out deleteTime, out speed, out attach))
            {
                string errMsg = string.Format("[Err]:ActionConfigProvider.ExtractAction anim name error:{0}", prefix);
                throw new System.Exception(errMsg);
            }

            Data_ActionEffectInfo effect = new Data_ActionEffectInfo();
            effect.m_EffectName = m_ActionPrefix + modelPath;
            // E.g. column "Dust|500|1.5|true" with prefix "Fx_" gives name "Fx_Dust", delete time
            // 0.5, speed 1.5 and attach true.
            effect.m_DeleteTime = deleteTime / 1000.0f;
            effect.m_Speed = speed;
            effect.m_IsAttach = attach;
            return effect;
        }

        private static bool _ParseModelPath(string path, out string outEffectPath, out float outDeleteTime, out float outSpeed, out bool outAttach)
        {
            // An empty column still splits into one empty piece. That gives the bare prefix as
            // name, delete time 100 (0.1 after the division), speed 1 and attach false.
            string[] infos = path.Split(new string[] { "|" }, StringSplitOptions.None);
            if (infos != null)
            {
                outEffectPath = infos.Length > 0 ? infos[0] : string.Empty;
                if (infos.Length > 1)
                {
                    // A non-numeric delete time falls back to 100, the same value as when the
                    // field is absent.
                    if (!float.TryParse(infos[1], out outDeleteTime))
                    {
                        outDeleteTime = 100.0f;
                    }
                }
                else
                {
                    outDeleteTime = 100.0f;
                }
                if (infos.Length > 2)
                {
                    if (!float.TryParse(infos[2], out outSpeed))
                    {
                        outSpeed = 1.0f;
                    }
                }
                else
                {
                    outSpeed = 1.0f;
                }
                if (infos.Length > 3)
                {
                    // bool.TryParse accepts only true or false, ignoring case. Any other text,
                    // such as 1, leaves attach false.
                    if (!bool.TryParse(infos[3], out outAttach))
                    {
                        outAttach = false;
                    }
                }
                else
                {
                    outAttach = false;
                }
            }
            else
            {
                outEffectPath = string.Empty;
                outDeleteTime = 0f;
                outSpeed = 1f;
                outAttach = false;
            }
            return true;
        }

        /// <summary>
        /// One parsed effect: full name, scaled delete time, speed and attach flag.
        /// </summary>
        public class Data_ActionEffectInfo
        {
            public string m_EffectName;
            public float m_DeleteTime;
            public float m_Speed;
            public bool m_IsAttach;
        }
    }
}
