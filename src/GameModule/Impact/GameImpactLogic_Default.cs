
/*
 * Default impact handling: each tick updates the effect and then deactivates the impact once its
 * duration has passed, while an interruption or any other incoming impact ends it the same way.
 */
namespace GameModule.Impact
{
    class GameImpactLogic_Default : AbstarctGameImpactLogic
    {
        public GameImpactLogic_Default()
            : base()
        {
        }

        public override void StartImpact(ImpactLogicInfo logicInfo)
        {
        }

        public override void Tick(ImpactLogicInfo logicInfo)
        {
            try
            {
                NDKSporeMgr.Instance.ProfierBeginSample("GameImpactLogic_Default.Tick");
                UpdateEffect(logicInfo);

                NDKSporeMgr.Instance.ProfierEndSample(null);
                // The check is strictly greater-than, so with StartTime 10 and Duration 2 the
                // impact stays active at time 12 and stops on the first tick after that.
                if (UnityEngine.Time.time > logicInfo.StartTime + logicInfo.Duration)
                {
                    StopImpact(logicInfo);
                }
            }
            finally
            {

            }
        }

        public override void StopImpact(ImpactLogicInfo logicInfo)
        {
            // 结束取消受击动态，当前默认播放结束方式
            logicInfo.IsActive = false;
        }

        public override void OnInterrupted(ImpactLogicInfo logicInfo)
        {
            StopImpact(logicInfo);
        }

        /// <summary>
        /// Stops this impact and returns true whatever logicId or isSameImpact is.
        /// </summary>
        public override bool OnOtherImpact(int logicId, ImpactLogicInfo logicInfo, bool isSameImpact)
        {
            OnInterrupted(logicInfo);
            return true;
        }
    }
}
