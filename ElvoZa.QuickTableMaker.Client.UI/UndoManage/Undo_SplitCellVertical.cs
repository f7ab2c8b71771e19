/*
 * Undoes a vertical cell split. BBaseCell.CellFactory wraps the recorded cell, and
 * UndoSplitCells_Column reverses the split using the recorded count. For a header table the window
 * then reloads its row and column lists, otherwise the tree view, and finally redraws the whole
 * table.
 */
using System;
using ElvoZa.QuickTableMaker.Client.UI;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.BLayer;
using System.Windows;
namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    public class Undo_SplitCellVertical : UndoBase
    {
        public Undo_SplitCellVertical(OpertionInfo opInfo)
            : base(opInfo)
        {
        }
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                OpertionInfo_SplitCellVertical opInfo = _OpertInfo as OpertionInfo_SplitCellVertical;
                CCellInfo cell =opInfo.CellObj;
                int count = opInfo.Count;
                bool isHeader = opInfo.IsHeader;
                BBaseCell bCell = BBaseCell.CellFactory(cell);
                bCell.UndoSplitCells_Column(count);
                if (isHeader)
                {
                    mainWindow.LoadRowToLsb();
                    mainWindow.LoadColumnToLsb();
                }
                else 
                {
                    mainWindow.LoadTableInfoToTreeView();
                }              
                mainWindow.DrawWholeTable(mainWindow._TableParm);
            }
            catch (Exception ex)
            {
                // Only the stack trace is traced, so a failure after the undo leaves the view
                // without a redraw.
                Utility.TraceError(ex.StackTrace);
            }
        }
    }
}
