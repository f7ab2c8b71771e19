/*
 * Describes one table cell: its column and row index, its start position and width in both points
 * and centimetres, a rough character count, a formatting property object, references to its row
 * and column, and the cells merged with it. The row index is read lazily from the owning row. The
 * width text shown to users switches between centimetres and the character count, depending on the
 * owning table's accuracy flag. Row, and Row.Table for the width text, must therefore be set
 * before either value is read.
 */
#region Using

using System;
using System.Collections.Generic;

#endregion

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    /// <summary>
    /// 单元格
    /// </summary>
    [Serializable]
    public class CCellInfo
    {
        #region Member

        private int _ColumnIndex;
        /// <summary>
        /// 所在列索引
        /// </summary>
        public int ColumnIndex
        {
            get { return _ColumnIndex; }
            set { _ColumnIndex = value; }
        }
        /// <summary>
        /// -1 marks the row index as not yet known, and the getter then fills it from Row.Index.
        /// </summary>
        private int _RowIndex = -1;
        /// <summary>
        /// 所在行索引
        /// </summary>
        public int RowIndex
        {
            get 
            {
                // The value is cached on the first read, so a later change of Row.Index is not
                // seen until RowIndex is set back to -1. If Row is null and no index has been set,
                // this throws.
                if (_RowIndex == -1)
                {
                    _RowIndex = Row.Index;
                }
                return _RowIndex; 
            }
            set { _RowIndex = value; }
        }
        private double _CellWidthTo_Point;
        /// <summary>
        /// 单始元格起始位置（磅）
        /// </summary>
        public double CellWidthTo_Point
        {
            get { return _CellWidthTo_Point; }
            set { _CellWidthTo_Point = value; }
        }
        private double _CellWidthTo_Physical;
        /// <summary>
        /// 单元格起始位置（CM）
        /// </summary>
        public double CellWidthTo_Physical
        {
            get { return _CellWidthTo_Physical; }
            set { _CellWidthTo_Physical = value; }
        }
        private double _Width_Point;
        /// <summary>
        /// 宽度（磅）
        /// </summary>
        public double Width_Point
        {
            get { return _Width_Point; }
            set { _Width_Point = value; }
        }
        private double _Width_Physical;
        /// <summary>
        /// 宽度（CM）
        /// </summary>
        public double Width_Physical
        {
            get { return _Width_Physical; }
            set { _Width_Physical = value; }
        }
        private CCellPropertyInfo _Property;
        /// <summary>
        /// 单元格属性
        /// </summary>
        public CCellPropertyInfo Property
        {
            get { return _Property; }
            set { _Property = value; }
        }
        private int _CharacterCount;
        /// <summary>
        /// 字符数（非精确）
        /// </summary>
        public int CharacterCount
        {
            get { return _CharacterCount; }
            set { _CharacterCount = value; }
        }
        private CRowInfo _Row;
        /// <summary>
        /// 行
        /// </summary>
        public CRowInfo Row
        {
            get { return _Row; }
            set { _Row = value; }
        }
        private CColumnInfo _Column;
        /// <summary>
        /// 列
        /// </summary>
        public CColumnInfo Column
        {
            get { return _Column; }
            set { _Column = value; }
        }
        private List<CLinkCell> _LinkList;
        /// <summary>
        /// 所有合并的单元格集合
        /// </summary>
        public List<CLinkCell> LinkList
        {
            get { return _LinkList; }
            set { _LinkList = value; }
        }
        /// <summary>
        /// 当前单元格所在列的显示文本（从 1 开始）
        /// </summary>
        public string Index_Display
        {
            get
            {
                // The zero-based column index is shown one-based; for example, ColumnIndex 0 gives
                // "第1列".
                return string.Format("第{0}列", ColumnIndex + 1);
            }
        }
        /// <summary>
        /// 当前单元格宽度
        /// </summary>
        public string Width_Display
        {
            get
            {
                // Row and Row.Table must be non-null here. In accuracy mode the text is the start
                // position in centimetres; otherwise it is the approximate character count.
                if (Row.Table.IsAccurcy)
                {
                    string strDiffWidth = (CellWidthTo_Physical - Width_Physical).ToString();
                    string strCellWidthTo_Physical = (CellWidthTo_Physical).ToString();

                    strDiffWidth = UtilityForCommon.SubWidthHeight(strDiffWidth);
                    strCellWidthTo_Physical = UtilityForCommon.SubWidthHeight(strCellWidthTo_Physical);

                    // Only the start position, after passing through
                    // UtilityForCommon.SubWidthHeight, is returned.
                    return string.Format("{0}", strCellWidthTo_Physical);
                }
                else
                {
                    return CharacterCount.ToString();
                }
            }
        }
        #endregion

        #region Constructor
        public CCellInfo()
        {
            // Both members start non-null, so callers can add links and set properties without
            // null checks. Row and Column stay null until assigned.
            LinkList = new List<CLinkCell>();
            Property = new CCellPropertyInfo();
        } 
        #endregion
    }
}
