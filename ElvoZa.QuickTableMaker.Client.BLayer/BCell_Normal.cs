using System;
using System.Collections.Generic;

using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    // cell operations of a table that has columns: every row holds one cell per column, so a cell
    // is split by splitting its whole column, and the other rows are linked back together.
    internal class BCell_Normal : BBaseCell
    {
        public BCell_Normal(CCellInfo cellObj)
            : base(cellObj)
        {
        }

        /// <summary>
        /// Splits the cell's column into columnCount equal columns, then links the new cells of
        /// every other row to the right, so only this cell reads as split.
        /// </summary>
        public override void SplitCells_Column(int columnCount)
        {
            try
            {
                int currentColumnIndex = _CellObj.ColumnIndex;
                CRowInfo currentRow = _CellObj.Row;

                // The original column keeps the first part and new columns follow it, so this cell
                // stays at its index.
                BColumn oriColumn = new BColumn(_CellObj.Column);
                oriColumn.SplitColumn(columnCount);

                foreach (CRowInfo row in currentRow.Table.RowList)
                {
                    if (row == currentRow)
                        continue;

                    for (int count = currentColumnIndex; count < currentColumnIndex + columnCount - 1; count++)
                    {
                        BCell columnCell = new BCell(row.CellsList[count]);
                        columnCell.AddLinker(CLinkType.RightLink);
                    }
                }
            }
            catch (Exception e)
            {
                BUtility.TraceWarning(e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// The row split chooses the row logic by table kind, and the other cells are linked
        /// downward the same way as in an abnormal table.
        /// </summary>
        public override void SplitCells_Row(int rowCount)
        {
            new BCell_Abnormal(_CellObj).SplitCells_Row(rowCount);
        }

        /// <summary>
        /// Undoes a column split by combining the columnCount columns that start at this cell's
        /// column back into one; their links go with the combined columns.
        /// </summary>
        public override void UndoSplitCells_Column(int columnCount)
        {
            int startColumnIndex = _CellObj.ColumnIndex;
            BTable table = new BTable(_CellObj.Row.Table);
            table.CombineColumns(startColumnIndex, startColumnIndex + columnCount - 1);
        }
    }
}
