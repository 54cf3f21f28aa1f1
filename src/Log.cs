using NLog;
using NLog.Config;
using NLog.Targets;
using System.IO;

namespace Ixtelin.UpdateNInstallManagerUI
{
    /// <summary>
    /// The one NLog logger that the windows write to. SetUp sends Debug and above to a file in the
    /// user's temp folder.
    /// </summary>
    class Log
    {
        public static readonly Logger LoggerInstance = LogManager.GetLogger("MiniInstallerUI");

        public static void SetUp()
        {
            FileTarget logFile = new FileTarget("logfile");
            logFile.FileName = Path.Combine(Path.GetTempPath(), "MiniInstallerUI.log");

            LoggingConfiguration config = new LoggingConfiguration();
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, logFile);
            LogManager.Configuration = config;
        }
    }
}
