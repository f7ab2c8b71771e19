/*
 * Orders merged-cell ranges like MergeCellComparer but descending, with each subtraction reversed.
 * Null entries still sort last. Row positions are read from the cells' RowIndex fields instead of
 * their Row objects.
 */
using System;
using System.Collections.Generic;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    public class WPSMergeCellComparer : IComparer<CMergeCells>
    {
        public int Compare(CMergeCells x, CMergeCells y)
        {
            try
            {
                if (x == null && y != null) return 1;
                if (x != null && y == null) return -1;
                if (x == null && y == null) return 0;

                int startColumnIndex1 = x.StartCell.ColumnIndex;
                // RowIndex is the cell's own stored row number, so it must be kept in step with
                // its row's Index for this order to match MergeCellComparer's.
                int startRowIndex1 = x.StartCell.RowIndex;
                int endColumnIndex1 = x.EndCell.ColumnIndex;
                int endRowIndex1 = x.EndCell.RowIndex;

                int startColumnIndex2 = y.StartCell.ColumnIndex;
                int startRowIndex2 = y.StartCell.RowIndex;
                int endColumnIndex2 = y.EndCell.ColumnIndex;
                int endRowIndex2 = y.EndCell.RowIndex;

                bool IsMixed = BUtility.CheckMixed(startRowIndex1, endRowIndex1, startRowIndex2, endRowIndex2);

                if (IsMixed)
                {
                    // Mixed spans compare by start column in reverse: columns 3 and 1 give 1 - 3 =
                    // -2, so the merge starting at column 3 sorts first.
                    return startColumnIndex2 - startColumnIndex1;
                }
                else
                {
                    // Not mixed: a merge starting at row 5 against one starting at row 2 gives 2 -
                    // 5 = -3, so the lower row sorts first.
                    return startRowIndex2 - startRowIndex1;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a null StartCell, surfaces as a plain Exception carrying
                // only the original message.
                throw new Exception("Compare: " + ex.Message);
            }
        }
    }
}
