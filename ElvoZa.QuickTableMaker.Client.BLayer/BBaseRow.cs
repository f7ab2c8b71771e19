/*
 * Base for row operations on one wrapped row, with splitting and cell combining left to
 * subclasses. RowFactory picks BRow_Abnormal when the row's table has IsNormal false, and
 * BRow_Normal otherwise.
 */
using ElvoZa.QuickTableMaker.Client.CommonLib;
using System.Collections.Generic;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    abstract class BBaseRow
    {
        protected CRowInfo _RowObj;

        public abstract void SplitRow(int rowCount);

        public abstract void CombineCellsToOne(List<CCellInfo> cellList);

        protected BBaseRow(CRowInfo rowObj)
        {
            this._RowObj = rowObj;
        }

        /// <summary>
        /// Unlike CellFactory, which checks the column list, this choice rests only on the table's
        /// IsNormal flag.
        /// </summary>
        public static BBaseRow RowFactory(CRowInfo rowObj)
        {
            BBaseRow pRow = null;
            if (!rowObj.Table.IsNormal)
            {
                pRow = new BRow_Abnormal(rowObj);
            }
            else
            {
                pRow = new BRow_Normal(rowObj);
            }
            return pRow;
        }
    }
}
