/*
 * Holds one shared NLog logger, made on first use after reconfiguring existing loggers.
 */
using NLog;

namespace OBDCom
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
