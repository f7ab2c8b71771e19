/*
 * Reverses the entry of a single row. The recorded row is deleted through the business layer, then
 * the main window's entry controls are reset so that the row can be entered again. Which controls
 * are reset depends on the tab selected at undo time. The whole table is redrawn afterwards, and
 * any exception is only traced.
 */
using System;
using System.Windows.Media;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    /// <summary>
    /// 撤销输入的一行
    /// </summary>
    public class Undo_Row : UndoBase
    {
        public Undo_Row(OpertionInfo opInfo)
            : base(opInfo)
        {
        }

        /// <summary>
        /// Removes row RowIndex_Cell, entered last and without cells by now, and opens its entry
        /// again: the row-to box on the header tab, the row-height box otherwise.
        /// </summary>
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                int rowIndex = _OpertInfo.RowIndex_Cell;
                // RowIndex_Cell must index an existing row; an out-of-range index throws into the
                // catch before any control is touched.
                new BRow(mainWindow._TableParm.RowList[rowIndex]).DeleteRow();

                if (mainWindow.tabItem_Header.IsSelected)
                {
                    mainWindow.txb_RowTo_Header.Text = "";
                    mainWindow.txb_RowTo_Header.IsEnabled = true;
                    mainWindow.txb_RowTo_Header.Focus();
                    mainWindow.LoadRowToLsb();
                }
                else
                {
                    // The deleted row's index becomes the current row again, so the row label
                    // names the row that is to be re-entered.
                    mainWindow._RowIndex = rowIndex;
                    mainWindow.Lbl_Row.Text = mainWindow.RowLabel(rowIndex);
                    // Cell entry stays greyed and locked; only the row-height box is open until a
                    // height is given again.
                    mainWindow.Lbl_Cell.Foreground = new SolidColorBrush(Colors.Gray);
                    mainWindow.txb_CellWidth.IsEnabled = false;
                    mainWindow.img_Row_Abnormal.Visibility = System.Windows.Visibility.Hidden;
                    mainWindow.txb_RowHeight.Text = "";
                    mainWindow.txb_RowHeight.IsEnabled = true;
                    mainWindow.txb_RowHeight.Focus();

                    // The rows above are all complete again.
                    mainWindow._InputFinished = rowIndex > 0;
                    // Submit follows _InputFinished: undoing row 0 leaves no complete row, so the
                    // button is disabled, while any later index keeps it enabled.
                    mainWindow.btn_Submit.IsEnabled = mainWindow._InputFinished;
                    mainWindow.LoadTableInfoToTreeView();
                }
                mainWindow.DrawWholeTable(mainWindow._TableParm);
            }
            catch (Exception ex)
            {
                Utility.TraceError(ex);
            }
        }
    }
}
