using System;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    /// <summary>
    /// 撤销均分行
    /// </summary>
    public class Undo_SplitRow : UndoBase
    {
        public Undo_SplitRow(OpertionInfo opInfo)
            : base(opInfo)
        {
        }

        /// <summary>
        /// Deletes the rows the split added below row RowIndex_Split and gives their height back to
        /// it; deleting moves the rows below up, and growing the row moves them back down.
        /// </summary>
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                OpertionInfo_SplitRow opInfo = _OpertInfo as OpertionInfo_SplitRow;
                CRowInfo firstRow = mainWindow._TableParm.RowList[opInfo.RowIndex_Split];
                double gapHeight = 0;
                double gapHeightPoint = 0;
                for (int i = 1; i < opInfo.SplitCount; i++)
                {
                    CRowInfo splitRow = mainWindow._TableParm.RowList[opInfo.RowIndex_Split + 1];
                    gapHeight += splitRow.Height_Phsycal;
                    gapHeightPoint += splitRow.Height_Point;
                    new BRow(splitRow).DeleteRow();
                }

                new BRow(firstRow).AdjustRowHeight_NoAjustOthers(gapHeight, gapHeightPoint);
                RrfreshUI(mainWindow);
                mainWindow.LoadTableInfoToTreeView();
            }
            catch (Exception ex)
            {
                Utility.TraceError(ex);
            }
        }
    }
}
