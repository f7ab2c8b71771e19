using System;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    /// <summary>
    /// 撤销删除列
    /// </summary>
    public class Undo_DeleteColumn : UndoBase
    {
        public Undo_DeleteColumn(OpertionInfo opInfo)
            : base(opInfo)
        {
        }

        /// <summary>
        /// Adds the deleted column back at its index with new cells of its width; the columns after
        /// it and the table widen again. The links it had went with the deletion.
        /// </summary>
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                OpertionInfo_DeleteColumn opInfo = _OpertInfo as OpertionInfo_DeleteColumn;
                CColumnInfo column = opInfo.DeletedColumn;
                // The deleted cells are still listed in the column; AddColumn makes new ones.
                column.CellsList.Clear();
                new BColumn(column).AddColumn(true);
                RrfreshUI(mainWindow);
            }
            catch (Exception ex)
            {
                Utility.TraceError(ex);
            }
        }
    }
}
