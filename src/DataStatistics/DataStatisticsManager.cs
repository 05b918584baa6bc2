using TeldeRia.Common.Manager;

namespace DataStatistics
{
    /// <summary>
    /// Reports game events the statistics config asks for to the server.
    /// </summary>
    public static class DataStatisticsManager
    {
        /// <summary>Reports a finished guide step when its id is one of the config's GuideUploadIDs.</summary>
        public static void GuideStatisticsDataSend(int guideId)
        {
            if (DataTableManager.Get<ConfigDataStatistics>().GetUploadIDs().Contains(guideId))
            {
                GameNetworkManager.DataStatistics("Guide", guideId.ToString());
            }
        }
    }
}
