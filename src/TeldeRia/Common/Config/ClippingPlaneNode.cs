using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

namespace TeldeRia.Common.Config
{
    /// <summary>
    /// The camera's far clip distance in one scene at one performance level.
    /// </summary>
    [Serializable]
    public class ClippingPlaneNode
    {
        public int SceneID;
        public int PerformanceType;
        public float CameraClipFar;

        /// <summary>
        /// The row keeps its values as read; nothing is derived from them.
        /// </summary>
        public void InitConfigItem()
        {
        }

        public void CopyFrom(XElement xml)
        {
            SceneID = GameGlobal.GetXElementAttributeInt(xml, "SceneID");
            PerformanceType = GameGlobal.GetXElementAttributeInt(xml, "PerformanceType");
            CameraClipFar = GameGlobal.GetXElementAttributeFloat(xml, "CameraClipFar");
        }
    }
}
