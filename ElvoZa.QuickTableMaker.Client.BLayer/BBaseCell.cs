/*
 * Wraps one table cell and gives the cell operations a common base, with the real split behaviour
 * left to the two subclasses. CellFactory chooses the subclass from the owning table's column
 * list. A table with no column list, or an empty one, gets BCell_Abnormal, and any other table
 * gets BCell_Normal. RenderCellList collects the rectangular block of cells between this cell and
 * a second cell, row by row.
 */
using ElvoZa.QuickTableMaker.Client.CommonLib;
using System;
using System.Collections.Generic;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    public abstract class BBaseCell
    {
        /// <summary>
        /// The wrapped cell, which is set once by the constructor; its Row.Table link is what both
        /// the factory and RenderCellList follow.
        /// </summary>
        protected CCellInfo _CellObj;

        public abstract void SplitCells_Column(int columnCount);

        public abstract void SplitCells_Row(int columnCount);

        public abstract void UndoSplitCells_Column(int columnCount);

        public static BBaseCell CellFactory(CCellInfo cellObj)
        {
            BBaseCell pCell = null;
            // A null cellObj, Row or Table here throws NullReferenceException before any subclass
            // is chosen.
            if (cellObj.Row.Table.ColumnList == null || cellObj.Row.Table.ColumnList.Count == 0)
            {
                pCell = new BCell_Abnormal(cellObj);
            }
            else
            {
                pCell = new BCell_Normal(cellObj);
            }
            return pCell;
        }

        protected BBaseCell(CCellInfo cellObj)
        {
            this._CellObj = cellObj;
        }

        /// <summary>
        /// Returns every cell in the rectangle spanned by this cell and endCellObj, in whichever
        /// order the two corners are given, listed row by row and left to right within a row.
        /// </summary>
        public virtual List<CCellInfo> RenderCellList(CCellInfo endCellObj)
        {
            try
            {
                List<CCellInfo> cellList = new List<CCellInfo>();

                int startRow = _CellObj.RowIndex;
                int startColumn = _CellObj.ColumnIndex;
                int endRow = endCellObj.RowIndex;
                int endColumn = endCellObj.ColumnIndex;

                // The corners are normalised first: with this cell at (row 3, column 1) and the
                // end at (row 1, column 4), rows 1..3 and columns 1..4 are visited, giving 12
                // cells.
                int tempRowStart = startRow < endRow ? startRow : endRow;
                int tempColumnStart = startColumn < endColumn ? startColumn : endColumn;
                int tempRowEnd = endRow > startRow ? endRow : startRow;
                int tempColumnEnd = endColumn > startColumn ? endColumn : startColumn;

                CTableInfo table = _CellObj.Row.Table;

                for (int i = tempRowStart; i <= tempRowEnd; i++)
                {
                    for (int j = tempColumnStart; j <= tempColumnEnd; j++)
                    {
                        // Cells are found by list position, so ColumnIndex must match the cell's
                        // place in its row's CellsList; an index past the list end throws
                        // ArgumentOutOfRangeException, which is logged below and rethrown.
                        CCellInfo cellInfo = table.RowList[i].CellsList[j];
                        cellList.Add(cellInfo);
                    }
                }

                return cellList;
            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.Message + "," + ex.StackTrace);
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }
    }
}
