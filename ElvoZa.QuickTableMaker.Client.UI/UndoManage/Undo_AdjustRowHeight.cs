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
                double gapHeight = opInfoObj.GapHeight;
                // GapHeight is in millimetres. The pixel gap takes the opposite sign of GapHeight
                // and gapHeight is negated too, so the recorded change is reversed. Example: +5 mm
                // becomes -5 mm and minus the pixel size of 5 mm.
                double gapHeightPix = mainWindow._MetriceHelper.ConvertMMToPix(Math.Abs(gapHeight));
                if (gapHeight > 0) {
                    gapHeightPix = -gapHeightPix;
                }
                gapHeight = -gapHeight;
                BRow rowBObj = new BRow(rowObj);
                rowBObj.AdjustRowHeight(gapHeight, gapHeightPix);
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
