/*
 * Orders columns by ascending Index, with null entries after every non-null one.
 */
using System;
using System.Collections.Generic;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    class ColumnCompare : IComparer<CColumnInfo>
    {
        public int Compare(CColumnInfo x, CColumnInfo y)
        {
            try
            {
                if (x == null && y != null) return 1;
                if (x != null && y == null) return -1;
                if (x == null && y == null) return 0;

                // Index 2 against index 5 gives -3, so the column with index 2 sorts first.
                return x.Index - y.Index;

            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.StackTrace);
                throw;
            }
        }
    }
}
