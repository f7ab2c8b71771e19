/*
 * Reverses a recorded cell-width change. It applies the negated gaps through BCell, then reloads
 * the tree view and redraws the table.
 */
using System;
using System.Windows;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.BLayer;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage {
    public class Undo_AdjustCellWidth : UndoBase {
        public Undo_AdjustCellWidth(OpertionInfo opInfo) : base(opInfo) { }

        public override void UnDo(MainWindow mainWindow) {
            try {
                // If _OpertInfo is not an OpertionInfo_AdjustCellWidth, "as" gives null and the
                // next line throws. The catch only logs the stack trace, and the UI is not
                // refreshed.
                OpertionInfo_AdjustCellWidth opInfoObj = _OpertInfo as OpertionInfo_AdjustCellWidth;
                CCellInfo cellObj = opInfoObj.CellObj;
                double gapWidthPoint = opInfoObj.GapWidthPnt;
                double gapWidthPhysical = opInfoObj.GapWidthPhy;
                // Both stored gaps are negated so AdjustCellWidthTo applies the reverse of the
                // recorded change. The GapWidthPhy value is passed first and GapWidthPnt second.
                gapWidthPhysical = -gapWidthPhysical;
                gapWidthPoint = -gapWidthPoint;
                BCell cellBObj = new BCell(cellObj);
                cellBObj.AdjustCellWidthTo(gapWidthPhysical, gapWidthPoint);
                // Only the tree view is reloaded here, not the list boxes that RrfreshUI reloads.
                mainWindow.LoadTableInfoToTreeView();
                mainWindow.DrawWholeTable(mainWindow._TableParm);
            } catch (Exception e) {
                Utility.TraceError(e.StackTrace);
            }
        }
    }
}
