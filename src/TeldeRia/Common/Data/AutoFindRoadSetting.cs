namespace TeldeRia.Common.Data
{
    // The state of automatic path-finding (GameGlobalData.AutoFindRoadSetting).
    public class AutoFindRoadSetting
    {
        public bool IsAutoFinding;
        public bool IsFollowLeader;
        public bool SyncRoadAutoFinding;
        public bool IsAutoEnterCopy_YTL;
    }
}
