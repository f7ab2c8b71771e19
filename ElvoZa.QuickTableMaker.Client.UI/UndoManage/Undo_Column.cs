/*
 * Undoes entry of a column by deleting the table's last column, putting the table widths back and
 * reopening the column-to header entry so input can continue.
 */
using System;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    /// <summary>
    /// 撤销输入的一列
    /// </summary>
    public class Undo_Column : UndoBase
    {
        public Undo_Column(OpertionInfo opInfo)
            : base(opInfo)
        {
        }

        /// <summary>
        /// Removes the last column entered and opens the column-to entry again. The table width
        /// was entered first and stays as it is.
        /// </summary>
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                // Both widths are read before the deletion and written back after it, so whatever
                // the deletion changes in them is reverted.
                CTableInfo table = mainWindow._TableParm;
                double width_Phsycal = table.Width_Phsycal;
                double width_Point = table.Width_Point;

                // Takes the last entry of ColumnList; an empty list gives index -1 and throws.
                BColumn bColumn = new BColumn(table.ColumnList[table.ColumnList.Count - 1]);
                bColumn.DeleteColumn_AdjustFollowingWidthTo();
                table.Width_Phsycal = width_Phsycal;
                table.Width_Point = width_Point;

                // Input counts as unfinished again, and submitting stays disabled until a new
                // header is entered.
                mainWindow._InputFinished = false;
                mainWindow.btn_Submit.IsEnabled = false;
                mainWindow.txb_ColumTo_Header.Text = "";
                mainWindow.txb_ColumTo_Header.IsEnabled = true;
                mainWindow.txb_ColumTo_Header.Focus();
                RrfreshUI(mainWindow);
            }
            catch (Exception ex)
            {
                // Any exception, including one from an empty ColumnList, is traced, and the window
                // keeps whatever steps already ran.
                Utility.TraceError(ex);
            }
        }
    }
}
