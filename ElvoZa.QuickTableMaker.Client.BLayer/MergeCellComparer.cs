/*
 * Orders merged-cell ranges in ascending order with null entries last. When BUtility.CheckMixed
 * returns true for the two row spans, the merges are compared by start column. Otherwise they are
 * compared by start row. Row positions come from each cell's Row.Index rather than the cell's own
 * RowIndex.
 */
using System;
using System.Collections.Generic;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    public class MergeCellComparer : IComparer<CMergeCells>
    {
        public int Compare(CMergeCells x, CMergeCells y)
        {
            try
            {
                if (x == null && y != null) return 1;
                if (x != null && y == null) return -1;
                if (x == null && y == null) return 0;

                int startColumnIndex1 = x.StartCell.ColumnIndex;
                int startRowIndex1 = x.StartCell.Row.Index;
                int endColumnIndex1 = x.EndCell.ColumnIndex;
                int endRowIndex1 = x.EndCell.Row.Index;

                int startColumnIndex2 = y.StartCell.ColumnIndex;
                int startRowIndex2 = y.StartCell.Row.Index;
                int endColumnIndex2 = y.EndCell.ColumnIndex;
                int endRowIndex2 = y.EndCell.Row.Index;

                // The row spans come from the start and end cells of each merge; either cell or
                // its Row being null throws and is wrapped below.
                bool IsMixed = BUtility.CheckMixed(startRowIndex1, endRowIndex1, startRowIndex2, endRowIndex2);

                if (IsMixed)
                {
                    return startColumnIndex1 - startColumnIndex2;
                }
                else
                {
                    // Not mixed: a merge starting at row 2 against one starting at row 5 gives -3,
                    // so the row-2 merge comes first.
                    return startRowIndex1 - startRowIndex2;
                }
            }
            catch (Exception ex)
            {
                // The wrapper keeps only the message, so the original exception type and stack
                // trace are lost to callers.
                throw new Exception("Compare: " + ex.Message);
            }
        }
    }
}
