/*
 * Undoes a row deletion by reinserting the stored row into its table through BTable, then
 * refreshing with RrfreshUI.
 */
using System.Windows;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage {
    public class Undo_DeleteRow : UndoBase {
        public Undo_DeleteRow(OpertionInfo opInfo) : base(opInfo) { }

        public override void UnDo(MainWindow mainWindow) {
            OpertionInfo_DeleteRow opInfoObj = _OpertInfo as OpertionInfo_DeleteRow;
            CRowInfo rowObj = opInfoObj.DeletedRow;
            BLayer.BTable tableObj = new BLayer.BTable(rowObj.Table);
            // The Advance tab uses InsertRow_InNormal and the other tabs use InsertRow_Normal.
            // Exceptions are not caught here.
            if (mainWindow.tabItem_Advance.IsSelected) {
                tableObj.InsertRow_InNormal(rowObj);
            } else {
                tableObj.InsertRow_Normal(rowObj);
            }
            RrfreshUI(mainWindow);
        }
    }
}
