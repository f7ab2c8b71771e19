/*
 * Holds a serializable description of one table: its name, flags, widths in points, centimetres
 * and characters, a type string, and lists of rows, columns, merged cells and linked cells. The
 * constructor fills each list with an empty one. Cell finds a cell in two steps: first a row by
 * its stored Index, then a cell in that row by its ColumnIndex.
 */
using System;
using System.Collections.Generic;

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    /// <summary>
    /// Binary serialization walks the whole object graph, so the element types held in the four
    /// lists must be serializable as well.
    /// </summary>
    [Serializable]
    public  class CTableInfo
    {
        #region 属性
        private string m_Name; /// <summary>
        /// 表名
        /// </summary>
        public string Name { get { return m_Name; } set { m_Name = value; } }

        private bool m_IsNormal;/// <summary>
        /// 是否正常表
        /// </summary>
        public bool IsNormal { get { return m_IsNormal; } set { m_IsNormal = value; } }

        private bool m_IsAccurcy;/// <summary>
        /// 列宽精确
        /// </summary>
        public bool IsAccurcy { get { return m_IsAccurcy; } set { m_IsAccurcy = value; } }

        private double m_Width_Point;/// <summary>
        /// 宽度-磅;IsAccurcy
        /// </summary>
        public double Width_Point { get { return m_Width_Point; } set { m_Width_Point = value; } }

        private double m_Width_Phsycal;/// <summary>
        /// 宽度-厘米
        /// </summary>
        public double Width_Phsycal { get { return m_Width_Phsycal; } set { m_Width_Phsycal = value; } }

        private double m_CharacterCount;/// <summary>
        /// 宽度-字符数;!IsAccurcy
        /// </summary>
        public double CharacterCount { get { return m_CharacterCount; } set { m_CharacterCount = value; } }


        private string m_Type;/// <summary>
        /// 表格类型ST
        /// </summary>
        public string Type { get { return m_Type; } set { m_Type = value; } }




        private List<CRowInfo> m_RowList;
        /// <summary>
        /// 行集合
        /// </summary>
        public List<CRowInfo> RowList { get { return m_RowList; } set { m_RowList = value; } }

        private List<CColumnInfo> m_ColumnList;
        /// <summary>
        /// 列集合
        /// </summary>
        public List<CColumnInfo> ColumnList { set { m_ColumnList = value; } get { return m_ColumnList; } }



        private List<CMergeCells> m_MergeCellsList;
        /// <summary>
        /// 合并单元格集合
        /// </summary>
        public List<CMergeCells> MergeCellsList { get { return m_MergeCellsList; } set { m_MergeCellsList = value; } }

        private List<CLinkCell> m_LinkCellList;
        /// <summary>
        /// 链接单元格
        /// </summary>
        public List<CLinkCell> LinkCellList { set { m_LinkCellList = value; } get { return m_LinkCellList; } }


        
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public CTableInfo()
        {
            // The width mode defaults to accurate. Each list then starts out empty, so callers can
            // add rows, columns, merges and links without checking for null.
            IsAccurcy = true;
            RowList = new List<CRowInfo>();
            ColumnList = new List<CColumnInfo>();
            MergeCellsList = new List<CMergeCells>();
            LinkCellList = new List<CLinkCell>();
        }

        #endregion

        #region 功能函数

        /// <summary>
        /// 通过行列Index得到Cell
        /// </summary>
        public CCellInfo Cell(int columnIndex, int rowIndex)
        {
            // This null check is needed because the public setters let a caller replace RowList
            // with null.
            if (RowList == null || RowList.Count == 0) return null;
            foreach (var item in RowList)
            {
                // Rows are matched by their stored Index, not by their place in the list. For
                // example, Cell(2, 1) skips a row whose Index is 0 and searches the row whose
                // Index is 1 for ColumnIndex 2.
                if (item.Index != rowIndex) continue;
                var cells = item.CellsList;
                // A matching row with no cells ends the search at once with null, even if a later
                // row has the same Index.
                if (cells == null || cells.Count == 0)
                {
                    return null;
                }
                foreach (var cell in cells)
                {
                    if (cell.ColumnIndex == columnIndex)
                        return cell;
                }
            }
            // Reached when no row has the requested Index, or when the matching rows hold no cell
            // with that column index.
            return null;
        }

        #endregion
    }
}
