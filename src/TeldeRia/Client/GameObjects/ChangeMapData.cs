/*
 * Holds the target map code, two callbacks and an integer flag that travel together for a map
 * change; the constructor only copies its four arguments into public fields.
 */
using System;

namespace TeldeRia.Client.GameObjects {
    /// <summary>
    /// 地图切换数据
    /// </summary>
    public class ChangeMapData {
        public ChangeMapData(int mapCode, Action complete, Action spriteMapConversion, int isSoulBtn) {
            MapCode = mapCode;
            Complete = complete;
            SpriteMapConversion = spriteMapConversion;
            IsSoulBtn = isSoulBtn;
        }
        public int MapCode;
        public Action Complete;
        public Action SpriteMapConversion;
        public int IsSoulBtn;
    }
}
