using System;
using System.Collections.Generic;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    /// <summary>
    /// 撤销连通或取消连通
    /// </summary>
    public class Undo_Linker : UndoBase
    {
        public Undo_Linker(OpertionInfo opInfo)
            : base(opInfo)
        {
        }

        /// <summary>
        /// Each recorded cell loses the links added from it, or gets back the links removed from
        /// it; both cells of a link change together.
        /// </summary>
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                OpertionInfo_Linker opInfo = _OpertInfo as OpertionInfo_Linker;
                foreach (KeyValuePair<CCellInfo, List<CLinkType>> item in opInfo.LinkCells)
                {
                    BCell bCell = new BCell(item.Key);
                    foreach (CLinkType linkType in item.Value)
                    {
                        if (opInfo.IsAdd)
                        {
                            bCell.RemoveLink(linkType);
                        }
                        else
                        {
                            bCell.AddLinker(linkType);
                        }
                    }
                }
                mainWindow.DrawWholeTable(mainWindow._TableParm);
            }
            catch (Exception ex)
            {
                Utility.TraceError(ex);
            }
        }
    }
}
