/*
 * Undoes a row finished in character mode. Outside the header tab, it puts the previous row's
 * character count back into the row-height box and locks the box. It reopens cell-width entry at
 * the cell after that row's last one and steps _RowIndex back by one. When the header tab is
 * selected it does nothing.
 */
using System;
using System.Windows.Media;
using ElvoZa.QuickTableMaker.Client.CommonLib;
namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    /// <summary>
    /// 切换到字符模式的实现
    /// </summary>
    class Undo_CellFinisheForCharact : UndoBase
    {
        public Undo_CellFinisheForCharact(OpertionInfo opInfo)
            : base(opInfo)
        {
            
        }
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                OpertionInfo_CellFinishForChart opInfo = _OpertInfo as OpertionInfo_CellFinishForChart;
                int rowIndex = opInfo.RowIndex;
                if (mainWindow.tabItem_Header.IsSelected)
                {
                }
                else
                {
                    // opInfo.RowIndex is used one-based here: a RowIndex of 3 reads RowList[2],
                    // and the label shows row 3.
                    mainWindow.txb_RowHeight.Text = mainWindow._TableParm.RowList[rowIndex - 1].CharactCount.ToString();
                    mainWindow.txb_RowHeight.IsEnabled = false;
                    mainWindow.Lbl_Row.Text = string.Format("第{0}行高字数", rowIndex);
                    mainWindow.txb_CellWidth.Text = "";
                    mainWindow.txb_CellWidth.IsEnabled = true;
                    mainWindow.txb_CellWidth.Focus();
                    // index is the current cell count, so a row with 4 cells makes the label ask
                    // for cell 5.
                    int index = mainWindow._TableParm.RowList[rowIndex - 1].CellsList.Count;
                    
                    mainWindow.Lbl_Cell.Text = string.Format("第{0}栏宽字数", (index+1).ToString());
                    mainWindow.Lbl_Cell.Foreground = new SolidColorBrush(Colors.Black);

                    mainWindow._RowIndex--;
                    mainWindow.img_Row_Abnormal.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                Utility.TraceError(ex);
            }
        }
    }
}
