/*
 * Writes timestamped log lines through System.Diagnostics.Trace. AddTracer attaches a text-file
 * listener in the application's base directory, and each Trace method prefixes its message with
 * the current time and a level tag. Lines reach the file only after AddTracer has run.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace ElvoZa.QuickTableMaker.Client.Start
{
    /// <summary>
    /// 系统运行的错误信息以及普通的信息均记录到日志文件中
    /// </summary>
    public class TraceHelper
    {
        private const string _TraceLog = "QuickTableMakerLog_Upgrading.txt";

        public static void AddTracer()
        {
            // Each line is written to the file at once, without an explicit flush.
            Trace.AutoFlush = true;
            string currentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string logPath = Path.Combine(currentDirectory, _TraceLog);
            TextWriterTraceListener textWriter = new TextWriterTraceListener(logPath);
            // Every call adds another listener, so calling AddTracer twice writes each line twice.
            Trace.Listeners.Add(textWriter);
            TraceInform("AddTracer successfully.");
        }

        public static void TraceInform(string information)
        {
            Trace.WriteLine(string.Format("{0},INFOR:{1}", DateTime.Now, information));
        }

        public static void TraceWarning(string warning)
        {
            Trace.WriteLine(string.Format("{0},WARNING:{1}", DateTime.Now, warning));
        }

        public static void TraceError(string error)
        {
            Trace.WriteLine(string.Format("{0},ERROR:{1}", DateTime.Now, error));
        }

        public static void TraceError(Exception error)
        {
            // The message and stack trace are joined by a comma into one entry; inner exceptions
            // are not written.
            Trace.WriteLine(string.Format("{0},ERROR:{1}", DateTime.Now, error.Message + "," + error.StackTrace));
        }
    }
}
