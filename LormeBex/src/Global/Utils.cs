using NLog;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LormeBex.Global
{
    public class Utils
    {
        public static Utils I { get; private set; } = new Utils();
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        private Utils() { }

        public string RootDir()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        public bool DebugLogging()
        {
            var result = false;
            // Only the first rule that writes to logfile counts, and with no such rule the result
            // is false.
            var fileRule = NLog.LogManager.Configuration.LoggingRules.FirstOrDefault(r => r.Targets.Any(t => t.Name == "logfile"));
            if(fileRule != null)
            {
                result = fileRule.IsLoggingEnabledForLevel(LogLevel.Debug);
            }

            return result;
        }
    }
}
