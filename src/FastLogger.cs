using System.Reflection;
using log4net;
using log4net.Config;

namespace IxsaLio
{
    class FastLogger
    {
        /// <summary>
        /// The log4net logger is named after FastLogger, not after the calling class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public bool isEnabled = false;
        public bool isDebugEnabled = false;
        public FastLogger()
        {
            // Debug output depends only on DebugLogEnabled and is independent of LogEnabled.
            if (Properties.Settings.Default.DebugLogEnabled) { isDebugEnabled = true; }

            // The flags are read once, so settings changed later have no effect on this instance.
            if (Properties.Settings.Default.LogEnabled)
            {
                isEnabled = true;
            }
            initialize();
        }

        /// <summary>
        /// Configurates log4Net
        /// </summary>
        public void initialize()
        {
            // The guard keeps log4net unconfigured when both kinds of logging are off, even if
            // this is called directly.
            if (isEnabled || isDebugEnabled)
            {
                XmlConfigurator.Configure();
            }

        }

        public void log1(string message)
        {
            if (!isEnabled) { return; }
        }

        /// <summary>
        /// Prints log.info
        /// </summary>
        /// <param name="message"></param>
        public void Info(string message)
        {
            if (isEnabled)
            {
                log.Info(message);
            }
        }

        /// <summary>
        /// Prints log.debug
        /// </summary>
        /// <param name="message"></param>
        public void Debug(string message)
        {
            if (isDebugEnabled)
            {
                log.Debug(message);
            }
        }

        /// <summary>
        /// Printf log.error
        /// </summary>
        /// <param name="message"></param>
        public void Error(object message)
        {
            if (isEnabled)
            {
                log.Error(message);
            }
        }
    }
}
