/*
 * Builds a copy of a table from the copy helpers for rows, columns and link cells. Scalar table
 * properties are copied first, and each row and column is then re-pointed at the new table. Merged
 * cells are rebuilt through old-to-new cell lookups. Every old-to-new map is a static field, so
 * all instances share it. The constructor replaces the maps, and a successful clone clears them.
 * DumpingTable writes the source table, not a copy, to a file with BinaryFormatter.
 */
using System;
using System.Collections.Generic;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    public class BCloneTable
    {
        private CTableInfo _TableInf = null;

        /// <summary>
        /// Static, so a new BCloneTable replaces the maps that any other instance is using.
        /// </summary>
        internal static Dictionary<CRowInfo, CRowInfo> _OldNewRowDic = null;
        internal static Dictionary<CColumnInfo, CColumnInfo> _OldNewColumnDic = null;
        internal static Dictionary<CLinkCell, CLinkCell> _OldNewLinkCellDic = null;
        internal static Dictionary<CCellInfo, CCellInfo> _OldNewCellDic = null;

        public BCloneTable(CTableInfo tableInfo)
        {
            _TableInf = tableInfo;

            _OldNewRowDic = new Dictionary<CRowInfo, CRowInfo>();
            _OldNewColumnDic = new Dictionary<CColumnInfo, CColumnInfo>();
            _OldNewCellDic = new Dictionary<CCellInfo, CCellInfo>();
            _OldNewLinkCellDic = new Dictionary<CLinkCell, CLinkCell>();
        }

        public CTableInfo CloneTableObject()
        {
            try
            {
                CTableInfo tableInf_New = new CTableInfo();

                tableInf_New.CharacterCount = _TableInf.CharacterCount;
                tableInf_New.IsAccurcy = _TableInf.IsAccurcy;
                tableInf_New.IsNormal = _TableInf.IsNormal;
                tableInf_New.Name = _TableInf.Name;
                tableInf_New.Type = _TableInf.Type;
                tableInf_New.Width_Phsycal = _TableInf.Width_Phsycal;
                tableInf_New.Width_Point = _TableInf.Width_Point;

                tableInf_New.RowList = new List<CRowInfo>();
                tableInf_New.ColumnList = new List<CColumnInfo>();
                tableInf_New.LinkCellList = new List<CLinkCell>();
                tableInf_New.MergeCellsList = new List<CMergeCells>();

                List<CRowInfo> rowList = _TableInf.RowList;
                if (rowList != null && rowList.Count != 0)
                {
                    foreach (CRowInfo rowInf in rowList)
                    {
                        BRow row = new BRow(rowInf);
                        CRowInfo rowInf_New = row.CloneRow();
                        // Dictionary.Add throws ArgumentException if the same row object appears
                        // twice in RowList, and the same holds for columns and link cells below.
                        _OldNewRowDic.Add(rowInf, rowInf_New);
                        // The cloned row is re-pointed at the new table so its Table link does not
                        // lead back to the source.
                        rowInf_New.Table = tableInf_New;
                        tableInf_New.RowList.Add(rowInf_New);
                    }
                }


                List<CColumnInfo> columnList = _TableInf.ColumnList;
                if (columnList != null && columnList.Count != 0)
                {
                    foreach (CColumnInfo columnInf in columnList)
                    {
                        BColumn column = new BColumn(columnInf);
                        CColumnInfo columnInf_New = column.CloneColumn();
                        tableInf_New.ColumnList.Add(columnInf_New);
                        columnInf_New.Table = tableInf_New;
                        _OldNewColumnDic.Add(columnInf, columnInf_New);
                    }
                }


                List<CLinkCell> linkCellList = _TableInf.LinkCellList;
                if (linkCellList != null && linkCellList.Count != 0)
                {
                    foreach (CLinkCell linkCell in linkCellList)
                    {
                        BLinkCell bLinkCell = new BLinkCell(linkCell);
                        CLinkCell linkCell_New = bLinkCell.CloneLinkCell();
                        _OldNewLinkCellDic.Add(linkCell, linkCell_New);
                        tableInf_New.LinkCellList.Add(linkCell_New);
                    }
                }

                //复制合并单元格不需要设置父、子对象关系，故组织代码时在其它代码之后
                List<CMergeCells> megerCellList = _TableInf.MergeCellsList;
                

                if (megerCellList != null && megerCellList.Count != 0)
                {
                    foreach (CMergeCells megerCells in megerCellList)
                    {
                        // Both lookups throw KeyNotFoundException if _OldNewCellDic holds no entry
                        // for a merge's start or end cell, so the new merge always points at
                        // new-table cells, never old ones.
                        CMergeCells cMergerCells_New = new CMergeCells()
                        {
                            EndCell = _OldNewCellDic[megerCells.EndCell],
                            StartCell = _OldNewCellDic[megerCells.StartCell],
                        };
                        tableInf_New.MergeCellsList.Add(cMergerCells_New);
                    }
                }


                // Maps are cleared only on success; when an exception reaches the catch they keep
                // partial entries until the next constructor replaces them.
                _OldNewCellDic.Clear();
                _OldNewColumnDic.Clear();
                _OldNewLinkCellDic.Clear();
                _OldNewRowDic.Clear();

                return tableInf_New;
            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.Message + "," + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file, and every object reachable from the table
        /// must be marked serializable for BinaryFormatter to succeed.
        /// </summary>
        public void DumpingTable(string filePath)
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Create))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(stream, _TableInf);
                stream.Close();
            }
        }
    }
}
