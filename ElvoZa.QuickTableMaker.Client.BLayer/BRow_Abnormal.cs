/*
 * Row operations for tables whose IsNormal flag is false. SplitRow replaces a row with rowCount
 * rows of equal height. Each new row gets a geometric copy of the old row's cells. Rows below are
 * renumbered before the new rows are added and the list is re-sorted. CombineCellsToOne folds
 * neighbouring cells of the row into the first one and renumbers the cells to its right.
 */
using ElvoZa.QuickTableMaker.Client.CommonLib;
using System;
using System.Collections.Generic;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    class BRow_Abnormal : BBaseRow
    {
        public BRow_Abnormal(CRowInfo rowObj)
            : base(rowObj)
        {
        }

        public override void SplitRow(int rowCount)
        {
            try
            {
                // A count of 0, 1 or any negative value leaves the row untouched.
                if (rowCount <= 1) return;

                double height_Physical = _RowObj.Height_Phsycal;
                double height_Point = _RowObj.Height_Point;

                double rowTo_Point = _RowObj.RowTo_Point;
                double rowTo_Physical = _RowObj.RowTo_Physical;


                // The unrounded share is kept for the edge positions below, so rounding in
                // SubLongDouble does not build up from row to row.
                double height_Physical_New = height_Physical / rowCount;
                double height_Point_New = height_Point / rowCount;

                double height_Physical_NewSub = BUtility.SubLongDouble(height_Physical_New);
                double height_Point_NewSub = BUtility.SubLongDouble(height_Point_New);

                List<CRowInfo> rowList = _RowObj.Table.RowList;

                // Rows below the split shift down by rowCount - 1: splitting row 2 into 3 moves
                // row 3 to index 5 and frees indexes 2..4 for the new rows.
                for (int i = _RowObj.Index + 1; i < rowList.Count; i++)
                {
                    rowList[i].Index += rowCount - 1;
                }

                //删除老行
                rowList.Remove(_RowObj);

                // The removed row still holds its cells, and these are the templates for every new
                // row.
                List<CCellInfo> cellList = _RowObj.CellsList;

                //创建新行
                for (int i = 0; i < rowCount; i++)
                {
                    CRowInfo newRow = new CRowInfo();
                    newRow.Height_Phsycal = height_Physical_NewSub;
                    newRow.Height_Point = height_Point_NewSub;

                    // RowTo is measured back from the old row's edge, so the last new row ends
                    // exactly where the old one did: with RowTo 30, height 12 and rowCount 3 the
                    // new rows get 22, 26 and 30.
                    newRow.RowTo_Physical = BUtility.SubLongDouble(rowTo_Physical - (rowCount - i - 1) * height_Physical_New);
                    newRow.RowTo_Point = BUtility.SubLongDouble(rowTo_Point - (rowCount - i - 1) * height_Point_New);
                    newRow.Table = _RowObj.Table;

                    newRow.Index = _RowObj.Index + i;
                    newRow.CellsList = new List<CCellInfo>();
                    
                    //复制老行cell,并添加到新行
                    foreach (CCellInfo oldCell in cellList)
                    {
                        // Only widths, edge positions and indexes are copied into each new cell;
                        // any other cell data is left at the CCellInfo defaults.
                        CCellInfo newCell = new CCellInfo();
                        newCell.CellWidthTo_Physical = oldCell.CellWidthTo_Physical;
                        newCell.CellWidthTo_Point = oldCell.CellWidthTo_Point;
                        newCell.Width_Physical = oldCell.Width_Physical;
                        newCell.Width_Point = oldCell.Width_Point;
                        newCell.Row = newRow;
                        newCell.RowIndex = newRow.Index;
                        newCell.ColumnIndex = oldCell.ColumnIndex;
                        newRow.CellsList.Add(newCell);
                    }

                    //排序新行中的cell
                    newRow.CellsList.Sort(new CellComparer());
                    // New rows go to the end of RowList, and their final place in the list depends
                    // on the RowCompare sort below.
                    _RowObj.Table.RowList.Add(newRow);
                }

                //The Rows Are Sorted
                _RowObj.Table.RowList.Sort(new RowCompare());
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged before the original exception is rethrown.
                BUtility.TraceWarning(ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Widens the first cell of cellList to the right edge of the last one and removes the
        /// rest. cellList must be non-empty, in row order, and next to each other in the row.
        /// </summary>
        public override void CombineCellsToOne(List<CCellInfo> cellList)
        {
            try
            {
                CCellInfo firstCell = cellList[0];
                CCellInfo lastCell = cellList[cellList.Count - 1];

                // The first cell's width grows by the distance between its right edge and the last
                // cell's right edge: width 10 with edge 10 and a last edge of 35 gives width 35
                // and edge 35.
                double cellWidthTo_Physical = lastCell.CellWidthTo_Physical;
                double cellWidthTo_Point = lastCell.CellWidthTo_Point;

                firstCell.Width_Physical += cellWidthTo_Physical - firstCell.CellWidthTo_Physical;
                firstCell.Width_Point += cellWidthTo_Point - firstCell.CellWidthTo_Point;

                firstCell.CellWidthTo_Point = cellWidthTo_Point;
                firstCell.CellWidthTo_Physical = cellWidthTo_Physical;

                int removedCellCount = cellList.Count - 1;

                // Renumbering walks CellsList positions from just past the combined run, so
                // ColumnIndex must equal list position: in a 5-cell row combining positions 1..3,
                // the cell at position 4 becomes ColumnIndex 2.
                for (int j = firstCell.ColumnIndex + cellList.Count; j < _RowObj.CellsList.Count; j++)
                {
                    _RowObj.CellsList[j].ColumnIndex -= removedCellCount;
                }

                // Removal is by reference after renumbering; a one-cell list changes nothing, and
                // an empty list has already thrown at cellList[0].
                for (int i = 1; i < cellList.Count; i++)
                {
                    _RowObj.CellsList.Remove(cellList[i]);
                }
            }
            catch (Exception ex)
            {
                BUtility.TraceError(ex);
                throw;
            }
        }
    }
}
