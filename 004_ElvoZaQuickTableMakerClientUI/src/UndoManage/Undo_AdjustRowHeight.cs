using System;
using System.Windows;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.BLayer;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage {
    public class Undo_AdjustRowHeight : UndoBase {
        public Undo_AdjustRowHeight(OpertionInfo opInfo) : base(opInfo) { }

        public override void UnDo(MainWindow mainWindow) {
            try {
                OpertionInfo_AdjustRowHeight opInfoObj = _OpertInfo as OpertionInfo_AdjustRowHeight;
                CRowInfo rowObj = opInfoObj.RowObj;
                double rHeight = opInfoObj.GapHeight;
                // GapHeight is in millimetres. The pixel gap takes the opposite sign of GapHeight
                // and rHeight is negated too, so the recorded change is reversed. Example: +5 mm
                // becomes -5 mm and minus the pixel size of 5 mm.
                double rPixHeight = mainWindow._MetriceHelper.ConvertMMToPix(Math.Abs(rHeight));
                if (rHeight > 0) {
                    rPixHeight = -rPixHeight;
                }
                rHeight = -rHeight;
                BRow rowBObj = new BRow(rowObj);
                rowBObj.AdjustRowHeight(rHeight, rPixHeight);
                // On the header tab the row list is refreshed, otherwise the tree view is.
                if (mainWindow.tabItem_Header.IsSelected)
                    mainWindow.LoadRowToLsb();
                else
                    mainWindow.LoadTableInfoToTreeView();
                mainWindow.DrawWholeTable(mainWindow._TableParm);

            } catch (Exception e) {
                // Errors are only traced. The user sees no message and the table keeps whatever
                // state the failed step left.
                Utility.TraceError(e);
            }
        }
    }
}
