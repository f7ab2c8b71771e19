using System;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    /// <summary>
    /// 撤销表头制作
    /// </summary>
    public class Undo_HeadMaker : UndoBase
    {
        public Undo_HeadMaker(OpertionInfo opInfo)
            : base(opInfo)
        {
        }

        /// <summary>
        /// Puts back the links the table had before the header was made. Each link is a pair of
        /// records, one per cell, and both are in the list, so every cell gets its own back.
        /// </summary>
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                OpertionInfo_MakeHeader opInfo = _OpertInfo as OpertionInfo_MakeHeader;
                CTableInfo table = mainWindow._TableParm;
                foreach (CRowInfo row in table.RowList)
                {
                    foreach (CCellInfo cell in row.CellsList)
                    {
                        cell.LinkList.Clear();
                    }
                }
                table.LinkCellList.Clear();

                foreach (CLinkCell linkCell in opInfo.PreviousLinkCells)
                {
                    linkCell.Cell.LinkList.Add(linkCell);
                    table.LinkCellList.Add(linkCell);
                }
                mainWindow.DrawWholeTable(table);
            }
            catch (Exception ex)
            {
                Utility.TraceError(ex);
            }
        }
    }
}
