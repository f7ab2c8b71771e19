/*
 * Undoes an added column. It takes the column recorded in the operation info, deletes it through
 * BColumn.DeleteColumn_AdjustFollowingWidthTo, and then refreshes the window with RrfreshUI.
 */
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.BLayer;
using System;
namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    public class Undo_AddColumn : UndoBase
    {
        public Undo_AddColumn(OpertionInfo opInfo)
            : base(opInfo)
        {
            
        }
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                // If the operation info is of another type, the as-cast gives null, and the
                // exception that follows is only traced.
                OpertionInfo_AddColumn opInfo = _OpertInfo as OpertionInfo_AddColumn;
                CColumnInfo columnInfo = opInfo.AddedColumn;
                BColumn bColumn = new BColumn(columnInfo);
                bColumn.DeleteColumn_AdjustFollowingWidthTo();
                RrfreshUI(mainWindow);
            }
            catch (Exception ex)
            {
                Utility.TraceError(ex);
            }
        }
        
    }
}
