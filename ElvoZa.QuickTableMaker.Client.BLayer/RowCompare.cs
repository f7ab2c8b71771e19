/*
 * Orders rows by Index in ascending order and places null rows after all non-null ones, for
 * sorting a row list.
 */
using System;
using System.Collections.Generic;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    class RowCompare : IComparer<CRowInfo>
    {
        public int Compare(CRowInfo x, CRowInfo y)
        {
            try
            {
                if (x == null && y != null) return 1;
                if (x != null && y == null) return -1;
                if (x == null && y == null) return 0;

                // The sign of the difference sets the order, e.g. indices 2 and 5 give -3, so x
                // comes first.
                return x.Index - y.Index;
            }
            catch (Exception e)
            {
                BUtility.TraceWarning(e.StackTrace);
                throw;
            }
        }
    }
}
