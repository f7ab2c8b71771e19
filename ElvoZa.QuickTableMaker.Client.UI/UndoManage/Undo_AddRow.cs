/*
 * Undoes an added row by deleting it through the business layer, then refreshes the window and
 * reloads its tree view; exceptions are traced, not rethrown.
 */
using System;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    /// <summary>
    /// 撤销添加行
    /// </summary>
    public class Undo_AddRow : UndoBase
    {
        public Undo_AddRow(OpertionInfo opInfo)
            : base(opInfo)
        {
        }

        /// <summary>
        /// Deletes the added row; the rows below move back up.
        /// </summary>
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                // A record of another kind casts to null, so the next line throws and the error is
                // only traced.
                OpertionInfo_AddRow opInfo = _OpertInfo as OpertionInfo_AddRow;
                new BRow(opInfo.AddedRow).DeleteRow();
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
