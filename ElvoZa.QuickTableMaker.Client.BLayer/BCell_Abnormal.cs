/*
 * Splits and merges table cells for BBaseCell. It can split a cell into equal columns in place, or
 * split the cell's row into several rows and link the row's other cells downward. It can also
 * merge a run of columns back into one through BRow. Range rendering is passed to the base class
 * unchanged. All work edits the wrapped cell's shared row and table lists, and failures are traced
 * with BUtility.TraceWarning, then rethrown with their original stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    // contains the algorithm to render cell list between any two cell in a table.
    internal class BCell_Abnormal : BBaseCell
    {
        public BCell_Abnormal(CCellInfo cellObj)
            : base(cellObj)
        {
        }

        /// <summary>
        /// Each new cell gets width / columnCount, and the right edges step up to the old edge. For
        /// example, a cell of width 30 ending at 90, split in 3, gives three cells of width 10
        /// ending at 70, 80 and 90. Links on the old cell are not moved to the new cells.
        /// </summary>
        public override void SplitCells_Column(int columnCount)
        {
            try
            {
                double currentCellWidthToPhy = _CellObj.CellWidthTo_Physical;
                double currentCellWidthToPoint = _CellObj.CellWidthTo_Point;

                double currentCellWidthPhy = _CellObj.Width_Physical;
                double currentCellWidthPoint = _CellObj.Width_Point;

                // divide the origin cell width , and get the perfect width value.
                double newCellWidth_Phy = currentCellWidthPhy / columnCount;
                double newCellWidth_Point = currentCellWidthPoint / columnCount;

                #region remove current cell from row cell list , and  add new cells.

                // Step 1 , update all the following  cells' column index.
                for (int count = _CellObj.ColumnIndex + 1; count < _CellObj.Row.CellsList.Count; count++)
                {
                    // Later cells move right by columnCount - 1 first, so their indices already
                    // leave room for the new cells.
                    _CellObj.Row.CellsList[count].ColumnIndex += (columnCount - 1);
                }
                

                // Step 2 , delete the origin cell from current cell list.
                _CellObj.Row.CellsList.Remove(_CellObj);

                // Step 3 ,add new cells to replace origin cell.
                for (int count = 1; count <= columnCount; count++)
                {
                    // The new cells are added to the end of the list, which is why the list is
                    // sorted by column index once they are all in.
                    double newCellWidthToPhy = currentCellWidthToPhy - (columnCount - count) * newCellWidth_Phy;
                    double newCellWidthToPoint = currentCellWidthToPoint - (columnCount - count) * newCellWidth_Point;

                    // create the new cell.
                    CCellInfo newCell = new CCellInfo();
                    newCell.CellWidthTo_Physical = newCellWidthToPhy;
                    newCell.CellWidthTo_Point = newCellWidthToPoint;
                    // After removal, _CellObj still keeps its own ColumnIndex, so the new cells
                    // take that index and the ones after it.
                    newCell.ColumnIndex = _CellObj.ColumnIndex + count - 1;
                    newCell.Width_Physical = newCellWidth_Phy;
                    newCell.Width_Point = newCellWidth_Point;
                    newCell.RowIndex = _CellObj.Row.Index;
                    newCell.Row = _CellObj.Row;

                    // add into the list.
                    _CellObj.Row.CellsList.Add(newCell);
                }

                // Step 4. sort the CellList by column index.
                _CellObj.Row.CellsList.Sort(new CellComparer());
                
                #endregion
            }
            catch (Exception e)
            {
                BUtility.TraceWarning(e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// BRow.SplitRow divides the row first. The loop then gives a down link to every cell of
        /// each split row except the last, skipping the cell in this cell's column, so only that
        /// column appears divided. The loop assumes the split rows occupy rowCount consecutive
        /// positions from the old row index.
        /// </summary>
        public override void SplitCells_Row(int rowCount)
        {
            try
            {
                CRowInfo currentRow = _CellObj.Row;

                int currentCellRowIndex = currentRow.Index;

                BRow oriRow = new BRow(currentRow);
                oriRow.SplitRow(rowCount);

                int currentCellColumnIndex = _CellObj.ColumnIndex;

                List<CRowInfo> rowList = _CellObj.Row.Table.RowList;

                // the other cells in the splited rows are linked down to the row below.
                for (int count = currentCellRowIndex; count < currentCellRowIndex + rowCount - 1; count++)
                {
                    CRowInfo splitedRow = rowList[count];
                    List<CCellInfo> splitedCellList = splitedRow.CellsList;

                    foreach (CCellInfo splitedCell in splitedCellList)
                    {
                        if (splitedCell.ColumnIndex == currentCellColumnIndex)
                            continue;

                        BCell rowCell = new BCell(splitedCell);
                        rowCell.AddLinker(CLinkType.DownLink);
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
        /// Collects columnCount cells, starting at this cell's position, and has BRow combine them
        /// into one; the range must fit inside the row.
        /// </summary>
        public override void UndoSplitCells_Column(int columnCount)
        {
            List<CCellInfo> cellList = new List<CCellInfo>();
            int startCellIndex = _CellObj.ColumnIndex;
            for (int count = startCellIndex; count <= startCellIndex + columnCount - 1; count++)
            {
                cellList.Add(_CellObj.Row.CellsList[count]);
            }

            BRow row = new BRow(_CellObj.Row);
            row.CombineCellsToOne(cellList);
        }

        public override List<CCellInfo> RenderCellList(CCellInfo endCellObj)
        {
            try
            {
                return base.RenderCellList(endCellObj);
            }
            catch (Exception e)
            {
                BUtility.TraceWarning(e.Message + "," + e.StackTrace);
                throw;
            }
        }
    }
}
