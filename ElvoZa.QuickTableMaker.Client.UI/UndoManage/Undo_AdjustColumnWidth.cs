/*
 * Undoes a column width change by deriving a millimetre adjustment and a pixel adjustment from the
 * recorded millimetre gap, both opposite in sign to it. These go to the column's cascading width
 * adjustment, and then the table is redrawn and the column list reloaded. Exceptions are traced by
 * stack trace only and swallowed.
 */
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using System;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    /// <summary>
    /// 撤销调整列宽
    /// </summary>
    public class Undo_AdjustColumnWidth : UndoBase
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="opInfo"></param>
        public Undo_AdjustColumnWidth(OpertionInfo opInfo)
            : base(opInfo)
        {

        }


        /// <summary>
        /// 撤销
        /// </summary>
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                OpertionInfo_AdjustColumnWidth opInfo = this._OpertInfo as OpertionInfo_AdjustColumnWidth;

                CColumnInfo modifyColumn = opInfo.ColumnObj;

                // 获取宽度调节的间隔
                double gapWidth = opInfo.GapWidth;

                // 间隔的像素值
                double pixValue = mainWindow._MetriceHelper.ConvertMMToPix(Math.Abs(gapWidth));

                // Both values must carry the same sign: a recorded gap of 2 mm becomes -2 mm and
                // minus the pixels for 2 mm, while -1.5 mm becomes 1.5 mm and plus its pixels.
                if (gapWidth > 0) pixValue = -pixValue;

                gapWidth = -gapWidth;

                BColumn bColumn = new BColumn(modifyColumn);
                bColumn.Adjust_WidthAndTo_Cacasde_AdjustNext(gapWidth, pixValue);

                mainWindow.DrawWholeTable(mainWindow._TableParm);

                mainWindow.LoadColumnToLsb( );
            }
            catch (System.Exception ex)
            {
                Utility.TraceError(ex.StackTrace);
            }
        }

    }
}
