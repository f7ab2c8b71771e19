/*
 * Undoes an even column split by merging the recorded run of columns back into one through the
 * business-layer table, then refreshing the window; any failure is only traced.
 */
using System;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    /// <summary>
    /// 撤销均分列
    /// </summary>
    public class Undo_SplitColumn : UndoBase
    {
        public Undo_SplitColumn(OpertionInfo opInfo)
            : base(opInfo)
        {
        }

        /// <summary>
        /// Combines the SplitCount columns that start at ColumnIndex_Split back into one.
        /// </summary>
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                OpertionInfo_SplitColumn opInfo = _OpertInfo as OpertionInfo_SplitColumn;
                BTable table = new BTable(mainWindow._TableParm);
                // The end index is inclusive: a split of column 2 into 3 gives CombineColumns(2,
                // 4).
                table.CombineColumns(opInfo.ColumnIndex_Split, opInfo.ColumnIndex_Split + opInfo.SplitCount - 1);
                RrfreshUI(mainWindow);
            }
            catch (Exception ex)
            {
                Utility.TraceError(ex);
            }
        }
    }
}
