/*
 * The main window where a user builds a table step by step, links and edits cells, and sends the
 * table to the service to be made into a document. Values typed into the text boxes pass through
 * ReadValue and RenderLength, then become rows, columns or cells of the shared CTableInfo, each
 * with millimetre and pixel positions. Every step is recorded in _UndoMager, and DrawWholeTable
 * redraws the canvas from the model after each change. _RowIndex, _InputFinished and _IsSwitching
 * steer which input comes next, when cells may be selected and when a document can be made.
 * Window_Loaded must create the metric helper before NewTable draws anything; the heartbeat, the
 * file-type refresh and document making all run off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService;
using Microsoft.Win32;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// 正常表格：表格宽度 → 逐行输入行至 → 行输入完成 → 逐列输入列至，列至到达表格宽度即完成输入。
    /// 异形表格：表格宽度 → 每行先输入行高，再逐栏输入栏宽，栏宽到达表格宽度即完成该行。
    /// 字数模式下宽度与高度以选中字号的字数输入。
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 成员
        /// <summary>
        /// 当前表格
        /// </summary>
        internal CTableInfo _TableParm;
        /// <summary>
        /// Takes a record of every input or edit step; btn_Undo_Click hands this window to its
        /// UnDo.
        /// </summary>
        internal UndoManager _UndoMager;
        /// <summary>
        /// Converts millimetres to WPF pixels for this screen; it is null until Window_Loaded, so
        /// nothing that calls Pix may run earlier.
        /// </summary>
        internal MetricHelper _MetriceHelper;
        /// <summary>
        /// 异形表格当前输入的行(从0开始)
        /// </summary>
        internal int _RowIndex;
        /// <summary>
        /// 精确(mm)模式，否则为字数模式
        /// </summary>
        internal bool _IsAccuracy;
        /// <summary>
        /// 表格输入完成，可以选择单元格与生成文档
        /// </summary>
        internal bool _InputFinished;
        /// <summary>
        /// The one cell dialog that may be open; its Closed handler sets this back to null.
        /// </summary>
        internal CellInfoFrm _cellFrm;

        /// <summary>
        /// The logged-in user, passed on to the settings dialog.
        /// </summary>
        private UserManager _UserObj;
        /// <summary>
        /// Holds a drag selection only from mouse down to mouse up; null otherwise, which makes
        /// MouseMove and MouseUp do nothing.
        /// </summary>
        private MouseChooseHelper _MouseHelper;
        /// <summary>
        /// Each drawn cell's shape, for hit testing and highlighting.
        /// </summary>
        private Dictionary<CCellInfo, Rectangle> _CellShapeDic = new Dictionary<CCellInfo, Rectangle>();
        /// <summary>
        /// A System.Threading.Timer, so SendHeartbeat runs on a pool thread and must not touch any
        /// control.
        /// </summary>
        private Timer _HeartbeatTimer;
        /// <summary>
        /// Set while a refused mode or tab switch is put back, so the handlers ignore that change.
        /// </summary>
        private bool _IsSwitching;
        /// <summary>
        /// Pixel gap around the table: added to every drawn coordinate and counted twice in the
        /// canvas size.
        /// </summary>
        private const double _CanvasMargin = 10;
        /// <summary>
        /// Alpha 80 of 255, so a highlighted cell stays readable under its tint.
        /// </summary>
        private static readonly Brush _SelectedBrush = new SolidColorBrush(Color.FromArgb(80, 0, 120, 215));
        #endregion

        /// <summary>
        /// The user comes from the login step and is used for the title and the settings dialog.
        /// </summary>
        public MainWindow(UserManager userObj)
        {
            // Must run first: btn_Undo and the combo box below exist only after it.
            InitializeComponent();
            _UserObj = userObj;
            Title = string.Format("QuickTableMaker - {0}", userObj.UserName);
            _UndoMager = new UndoManager(btn_Undo);
            // Selecting the first size straight away gives CharacterSize a font to read before the
            // user picks one.
            cmb_CharactType_Abnormal.ItemsSource = CharacterSizeHelper.RenderSizeList();
            cmb_CharactType_Abnormal.SelectedIndex = 0;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The WPF scale factor of this screen: 1, 1.25, 1.5 or 2.
                Matrix toDevice = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
                // M11 and M22 are the horizontal and vertical factors, e.g. 1.25 and 1.25 at 120
                // DPI.
                _MetriceHelper = new MetricHelper(toDevice.M11, toDevice.M22);
                // Also published as the shared instance, so other classes convert with the same
                // factors.
                MetricHelper._MetricHelper = _MetriceHelper;

                // Runs after the helper exists, since NewTable draws the empty canvas through Pix.
                NewTable();

                // A setting of 0 or less turns the heartbeat off.
                int seconds = ConfigureManager.HeartbeatInterval_Sconds;
                if (seconds > 0)
                {
                    // Due time and period are both the interval in milliseconds: 60 seconds gives
                    // a first beat after 60000 ms, then one every 60000 ms.
                    _HeartbeatTimer = new Timer(SendHeartbeat, null, seconds * 1000, seconds * 1000);
                }

                // Created on the UI thread, so RunWorkerCompleted comes back to it and may fill
                // the combo box.
                BackgroundWorker fileTypeWorker = new BackgroundWorker();
                fileTypeWorker.DoWork += fileTypeWorker_DoWork;
                fileTypeWorker.RunWorkerCompleted += fileTypeWorker_RunWorkerCompleted;
                fileTypeWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        /// <summary>
        /// Logging off happens after the timer is gone; a failed logoff is only traced so closing
        /// always completes.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (_HeartbeatTimer != null)
            {
                _HeartbeatTimer.Dispose();
            }
            try
            {
                BUser.UserLogOff();
            }
            catch (Exception ex)
            {
                Utility.TraceWarning("UserLogOff: " + ex.Message);
            }
        }

        #region 心跳与支持的文档类型
        /// <summary>
        /// Failures are traced and swallowed, since an exception on a timer thread would end the
        /// process.
        /// </summary>
        private void SendHeartbeat(object state)
        {
            try
            {
                BUser.SendHeartbeat();
            }
            catch (Exception ex)
            {
                Utility.TraceWarning("SendHeartbeat: " + ex.Message);
            }
        }

        /// <summary>
        /// Refreshes the stored output types every CheckingDay days, off the UI thread.
        /// </summary>
        private void fileTypeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (BMakeTable.CheckSupportFileTypeDue())
            {
                BMakeTable.RefreshSupportFileType();
            }
        }

        /// <summary>
        /// Error carries any exception from DoWork; the combo box is filled either way, from
        /// whatever types are already stored.
        /// </summary>
        private void fileTypeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Utility.TraceWarning("RefreshSupportFileType: " + e.Error.Message);
            }
            LoadFileTypes();
        }

        /// <summary>
        /// The header tab builds the normal table, so its selection decides which list of types
        /// applies.
        /// </summary>
        private void LoadFileTypes()
        {
            try
            {
                // Runs again from NewTable, so switching tab or mode reloads the list for the new
                // kind of table.
                cmb_FileType.ItemsSource = BMakeTable.RenderSupportFileTypes(tabItem_Header.IsSelected);
                cmb_FileType.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                Utility.TraceError(ex);
            }
        }
        #endregion

        #region 新建表格与模式切换
        /// <summary>
        /// Nothing changes when the user refuses to lose a table already entered.
        /// </summary>
        private void btn_New_Click(object sender, RoutedEventArgs e)
        {
            if (!ConfirmClearTable()) return;
            NewTable();
        }

        /// <summary>
        /// Starts an empty table in the selected tab's kind and mode; the undo list starts empty.
        /// </summary>
        private void NewTable()
        {
            // Each tab has its own pair of mode buttons; only the selected tab's pair counts.
            _IsAccuracy = tabItem_Header.IsSelected ? rbt_Acury_Header.IsChecked.Value : rbt_Accurcy_Abnormal.IsChecked.Value;
            // The table kind follows the tab: the header tab gives a normal table with columns,
            // the other an abnormal one with cells per row.
            _TableParm = new CTableInfo() { IsNormal = tabItem_Header.IsSelected, IsAccurcy = _IsAccuracy };
            _RowIndex = 0;
            _InputFinished = false;
            _UndoMager.ClearDo();
            // Closing fires the dialog's Closed handler, which sets _cellFrm back to null.
            if (_cellFrm != null)
            {
                _cellFrm.Close();
            }

            // Normal tab: only the table width box is open; rows, columns and the split buttons
            // wait for it.
            txb_TableWidth_Header.Text = "";
            txb_TableWidth_Header.IsEnabled = true;
            txb_RowTo_Header.Text = "";
            txb_RowTo_Header.IsEnabled = false;
            lbl_RowTo_Header.Text = _IsAccuracy ? "行至" : "行高字数";
            lbl_RowTo_Header.Foreground = new SolidColorBrush(Colors.Gray);
            img_Column_Normal.Visibility = Visibility.Hidden;
            lbl_ColumTo_Header.Text = _IsAccuracy ? "列至" : "列宽字数";
            txb_ColumTo_Header.Text = "";
            txb_ColumTo_Header.IsEnabled = false;
            HideVisbleRowImgButton(true);
            HideVisbleColumnImgButton(true);

            // Abnormal tab: likewise only the width box is open.
            txb_TableWidth.Text = "";
            txb_TableWidth.IsEnabled = true;
            txb_RowHeight.Text = "";
            txb_RowHeight.IsEnabled = false;
            Lbl_Row.Text = RowLabel(0);
            Lbl_Row.Foreground = new SolidColorBrush(Colors.Gray);
            txb_CellWidth.Text = "";
            txb_CellWidth.IsEnabled = false;
            Lbl_Cell.Text = CellLabel(0);
            Lbl_Cell.Foreground = new SolidColorBrush(Colors.Gray);
            img_Row_Abnormal.Visibility = Visibility.Hidden;

            // Nothing can be made until a row or the columns are complete.
            btn_Submit.IsEnabled = false;
            LoadRowToLsb();
            LoadColumnToLsb();
            LoadTableInfoToTreeView();
            DrawWholeTable(_TableParm);
            LoadFileTypes();
        }

        /// <summary>
        /// An empty table is cleared without asking.
        /// </summary>
        private bool ConfirmClearTable()
        {
            // A width with no rows still counts as a table, so that case asks too.
            if (_TableParm == null || (_TableParm.Width_Phsycal == 0 && _TableParm.RowList.Count == 0))
            {
                return true;
            }
            return MessageBox.Show(UIConstant.Toggle_Accurcy_Count_Warning, UIConstant.Confirm_Form_Header, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Handles both tabs' mode buttons; _TableParm is still null while InitializeComponent
        /// checks the defaults, so those events are ignored.
        /// </summary>
        private void rbt_Mode_Checked(object sender, RoutedEventArgs e)
        {
            if (_IsSwitching || _TableParm == null) return;
            if (ConfirmClearTable())
            {
                NewTable();
                return;
            }

            // Refused: the radio buttons go back to the table's mode.
            _IsSwitching = true;
            // Setting IsChecked raises Checked again; _IsSwitching keeps this handler from
            // reacting to it. Both tabs are set so their buttons agree.
            rbt_Acury_Header.IsChecked = rbt_Accurcy_Abnormal.IsChecked = _IsAccuracy;
            rbt_Mount_Header.IsChecked = rbt_Count_Abnormal.IsChecked = !_IsAccuracy;
            _IsSwitching = false;
        }

        private void tab_Table_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from the list boxes and combo boxes inside the tabs, so
            // only changes from tab_Table itself count.
            if (e.Source != tab_Table || _IsSwitching || _TableParm == null) return;
            if (ConfirmClearTable())
            {
                NewTable();
                return;
            }

            _IsSwitching = true;
            // RemovedItems[0] is the tab that was selected before, so the old tab comes back and
            // the table is kept.
            tab_Table.SelectedItem = e.RemovedItems[0];
            _IsSwitching = false;
        }
        #endregion

        #region 输入步骤
        /// <summary>
        /// Width of one character of the selected font, in millimetres.
        /// </summary>
        private double CharacterSize
        {
            // Follows the combo box text, so a changed font size applies to the next value typed.
            get { return CharacterSizeHelper.GetFontSize(cmb_CharactType_Abnormal.Text.Trim()); }
        }

        private double Pix(double mm)
        {
            return _MetriceHelper.ConvertMMToPix(mm);
        }

        /// <summary>
        /// Zero-based index, one-based label: rowIndex 0 shows row 1.
        /// </summary>
        internal string RowLabel(int rowIndex)
        {
            return _IsAccuracy ? string.Format("第{0}行高至", rowIndex + 1) : string.Format("第{0}行高字数", rowIndex + 1);
        }

        private string CellLabel(int cellIndex)
        {
            return _IsAccuracy ? string.Format("第{0}栏宽至", cellIndex + 1) : string.Format("第{0}栏宽字数", cellIndex + 1);
        }

        /// <summary>
        /// A positive number of millimetres, or a positive whole count of characters; anything else
        /// clears the box and gives 0.
        /// </summary>
        private double ReadValue(TextBox valueBox)
        {
            // Accuracy mode parses a decimal, character mode a whole number, so "2.5" is refused
            // in character mode.
            double value = 0;
            int count = 0;
            bool isValid = _IsAccuracy ? double.TryParse(valueBox.Text.Trim(), out value) : int.TryParse(valueBox.Text.Trim(), out count);
            value = _IsAccuracy ? value : count;
            // Zero and negative values are refused too, e.g. "0" or "-3"; the box is cleared and
            // focused for a new entry.
            if (!isValid || value <= 0)
            {
                valueBox.Text = "";
                valueBox.Focus();
                return 0;
            }
            return value;
        }

        /// <summary>
        /// In accuracy mode the value is the new "to" position, in character mode a count of
        /// characters; the result is the length in millimetres, or 0 when the position does not
        /// lie after the previous one.
        /// </summary>
        private double RenderLength(double value, double previousTo)
        {
            // Accuracy: previous end 30 and typed 45 give 15 mm. Character mode ignores
            // previousTo: 3 characters of 4.2 mm give 12.6 mm.
            double length = _IsAccuracy ? value - previousTo : value * CharacterSize;
            return length > 0 ? length : 0;
        }

        /// <summary>
        /// False leaves the table unchanged; true locks the width box, so the width is set once per
        /// table.
        /// </summary>
        private bool SetTableWidth(TextBox widthBox)
        {
            double value = ReadValue(widthBox);
            if (value <= 0) return false;

            double widthPhy = RenderLength(value, 0);
            // The character count is kept only in character mode; 0 means the width was given in
            // millimetres.
            _TableParm.CharacterCount = _IsAccuracy ? 0 : value;
            _TableParm.Width_Phsycal = widthPhy;
            _TableParm.Width_Point = Pix(widthPhy);
            widthBox.IsEnabled = false;
            // This record is the first of the table, so undoing it gives the width back.
            _UndoMager.AddDo(new OpertionInfo() { OType = OpertType.TableOpert });
            return true;
        }

        /// <summary>
        /// Appends a row below the last one; the table's rows are entered top to bottom.
        /// </summary>
        private CRowInfo AddRow(double heightPhy, double value)
        {
            // The new row's end is the last row's end plus its height: heights 10 and 15 give ends
            // 10 and 25.
            int index = _TableParm.RowList.Count;
            double rowTo = (index == 0 ? 0 : _TableParm.RowList[index - 1].RowTo_Physical) + heightPhy;
            CRowInfo row = new CRowInfo()
            {
                Index = index,
                Height_Phsycal = heightPhy,
                Height_Point = Pix(heightPhy),
                RowTo_Physical = rowTo,
                RowTo_Point = Pix(rowTo),
                CharactCount = _IsAccuracy ? 0 : (int)value,
                Table = _TableParm
            };
            _TableParm.RowList.Add(row);
            // The record keeps the row's index so undo knows which row to take away.
            _UndoMager.AddDo(new OpertionInfo() { OType = OpertType.RowOpert, RowIndex_Cell = index });
            return row;
        }

        /// <summary>
        /// True when a column or cell ending at widthTo fills the table width.
        /// </summary>
        private bool ReachTableWidth(double widthTo)
        {
            // A tolerance of 0.001 mm lets sums such as 33.3 + 33.3 + 33.4 count as 100 despite
            // rounding in doubles.
            return Math.Abs(widthTo - _TableParm.Width_Phsycal) < 0.001;
        }

        private void txb_TableWidth_Header_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            try
            {
                // An invalid entry was already cleared by ReadValue.
                if (!SetTableWidth(txb_TableWidth_Header)) return;
                txb_RowTo_Header.IsEnabled = true;
                lbl_RowTo_Header.Foreground = new SolidColorBrush(Colors.Black);
                // The image ends row input; it is clicked once all rows are in.
                img_Column_Normal.Visibility = Visibility.Visible;
                HideVisbleRowImgButton(false);
                txb_RowTo_Header.Focus();
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        private void txb_RowTo_Header_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            try
            {
                double value = ReadValue(txb_RowTo_Header);
                if (value <= 0) return;
                // In accuracy mode the value is an absolute end: last end 20 and typed 35 add a 15
                // mm row, typed 18 is refused.
                double previousTo = _TableParm.RowList.Count == 0 ? 0 : _TableParm.RowList.Last().RowTo_Physical;
                double height = RenderLength(value, previousTo);
                if (height <= 0)
                {
                    MessageBox.Show("行至值应大于上一行至值.");
                    txb_RowTo_Header.SelectAll();
                    return;
                }

                AddRow(height, value);
                txb_RowTo_Header.Text = "";
                // The list box is rebound so it shows the new row.
                LoadRowToLsb();
                DrawWholeTable(_TableParm);
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        /// <summary>
        /// 行输入完成，开始输入列
        /// </summary>
        private void img_Column_Normal_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Columns need at least one row to give their cells a place.
            if (_TableParm.RowList.Count == 0) return;

            txb_RowTo_Header.IsEnabled = false;
            img_Column_Normal.Visibility = Visibility.Hidden;
            HideVisbleRowImgButton(true);
            HideVisbleColumnImgButton(false);
            txb_ColumTo_Header.IsEnabled = true;
            txb_ColumTo_Header.Focus();
            // This record ends row input, so undoing it lets rows be entered again.
            _UndoMager.AddDo(new OpertionInfo_RowFinish());
        }

        private void txb_ColumTo_Header_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            try
            {
                double value = ReadValue(txb_ColumTo_Header);
                if (value <= 0) return;
                // Same end logic as rows, with the table width as upper limit: width 100, previous
                // end 80, typed 110 gives 30 mm ending at 110, which is refused.
                double previousTo = _TableParm.ColumnList.Count == 0 ? 0 : _TableParm.ColumnList.Last().WidthTo_Phy;
                double width = RenderLength(value, previousTo);
                double widthTo = previousTo + width;
                if (width <= 0 || widthTo > _TableParm.Width_Phsycal + 0.001)
                {
                    MessageBox.Show("列至值应大于上一列至值，且不大于表格宽度.");
                    txb_ColumTo_Header.SelectAll();
                    return;
                }

                CColumnInfo column = new CColumnInfo()
                {
                    Index = _TableParm.ColumnList.Count,
                    Width_Phy = width,
                    Width_Point = Pix(width),
                    WidthTo_Phy = widthTo,
                    WidthTo_Point = Pix(widthTo),
                    CharactCount = _IsAccuracy ? 0 : (int)value,
                    Table = _TableParm
                };
                // The column reaches the table through the business layer rather than a plain list
                // add.
                new BColumn(column).AddColumn(false);
                _UndoMager.AddDo(new OpertionInfo() { OType = OpertType.ColumnOpert });

                txb_ColumTo_Header.Text = "";
                // The column that reaches the table width ends input: no further columns are
                // accepted, and cells may be selected and a document made.
                if (ReachTableWidth(widthTo))
                {
                    txb_ColumTo_Header.IsEnabled = false;
                    _InputFinished = true;
                    btn_Submit.IsEnabled = true;
                }
                LoadColumnToLsb();
                DrawWholeTable(_TableParm);
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        /// <summary>
        /// Abnormal table: after the width comes the first row's height.
        /// </summary>
        private void txb_TableWidth_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            try
            {
                if (!SetTableWidth(txb_TableWidth)) return;
                // _RowIndex is 0 for a new table, so the label asks for the first row.
                Lbl_Row.Text = RowLabel(_RowIndex);
                Lbl_Row.Foreground = new SolidColorBrush(Colors.Black);
                txb_RowHeight.IsEnabled = true;
                txb_RowHeight.Focus();
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        private void txb_RowHeight_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            try
            {
                // After an undone cell the current row is entered again from its cells.
                if (_TableParm.RowList.Count > _RowIndex)
                {
                    txb_CellWidth.Focus();
                    return;
                }

                double value = ReadValue(txb_RowHeight);
                if (value <= 0) return;
                // Same absolute end logic as the normal table's rows.
                double previousTo = _TableParm.RowList.Count == 0 ? 0 : _TableParm.RowList.Last().RowTo_Physical;
                double height = RenderLength(value, previousTo);
                if (height <= 0)
                {
                    MessageBox.Show("行高至值应大于上一行至值.");
                    txb_RowHeight.SelectAll();
                    return;
                }

                // A new row has no cells yet, so the table counts as unfinished until it is
                // filled.
                AddRow(height, value);
                txb_RowHeight.IsEnabled = false;
                _InputFinished = false;
                btn_Submit.IsEnabled = false;
                Lbl_Cell.Text = CellLabel(0);
                Lbl_Cell.Foreground = new SolidColorBrush(Colors.Black);
                txb_CellWidth.Text = "";
                txb_CellWidth.IsEnabled = true;
                txb_CellWidth.Focus();
                // 同上一行 needs a row above to copy from.
                img_Row_Abnormal.Visibility = _RowIndex > 0 ? Visibility.Visible : Visibility.Hidden;
                LoadTableInfoToTreeView();
                DrawWholeTable(_TableParm);
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        private void txb_CellWidth_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            try
            {
                // The row already exists, since the cell box opens only after its height is
                // entered.
                CRowInfo row = _TableParm.RowList[_RowIndex];
                double value = ReadValue(txb_CellWidth);
                if (value <= 0) return;
                // Each row ends its own cells, so cell positions in one row do not depend on other
                // rows.
                double previousTo = row.CellsList.Count == 0 ? 0 : row.CellsList.Last().CellWidthTo_Physical;
                double width = RenderLength(value, previousTo);
                double widthTo = previousTo + width;
                // Example: width 100 and cells ending at 60 leave at most 40 mm for this cell.
                if (width <= 0 || widthTo > _TableParm.Width_Phsycal + 0.001)
                {
                    MessageBox.Show("栏宽至值应大于上一栏至值，且不大于表格宽度.");
                    txb_CellWidth.SelectAll();
                    return;
                }

                // ColumnIndex is the cell's position within its row, not a column shared across
                // the table.
                row.CellsList.Add(new CCellInfo()
                {
                    ColumnIndex = row.CellsList.Count,
                    RowIndex = row.Index,
                    Row = row,
                    Width_Physical = width,
                    Width_Point = Pix(width),
                    CellWidthTo_Physical = widthTo,
                    CellWidthTo_Point = Pix(widthTo),
                    CharacterCount = _IsAccuracy ? 0 : (int)value
                });
                _UndoMager.AddDo(new OpertionInfo() { OType = OpertType.CellOpert, RowIndex_Cell = _RowIndex });
                // After the first cell a row can no longer copy the row above, since that needs an
                // empty row.
                img_Row_Abnormal.Visibility = Visibility.Hidden;

                txb_CellWidth.Text = "";
                // A filled row moves on to the next row; otherwise the label advances, e.g. to the
                // third cell after two.
                if (ReachTableWidth(widthTo))
                {
                    FinishRow();
                }
                else
                {
                    Lbl_Cell.Text = CellLabel(row.CellsList.Count);
                }
                LoadTableInfoToTreeView();
                DrawWholeTable(_TableParm);
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        /// <summary>
        /// 同上一行：the current row, still without cells, takes the cells of the row above.
        /// </summary>
        private void img_Row_Abnormal_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only the second row or later, only once its height is in, and only while it has
                // no cells.
                if (_RowIndex == 0 || _TableParm.RowList.Count <= _RowIndex || _TableParm.RowList[_RowIndex].CellsList.Count != 0) return;

                CRowInfo row = _TableParm.RowList[_RowIndex];
                foreach (CCellInfo previousCell in _TableParm.RowList[_RowIndex - 1].CellsList)
                {
                    // Each copy is moved into the current row by setting its row and row index.
                    CCellInfo cell = new BCell(previousCell).CloneCell();
                    cell.Row = row;
                    cell.RowIndex = row.Index;
                    row.CellsList.Add(cell);
                }
                // One record covers the whole copied row, flagged as a copy.
                _UndoMager.AddDo(new OpertionInfo() { OType = OpertType.CellOpert, RowIndex_Cell = _RowIndex, IsSameWithPreviousRow_Cell = true });
                img_Row_Abnormal.Visibility = Visibility.Hidden;

                // The row above was filled to the table width, so the copy is full and the row
                // finishes at once.
                FinishRow();
                LoadTableInfoToTreeView();
                DrawWholeTable(_TableParm);
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        /// <summary>
        /// The current row is full: the table can be made, and the next row's height comes next.
        /// </summary>
        private void FinishRow()
        {
            // Character mode adds an extra record that holds the index of the next row.
            if (!_IsAccuracy)
            {
                _UndoMager.AddDo(new OpertionInfo_CellFinishForChart() { RowIndex = _RowIndex + 1 });
            }
            // _RowIndex now points past the last row, so the next height entered adds a row
            // instead of going back to the cells.
            _RowIndex++;
            txb_CellWidth.IsEnabled = false;
            Lbl_Cell.Text = CellLabel(0);
            Lbl_Cell.Foreground = new SolidColorBrush(Colors.Gray);
            Lbl_Row.Text = RowLabel(_RowIndex);
            txb_RowHeight.Text = "";
            txb_RowHeight.IsEnabled = true;
            txb_RowHeight.Focus();
            // Every full row leaves the table complete enough to make and to select cells in.
            _InputFinished = true;
            btn_Submit.IsEnabled = true;
        }
        #endregion

        #region 绘制表格
        /// <summary>
        /// Clears the canvas and draws every cell from its millimetre position; a side is left out
        /// where the table's link list joins the cell to its neighbour.
        /// </summary>
        internal void DrawWholeTable(CTableInfo tableInfo)
        {
            // The shape dictionary is rebuilt with the canvas, so highlighting always finds the
            // shapes now shown.
            can_Table.Children.Clear();
            _CellShapeDic.Clear();

            // Groups the link records by their own cell; a cell linked on several sides gets
            // several types.
            Dictionary<CCellInfo, List<CLinkType>> linkDic = new Dictionary<CCellInfo, List<CLinkType>>();
            foreach (CLinkCell linkCell in tableInfo.LinkCellList)
            {
                if (!linkDic.ContainsKey(linkCell.Cell))
                {
                    linkDic.Add(linkCell.Cell, new List<CLinkType>());
                }
                linkDic[linkCell.Cell].Add(linkCell.Type);
            }

            foreach (CRowInfo row in tableInfo.RowList)
            {
                // A row's top is the end of the row before it: end 25 and height 15 put the top at
                // Pix(10) plus the margin.
                double top = Pix(row.RowTo_Physical - row.Height_Phsycal) + _CanvasMargin;
                double bottom = Pix(row.RowTo_Physical) + _CanvasMargin;
                foreach (CCellInfo cell in row.CellsList)
                {
                    SetLinkEnable(cell);
                    // The left edge likewise comes from the cell's own end and width within its
                    // row.
                    double left = Pix(cell.CellWidthTo_Physical - cell.Width_Physical) + _CanvasMargin;
                    double right = Pix(cell.CellWidthTo_Physical) + _CanvasMargin;

                    // A transparent fill, unlike no fill, lets the whole rectangle take clicks;
                    // Tag carries the cell back to the mouse handlers.
                    Rectangle shape = new Rectangle() { Width = right - left, Height = bottom - top, Fill = Brushes.Transparent, Tag = cell };
                    Canvas.SetLeft(shape, left);
                    Canvas.SetTop(shape, top);
                    can_Table.Children.Add(shape);
                    _CellShapeDic[cell] = shape;

                    // A linked side is not drawn; the partner's record has the opposite type, so
                    // the neighbour leaves out the same border and the two cells read as one.
                    List<CLinkType> links = linkDic.ContainsKey(cell) ? linkDic[cell] : new List<CLinkType>();
                    if (!links.Contains(CLinkType.TopLink)) DrawLine(left, top, right, top);
                    if (!links.Contains(CLinkType.DownLink)) DrawLine(left, bottom, right, bottom);
                    if (!links.Contains(CLinkType.LeftLink)) DrawLine(left, top, left, bottom);
                    if (!links.Contains(CLinkType.RightLink)) DrawLine(right, top, right, bottom);
                }
            }

            // With no rows only the margins are left for the height.
            can_Table.Width = Pix(tableInfo.Width_Phsycal) + 2 * _CanvasMargin;
            can_Table.Height = (tableInfo.RowList.Count == 0 ? 0 : Pix(tableInfo.RowList.Last().RowTo_Physical)) + 2 * _CanvasMargin;
        }

        private void DrawLine(double x1, double y1, double x2, double y2)
        {
            // Lines lie over the rectangles; leaving them out of hit testing lets clicks on a
            // border reach the cell below.
            can_Table.Children.Add(new Line() { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Stroke = Brushes.Black, StrokeThickness = 1, IsHitTestVisible = false });
        }

        /// <summary>
        /// A cell can be linked toward every side that has a neighbour.
        /// </summary>
        private void SetLinkEnable(CCellInfo cell)
        {
            // Example: MiddleRow_FirstColumn may link up, down and right, but not left.
            CellType cellType = new BCell(cell).CheckCellType();
            cell.Property.EnableTopLink = cellType != CellType.FirstRow_FirstColumn && cellType != CellType.FirstRow_MiddleColumn && cellType != CellType.FirstRow_LastColumn;
            cell.Property.EnableDownLink = cellType != CellType.LastRow_FirstColumn && cellType != CellType.LastRow_MiddleColumn && cellType != CellType.LastRow_LastColumn;
            cell.Property.EnableLeftLink = cellType != CellType.FirstRow_FirstColumn && cellType != CellType.MiddleRow_FirstColumn && cellType != CellType.LastRow_FirstColumn;
            cell.Property.EnableRightLink = cellType != CellType.FirstRow_LastColumn && cellType != CellType.MiddleRow_LastColumn && cellType != CellType.LastRow_LastColumn;
        }

        /// <summary>
        /// 单元格背景着色
        /// </summary>
        internal void DrawBackground(CCellInfo cellObj, bool clearFirst)
        {
            // clearFirst resets every cell; a null cell then only clears.
            if (clearFirst)
            {
                foreach (Rectangle shape in _CellShapeDic.Values)
                {
                    shape.Fill = Brushes.Transparent;
                }
            }
            if (cellObj != null && _CellShapeDic.ContainsKey(cellObj))
            {
                _CellShapeDic[cellObj].Fill = _SelectedBrush;
            }
        }

        /// <summary>
        /// 清除单元格背景
        /// </summary>
        internal void RemoveBackGroud(CCellInfo cellObj)
        {
            // Cells not drawn are ignored.
            if (_CellShapeDic.ContainsKey(cellObj))
            {
                _CellShapeDic[cellObj].Fill = Brushes.Transparent;
            }
        }

        /// <summary>
        /// Highlights a row's or column's cells alone, after clearing earlier highlights.
        /// </summary>
        private void DrawBackground(IEnumerable<CCellInfo> cellList)
        {
            DrawBackground(null, true);
            foreach (CCellInfo cellObj in cellList)
            {
                DrawBackground(cellObj, false);
            }
        }
        #endregion

        #region 列表与树
        internal void LoadRowToLsb()
        {
            // The same List instance gives no change notice, so setting it to null first makes the
            // list box read it again.
            lsb_Row.ItemsSource = null;
            lsb_Row.ItemsSource = _TableParm.RowList;
        }

        internal void LoadColumnToLsb()
        {
            lsb_Column.ItemsSource = null;
            lsb_Column.ItemsSource = _TableParm.ColumnList;
        }

        /// <summary>
        /// One node per row with its height, under it one node per cell with its width.
        /// </summary>
        internal void LoadTableInfoToTreeView()
        {
            // Rebuilt from the table each time, so the tree always matches the rows and cells.
            tvw_Table.Items.Clear();
            foreach (CRowInfo row in _TableParm.RowList)
            {
                TreeViewItem rowItem = new TreeViewItem() { IsExpanded = true };
                // NodeInfo keeps the row and, for cell nodes, the cell, so selecting a node needs
                // no lookup.
                rowItem.Header = new NodeInfo() { IsRow = true, Index = row.Index, Row = row, NodeValue = string.Format("{0}  {1}", row.Index_Display, row.Height_Display) };
                foreach (CCellInfo cell in row.CellsList)
                {
                    rowItem.Items.Add(new TreeViewItem()
                    {
                        Header = new NodeInfo() { IsRow = false, Index = cell.ColumnIndex, Row = row, Cell = cell, NodeValue = string.Format("{0}  {1}", cell.Index_Display, cell.Width_Display) }
                    });
                }
                tvw_Table.Items.Add(rowItem);
            }
        }

        internal void HideVisbleRowImgButton(bool hide)
        {
            // Hidden rather than collapsed, so the layout around the button stays put.
            img_SplitRow_Normal.Visibility = hide ? Visibility.Hidden : Visibility.Visible;
        }

        internal void HideVisbleColumnImgButton(bool hide)
        {
            img_SplitColumn_Normal.Visibility = hide ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// Also runs when the cell dialog raises UpdateTableInfoEvent.
        /// </summary>
        private void ReloadTableInfo()
        {
            LoadRowToLsb();
            LoadColumnToLsb();
            LoadTableInfoToTreeView();
        }

        private void lsb_Row_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem becomes null when the list is rebound, which the null check lets pass.
            CRowInfo row = lsb_Row.SelectedItem as CRowInfo;
            if (row != null) DrawBackground(row.CellsList);
        }

        private void lsb_Column_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CColumnInfo column = lsb_Column.SelectedItem as CColumnInfo;
            if (column != null) DrawBackground(column.CellsList);
        }

        private void tvw_Table_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem item = e.NewValue as TreeViewItem;
            NodeInfo node = item == null ? null : item.Header as NodeInfo;
            if (node == null) return;
            if (node.IsRow)
            {
                DrawBackground(node.Row.CellsList);
            }
            else
            {
                DrawBackground(node.Cell, true);
            }
        }

        private void tvw_Table_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = tvw_Table.SelectedItem as TreeViewItem;
            NodeInfo node = item == null ? null : item.Header as NodeInfo;
            if (node != null && !node.IsRow)
            {
                OpenCellInfoFrm(node.Cell);
            }
        }

        private void img_SplitRow_Normal_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CRowInfo row = lsb_Row.SelectedItem as CRowInfo;
            if (row == null)
            {
                MessageBox.Show("请先选择要均分的行.");
                return;
            }
            // The dialog reports through _IsSuccess and _SplitCount; only a successful split is
            // recorded and redrawn.
            SplitRowColumnFrm splitFrm = new SplitRowColumnFrm(row, null) { Owner = this };
            splitFrm.ShowDialog();
            if (!splitFrm._IsSuccess) return;

            _UndoMager.AddDo(new OpertionInfo_SplitRow() { RowIndex_Split = row.Index, SplitCount = splitFrm._SplitCount });
            ReloadTableInfo();
            DrawWholeTable(_TableParm);
        }

        private void img_SplitColumn_Normal_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CColumnInfo column = lsb_Column.SelectedItem as CColumnInfo;
            if (column == null)
            {
                MessageBox.Show("请先选择要均分的列.");
                return;
            }
            SplitRowColumnFrm splitFrm = new SplitRowColumnFrm(null, column) { Owner = this };
            splitFrm.ShowDialog();
            if (!splitFrm._IsSuccess) return;

            // The record holds the column's index and the number of parts for undo.
            _UndoMager.AddDo(new OpertionInfo_SplitColumn() { ColumnIndex_Split = column.Index, SplitCount = splitFrm._SplitCount });
            ReloadTableInfo();
            DrawWholeTable(_TableParm);
        }
        #endregion

        #region 鼠标选择单元格
        private CCellInfo RenderCellOfMouse(MouseEventArgs e)
        {
            // Clicks on the margin or the bare canvas give no Rectangle, hence no cell.
            Rectangle shape = e.OriginalSource as Rectangle;
            return shape == null ? null : shape.Tag as CCellInfo;
        }

        private void can_Table_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CCellInfo cell = RenderCellOfMouse(e);
            // Cells can be selected only once input is finished.
            if (cell == null || !_InputFinished) return;

            // A new helper per drag, since a helper keeps its anchor cell.
            _MouseHelper = MouseChooseHelper.MouseHelperFactory(this);
            _MouseHelper.MouseDown(cell, true);
        }

        private void can_Table_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a drag with the left button held extends the selection.
            if (_MouseHelper == null || e.LeftButton != MouseButtonState.Pressed) return;
            CCellInfo cell = RenderCellOfMouse(e);
            if (cell != null)
            {
                _MouseHelper.MouseMove(cell);
            }
        }

        /// <summary>
        /// One cell selected opens its dialog; several are linked into one merged region.
        /// </summary>
        private void can_Table_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_MouseHelper == null) return;
            try
            {
                // The helper is dropped at once, so later moves are ignored until the next mouse
                // down.
                List<CCellInfo> cellList = _MouseHelper.MouseUp();
                _MouseHelper = null;
                if (cellList.Count == 1)
                {
                    OpenCellInfoFrm(cellList[0]);
                }
                else if (cellList.Count > 1)
                {
                    OpertionInfo_Linker opera = new OpertionInfo_Linker() { IsAdd = true };
                    // The list holds the links made; when none are made no record is added, though
                    // the table is still redrawn.
                    opera.LinkCells = new BTable(_TableParm).LinkCells(cellList);
                    if (opera.LinkCells.Count != 0)
                    {
                        _UndoMager.AddDo(opera);
                    }
                    DrawWholeTable(_TableParm);
                }
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        private void OpenCellInfoFrm(CCellInfo cellObj)
        {
            // A half-entered table opens no dialog, from the tree as well as the canvas.
            if (!_InputFinished) return;
            if (_cellFrm != null)
            {
                _cellFrm.Close();
            }
            CellInfoFrm cellFrm = new CellInfoFrm(cellObj, this) { Owner = this };
            // Edits in the dialog refresh the lists and the tree through this event.
            cellFrm.UpdateTableInfoEvent += ReloadTableInfo;
            // The dialog closes itself after most changes; whichever way it closes, it is gone.
            cellFrm.Closed += (sender, e) => { if (_cellFrm == cellFrm) _cellFrm = null; };
            // The Closed handler compares with this field, so a dialog closing late cannot clear a
            // newer one.
            _cellFrm = cellFrm;
            _cellFrm.Show();
        }
        #endregion

        #region 工具栏
        private void btn_Undo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // UnDo receives this window and so can reach its table and controls.
                _UndoMager.UnDo(this);
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        /// <summary>
        /// 表头制作：the links before it are kept so the whole header can be undone at once.
        /// </summary>
        private void btn_Header_Click(object sender, RoutedEventArgs e)
        {
            // Headers need the normal tab, finished input and at least two rows.
            if (!tabItem_Header.IsSelected || !_InputFinished || _TableParm.RowList.Count < 2)
            {
                MessageBox.Show("请先完成正常表格的输入(至少两行).");
                return;
            }
            // A copy of the links taken before the dialog opens keeps the state to go back to.
            OpertionInfo_MakeHeader opera = new OpertionInfo_MakeHeader() { PreviousLinkCells = new List<CLinkCell>(_TableParm.LinkCellList) };
            HeaderMaker headerMaker = new HeaderMaker(_TableParm.ColumnList.Count, _TableParm.RowList.Count, this) { Owner = this };
            headerMaker.ShowDialog();
            // The record is added whatever the dialog did.
            _UndoMager.AddDo(opera);
            DrawWholeTable(_TableParm);
        }

        private void btn_Setting_Click(object sender, RoutedEventArgs e)
        {
            SettingFrm settingFrm = new SettingFrm(_UserObj, false) { Owner = this };
            settingFrm.ShowDialog();
            // Proxy settings are read again after the dialog, so changes apply to later service
            // calls.
            BUtility.InitialProxySetting();
        }

        private void btn_Feedback_Click(object sender, RoutedEventArgs e)
        {
            new FeedbackFrm() { Owner = this }.ShowDialog();
        }

        private void btn_About_Click(object sender, RoutedEventArgs e)
        {
            new AboutFrm() { Owner = this }.ShowDialog();
        }
        #endregion

        #region 生成文档
        /// <summary>
        /// Checks the table, asks where to save, then has the service make the document off the UI
        /// thread.
        /// </summary>
        private void btn_Submit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!_InputFinished) return;
                // The list is empty when no supported types are stored yet.
                string fileType = cmb_FileType.SelectedItem as string;
                if (string.IsNullOrEmpty(fileType))
                {
                    MessageBox.Show("没有可用的文档类型,请稍后重试.");
                    return;
                }

                BMakeTable maker = new BMakeTable(_TableParm, fileType);
                BTable table = new BTable(_TableParm);
                CCellInfo invalidCellObj;
                // The warning appears only when the check fails; stopping there highlights the
                // offending cell.
                if (!table.CheckMergeCellStandarize(out invalidCellObj) && !ContinueInvalidTable("合并单元格不规范,生成的文档可能与所画表格不一致.", invalidCellObj))
                {
                    return;
                }
                // The column-width check applies only to WPS; continuing drops the narrow columns
                // when the parameters are built.
                if (maker.IsWPS && !table.CheckRowWidthForWPS() && !ContinueInvalidTable("WPS文档的列宽不能小于2mm,过窄的列将被去掉.", null))
                {
                    return;
                }

                string extention = BMakeTable.RenderFileExtention(fileType);
                // Type "A" with extension "b" gives the filter "A(*.b)|*.b".
                SaveFileDialog saveDialog = new SaveFileDialog() { Filter = string.Format("{0}(*.{1})|*.{1}", fileType, extention), DefaultExt = extention };
                if (saveDialog.ShowDialog(this) != true) return;
                string filePath = saveDialog.FileName;
                // A file that cannot be written is refused before the service is called.
                if (File.Exists(filePath) && BUtility.isFileOpenOrReadOnly(filePath))
                {
                    MessageBox.Show("文件已被打开或为只读,请关闭文件或另选文件名.");
                    return;
                }

                // Parameters are built on the UI thread before the worker starts; the dump goes
                // next to the document, with ".dump" appended.
                TableParamters tableParamter = maker.RenderTableParamters(filePath + ".dump");
                // Disabled while the service works, so a second click cannot start a second
                // request.
                btn_Submit.IsEnabled = false;
                BackgroundWorker submitWorker = new BackgroundWorker();
                // MakeTable runs on a pool thread; the completion runs back on the UI thread.
                submitWorker.DoWork += (workSender, workArgs) => BMakeTable.MakeTable(tableParamter, filePath);
                submitWorker.RunWorkerCompleted += (workSender, workArgs) => SubmitCompleted(workArgs.Error, filePath);
                submitWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        /// <summary>
        /// Stopping highlights the offending cell, when there is one.
        /// </summary>
        private bool ContinueInvalidTable(string warning, CCellInfo invalidCellObj)
        {
            InvalidTableWarning warningFrm = new InvalidTableWarning(warning) { Owner = this };
            warningFrm.ShowDialog();
            // Stopping with a known cell highlights it alone.
            if (!warningFrm._IsContinual && invalidCellObj != null)
            {
                DrawBackground(invalidCellObj, true);
            }
            return warningFrm._IsContinual;
        }

        private void SubmitCompleted(Exception error, string filePath)
        {
            // Re-enabled only if the table is still finished, since a new table may have started
            // during the request.
            btn_Submit.IsEnabled = _InputFinished;
            if (error != null)
            {
                // A service error is reported and no completion dialog is shown.
                Utility.ServerErrorHandler(error.Message);
                return;
            }
            // The completion dialog gets the saved file's path.
            new FileDownCompletely(filePath) { Owner = this }.ShowDialog();
        }
        #endregion
    }
}
