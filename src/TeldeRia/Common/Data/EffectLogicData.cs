/*
 * Holds the configuration of one behavior effect: prefab, timing, mount point and position and
 * rotation offsets. The object is filled either from a DBC_Row by CollectDataFromDBC or from an
 * XML element by CopyFrom. Both loaders read the same fields with the same defaults, then parse
 * the offset strings into cached Vector3 values with ConvertVector3D. InitConfigItem normalizes an
 * object whose fields were set some other way: it maps -1 timings to 0, fills empty offset strings
 * with "0 0 0" and recomputes both cached vectors.
 */
using System.Collections.Generic;
using TeldeRia.DataPool;
using ProtoBuf;
using System;
using System.Xml.Linq;
using UnityEngine;

namespace TeldeRia.Common.Data
{
    [Serializable]
    public class EffectLogicData : IData
    {
        #region 字段

        public int Id;                         // 如果Id设为-1，表示该效果是合法的，但全局没有唯一确定的行为特效ID。这时只允许在技能中创建行为特效实例          
        public string Description;             // 描述 
        public string Prefab;                  // 行为特效预贴件名字
        public float Delay;                    // 延迟播放时间
        public float PlayTime;                 // 指定的播放时长
        public string MountPoint;              // 挂载点   
        public string RelativePos;             // 相对位置
        public bool RotateWithTarget;          // 是否跟随自身旋转

        public string RelativeRotation;        // 相对旋转，旋转方式为RotateAround(obj.up, relativeRotation)
        public bool DelWithImpact;             // 是否随着影响的消失而消失

        /// <summary>
        /// Neither loader in this class assigns this, so it stays 0 unless set elsewhere.
        /// </summary>
        [NonSerialized]
        public int ParamNum;                   // 参数个数。这一项用来对参数同步进行检查。

        /// <summary>
        /// Cached parse of RelativePos. Changing RelativePos alone does not update it; only the two
        /// loaders and InitConfigItem recompute it.
        /// </summary>
        [NonSerialized]
        public Vector3 m_vRelativePos = Vector3.zero;

        [NonSerialized]
        public Vector3 m_vRelativeRotation = Vector3.zero;

        /// <summary>
        /// Neither loader fills this, so every instance starts with an empty list.
        /// </summary>
        [NonSerialized]
        public List<string> ExtraParams = new List<string>();      // 额外参数

        #endregion



        #region 外部接口

        public void InitConfigItem()
        {
            // -1 is read as unset and becomes 0, so Delay -1 plays with no delay; other negative
            // values pass through unchanged.
            if (Delay == -1)
            {
                Delay = 0;
            }
            if (PlayTime == -1)
            {
                PlayTime = 0;
            }

            // A null or empty string would make ConvertVector3D throw and log an error, so it is
            // first replaced with the text of the zero vector.
            if (String.IsNullOrEmpty(RelativePos))
            {
                RelativePos = "0 0 0";
            }

            m_vRelativePos = ConvertVector3D(RelativePos);
            if (String.IsNullOrEmpty(RelativeRotation))
            {
                RelativeRotation = "0 0 0";
            }

            m_vRelativeRotation = ConvertVector3D(RelativeRotation);
        }

        #endregion

