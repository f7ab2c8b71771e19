using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    /// <summary>
    /// 生成文档：把画好的表格整理成服务端需要的参数，调用服务并保存文档；
    /// 以及本地保存的服务端支持的文档类型。
    /// </summary>
    public class BMakeTable
    {
        private const string WPSFileType = "WPS";

        private CTableInfo _TableInf;
        private string _FileType;

        public BMakeTable(CTableInfo tableInfo, string fileType)
        {
            _TableInf = tableInfo;
            _FileType = fileType;
        }

        /// <summary>
        /// WPS needs columns of 2 mm or more.
        /// </summary>
        public bool IsWPS
        {
            get { return string.Equals(_FileType, WPSFileType, StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Works on a clone, so the drawn table stays as it is: an abnormal table becomes one grid,
        /// WPS loses its too narrow columns, and the links become merged regions. The drawn table is
        /// dumped to dumpFilePath when the Dump setting is on.
        /// </summary>
        public TableParamters RenderTableParamters(string dumpFilePath)
        {
            BCloneTable cloneTable = new BCloneTable(_TableInf);
            CTableInfo table = cloneTable.CloneTableObject();
            BTable tableBL = new BTable(table);

            if (!table.IsNormal)
            {
                tableBL.ConvertUnNormalToTwoversion();
            }
            if (IsWPS)
            {
                tableBL.RemoveColumnWhichWidthSmallerThan2ForWPS();
            }

            List<CMergeCells> mergeCellList = tableBL.MergeLinkedCell();
            if (IsWPS)
            {
                mergeCellList.Sort(new WPSMergeCellComparer());
            }
            else
            {
                mergeCellList.Sort(new MergeCellComparer());
            }

            if (ConfigureManager.IsDump)
            {
                cloneTable.DumpingTable(dumpFilePath);
            }

            return new TableParamters()
            {
                FileType = _FileType,
                TableWidth = table.Width_Phsycal,
                RowHeights = table.RowList.Select(row => row.Height_Phsycal).ToList(),
                ColumnWidths = table.ColumnList.Select(column => column.Width_Phy).ToList(),
                MergeRegions = mergeCellList.Select(mergeCell => new MergeRegion()
                {
                    StartRow = Math.Min(mergeCell.StartCell.Row.Index, mergeCell.EndCell.Row.Index),
                    StartColumn = Math.Min(mergeCell.StartCell.ColumnIndex, mergeCell.EndCell.ColumnIndex),
                    EndRow = Math.Max(mergeCell.StartCell.Row.Index, mergeCell.EndCell.Row.Index),
                    EndColumn = Math.Max(mergeCell.StartCell.ColumnIndex, mergeCell.EndCell.ColumnIndex)
                }).ToList()
            };
        }

        /// <summary>
        /// Has the service make the document of the current user and writes it to filePath.
        /// </summary>
        public static void MakeTable(TableParamters tableParamter, string filePath)
        {
            using (MakeTableClient client = new MakeTableClient())
            {
                using (Stream documentStream = client.MakeTable(tableParamter, BUser._UserName))
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    documentStream.CopyTo(fileStream);
                }
            }
        }

        #region 支持的文档类型

        /// <summary>
        /// True when the stored types are older than CheckingDay days, or were never fetched.
        /// </summary>
        public static bool CheckSupportFileTypeDue()
        {
            DateTime lastUpdateTime;
            if (!DateTime.TryParse(ConfigureManager.LastUpdateTimeForSPFile, out lastUpdateTime))
            {
                return true;
            }
            return (DateTime.Now - lastUpdateTime).TotalDays >= ConfigureManager.CheckingDay;
        }

        /// <summary>
        /// Fetches the types the service makes and stores them in the user settings: the type lists
        /// comma-separated, the extensions as "type:extension" pairs.
        /// </summary>
        public static void RefreshSupportFileType()
        {
            int version = 0;
            int.TryParse(ConfigureManager.Version_SupportFile, out version);

            SupportFileTypeInfo fileTypeInfo;
            using (MakeTableClient client = new MakeTableClient())
            {
                fileTypeInfo = client.RenderSupportFileType(version);
            }

            ConfigureManager.NormalSPFile = string.Join(",", fileTypeInfo.NormalSPFileType);
            ConfigureManager.InNormalSPFile = string.Join(",", fileTypeInfo.InNormalSPFileType);
            ConfigureManager.FileExtentionSP = string.Join(",", fileTypeInfo.FileExtention.Select(item => item.Key + ":" + item.Value));
            ConfigureManager.Version_SupportFile = fileTypeInfo.Version.ToString();
            ConfigureManager.LastUpdateTimeForSPFile = DateTime.Now.ToString();
        }

        /// <summary>
        /// The stored types the service makes for a normal or an abnormal table.
        /// </summary>
        public static List<string> RenderSupportFileTypes(bool isNormal)
        {
            string fileTypes = isNormal ? ConfigureManager.NormalSPFile : ConfigureManager.InNormalSPFile;
            return BUtility.ConvertArryToList(fileTypes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// The stored file extension of a type, or null when the type has none.
        /// </summary>
        public static string RenderFileExtention(string fileType)
        {
            foreach (string item in ConfigureManager.FileExtentionSP.Split(','))
            {
                string[] pair = item.Split(':');
                if (pair.Length == 2 && pair[0] == fileType)
                {
                    return pair[1];
                }
            }
            return null;
        }

        #endregion
    }
}
