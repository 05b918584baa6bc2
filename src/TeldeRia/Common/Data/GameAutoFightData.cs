/*
 * Plain class, not a protobuf contract, holding auto-fight state and options; GameGlobalData owns
 * one instance, and its ResetData clears only the Fighting flag.
 */
using TeldeRia.Util;

namespace TeldeRia.Common.Data
{
    // The auto-fight switches and pick-up choices (GameGlobal.Data.AutoFightData).
    public class GameAutoFightData
    {
        public bool Fighting;
        public bool IsAutoAttack;
        /// <summary>
        /// FightRadius defaults to 100 and MaxFightSecs to 3600, which is one hour counted in
        /// seconds.
        /// </summary>
        public int FightRadius = 100;
        public NKPoint FightPoint;
        public long FightStartTicks;
        public int MaxFightSecs = 3600;
        public bool AutoGoBack;
        public bool AutoPurpase;
        public bool IsGoingBackOnOutOfRange;
        public bool DontAttackBigBoss;
        public int CancelFightingNum;
        /// <summary>
        /// LifeLessThanX and MagicLessThanX start at 30; nothing here bounds their range.
        /// </summary>
        public int LifeLessThanX = 30;
        public int MagicLessThanX = 30;
        public int AutoPickThingFlags;
        public bool Color_Bai;
        public bool Color_Lv;
        public bool Color_Lan;
        public bool Color_Zi;
        public bool Color_Red;
        public bool YaoPin;
        public bool BaoShi;
        public bool QiTaDaoJu;
    }
}
