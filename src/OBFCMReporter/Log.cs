/*
 * Exposes one shared NLog logger, created once after reconfiguring any loggers that already exist.
 */
using NLog;

namespace OBFCMReporter
{
    internal static class Log
    {
        public static Logger Instance { get; private set; }

        static Log()
        {
            NLog.LogManager.ReconfigExistingLoggers();
            Instance = NLog.LogManager.GetCurrentClassLogger();
        }
    }
}
