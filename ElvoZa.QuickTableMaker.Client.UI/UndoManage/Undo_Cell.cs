/*
 * Undoes the last cell entered in a row. It points the row prompt at the recorded row and then
 * either empties that row's cells or removes its last cell. It resets the cell-width label and box
 * so the cell can be entered again, redraws the whole table and reloads the tree view. Label
 * wording follows _IsAccuracy, and the numbers shown are index plus one.
 */
using System;
using System.Windows.Media;
using ElvoZa.QuickTableMaker.Client.CommonLib;
namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    public class Undo_Cell : UndoBase
    {
        public Undo_Cell(OpertionInfo opInfo)
            : base(opInfo)
        {
            
        }
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                // Submit is disabled here and is not turned back on anywhere in this method.
                mainWindow.btn_Submit.IsEnabled = false;
                int rowIndex_OpInfo = _OpertInfo.RowIndex_Cell;
                mainWindow._RowIndex = rowIndex_OpInfo;
                mainWindow.Lbl_Row.Text = mainWindow._IsAccuracy ? string.Format("第{0}行高至", rowIndex_OpInfo + 1) : string.Format("第{0}行高字数", rowIndex_OpInfo + 1);

                // When IsSameWithPreviousRow_Cell is set, the whole cell list of the row is
                // cleared and the prompt restarts at cell 1.
                if (_OpertInfo.IsSameWithPreviousRow_Cell)//说明是一个新的row
                {
                    mainWindow.Lbl_Cell.Text = mainWindow._IsAccuracy ? string.Format("第{0}栏宽至", 1) : string.Format("第{0}栏宽字数", 1);
                    mainWindow.Lbl_Cell.Foreground = new SolidColorBrush(Colors.Black);
                    mainWindow.txb_CellWidth.Text = "";
                    mainWindow.txb_CellWidth.IsEnabled = true;
                    mainWindow.txb_CellWidth.Focus();
                    mainWindow._TableParm.RowList[rowIndex_OpInfo].CellsList.Clear();
                    mainWindow.DrawWholeTable(mainWindow._TableParm);
                    mainWindow.LoadTableInfoToTreeView();
                }
                else//凑齐一行
                {
                    if (mainWindow.rbt_Count_Abnormal.IsChecked.Value)
                    {
                    }
                    // The label is built before removal, so it shows the cell being undone. With
                    // three cells, lastCellIndex is 2, the label reads cell 3, and index 2 is then
                    // removed, so the user enters that same cell again.
                    int lastCellIndex = mainWindow._TableParm.RowList[rowIndex_OpInfo].CellsList.Count - 1;
                    mainWindow.Lbl_Cell.Text = mainWindow._IsAccuracy ? string.Format("第{0}栏宽至", lastCellIndex + 1) : string.Format("第{0}栏宽字数", lastCellIndex + 1);
                    mainWindow.Lbl_Cell.Foreground = new SolidColorBrush(Colors.Black);
                    mainWindow.txb_CellWidth.Text = "";
                    mainWindow.txb_CellWidth.IsEnabled = true;
                    mainWindow.txb_CellWidth.Focus();
                    mainWindow._TableParm.RowList[rowIndex_OpInfo].CellsList.RemoveAt(lastCellIndex);
                    mainWindow.DrawWholeTable(mainWindow._TableParm);
                    mainWindow.LoadTableInfoToTreeView();
                }
                // A cell has just been taken away, so the finished flag is cleared.
                if (mainWindow._InputFinished)
                {
                    mainWindow._InputFinished = false;
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is traced, so a failure partway can leave the labels
                // updated while the cells are unchanged.
                Utility.TraceError(ex.StackTrace);
            }
        }
    }
}