        #region 数据池接口
        /// <summary>
        /// 从dbc中填充数据
        /// </summary>
        /// <param name="node">提取节点</param>
        /// <returns></returns>
        public bool CollectDataFromDBC(DBC_Row node)
        {
            // Id is the only column read with the last argument set to true.
            Id = DBCUtil.ExtractNumeric<int>(node, "Id", -1, true);
            Description = DBCUtil.ExtractString(node, "Description", string.Empty, false);
            Prefab = DBCUtil.ExtractString(node, "Prefab", string.Empty, false);
            Delay = DBCUtil.ExtractNumeric<float>(node, "Delay", 0f, false);
            PlayTime = DBCUtil.ExtractNumeric<float>(node, "PlayTime", 0f, false);
            MountPoint = DBCUtil.ExtractString(node, "MountPoint", string.Empty, false);
            RelativePos = DBCUtil.ExtractString(node, "RelativePos", "0 0 0", false);
            // Each offset string is parsed right after it is read, so the cached vector matches
            // the string this method just stored.
            m_vRelativePos = ConvertVector3D(RelativePos);
            RotateWithTarget = DBCUtil.ExtractBool(node, "RotateWithTarget", false, false);
            RelativeRotation = DBCUtil.ExtractString(node, "RelativeRotation", "0 0 0", false);
            m_vRelativeRotation = ConvertVector3D(RelativeRotation);
            DelWithImpact = DBCUtil.ExtractBool(node, "DelWithImpact", false, false);
            // Returns true in every case; a bad offset string is only logged by ConvertVector3D
            // and leaves a zero vector.
            return true;
        }

        /// <summary>
        /// 获取ID，方便客户端调用调用XML表格数据
        /// </summary>
        /// <returns></returns>
        public int GetId()
        {
            return Id;
        }

        #endregion

        #region XML

        /// <summary>
        /// XML counterpart of CollectDataFromDBC, using the same attribute names, defaults and
        /// parse order, but it returns nothing.
        /// </summary>
        internal void CopyFrom(XElement node)
        {
            Id = GameGlobal.GetXElementAttributeInt(node, "Id", -1, true);
            Description = GameGlobal.GetXElementAttributeStr(node, "Description", String.Empty, false);
            Prefab = GameGlobal.GetXElementAttributeStr(node, "Prefab", string.Empty, false);
            Delay = GameGlobal.GetXElementAttributeFloat(node, "Delay", 0f, false);
            PlayTime = GameGlobal.GetXElementAttributeFloat(node, "PlayTime", 0f, false);
            MountPoint = GameGlobal.GetXElementAttributeStr(node, "MountPoint", string.Empty, false);
            RelativePos = GameGlobal.GetXElementAttributeStr(node, "RelativePos", "0 0 0", false);
            m_vRelativePos = ConvertVector3D(RelativePos);
            RotateWithTarget = GameGlobal.GetXElementAttributeBool(node, "RotateWithTarget", false, false);
            RelativeRotation = GameGlobal.GetXElementAttributeStr(node, "RelativeRotation", "0 0 0", false);
            m_vRelativeRotation = ConvertVector3D(RelativeRotation);
            DelWithImpact = GameGlobal.GetXElementAttributeBool(node, "DelWithImpact", false, false);
        }

        #endregion

        #region 辅助
        /// <summary>
        /// Split matches these in array order at each position, so ", " must come before ","; with
        /// that order "1, 2, 3" yields ["1","2","3"] instead of empty pieces between the comma and
        /// the space.
        /// </summary>
        private static string[] s_ListSplitString = new[] { ", ", ",", " ", "|" };

        /// <summary>
        /// Converts the first three parts with Convert.ToSingle, which uses the current culture,
        /// and ignores any further parts. Null input, fewer than three parts or a part that is not
        /// a number throws inside the try, so the error is logged and Vector3.zero is returned. For
        /// example, "0 1.5 -2" gives (0, 1.5, -2), while "0  1 2" with a double space yields an
        /// empty second part and returns zero.
        /// </summary>
        public static Vector3 ConvertVector3D(string vec)
        {
            Vector3 vret = Vector3.zero;
            try
            {
                string str = vec;
                string[] values = str.Split(s_ListSplitString, StringSplitOptions.None);
                vret = new Vector3(Convert.ToSingle(values[0]), Convert.ToSingle(values[1]), Convert.ToSingle(values[2]));
            }
            catch (Exception ex)
            {
                NKDebugTool.LogError(string.Format("ImpactUtility.ConvertVector3D failed. ex:{0} st:{1}", ex.Message, " ex.StackTrace == " + ex.StackTrace));
            }
            return vret;
        }
        #endregion
    }
}
