using System;
using System.Collections.Generic;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    /// <summary>
    /// Sorts the cells of a row by ColumnIndex; null cells go after all non-null ones.
    /// </summary>
    class CellComparer : IComparer<CCellInfo>
    {
        public int Compare(CCellInfo x, CCellInfo y)
        {
            try
            {
                if (x == null && y != null) return 1;
                if (x != null && y == null) return -1;
                if (x == null && y == null) return 0;

                return x.ColumnIndex - y.ColumnIndex;
            }
            catch (Exception e)
            {
                BUtility.TraceWarning(e.StackTrace);
                throw;
            }
        }
    }
}
