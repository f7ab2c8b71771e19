using System;
using System.Collections.Generic;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    /// <summary>
    /// Sorts the cells of a column by RowIndex; null cells go after all non-null ones.
    /// </summary>
    class Cell_RowComparer : IComparer<CCellInfo>
    {
        public int Compare(CCellInfo x, CCellInfo y)
        {
            try
            {
                if (x == null && y != null) return 1;
                if (x != null && y == null) return -1;
                if (x == null && y == null) return 0;

                return x.RowIndex - y.RowIndex;
            }
            catch (Exception e)
            {
                BUtility.TraceWarning(e.StackTrace);
                throw;
            }
        }
    }
}
