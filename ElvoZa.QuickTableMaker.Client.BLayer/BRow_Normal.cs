/*
 * Splits one row into several equal rows by replacing it in the table. Rows below are renumbered,
 * and the old row and its cell in every column are removed. New rows, each with one fresh cell per
 * column, are appended and then sorted into place. New cells take their widths from the columns,
 * not from the old row's cells.
 */
using System;
using System.Collections.Generic;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    internal class BRow_Normal : BBaseRow
    {
        public BRow_Normal(CRowInfo rowObj)
            : base(rowObj)
        {

        }

        public override void SplitRow(int rowCount)
        {
            try
            {
                // A count of 1 or less leaves the row unchanged.
                if (rowCount <= 1)
                    return;

                double newHeightPhy = _RowObj.Height_Phsycal / rowCount;
                double newHeightPoint = _RowObj.Height_Point / rowCount;

                // The stored heights are rounded by SubLongDouble. The unrounded share is used for
                // the bottom edges below, so rounding does not accumulate across rows.
                double newHeightPhyTemp = BUtility.SubLongDouble(newHeightPhy);
                double newHeightPointTemp = BUtility.SubLongDouble(newHeightPoint);

                //设置所有行的index相关信息。
                List<CRowInfo> rowList = _RowObj.Table.RowList;
                // Every later row moves down by rowCount - 1 positions, because one row becomes
                // rowCount rows.
                for (int rowIndex = _RowObj.Index + 1; rowIndex < rowList.Count; rowIndex++)
                {
                    rowList[rowIndex].Index += (rowCount - 1);
                    //设置所有之前行中的index相关信息。
                    List<CCellInfo> cells = rowList[rowIndex].CellsList;
                    if (cells != null)
                    {
                        foreach (CCellInfo cell in cells)
                        {
                            cell.RowIndex += (rowCount - 1);
                        }
                    }

                }

                //删除当前行的信息。
                rowList.Remove(_RowObj);

                #region 新增行与cell维护。

                List<CColumnInfo> columnList = _RowObj.Table.ColumnList;

                foreach (CColumnInfo column in columnList)
                {
                    List<CCellInfo> cells = column.CellsList;
                    // The original row object's Index is untouched, so it still locates this row's
                    // cell in each column's positional CellsList.
                    cells.Remove(cells[_RowObj.Index]);
                }

                for (int i = 0; i < rowCount; i++)
                {
                    //创建新的行。
                    CRowInfo newRow = new CRowInfo();
                    newRow.Height_Phsycal = newHeightPhyTemp;
                    newRow.Height_Point = newHeightPointTemp;
                    // New rows stack upward from the original bottom edge. For example, a row of
                    // height 30 ending at 100, split into 3, gives rows ending at 80, 90 and 100.
                    // The last new row ends exactly where the old one did.
                    newRow.RowTo_Physical = BUtility.SubLongDouble(_RowObj.RowTo_Physical - (rowCount - i - 1) * newHeightPhy);
                    newRow.RowTo_Point = BUtility.SubLongDouble(_RowObj.RowTo_Point - (rowCount - i - 1) * newHeightPoint);
                    newRow.Table = _RowObj.Table;
                    newRow.Index = _RowObj.Index + i;
                    newRow.CellsList = new List<CCellInfo>();

                    //new cell
                    foreach (CColumnInfo column in columnList)
                    {
                        CCellInfo newCell = new CCellInfo();
                        newCell.CellWidthTo_Physical = column.WidthTo_Phy;
                        newCell.CellWidthTo_Point = column.WidthTo_Point;
                        newCell.Width_Physical = column.Width_Phy;
                        newCell.Width_Point = column.Width_Point;

                        newCell.Column = column;
                        newCell.Row = newRow;
                        newCell.RowIndex = newRow.Index;
                        newCell.ColumnIndex = column.Index;

                        //添加cell.
                        column.CellsList.Add(newCell);
                        // Sorting after each append keeps the column's cells in row order.
                        column.CellsList.Sort(new Cell_RowComparer());

                        newRow.CellsList.Add(newCell);
                    }

                    newRow.CellsList.Sort(new CellComparer());

                    _RowObj.Table.RowList.Add(newRow);
                }
                #endregion

                _RowObj.Table.RowList.Sort(new RowCompare());
            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.StackTrace);
                throw;
            }
        }

        public override void CombineCellsToOne(List<CCellInfo> cellList)
        {

        }
    }
}
