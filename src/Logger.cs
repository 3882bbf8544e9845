using System;

namespace MorphoFPLib
{
    /// <summary>
    /// The log4net event logger for all classes.
    /// <remarks>Is used as static, uninstantiable.</remarks>
    /// </summary>
    [Serializable]
    public static class Logger
    {
        /// <summary>
        /// Writes to the log4net logger named "File"; where the output goes depends on the log4net
        /// configuration.
        /// </summary>
        private static log4net.ILog logger = log4net.LogManager.GetLogger("File");

        /// <summary>
        /// Logs an error event
        /// </summary>
        /// <param name="message">The error message to be logged.</param>
        /// <param name="ex">Additional exception.</param>
        public static void LogError(string message, Exception ex)
        {
            logger.Error(message,ex);
        }

        /// <summary>
        /// Logs an info event
        /// </summary>
        /// <param name="message">The message to be logged.</param>
        public static void LogInfo(string message)
        {
            logger.Info(message);
        }

        /// <summary>
        /// Logs a debug event
        /// </summary>
        /// <param name="message">The message to be logged.</param>
        public static void LogDebug(string message)
        {
            logger.Debug(message);
        }
    }
}
