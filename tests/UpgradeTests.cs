/*
 * Checks the upgrade calls. A test writes files into the running service's state folder under
 * upgrade/<version>/, then asks MakeTableClient which files are newer than a given version and
 * downloads each by its id. The ServiceFixture comes from the "Service" collection through the
 * constructor.
 */
using ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService;
using System.IO;
using System.Linq;
using Xunit;

namespace ElvoZa.QuickTableMaker.Client.Tests
{
    /// <summary>
    /// The upgrader's calls (Start's MainWindow) against the stand-in's upgrade/&lt;version&gt;/ folder.
    /// </summary>
    [Collection("Service")]
    public class UpgradeTests
    {
        private readonly ServiceFixture _Service;

        public UpgradeTests(ServiceFixture service)
        {
            _Service = service;
        }

        private void Publish(int version, string relativeFile, string content)
        {
            // For version 1007 and "Images/logo.png" this gives
            // StateFolder/upgrade/1007/Images/logo.png, and CreateDirectory makes the nested
            // folders.
            string path = Path.Combine(_Service.StateFolder, "upgrade", version.ToString(), relativeFile);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
        }

        [Fact]
        public void GetUpgradingDlls_ListsOnlyNewerFiles_AndDownLoadFileStreamsThem()
        {
            Publish(1005, "ElvoZa.QuickTableMaker.Client.UI.exe", "old ui");
            Publish(1006, "ElvoZa.QuickTableMaker.Client.UI.exe", "new ui");
            Publish(1007, Path.Combine("Images", "logo.png"), "logo");

            UpgradeFilesInfo info;
            using (MakeTableClient client = new MakeTableClient())
            {
                // At version 1007 nothing is newer. From 1005, the UI comes from 1006 rather than
                // the older copy, and the answer reports 1007.
                Assert.Empty(client.GetUpgradingDlls(1007).FilePathList);
                info = client.GetUpgradingDlls(1005);
            }

            Assert.Equal(1007, info.Version);
            Assert.Equal(new[] { "ElvoZa.QuickTableMaker.Client.UI.exe", "logo.png" }, info.FilePathList.Select(f => f.FileName));
            // A file at the top of its version folder is expected with no relative path; null is
            // read as empty here.
            Assert.Equal(new[] { "", "Images" }, info.FilePathList.Select(f => f.RelativePath ?? ""));

            // A fresh client for the downloads, as the upgrader does.
            using (MakeTableClient client = new MakeTableClient())
            {
                // Reading each download as text shows that the 1006 copy of the UI is the one
                // served.
                string[] contents = info.FilePathList
                    .Select(f => new StreamReader(client.DownLoadFile(f.FileId)).ReadToEnd()).ToArray();
                Assert.Equal(new[] { "new ui", "logo" }, contents);
            }
        }
    }
}
