/*
 * A tool window edits one table cell picked in the main window. In character-count mode it changes
 * the cell's row height and column or cell width as character counts; otherwise it uses physical
 * "to" positions in millimetres. It also sets the cell's merge links to its neighbours and
 * deletes, adds or splits rows, columns and cells. Each edit goes to a business-layer wrapper
 * (BCell, BRow, BColumn, BTable) and is usually queued on the main window's undo manager. The
 * table is then redrawn, UpdateTableInfoEvent is raised, and the window closes. The constructor
 * must run before Window_Loaded, which relies on the cell and main-window references it stores.
 */
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// CellInfoFrm.xaml 的交互逻辑
    /// </summary>
    public partial class CellInfoFrm : Window
    {
        public const double _FiveFontSize = 3.698;
        /// <summary>
        /// The cell being edited. Every handler wraps it in a fresh business object rather than
        /// keeping one, so each call sees the cell's current state.
        /// </summary>
        private CCellInfo _CellObj;
        /// <summary>
        /// Gives access to the tab and radio-button state that picks the editing mode, and to the
        /// table, undo manager and redraw methods every edit uses.
        /// </summary>
        private MainWindow _MainWindowFrm;
        /// <summary>
        /// Baseline width value shown in txb_Width. It is a character count when
        /// _CharacterCountFlag is set and a physical "to" position otherwise. Edits are applied as
        /// the difference from this baseline, so it is refreshed after every applied change.
        /// </summary>
        private double _PreviousCellTo;
        /// <summary>
        /// Baseline height value for txb_Height, in the same unit as _PreviousCellTo. It is
        /// subtracted from the typed value to get the row gap.
        /// </summary>
        private double _PreviousRowTo;

        /// <summary>
        /// Raised with no arguments after an edit changes the table, so a subscriber can refresh
        /// its own view of the table.
        /// </summary>
        public event MyAction UpdateTableInfoEvent;

        /// <summary>
        /// True when the main window is in character-count mode: the header tab with
        /// rbt_Mount_Header checked, or the advance tab with rbt_Count_Abnormal checked. It decides
        /// both the captions and which ModifyWidhtHeight method runs.
        /// </summary>
        private bool _CharacterCountFlag = false;

        public CellInfoFrm(CCellInfo cellObj, MainWindow mainWindow)
        {
            try
            {
                InitializeComponent();
                // The mode is read once, at construction. Switching mode in the main window while
                // this window is open does not affect it.
                if ((mainWindow.tabItem_Header.IsSelected && mainWindow.rbt_Mount_Header.IsChecked.Value)
                    || (mainWindow.tabItem_Advance.IsSelected && mainWindow.rbt_Count_Abnormal.IsChecked.Value))
                {
                    _CharacterCountFlag = true;
                }

                this._CellObj = cellObj;
                // The row baseline is the row's character count or its physical "to" value, to
                // match the mode.
                _PreviousRowTo = (_CharacterCountFlag) ? cellObj.Row.CharactCount : cellObj.Row.RowTo_Physical;
                // A cell without a column keeps its own character count, so in count mode the
                // width baseline comes from the cell rather than from a column.
                if (cellObj.Column == null)
                {
                    _PreviousCellTo = (_CharacterCountFlag) ? cellObj.CharacterCount : cellObj.CellWidthTo_Physical;
                }
                else
                {
                    _PreviousCellTo = (_CharacterCountFlag) ? cellObj.Column.CharactCount : cellObj.CellWidthTo_Physical;
                }
                // Captions switch between a character-count wording and a "to" wording, so the
                // user knows which unit the text boxes hold.
                lbl_HeightTo.Text = (_CharacterCountFlag) ? "高字数:" : "高度至:";
                lbl_WidthTo.Text = (_CharacterCountFlag) ? "宽字数:" : "宽度至:";
                txb_Height.Text = _PreviousRowTo.ToString();
                txb_Width.Text = _PreviousCellTo.ToString();
                // cmb_Font may have no selection yet because Window_Loaded fills it later.
                // CalculateFontCount then catches the failure and shows its placeholder text until
                // the combo box selection changes.
                CalculateFontCount(cellObj.Row.Height_Phsycal, cellObj.Width_Physical);
                // _MainWindowFrm is assigned last. If anything above throws, the error handler
                // runs and this field stays unset.
                this._MainWindowFrm = mainWindow;
            }
            catch (System.Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        /// <summary>
        /// Fills the font list and sets control state from the cell and the main window's mode. The
        /// checkbox handlers are detached while the link states are loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Selecting index 0 raises cmb_Font_SelectionChanged, which reruns
                // CalculateFontCount now that a font size can be read.
                cmb_Font.ItemsSource = CharacterSizeHelper.RenderSizeList();
                cmb_Font.SelectedIndex = 0;



                // Detaching ckb_Top_Checked first means that setting IsChecked from the cell's
                // current links does not call AddLinker or queue undo entries for links that
                // already exist.
                ckb_Top.Checked -= new RoutedEventHandler(ckb_Top_Checked);
                ckb_Right.Checked -= new RoutedEventHandler(ckb_Top_Checked);
                ckb_Left.Checked -= new RoutedEventHandler(ckb_Top_Checked);
                ckb_Down.Checked -= new RoutedEventHandler(ckb_Top_Checked);

                BCell c = new BCell(_CellObj);
                ckb_Right.IsChecked = c.IsRightLink;
                ckb_Left.IsChecked = c.IsLeftLink;
                ckb_Down.IsChecked = c.IsDownLink;
                ckb_Top.IsChecked = c.IsTopLink;

                // The handlers are re-attached after loading, so only user clicks from now on
                // create links.
                ckb_Top.Checked += new RoutedEventHandler(ckb_Top_Checked);
                ckb_Right.Checked += new RoutedEventHandler(ckb_Top_Checked);
                ckb_Left.Checked += new RoutedEventHandler(ckb_Top_Checked);
                ckb_Down.Checked += new RoutedEventHandler(ckb_Top_Checked);

                // In the advance tab, cell splitting is allowed only when the cell has no links.
                // Column-number splitting and column deletion are turned off there.
                if (_MainWindowFrm.tabItem_Advance.IsSelected)
                {
                    gp_Split.IsEnabled = (this._CellObj.LinkList == null || _CellObj.LinkList.Count == 0);
                    gp_Split.Header = "拆分单元格";
                    txb_ColuNum_Row.IsEnabled = false;
                    btn_DelColumn.IsEnabled = false;
                }
                else
                {
                    btn_Del.IsEnabled = false;
                }

                // A direction checkbox can be used only when the cell's Property allows a link
                // that way, whatever its checked state.
                ckb_Left.IsEnabled = _CellObj.Property.EnableLeftLink;
                ckb_Right.IsEnabled = _CellObj.Property.EnableRightLink;
                ckb_Top.IsEnabled = _CellObj.Property.EnableTopLink;
                ckb_Down.IsEnabled = _CellObj.Property.EnableDownLink;

                // Precise (physical) mode in either tab enables both split groups and disables
                // cell deletion. Any other mode disables splitting and enables row buttons, plus
                // column buttons outside the advance tab. These settings override the advance-tab
                // choices made above.
                if ((_MainWindowFrm.tabItem_Header.IsSelected && _MainWindowFrm.rbt_Acury_Header.IsChecked.Value)
                    || (_MainWindowFrm.tabItem_Advance.IsSelected && _MainWindowFrm.rbt_Accurcy_Abnormal.IsChecked.Value))
                {
                    if (_MainWindowFrm.tabItem_Advance.IsSelected)
                    {
                        btn_DelColumn.IsEnabled = btn_AddColumn.IsEnabled = false;
                    }
                    btn_Del.IsEnabled = false;
                    grp_SplitRowColumn.IsEnabled = true;
                    gp_Split.IsEnabled = true;
                }
                else
                {
                    if (_MainWindowFrm.tabItem_Advance.IsSelected)
                    {
                        btn_DelColumn.IsEnabled = btn_AddColumn.IsEnabled = false;
                        btn_DelRow.IsEnabled = btn_AddRow.IsEnabled = true;
                    }
                    else
                    {
                        btn_DelColumn.IsEnabled = btn_AddColumn.IsEnabled = true;
                        btn_DelRow.IsEnabled = btn_AddRow.IsEnabled = true;
                    }
                    grp_SplitRowColumn.IsEnabled = false;
                    gp_Split.IsEnabled = false;
                }

                // If the cell's column contains any linked cell, splitting is turned off again,
                // whatever the mode branch decided.
                if (this._CellObj.Column != null)
                {
                    BColumn bColumn = new BColumn(this._CellObj.Column);
                    bool hasLinkCell = bColumn.CheckExistLinkCell();
                    if (hasLinkCell)
                    {
                        gp_Split.IsEnabled = txb_ColuNum_Row.IsEnabled = false;
                    }
                }

                // The delete-cell button is hidden at the end, after all the enable logic above.
                btn_Del.Visibility = Visibility.Hidden;

            }
            catch (System.Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        private void lbl_Close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clearing the main window's _cellFrm reference before closing lets the main
                // window see that no cell window is open. Errors here are only traced, with no
                // message box.
                _MainWindowFrm._cellFrm = null;
                Close();
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Utility.TraceError(ex);
            }

        }

        /// <summary>
        /// Shows how many characters of the font picked in cmb_Font fit in the cell. Each dimension
        /// is floored to whole characters, one is subtracted, and the result is clamped at zero.
        /// Example: width 20 and height 10 with a character size of 3 give floor(6.67)-1 = 5
        /// across, floor(3.33)-1 = 2 down, 10 in total.
        /// </summary>
        private void CalculateFontCount(double height_Phy, double width_Phy)
        {
            try
            {
                int W = 0;
                int H = 0;
                string fontType = cmb_Font.SelectedValue.ToString();
                double characterSize = CharacterSizeHelper.GetFontSize(fontType);
                W = (int)Math.Floor((width_Phy / characterSize)) - 1;
                W = (W < 0) ? 0 : W;
                H = (int)Math.Floor((height_Phy / characterSize)) - 1;
                H = H < 0 ? 0 : H;
                int count = H * W;
                lbl_FontCount.Content = string.Format("宽可容纳{0}字,高可容纳{1}字,共{2}字", W, H, count);
            }
            catch (Exception ex)
            {
                // Any failure, such as having no font selected yet, leaves a "calculating"
                // placeholder instead of a count.
                Trace.WriteLine("CalculateFontCount: " + ex.Message);
                lbl_FontCount.Content = "正在计算...";
            }

        }

        /// <summary>
        /// Picks the unit-specific update from the mode fixed in the constructor. Enter in either
        /// size text box also comes here, with null arguments, which neither path reads.
        /// </summary>
        private void btn_WidthHeightOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_CharacterCountFlag)
                {
                    ModifyWidhtHeight_Count();
                }
                else
                {
                    ModifyWidhtHeight_Accury();
                }
            }
            catch (System.Exception ex)
            {
                Utility.ClientErrorHandler(ex.Message);
            }
        }

        /// <summary>
        /// Applies the typed character counts as integer gaps from the baselines. Example: a
        /// baseline of 8 and a typed 10 give a gap of +2, passed to AdjustRowCharactCount or the
        /// width adjuster.
        /// </summary>
        private void ModifyWidhtHeight_Count()
        {
            string width = txb_Width.Text.Trim();
            string height = txb_Height.Text.Trim();
            int intWidth = 0, intHeight = 0;

            //判断输入格式是否正确为正数
            if (!int.TryParse(width, out intWidth) || intWidth <= 0)
            {
                txb_Width.Text = _PreviousCellTo.ToString();
                txb_Width.Focus();
                return;
            }
            if (!int.TryParse(height, out intHeight) || intHeight <= 0)
            {
                txb_Height.Text = _PreviousRowTo.ToString();
                txb_Height.Focus();
                return;
            }
            // The font type comes from the main window's cmb_CharactType_Abnormal, not from this
            // window's cmb_Font, which only drives the capacity label.
            string fontType = _MainWindowFrm.cmb_CharactType_Abnormal.Text.Trim();
            // 计算至值是否改变
            double gapCellWidthTo = 0, gapRowHeight = 0;
            gapCellWidthTo = intWidth - _PreviousCellTo;
            gapRowHeight = intHeight - _PreviousRowTo;

            // The row is adjusted and recorded first, then the width. Each change gets its own
            // undo entry, so one click can queue two.
            if (gapRowHeight != 0)
            {
                //调整行高
                BRow bRow = new BRow(_CellObj.Row);
                bRow.AdjustRowCharactCount((int)gapRowHeight, fontType);
                OpertionInfo_Character_Height oper_Row = new OpertionInfo_Character_Height();
                oper_Row.RowObj = _CellObj.Row;
                oper_Row.FontType = fontType;
                oper_Row.GapCharacterCount = (int)gapRowHeight;
                _MainWindowFrm._UndoMager.AddDo(oper_Row);
            }
            if (gapCellWidthTo != 0)
            {
                //调整列宽
                if (_CellObj.Column != null)
                {
                    BColumn bCol = new BColumn(_CellObj.Column);
                    bCol.AdjustColumnCharacterCount((int)gapCellWidthTo, fontType);
                }
                else
                {
                    BCell bCell = new BCell(_CellObj);
                    bCell.AdjustCellCharacterCount((int)gapCellWidthTo, fontType);
                }
                OpertionInfo_Character_Width oper_Col = new OpertionInfo_Character_Width();
                oper_Col.CellObj = _CellObj;
                oper_Col.FontType = fontType;
                oper_Col.GapCharacterCount = (int)gapCellWidthTo;
                _MainWindowFrm._UndoMager.AddDo(oper_Col);
            }

            // If neither value changed, nothing is redrawn and the window stays open. Otherwise
            // the baselines are re-read from the model after the adjustment, not taken from the
            // typed text.
            if (gapCellWidthTo != 0 || gapRowHeight != 0)
            {
                _MainWindowFrm.DrawWholeTable(_MainWindowFrm._TableParm);

                _PreviousCellTo = (_CellObj.Column == null) ? _CellObj.CharacterCount : _CellObj.Column.CharactCount;
                _PreviousRowTo = _CellObj.Row.CharactCount;
                if (UpdateTableInfoEvent != null)
                {
                    UpdateTableInfoEvent();
                }

                Close();
            }
        }

        /// <summary>
        /// Applies physical "to" values in millimetres. Each gap is the typed value minus the
        /// baseline and is also converted to pixels, because the adjust methods take both units.
        /// </summary>
        private void ModifyWidhtHeight_Accury()
        {
            string width = txb_Width.Text.Trim();
            string height = txb_Height.Text.Trim();
            double dWidth = 0, dHeight = 0;

            //判断输入格式是否正确为正数
            if (!double.TryParse(width, out dWidth) || dWidth == 0)
            {
                txb_Width.Text = "";
                txb_Width.Focus();
                return;
            }
            if (!double.TryParse(height, out dHeight) || dHeight == 0)
            {
                txb_Height.Text = "";
                txb_Height.Focus();
                return;
            }

            // 计算至值是否改变
            double gapHeightPhysical = 0, gapWidthPhysical = 0, gapHeightPoint = 0, gapWidthPoint = 0;
            gapWidthPhysical = dWidth - _PreviousCellTo;
            gapHeightPhysical = dHeight - _PreviousRowTo;
            gapHeightPoint = _MainWindowFrm._MetriceHelper.ConvertMMToPix(gapHeightPhysical);
            gapWidthPoint = _MainWindowFrm._MetriceHelper.ConvertMMToPix(gapWidthPhysical);

            // Both dimensions are validated before either is changed, so a bad width does not
            // leave the height already adjusted.
            bool valid = ValidateWidhtHeight_Phy(dHeight, dWidth, gapHeightPhysical, gapWidthPhysical);
            if (!valid)
            {
                return;
            }

            CRowInfo row = _CellObj.Row;
            if (gapHeightPhysical != 0)
            {
                //调整行高
                BRow bRow = new BRow(_CellObj.Row);
                bRow.AdjustRowHeight(gapHeightPhysical, gapHeightPoint);
                OpertionInfo_AdjustRowHeight oper_Row = new OpertionInfo_AdjustRowHeight();
                oper_Row.RowObj = row;
                oper_Row.GapHeight = gapHeightPhysical;
                _MainWindowFrm._UndoMager.AddDo(oper_Row);
            }
            if (gapWidthPhysical != 0)
            {
                //调整列宽
                if (!_MainWindowFrm.tabItem_Header.IsSelected)
                {
                    BCell bCell = new BCell(_CellObj);
                    bCell.AdjustCellWidthTo(gapWidthPhysical, gapWidthPoint);
                    OpertionInfo_AdjustCellWidth opr_Col = new OpertionInfo_AdjustCellWidth();
                    opr_Col.CellObj = _CellObj;
                    opr_Col.GapWidthPhy = gapWidthPhysical;
                    opr_Col.GapWidthPnt = gapWidthPoint;
                    _MainWindowFrm._UndoMager.AddDo(opr_Col);
                }
                else
                {
                    BColumn bCol = new BColumn(_CellObj.Column);
                    bCol.Adjust_WidthAndTo_Cacasde_AdjustNext(gapWidthPhysical, gapWidthPoint);
                    OpertionInfo_AdjustColumnWidth opr_Col = new OpertionInfo_AdjustColumnWidth();
                    opr_Col.ColumnObj = _CellObj.Column;
                    opr_Col.GapWidth = gapWidthPhysical;
                    _MainWindowFrm._UndoMager.AddDo(opr_Col);
                }
            }

            if (gapWidthPhysical != 0 || gapHeightPhysical != 0)
            {
                _MainWindowFrm.DrawWholeTable(_MainWindowFrm._TableParm);
                // Baselines are refreshed from the model's physical values after the redraw, like
                // the count path. The window stays open when both gaps are zero.
                _PreviousCellTo = _CellObj.CellWidthTo_Physical;
                _PreviousRowTo = _CellObj.Row.Height_Phsycal;
                if (UpdateTableInfoEvent != null)
                {
                    UpdateTableInfoEvent();
                }

                Close();
            }
        }

        /// <summary>
        /// Checks only the dimensions whose gap is non-zero. For each failure it shows a message
        /// and focuses the offending box, except for the neighbour-link check, and returns false.
        /// Height is checked before width.
        /// </summary>
        private bool ValidateWidhtHeight_Phy(double height, double width, double gapHight, double gapWidth)
        {
            CRowInfo row = _CellObj.Row;
            BRow bRow = new BRow(row);
            if (gapHight != 0 && !bRow.ValidateHeightTo(height))
            {
                MessageBox.Show("高度至值无效，应该大于上一行至，小于下一行至值.");
                txb_Height.Focus();
                txb_Height.SelectAll();
                return false;
            }
            bool isHeader = _MainWindowFrm.tabItem_Header.IsSelected;
            if (gapWidth != 0)
            {
                // In the header tab the width is checked against the column's neighbours.
                // Otherwise it is checked against the cell's own range, and the edit is also
                // refused when the cell to the right is merged with another row.
                if (isHeader)
                {
                    CColumnInfo column = _CellObj.Column;
                    BColumn bCol = new BColumn(column);
                    if (!bCol.ValidateWidthTo(width))
                    {
                        MessageBox.Show("宽度至值无效，应该大于上一列至，小于下一列至值.");
                        txb_Width.Focus();
                        txb_Width.SelectAll();
                        return false;
                    }
                }
                else
                {
                    BCell bCell = new BCell(_CellObj);
                    if (!bCell.CheckCellWidthTo(width))
                    {
                        MessageBox.Show("宽度至值无效，应该大于上一列至，小于下一列至值.");
                        txb_Width.Focus();
                        txb_Width.SelectAll();
                        return false;
                    }
                    //判断右面的单元格是否是其他行合并状态，条件1：当前行不是最后一行；2：当前单元不是最后一个单元格
                    bool isLinked = bCell.CheckNextCellIsLinked();
                    if (isLinked)
                    {
                        MessageBox.Show("右边的单元格已经与其他行单元格连通,不能直接修改.");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Traces the text and shows a generic retry message to the user. The text itself is not
        /// shown.
        /// </summary>
        private void ErrorHandler(String ex)
        {
            Trace.WriteLine(ex);
            MessageBox.Show("服务器端发生异常错误，请稍微重试.");
        }

        /// <summary>
        /// Enter in the width box submits both boxes, just as the OK button does.
        /// </summary>
        private void txb_Width_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            btn_WidthHeightOk_Click(null, null);
        }

        /// <summary>
        /// Enter in the height box submits both boxes, just as the OK button does.
        /// </summary>
        private void txb_Height_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            btn_WidthHeightOk_Click(null, null);
        }

        /// <summary>
        /// Shared Checked handler for the four direction checkboxes. The sender's Name is matched
        /// against each checkbox to pick the link type, and the right-merge type is the default if
        /// nothing matches.
        /// </summary>
        private void ckb_Top_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox ckb = sender as CheckBox;
                string name = ckb.Name;
                CLinkType link = CLinkType.向右合并;
                if (name == ckb_Top.Name)
                {
                    link = CLinkType.向上合并;
                }
                else if (name == ckb_Down.Name)
                {
                    link = CLinkType.向下合并;
                }
                else if (name == ckb_Left.Name)
                {
                    link = CLinkType.向左合并;
                }
                else if (name == ckb_Right.Name)
                {
                    link = CLinkType.向右合并;
                }

                // The link is added to the model first. Then a one-entry undo record marked IsAdd
                // is queued, and the table is redrawn.
                BCell bCell = new BCell(this._CellObj);
                bCell.AddLinker(link);
                OpertionInfo_Linker opera = new OpertionInfo_Linker();
                List<CLinkType> linkType = new List<CLinkType>();
                linkType.Add(link);
                opera.LinkCells.Add(this._CellObj, linkType);
                opera.IsAdd = true;
                _MainWindowFrm._UndoMager.AddDo(opera);
                _MainWindowFrm.DrawWholeTable(_MainWindowFrm._TableParm);

                // DrawBackground runs after DrawWholeTable, so the redraw does not wipe the
                // current cell's highlight.
                _MainWindowFrm.DrawBackground(_CellObj, true);
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        /// <summary>
        /// Mirror of ckb_Top_Checked: the same name-to-link mapping, but it calls RemoveLink and
        /// queues the undo record with IsAdd false.
        /// </summary>
        private void ckb_Top_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox ckb = sender as CheckBox;
                string name = ckb.Name;
                CLinkType link = CLinkType.向右合并;
                if (name == ckb_Top.Name)
                {
                    link = CLinkType.向上合并;
                }
                else if (name == ckb_Down.Name)
                {
                    link = CLinkType.向下合并;
                }
                else if (name == ckb_Left.Name)
                {
                    link = CLinkType.向左合并;
                }
                else if (name == ckb_Right.Name)
                {
                    link = CLinkType.向右合并;
                }

                BCell bCell = new BCell(this._CellObj);
                bCell.RemoveLink(link);
                OpertionInfo_Linker opera = new OpertionInfo_Linker();
                opera.IsAdd = false;
                List<CLinkType> linkType = new List<CLinkType>();
                linkType.Add(link);
                opera.LinkCells.Add(_CellObj, linkType);
                _MainWindowFrm._UndoMager.AddDo(opera);
                _MainWindowFrm.DrawWholeTable(_MainWindowFrm._TableParm);


                _MainWindowFrm.DrawBackground(_CellObj, true);
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        /// <summary>
        /// Deletes the cell after confirmation. Deletion is refused when the row has one cell, when
        /// the cell has a link in any direction, or when the next cell is linked vertically.
        /// </summary>
        private void btn_Del_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult r = MessageBox.Show("确定删除吗？", "信息提醒窗", MessageBoxButton.YesNo);
                if (r == MessageBoxResult.No) return;

                if (_CellObj.Row.CellsList.Count == 1)
                {
                    MessageBox.Show("行内只有一个单元格,不能删除.");
                    return;
                }

                BCell bCell = new BCell(this._CellObj);
                if (bCell.IsDownLink || bCell.IsLeftLink || bCell.IsRightLink || bCell.IsTopLink)
                {
                    MessageBox.Show("该单元格与其他单元格相通，不能直接删除.");
                    return;
                }

                // The next cell is checked because deleting this one affects it. A vertical link
                // there would tie it to other rows.
                CCellInfo nextCell = bCell.NextCell;
                bCell = new BCell(nextCell);
                if (bCell.IsTopLink || bCell.IsDownLink)
                {
                    MessageBox.Show("下一单元与其他单元格垂直方向相同，不能直接删除.");
                    return;
                }

                // A fresh wrapper around the original cell is needed because bCell was pointed at
                // the next cell for the check above.
                bCell = new BCell(this._CellObj);
                bCell.DeleteCell();
                _MainWindowFrm.DrawWholeTable(_MainWindowFrm._TableParm);
                if (UpdateTableInfoEvent != null)
                {
                    UpdateTableInfoEvent();
                }
                Close();
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        /// <summary>
        /// The last remaining row cannot be deleted, and this is checked before the confirmation
        /// prompt. UpdateTableInfoEvent is raised before the redraw here, the reverse of most other
        /// handlers.
        /// </summary>
        private void btn_DelRow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_CellObj.Row.Table.RowList.Count == 1)
                {
                    MessageBox.Show("表格只有一行，不能删除.");
                    return;
                }

                MessageBoxResult r = MessageBox.Show("确定删除吗？", "信息提醒窗", MessageBoxButton.YesNo);
                if (r == MessageBoxResult.No) return;
                BRow bRow = new BRow(_CellObj.Row);
                bRow.DeleteRow();
                OpertionInfo_DeleteRow operation = new OpertionInfo_DeleteRow();
                operation.DeletedRow = _CellObj.Row;
                _MainWindowFrm._UndoMager.AddDo(operation);
                if (UpdateTableInfoEvent != null)
                {
                    UpdateTableInfoEvent();
                }
                _MainWindowFrm.DrawWholeTable(_MainWindowFrm._TableParm);
                Close();
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        private void btn_DelColumn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cells without a column give nothing to delete, so the click does nothing.
                if (_CellObj.Column == null)
                {
                    return;
                }
                // The last remaining column cannot be deleted. After confirmation, the columns
                // after it have their "to" positions adjusted.
                if (this._CellObj.Column.Table.ColumnList.Count == 1)
                {
                    MessageBox.Show("表格只有一列,不能删除.");
                    return;
                }
                MessageBoxResult r = MessageBox.Show("确定删除吗？", "信息提醒窗", MessageBoxButton.YesNo);
                if (r == MessageBoxResult.No) return;
                BColumn bCol = new BColumn(_CellObj.Column);
                bCol.DeleteColumn_AdjustFollowingWidthTo();
                OpertionInfo_DeleteColumn operation = new OpertionInfo_DeleteColumn();
                operation.DeletedColumn = _CellObj.Column;
                _MainWindowFrm._UndoMager.AddDo(operation);
                if (UpdateTableInfoEvent != null)
                {
                    UpdateTableInfoEvent();
                }
                _MainWindowFrm.DrawWholeTable(_MainWindowFrm._TableParm);
                Close();
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }

        /// <summary>
        /// _CellObj is set only after InitializeComponent, so a selection change raised before that
        /// is skipped. Later changes recompute the capacity for the new font.
        /// </summary>
        private void cmb_Font_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_CellObj != null)
            {
                CalculateFontCount(_CellObj.Row.Height_Phsycal, _CellObj.Width_Physical);
            }

        }

        /// <summary>
        /// Swaps the close image for its highlighted version from BUtility.ImgePath while the mouse
        /// is over it.
        /// </summary>
        private void lbl_Close_MouseEnter(object sender, MouseEventArgs e)
        {
            string path = Path.Combine(BUtility.ImgePath, "btn_close_highlight.png");
            img_Close.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Restores the normal close image when the mouse leaves.
        /// </summary>
        private void lbl_Close_MouseLeave(object sender, MouseEventArgs e)
        {
            string path = Path.Combine(BUtility.ImgePath, "btn_close_normal.png");
            img_Close.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
            e.Handled = true;
        }

        /// <summary>
        /// One text box holds the split count for both orientations. The radio button decides
        /// whether it is a column count or a row count, so only one of the two can be non-zero.
        /// </summary>
        private void btn_SplitOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool isVertical = rbt_Vert.IsChecked.Value;
                int columCount = 0;
                int rowCount = 0;
                if (isVertical)
                {
                    // A failed parse leaves the count at 0, so the check below treats it as no
                    // split.
                    int.TryParse(txb_ColumnNumber_Cell.Text.Trim(), out columCount);
                }
                else
                {
                    int.TryParse(txb_ColumnNumber_Cell.Text.Trim(), out rowCount);
                }

                // A count of 0 or 1 is a no-op and leaves the window open.
                if (rowCount <= 1 && columCount <= 1)
                {
                    return;
                }

                BCell bCell = new BCell(_CellObj);
                if (rowCount > 1)
                {
                    bCell.SplitCells_Row(rowCount);
                }
                if (columCount > 1)
                {
                    // Every new column would get an equal share of the width. Example: 30 mm split
                    // 4 ways gives 7.5 mm each, which must not be below
                    // ConfigureManager.MinColumnWidth. On failure the message is written into the
                    // count box itself and the window stays open.
                    double colWidth = this._CellObj.Width_Physical / columCount;
                    if (colWidth < ConfigureManager.MinColumnWidth)
                    {
                        txb_ColumnNumber_Cell.Text = string.Format("列宽不能小于最小值{0}mm", ConfigureManager.MinColumnWidth);
                        return;
                    }
                    bCell.SplitCells_Column(columCount);
                    // Only the vertical split queues an undo record, and it notes whether it
                    // happened in the header tab.
                    OpertionInfo_SplitCellVertical opera = new OpertionInfo_SplitCellVertical();
                    opera.Count = columCount;
                    opera.CellObj = this._CellObj;
                    opera.IsHeader = _MainWindowFrm.tabItem_Header.IsSelected;
                    _MainWindowFrm._UndoMager.AddDo(opera);
                }
                _MainWindowFrm.DrawWholeTable(_MainWindowFrm._TableParm);
                if (UpdateTableInfoEvent != null)
                {
                    UpdateTableInfoEvent();
                }

                Close();
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex.Message);
            }
        }

        /// <summary>
        /// Inserts a copy of the current row directly after it. The copy has the same height and
        /// character count, and its "to" values are shifted by one row height. Example: a row
        /// ending at 40 with height 10 gives a new row ending at 50.
        /// </summary>
        private void btn_AddRow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CRowInfo curRow = this._CellObj.Row;
                CRowInfo newRow = new CRowInfo();
                newRow.Height_Phsycal = curRow.Height_Phsycal;
                newRow.Height_Point = curRow.Height_Point;
                newRow.Index = curRow.Index + 1;
                newRow.RowTo_Physical = curRow.RowTo_Physical + newRow.Height_Phsycal;
                newRow.RowTo_Point = curRow.RowTo_Point + newRow.Height_Point;
                newRow.CharactCount = curRow.CharactCount;

                BTable bt = new BTable(_MainWindowFrm._TableParm);
                // The header tab uses InsertRow_Normal, and any other tab uses InsertRow_InNormal.
                if (_MainWindowFrm.tabItem_Header.IsSelected)
                {
                    bt.InsertRow_Normal(newRow);
                }
                else
                {
                    bt.InsertRow_InNormal(newRow);
                }
                OpertionInfo_AddRow opera = new OpertionInfo_AddRow();
                opera.AddedRow = newRow;
                _MainWindowFrm._UndoMager.AddDo(opera);
                _MainWindowFrm.DrawWholeTable(_MainWindowFrm._TableParm);
                if (UpdateTableInfoEvent != null)
                {
                    UpdateTableInfoEvent();
                }

                Close();
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex.Message);
            }
        }

        /// <summary>
        /// Builds a column after the cell's column with the same widths and character count. Its
        /// "to" values are shifted by one column width, and the table is set before AddColumn runs.
        /// </summary>
        private void btn_AddColumn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CColumnInfo newColumn = new CColumnInfo();
                CColumnInfo curColumn = this._CellObj.Column;
                newColumn.Index = curColumn.Index + 1;
                newColumn.CharactCount = curColumn.CharactCount;
                newColumn.Width_Point = curColumn.Width_Point;
                newColumn.Width_Phy = curColumn.Width_Phy;
                newColumn.WidthTo_Phy = curColumn.WidthTo_Phy + newColumn.Width_Phy;
                newColumn.WidthTo_Point = curColumn.WidthTo_Point + newColumn.Width_Point;
                newColumn.Table = this._MainWindowFrm._TableParm;
                BColumn bCol = new BColumn(newColumn);
                bCol.AddColumn(true);
                OpertionInfo_AddColumn opera = new OpertionInfo_AddColumn();
                opera.AddedColumn = newColumn;
                _MainWindowFrm._UndoMager.AddDo(opera);
                _MainWindowFrm.DrawWholeTable(_MainWindowFrm._TableParm);
                // Instead of raising UpdateTableInfoEvent, this refreshes the main window's column
                // list directly.
                _MainWindowFrm.LoadColumnToLsb();
                Close();
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex.Message);
            }
        }

        /// <summary>
        /// Unlike btn_SplitOk_Click, both counts may apply at once. The row split runs and is
        /// recorded first, then the column split, each with its own undo record keyed by index.
        /// </summary>
        private void btn_Ok_SplitRow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int columnNum = 0, rowNum = 0;
                int.TryParse(txb_ColuNum_Row.Text.Trim(), out columnNum);
                int.TryParse(txb_RowNum_Row.Text.Trim(), out rowNum);

                // Unparsed or 0/1 values in both boxes mean there is nothing to split, and the
                // window stays open.
                if (rowNum <= 1 && columnNum <= 1)
                {
                    return;
                }

                if (rowNum > 1)
                {
                    BRow bRow = new BRow(_CellObj.Row);
                    bRow.SplitRow(rowNum);

                    OpertionInfo_SplitRow opera = new OpertionInfo_SplitRow();
                    opera.RowIndex_Split = _CellObj.RowIndex;
                    opera.SplitCount = rowNum;
                    _MainWindowFrm._UndoMager.AddDo(opera);
                }
                if (columnNum > 1)
                {
                    BColumn bCol = new BColumn(this._CellObj.Column);
                    bCol.SplitColumn(columnNum);

                    OpertionInfo_SplitColumn opera = new OpertionInfo_SplitColumn();
                    opera.ColumnIndex_Split = _CellObj.ColumnIndex;
                    opera.SplitCount = columnNum;
                    _MainWindowFrm._UndoMager.AddDo(opera);
                }
                _MainWindowFrm.DrawWholeTable(_MainWindowFrm._TableParm);
                if (UpdateTableInfoEvent != null)
                {
                    UpdateTableInfoEvent();
                }

                Close();
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex.Message);
            }
        }

        /// <summary>
        /// The window is dragged from any point except the close image, which closes it.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {

            if (e.Source is System.Windows.Controls.Image)
            {
                System.Windows.Controls.Image img = e.Source as System.Windows.Controls.Image;
                if (img.Name == img_Close.Name)
                {
                    lbl_Close_MouseLeftButtonUp(this, e);
                }

            }
            else
            {
                Utility.MoveForm(this);
            }
        }

        /// <summary>
        /// Enter in the split-count box runs the cell split and marks the key handled.
        /// </summary>
        private void txb_ColumnNumber_Cell_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            btn_SplitOk_Click(null, null);
            e.Handled = true;
        }
    }
}
