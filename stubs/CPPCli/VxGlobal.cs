// Stand-in for the VideoXpert SDK and server: global log settings, and the result and log level values.
using System;
using System.IO;

namespace CPPCli
{
    public static class LogLevel
    {
        public enum Value { Info, Debug }
    }

    public static class Results
    {
        public enum Value { Ok, AlreadyLoggedIn, Unauthorized, UnableToConnect, NotFound }
    }

    public static class VxGlobal
    {
        private static string _logPath;
        private static LogLevel.Value _logLevel = LogLevel.Value.Info;

        public static void SetLogPath(string path) => _logPath = path;

        public static void SetLogLevel(LogLevel.Value level) => _logLevel = level;

        /// <summary>
        /// Appends a line to VxSdk.log in the log folder while the level is Debug.
        /// </summary>
        internal static void Log(string line)
        {
            if (_logLevel == LogLevel.Value.Debug && _logPath != null)
            {
                File.AppendAllText(Path.Combine(_logPath, "VxSdk.log"), $"{DateTime.Now:o} {line}{Environment.NewLine}");
            }
        }
    }
}
