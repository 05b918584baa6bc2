namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// The local player's combo counter (hits in a row, ended once HitCountBreakTime passes) and
    /// death count.
    /// </summary>
    public class CombatStatisticInfo
    {
        private const long c_HitCountKeepTime = 3000;

        private NKCharacterInfo m_Owner;
        private long m_LastHitCountId = -1;
        public int MultiHitCount;
        public long HitCountBreakTime;
        public int DeadCount;

        public CombatStatisticInfo(NKCharacterInfo owner)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// A hit with a new id adds its hits to the combo and keeps the combo alive for 3 s more;
        /// the same id reported again counts once. True when the count changed.
        /// </summary>
        public bool UpdateMultiHitCount(long hitCountId, int hitCount, long timestamp)
        {
            HitCountBreakTime = timestamp + c_HitCountKeepTime;
            if (hitCountId == m_LastHitCountId)
                return false;
            m_LastHitCountId = hitCountId;
            MultiHitCount += hitCount;
            return hitCount != 0;
        }

        public void AddDeadCount(int count)
        {
            DeadCount += count;
        }

        public void Reset(NKCharacterInfo owner)
        {
            m_Owner = owner;
            m_LastHitCountId = -1;
            MultiHitCount = 0;
            HitCountBreakTime = 0;
            DeadCount = 0;
        }
    }
}
