using System;
using System.Windows;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.BLayer;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage {
    public class Undo_AdjustCellWidth : UndoBase {
        public Undo_AdjustCellWidth(OpertionInfo opInfo) : base(opInfo) { }

        public override void UnDo(MainWindow mainWindow) {
            try {
                OpertionInfo_AdjustCellWidth opInfoObj = _OpertInfo as OpertionInfo_AdjustCellWidth;
                CCellInfo cellObj = opInfoObj.CellObj;
                double cellGapHeight = opInfoObj.GapWidthPnt;
                double cellPixHeight = opInfoObj.GapHeightPhy;
                // Both stored gaps are negated so AdjustCellWidthTo applies the reverse of the
                // recorded change. The GapHeightPhy value is passed first and GapWidthPnt second.
                cellPixHeight = -cellPixHeight;
                cellGapHeight = -cellGapHeight;
                BCell cellBObj = new BCell(cellObj);
                cellBObj.AdjustCellWidthTo(cellPixHeight, cellGapHeight);
                mainWindow.LoadTableInfoToTreeView();
                mainWindow.DrawWholeTable(mainWindow._TableParm);
            } catch (Exception e) {
                // Only the stack trace is traced. Nothing is shown to the user and the table is
                // not redrawn.
                Utility.TraceError(e.StackTrace);
            }
        }
    }
}
