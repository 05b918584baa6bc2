/*
 * Hooks an impact's logic provides for start, tick, stop, interruption and meeting another impact,
 * each called with its ImpactLogicInfo.
 */
namespace GameModule.Impact
{
    public interface IGameImpactLogic
    {
        void StartImpact(ImpactLogicInfo logicInfo);
        void Tick(ImpactLogicInfo logicInfo);
        void StopImpact(ImpactLogicInfo logicInfo);
        void OnInterrupted(ImpactLogicInfo logicInfo);
        bool OnOtherImpact(int logicId, ImpactLogicInfo logicInfo, bool isSameImpact);
    }
}
