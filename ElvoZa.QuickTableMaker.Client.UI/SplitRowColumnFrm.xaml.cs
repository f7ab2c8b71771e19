/*
 * Shows a dialog that reads a count and splits a row, a column or a cell's width into that many
 * equal parts through BRow, BColumn or BCell. The two-argument constructor chooses row or column
 * mode, and the one-argument constructor chooses cell mode. The OK handler, also reached by
 * pressing Enter, checks the count and, for columns and cells, the resulting width. It then
 * splits, sets _IsSuccess and closes, so callers read _IsSuccess and _SplitCount afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;


namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// 均分窗口
    /// </summary>
    public partial class SplitRowColumnFrm : Window
    {
        bool _IsRow; //是行还是列
        internal bool _IsSuccess;//分割是否成功标志
        internal int _SplitCount;//分割的个数
        CRowInfo _RowObj;
        CColumnInfo _ColumnObj;
        CCellInfo   _CellObj;
        /// <summary>
        ///行或列的均分
        /// </summary>
        /// <param name="rowObj"></param>
        /// <param name="columnObj"></param>
        public SplitRowColumnFrm(CRowInfo rowObj, CColumnInfo columnObj)
        {
            InitializeComponent();
            _RowObj = rowObj;
            _ColumnObj = columnObj;
            // Row mode only when rowObj is non-null; otherwise the dialog works on the column.
            _IsRow = (rowObj != null);
            lbl_input.Content = _IsRow ? "输入行数" : "输入列数";
            this.Title = _IsRow ? "均分行" : "均分列";
            txb_Count.Focus();
        }
        /// <summary>
        /// 单元格分割列
        /// </summary>
        /// <param name="cellObj"></param>
        public SplitRowColumnFrm(CCellInfo cellObj)
        {
            InitializeComponent();
            _CellObj = cellObj;
            lbl_input.Content =  "输入列数";
            this.Title =  "均分单元格";
            txb_Count.Focus();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string countText = txb_Count.Text.Trim();
                int count = 0;
                if (!int.TryParse(countText, out count))
                {
                    //验证失败
                    txb_Count.Text = "";
                    txb_Count.Focus();
                    return;
                }
                // A count of 1 or less gives no split, so it is rejected like non-numeric text.
                if (count <= 1)
                {
                    //验证失败
                    txb_Count.Text = "";
                    txb_Count.Focus();
                    return;
                }
                // Stored before the width check, so it keeps this count even when the split is
                // refused below.
                _SplitCount = count;
                if(_IsRow)
                {
                    BRow bRow = new BRow(_RowObj);
                    bRow.SplitRow(count);
                    _IsSuccess = true;
                    this.Close();
                    return;
                }
                //判断当前分割的列宽是否小于最小值
                double cWidth = (_ColumnObj == null) ? _CellObj.Width_Physical / count : _ColumnObj.Width_Phy / count;
                if (cWidth < ConfigureManager.MinColumnWidth)
                {
                    // The error text goes into the input box itself and is selected, so the next
                    // typing replaces it.
                    txb_Count.Text = string.Format("列宽不能小于最小值({0}mm)", ConfigureManager.MinColumnWidth);
                    txb_Count.SelectAll();
                    txb_Count.Focus();
                    return;
                }
                // The cell constructor leaves _ColumnObj null, so a cell split is handled here
                // before the column path.
                if (_CellObj != null)
                {
                    BCell bCell = new BCell(_CellObj);
                    bCell.SplitCells_Column(count);
                    _IsSuccess = true;
                    this.Close();
                    return;
                }
                BColumn bColumn = new BColumn(_ColumnObj);
                bColumn.SplitColumn(count);
                _IsSuccess = true;
                this.Close();
            }
            catch (Exception ex)
            {
                // On an exception the window stays open and _IsSuccess keeps its earlier value.
                Utility.ClientErrorHandler(ex.Message + "," + ex.StackTrace);
            }  
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
                return;
            // The handler ignores its arguments, so null is passed for both.
            btn_Ok_Click(null, null);
        }
    }
}
