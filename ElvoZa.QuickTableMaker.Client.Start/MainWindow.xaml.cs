/*
 * Runs a self-upgrade, then starts the main client. When the window loads, a BackgroundWorker asks
 * the MakeTableClient service for the files newer than the stored version, downloads each one into
 * a new temporary folder, copies them over the working directory and saves the new version.
 * Progress goes back to the UI thread through ReportProgress. RunWorkerCompleted then removes the
 * temporary folder, starts the UI executable and closes this window. The directoryName and
 * upgradFiles fields carry state from DoWork to these later steps, and errors are logged and
 * swallowed.
 */
using ElvoZa.QuickTableMaker.Client.Start.TableMakerService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;

namespace ElvoZa.QuickTableMaker.Client.Start
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Temporary download folder, relative to the working directory; DoWork sets it, and
        /// UpdateLocalFile and the completion handler read it.
        /// </summary>
        private string directoryName = string.Empty;
        /// <summary>
        /// Service reply holding the target version and file list; its version is stored only after
        /// every file has been copied.
        /// </summary>
        private UpgradeFilesInfo upgradFiles = null;
        public MainWindow()
        {
            InitializeComponent();
            // Logging is set up first so that later trace calls reach the log file.
            TraceHelper.AddTracer();
        }

        /// <summary>
        /// 获取需要升级应用程序列表进行升级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MakeTableClient makerClient = null;
            try
            {
                BackgroundWorker downLoadWorker = new BackgroundWorker();
                downLoadWorker.WorkerReportsProgress = true;
                downLoadWorker.DoWork += new DoWorkEventHandler(downLoadWorker_DoWork);
                downLoadWorker.ProgressChanged += new ProgressChangedEventHandler(downLoadWorker_ProgressChanged);
                downLoadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(downLoadWorker_RunWorkerCompleted);
                // DoWork runs on a pool thread; ProgressChanged and RunWorkerCompleted are raised
                // on the UI thread because the worker is started from it.
                downLoadWorker.RunWorkerAsync(directoryName);
            }
            catch (Exception ex)
            {
                // Reached only if setting up or starting the worker throws; it goes straight to
                // the completion step with null arguments, which that handler does not read.
                TraceHelper.TraceError(ex);
                ConfigureManager.VersionValue = upgradFiles.Version.ToString();
                ConfigureManager.LastVersionCheckTimeForApp = DateTime.Now;
                downLoadWorker_RunWorkerCompleted(null, null);
            }
            finally
            {
                if (makerClient != null)
                {
                    makerClient.Close();
                }
            }
        }

        /// <summary>
        /// 下载文件的进度条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downLoadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState is either the file-count message sent at 5 percent or the name of the file
            // just written.
            string fileName = e.UserState.ToString();
            int currentPrecentage = e.ProgressPercentage;
            txb_Infor.Text = fileName;
            prB_Upgrad.Value = currentPrecentage;
            // At 100 the last file has been downloaded and DoWork moves on to copying, so the file
            // name is replaced by a status message.
            if (currentPrecentage == 100)
            {
                txb_Infor.Text = "正在努力为您更新本地文件...";
            }
        }

        private void downLoadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork catches all of its exceptions, so this runs after success, an early return or
            // a failure alike; the UI executable is started in every case, from a path relative to
            // the working directory.
            DeleteTempDirectory(directoryName);
            //更新完成以后运行应用程序
            Process.Start(@"ElvoZa.QuickTableMaker.Client.UI.exe");
            Close();
        }

        /// <summary>
        /// 启动文件下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downLoadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            MakeTableClient makerClient = null;
            try
            {
                BackgroundWorker worker = sender as BackgroundWorker;
                makerClient = new MakeTableClient();
                string currentVersion = ConfigureManager.VersionValue;
                int version = 1000;
                // A missing or non-numeric stored version falls back to 1000; for example, "abc"
                // sends 1000 to GetUpgradingDlls.
                if (!int.TryParse(currentVersion, out version))
                {
                    version = 1000;
                }
                TraceHelper.TraceInform(string.Format("get local version is '{0}'", version));
                upgradFiles = makerClient.GetUpgradingDlls(version);
                // With nothing to upgrade, it returns before any folder is created or the stored
                // version changes.
                if (upgradFiles == null || upgradFiles.FilePathList == null || upgradFiles.FilePathList.Count == 0)
                {
                    TraceHelper.TraceWarning("No upgrading files returned from GetUpgradingDlls.");
                    return;
                }
                TraceHelper.TraceInform(string.Format("Total get '{0}' upgrading files", upgradFiles.FilePathList.Count));
                string msg = string.Format("共有{0}文件待更新,正在努力为您加载...", upgradFiles.FilePathList.Count);
                worker.ReportProgress(5, msg);
                Guid guid = Guid.NewGuid();
                // Gives a name such as "<guid>_1005", so each run gets its own folder under the
                // working directory.
                directoryName = guid.ToString() + "_" + upgradFiles.Version;
                Directory.CreateDirectory(directoryName);
                // The files go to the temporary directory first; UpdateLocalFile copies them over.
                string downloadDirectory = System.IO.Path.GetFullPath(directoryName);
                int currentIndex = 1;
                // The client used for the file list is closed, and a new one serves all downloads;
                // the finally block closes whichever one is current.
                makerClient.Close();
                makerClient = new MakeTableClient();
                foreach (UpgradeFile item in upgradFiles.FilePathList)
                {
                    string fileName = item.FileName;
                    int fileId = item.FileId;
                    string currentDirectory = downloadDirectory;
                    string relativePath = item.RelativePath;
                    if (!string.IsNullOrEmpty(relativePath))
                    {
                        // Throws for a RelativePath that leaves the download folder, which ends
                        // the whole run in the catch below with nothing copied.
                        currentDirectory = CombineWithinBase(downloadDirectory, relativePath);
                        if (!Directory.Exists(currentDirectory))
                        {
                            Directory.CreateDirectory(currentDirectory);
                        }
                    }
                    // currentDirectory is already absolute, so the check applies again to the file
                    // name, which could itself contain "..".
                    string filePath = CombineWithinBase(downloadDirectory, System.IO.Path.Combine(currentDirectory, fileName));
                    using (Stream fileStream = makerClient.DownLoadFile(fileId))
                    {
                        WriteFile(filePath, fileStream);
                    }
                    // With 3 files this gives 34, 67 and then 100; Ceiling makes the last file
                    // land on exactly 100.
                    int percentage = (int)Math.Ceiling(((float)currentIndex / (float)upgradFiles.FilePathList.Count) * 100f);

                    worker.ReportProgress(percentage, fileName);
                    currentIndex++;
                }
                TraceHelper.TraceInform("Files download successfully,start to update local files.");
                // Copying starts only after every download has finished, and the version and check
                // time are saved only after copying returns. A failure therefore leaves the old
                // version stored, and the next start requests the same files again.
                UpdateLocalFile();
                ConfigureManager.VersionValue = upgradFiles.Version.ToString();
                ConfigureManager.LastVersionCheckTimeForApp = DateTime.Now;
                TraceHelper.TraceInform("Upgrading finished successfully.");
            }
            catch (Exception ex)
            {
                //写入log，忽略更新
                TraceHelper.TraceError(ex);
            }
            finally
            {
                if (makerClient != null) makerClient.Close();
            }
        }

        private void UpdateLocalFile()
        {
            // Paths come back prefixed with directoryName, e.g. "<guid>_1005\sub\a.dll". The
            // Replace strips that prefix to "sub\a.dll", a target relative to the working
            // directory.
            List<string> allFiles = RenderAllFilesInDirectory(directoryName);

            for (var i = 0; i < allFiles.Count; i++)
            {
                string fileFullName = allFiles[i];
                string fileName = System.IO.Path.GetFileName(fileFullName);
                string relateFilePath = fileFullName.Replace(directoryName + "\\", "");
                string targetDirectory = System.IO.Path.GetDirectoryName(relateFilePath);
                // Only files inside subfolders need a folder created; top-level files go straight
                // into the working directory.
                if (!string.IsNullOrEmpty(targetDirectory))
                {
                    if (!Directory.Exists(targetDirectory))
                    {
                        Directory.CreateDirectory(targetDirectory);
                    }
                }
                // An existing target is deleted first, even though Copy is also told to overwrite.
                if (File.Exists(relateFilePath))
                {
                    File.Delete(relateFilePath);
                }
                File.Copy(allFiles[i], relateFilePath, true);
            }
        }

        /// <summary>
        /// Collects files depth-first: a folder's own files, then each subfolder's files. Every
        /// path keeps the passed directory as its prefix, which UpdateLocalFile relies on.
        /// </summary>
        private List<string> RenderAllFilesInDirectory(string directory)
        {
            List<string> allFiles = new List<string>();
            string[] subFiles = Directory.GetFiles(directory);

            for (var i = 0; i < subFiles.Length; i++)
            {
                allFiles.Add(subFiles[i]);
            }

            string[] subDirectories = Directory.GetDirectories(directory);
            for (var i = 0; i < subDirectories.Length; i++)
            {
                List<string> allSelectedFiles = RenderAllFilesInDirectory(subDirectories[i]);
                if (allSelectedFiles != null && allSelectedFiles.Count != 0)
                {
                    allFiles.AddRange(allSelectedFiles);
                }
            }
            return allFiles;
        }

        /// <summary>
        /// Resolves relativePath against the base, or against the working directory when the base
        /// is null or empty. It throws InvalidDataException unless the result lies strictly under
        /// the base, ignoring case. Example: base C:\t\x and "..\y.dll" resolve to C:\t\y.dll,
        /// which is not under C:\t\x\, so it throws; "." resolves to the base itself and is
        /// rejected too.
        /// </summary>
        private static string CombineWithinBase(string baseDirectory, string relativePath)
        {
            string basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? Directory.GetCurrentDirectory() : baseDirectory);
            string fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(basePath, relativePath));
            // The trailing separator stops a sibling such as C:\t\x2 from matching the base
            // C:\t\x.
            string prefix = basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + System.IO.Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException(string.Format("Upgrading file path '{0}' is outside of the target directory.", relativePath));
            }
            return fullPath;
        }

        private void WriteFile(string filePath, Stream inputStream)
        {
            // FileMode.Create truncates any existing file; the stream is copied in 4096-byte
            // chunks until Read returns 0, and the caller disposes the input stream.
            using (FileStream outWriteStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                byte[] buffer = new byte[4096];
                int bytesRead = 0;
                while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    outWriteStream.Write(buffer, 0, bytesRead);
                    outWriteStream.Flush();
                }
            }
        }

        /// <summary>
        /// 删除临时下载文件zi
        /// </summary>
        /// <param name="directory"></param>
        private void DeleteTempDirectory(string directory)
        {
            // Directory.Delete without recursion needs an empty folder, so files and subfolders
            // are removed first; errors are only logged, and anything not removed stays behind
            // while the client still starts.
            try
            {
                if (Directory.Exists(directory))
                {
                    string[] files = Directory.GetFiles(directory);
                    for (var i = 0; i < files.Length; i++)
                    {
                        File.Delete(files[i]);
                    }
                    string[] directories = Directory.GetDirectories(directory);
                    for (var i = 0; i < directories.Length; i++)
                    {
                        DeleteTempDirectory(directories[i]);
                    }
                    Directory.Delete(directory);
                }
            }
            catch (Exception ex)
            {
                TraceHelper.TraceError(ex);
            }
        }

    }
}
