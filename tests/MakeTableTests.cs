/*
 * Exercises the path from an edited table to a made document. Each test logs in a new account,
 * builds a table with TableBuilder and may link cells through BCell. BMakeTable then renders
 * TableParamters, writing a binary dump next to the given path, and MakeTable writes the file,
 * whose HTML text is checked by counting regex matches. The class joins the "Service" collection,
 * so it shares ServiceFixture's running service and runs one test at a time with the other classes
 * in that collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.Text.RegularExpressions;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService;
using Xunit;
using static ElvoZa.QuickTableMaker.Client.Tests.TableBuilder;

namespace ElvoZa.QuickTableMaker.Client.Tests
{
    /// <summary>
    /// The submit flow of the main window, through BLayer against the service stand-in.
    /// </summary>
    [Collection("Service")]
    public class MakeTableTests
    {
        /// <summary>
        /// Runs before any test touches ConfigureManager. If the private static field is renamed,
        /// GetField returns null and SetValue throws, so every test in the class fails at type
        /// initialisation.
        /// </summary>
        static MakeTableTests()
        {
            // The settings are read from the base directory plus "UserData.xml"; under the Mono test
            // host that directory has no trailing separator, so point them at the tests' copy.
            typeof(ConfigureManager).GetField("_ConfigFile", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserData.xml"));
        }

        static void Login()
        {
            // A new account is registered on each call because logging the same name in twice
            // answers 3 (already logged in) rather than 1.
            string name = new BUser().RegisteUser();
            Assert.Equal(1, BUser.ValidateUser(new UserToken { Name = name, Pwd = Constant.DefaultPwd }));
        }

        static string NewFilePath()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call names a distinct
            // temp file.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".doc");
        }

        static string MakeDocument(CTableInfo table, string fileType, string filePath)
        {
            // The parameters are rendered with filePath + ".dump" as the dump target; the first
            // test deserializes that file later.
            TableParamters tableParamter = new BMakeTable(table, fileType).RenderTableParamters(filePath + ".dump");
            BMakeTable.MakeTable(tableParamter, filePath);
            return File.ReadAllText(filePath);
        }

        static int Count(string html, string pattern)
        {
            // Regex.Matches counts non-overlapping matches, so a literal pattern counts each tag
            // once.
            return Regex.Matches(html, pattern).Count;
        }

        [Fact]
        public void NormalTableWithMergedHeader_ComesBackWithItsRowsColumnsAndMerges_AndIsDumped()
        {
            Login();
            // Three 10 mm rows and columns of 20, 30 and 10 mm. The right link joins (0,0) with
            // (0,1), and the down link joins (0,2) with (1,2).
            CTableInfo table = Normal(3, 20, 30, 10);
            new BCell(Cell(table, 0, 0)).AddLinker(CLinkType.RightLink);
            new BCell(Cell(table, 0, 2)).AddLinker(CLinkType.DownLink);
            string filePath = NewFilePath();

            string html = MakeDocument(table, "Word", filePath);

            Assert.Equal(new[] { "20", "30", "10" }, Regex.Matches(html, "<col style=\"width:([0-9.]+)mm\">").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Equal(3, Count(html, "<tr style=\"height:10mm\">"));
            // Nine grid cells minus the two covered by the spans leaves 7 td tags.
            Assert.Equal(7, Count(html, "<td "));
            Assert.Equal(1, Count(html, "colspan=\"2\""));
            Assert.Equal(1, Count(html, "rowspan=\"2\""));

            using (FileStream dump = File.OpenRead(filePath + ".dump"))
            {
                CTableInfo dumped = (CTableInfo)new BinaryFormatter().Deserialize(dump);
                Assert.Equal(3, dumped.RowList.Count);
                Assert.Equal(4, dumped.LinkCellList.Count);
            }
            // Rendering leaves the caller's table as it was: 3 columns and 4 link entries, two per
            // AddLinker call.
            Assert.Equal(3, table.ColumnList.Count);
            Assert.Equal(4, table.LinkCellList.Count);
        }

        [Fact]
        public void AbnormalTable_ComesBackAsOneGrid_WithTheSplitCellsMerged()
        {
            Login();
            // Row edges at 30 and 60 mm and at 30, 40 and 60 mm combine into columns of 30, 10 and
            // 20 mm. The first row's second 30 mm cell spans the last two columns, so there are 2
            // + 3 = 5 cells.
            CTableInfo table = Abnormal(new[] { 30.0, 30 }, new[] { 30.0, 10, 20 });

            string html = MakeDocument(table, "Excel", NewFilePath());

            Assert.Equal(new[] { "30", "10", "20" }, Regex.Matches(html, "<col style=\"width:([0-9.]+)mm\">").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Equal(2, Count(html, "<tr "));
            Assert.Equal(5, Count(html, "<td "));
            Assert.Equal(1, Count(html, "colspan=\"2\""));
            // The conversion to one grid is not written back, so the caller's abnormal table still
            // has no columns.
            Assert.Empty(table.ColumnList);
        }

        [Fact]
        public void ForWPS_NarrowEdgesAreCaught_AndNarrowColumnsLeftOut()
        {
            // Edges at 30 and 31 mm, one millimetre apart, make CheckRowWidthForWPS answer false.
            CTableInfo abnormal = Abnormal(new[] { 30.0, 30 }, new[] { 31.0, 29 });
            Assert.False(new BTable(abnormal).CheckRowWidthForWPS());

            CTableInfo normal = Normal(2, 20, 1.5, 30);
            // For "WPS" the 1.5 mm column is left out and its width goes to the next one: 1.5 + 30
            // = 31.5. The caller's table keeps all 3 columns.
            TableParamters tableParamter = new BMakeTable(normal, "WPS").RenderTableParamters(NewFilePath());

            Assert.Equal(new[] { 20.0, 31.5 }, tableParamter.ColumnWidths);
            Assert.Equal(3, normal.ColumnList.Count);
        }

        [Fact]
        public void UserLogOff_EndsTheLogin_SoNoDocumentIsMade()
        {
            Login();
            // The parameters are rendered while logged in; only MakeTable runs after the logoff.
            TableParamters tableParamter = new BMakeTable(Normal(1, 20), "Word").RenderTableParamters(NewFilePath());
            string filePath = NewFilePath();

            BUser.UserLogOff();

            // With the login ended, the service call faults and no output file is written.
            Assert.Throws<FaultException>(() => BMakeTable.MakeTable(tableParamter, filePath));
            Assert.False(File.Exists(filePath));
        }

        [Fact]
        public void RefreshSupportFileType_StoresTheTypesTheServiceMakes()
        {
            // After the stored update time is cleared, a refresh is expected to be due.
            // RefreshSupportFileType stores the service's types and clears that state, and an
            // unknown type has no extension.
            ConfigureManager.LastUpdateTimeForSPFile = "";
            Assert.True(BMakeTable.CheckSupportFileTypeDue());

            BMakeTable.RefreshSupportFileType();

            Assert.False(BMakeTable.CheckSupportFileTypeDue());
            Assert.Equal(new[] { "Word", "WPS", "Excel" }, BMakeTable.RenderSupportFileTypes(false));
            Assert.Equal("xls", BMakeTable.RenderFileExtention("Excel"));
            Assert.Null(BMakeTable.RenderFileExtention("PDF"));
        }
    }
}
