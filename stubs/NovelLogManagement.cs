// Stand-in for the scanner maker's NovelLogManagement logging library: writes each message with its
// level and category to System.Diagnostics.Trace.
using System.Diagnostics;

namespace NovelLogManagement
{
    public enum Log4NetLevel
    {
        Error
    }

    /// <summary>
    /// Log categories; strings, so that callers may also name a category of their own.
    /// </summary>
    public static class NovelLogCategory
    {
        public const string NovelMedicalStation = "NovelMedicalStation";
    }

    public static class NovelLog
    {
        public static void WriteLog(Log4NetLevel level, string category, string module, string format, params object[] args)
        {
            Trace.WriteLine(string.Format("{0} [{1}] {2}: {3}", level, category, module, string.Format(format, args)));
        }
    }
}
