/*
 * Undoes a finished row step by putting the row input back into edit state. On the header tab it
 * clears, enables and focuses the row-to box, clears and disables the column-to box, shows the
 * normal column image and toggles the column and row image buttons; on any other tab it clears,
 * enables and focuses the row height box. Exceptions are passed to Utility.TraceError, not
 * rethrown.
 */
using System;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.BLayer;
using System.Windows;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    class Undo_RowFinish : UndoBase
    {

        public Undo_RowFinish(OpertionInfo opInfo)
            : base(opInfo)
        {
        }

        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                if (mainWindow.tabItem_Header.IsSelected)
                {
                    mainWindow.txb_RowTo_Header.Text = "";
                    mainWindow.txb_RowTo_Header.IsEnabled = true;
                    mainWindow.txb_RowTo_Header.Focus();

                    //清空列到值，并Disable
                    mainWindow.txb_ColumTo_Header.Text = "";
                    mainWindow.txb_ColumTo_Header.IsEnabled = false;
                    mainWindow.img_Column_Normal.Visibility = Visibility.Visible;
                    mainWindow.HideVisbleColumnImgButton(true);
                    mainWindow.HideVisbleRowImgButton(false);
                }
                else
                {
                    mainWindow.txb_RowHeight.Text = "";
                    mainWindow.txb_RowHeight.IsEnabled = true;
                    mainWindow.txb_RowHeight.Focus();
                }
            }
            catch (Exception ex)
            {
                Utility.TraceError(ex);
            }
        }
    }
}
