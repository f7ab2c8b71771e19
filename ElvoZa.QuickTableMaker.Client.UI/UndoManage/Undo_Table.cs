/*
 * Undoes the table-width step. It zeroes both stored widths and then, for whichever tab is
 * selected, clears and disables the row input and greys its label. It also clears, enables and
 * focuses the table-width box so the width can be entered again.
 */
using ElvoZa.QuickTableMaker.Client.CommonLib;
using System;
using System.Windows.Media;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    public class Undo_Table:UndoBase
    {
        public Undo_Table(OpertionInfo opInfo)
            : base(opInfo)
        {

        }
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                // Both widths are reset before the tab check, so they stay zero even if a later UI
                // step throws.
                mainWindow._TableParm.Width_Phsycal = 0;
                mainWindow._TableParm.Width_Point = 0;
                if (mainWindow.tabItem_Header.IsSelected)
                {
                    mainWindow.txb_RowTo_Header.Text = "";
                    mainWindow.txb_RowTo_Header.IsEnabled = false;
                    mainWindow.lbl_RowTo_Header.Foreground = new SolidColorBrush(Colors.Gray);

                    // Only the header branch makes this call; the other branch has nothing in its
                    // place.
                    mainWindow.HideVisbleRowImgButton(true);
                    mainWindow.txb_TableWidth_Header.Text = "";
                    mainWindow.txb_TableWidth_Header.IsEnabled = true;
                    mainWindow.txb_TableWidth_Header.Focus();
                }
                else
                {
                    mainWindow.txb_RowHeight.Text = "";
                    mainWindow.txb_RowHeight.IsEnabled = false;
                    mainWindow.Lbl_Row.Foreground = new SolidColorBrush(Colors.Gray);


                    mainWindow.txb_TableWidth.Text = "";
                    mainWindow.txb_TableWidth.IsEnabled = true;
                    mainWindow.txb_TableWidth.Focus();
                }

            }
            catch (Exception ex)
            {
                Utility.TraceError(ex.StackTrace);
            }
        }
    }
}
