namespace GameModule.Impact
{
    /// <summary>
    /// Base of the impact logics: by default a new impact leaves the running one alone.
    /// </summary>
    public abstract class AbstarctGameImpactLogic : IGameImpactLogic
    {
        public abstract void StartImpact(ImpactLogicInfo logicInfo);
        public abstract void Tick(ImpactLogicInfo logicInfo);
        public abstract void StopImpact(ImpactLogicInfo logicInfo);

        public virtual void OnInterrupted(ImpactLogicInfo logicInfo)
        {
        }

        public virtual bool OnOtherImpact(int logicId, ImpactLogicInfo logicInfo, bool isSameImpact)
        {
            return false;
        }

        /// <summary>The target plays its hit reaction while the impact is active.</summary>
        protected void UpdateEffect(ImpactLogicInfo logicInfo)
        {
            TeldeRia.Client.GameObjects.SharedGameObjectInfo objInfo = logicInfo.Target != null ? logicInfo.Target.ObjInfo : null;
            if (objInfo != null)
                objInfo.IsImpactGameAnimation = logicInfo.IsActive;
        }
    }
}
