// Stand-in for the maker's statistics and logs service (Dymbrary.Statistics, not served):
// nothing is sent anywhere; WriteStatistic writes the statistic and the id to the NLog log.
using NLog;

namespace Dymbrary.Statistics
{
    public enum StatisticsName
    {
        ManagerStarted,
        AppInstalled,
        WindowOpened
    }

    public static class StatisticsManager
    {
        public static void Initialize()
        {
        }

        public static void SendPreviousStatistics()
        {
        }

        public static void StartService()
        {
        }

        public static void StopService()
        {
        }
    }

    public static class LogsManager
    {
        public static void Initialize()
        {
        }

        public static void SendPreviousLogs()
        {
        }

        public static void StartService()
        {
        }

        public static void StopService()
        {
        }
    }

    public static class StatisticHelper
    {
        private static string _id;
        private static string _machine;

        public static void Initialize(string id, string machine)
        {
            _id = id;
            _machine = machine;
        }

        public static void WriteStatistic(StatisticsName name, string source)
        {
            LogManager.GetCurrentClassLogger().Info("Statistic " + name + " from " + source + " for " + _id + " on " + _machine);
        }
    }
}
