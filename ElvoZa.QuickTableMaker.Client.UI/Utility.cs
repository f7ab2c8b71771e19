using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// 界面公用方法：跟踪日志、错误提示与窗体拖动
    /// </summary>
    public static class Utility
    {
        private const string _TraceLog = "QuickTableMakerLog.txt";

        /// <summary>
        /// Writes the trace to a log file beside the exe from here on.
        /// </summary>
        public static void AddTracer()
        {
            Trace.AutoFlush = true;
            string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _TraceLog);
            Trace.Listeners.Add(new TextWriterTraceListener(logPath));
            TraceInform("AddTracer successfully.");
        }

        public static void TraceInform(string information)
        {
            BUtility.TraceInform(information);
        }

        public static void TraceWarning(string warning)
        {
            BUtility.TraceWarning(warning);
        }

        public static void TraceError(string error)
        {
            BUtility.TraceError(error);
        }

        public static void TraceError(Exception error)
        {
            BUtility.TraceError(error);
        }

        /// <summary>
        /// Traces a client-side error and tells the user; callable from a worker thread.
        /// </summary>
        public static void ClientErrorHandler(string error)
        {
            TraceError(error);
            ShowMessage(Constant.ClientError);
        }

        public static void ClientErrorHandler(Exception error)
        {
            TraceError(error);
            ShowMessage(Constant.ClientError);
        }

        /// <summary>
        /// Traces an error of the service and tells the user; callable from a worker thread.
        /// </summary>
        public static void ServerErrorHandler(string error)
        {
            TraceError(error);
            ShowMessage(Constant.ServerError);
        }

        /// <summary>
        /// Drags the window while the left button is down; windows without a title bar call this on
        /// MouseDown.
        /// </summary>
        public static void MoveForm(Window window)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                window.DragMove();
            }
        }

        private static void ShowMessage(string message)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => MessageBox.Show(message, Constant.FormInfor)));
        }
    }
}
