/*
 * BColumn wraps one CColumnInfo and edits it together with the table's ColumnList, each row's
 * CellsList and the table's total width. A column has a width (Width_Phy, Width_Point) and a
 * WidthTo pair that the split and validation code treat as its right edge; every cell copies these
 * values, so each edit updates the column and its cells together. Work on neighbouring columns
 * goes through short-lived BColumn wrappers that call the OnlySelf helpers. Row cells and the
 * column list are then re-sorted with CellComparer and ColumnCompare. Index must match list
 * position, because the neighbour and cell lookups read lists by Index.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    /// <summary>
    /// 列
    /// </summary>
    public class BColumn
    {
        #region 成员
        /// <summary>
        /// The column record that this wrapper edits in place. The table's ColumnList and each
        /// cell's Column reference hold the same object, so every holder sees the changes made
        /// here.
        /// </summary>
        private CColumnInfo _ColumnObj;
        #endregion 成员

        #region 属性
        /// <summary>
        /// 是否为最后一列
        /// </summary>
        public bool IsLastColumn
        {
            // Treats Index as the column's position in ColumnList. With three columns, Index 2
            // gives 3 == 2 + 1, so the result is true. If indices fall out of step with list
            // positions, this check and the neighbour lookups below return the wrong column.
            get { return _ColumnObj.Table.ColumnList.Count == _ColumnObj.Index + 1; }
        }

        /// <summary>
        /// 是否是第一列
        /// </summary>
        public bool IsFirstColumn
        {
            get
            {
                return _ColumnObj.Index == 0;
            }
        }

        /// <summary>
        /// 相邻后列(没有则返回null)
        /// </summary>
        public CColumnInfo NextColumn
        {
            get
            {
                if (IsLastColumn)
                    return null;
                // Fetches the neighbour at position Index + 1, so ColumnList must be sorted by
                // Index. The add and split methods restore that order with ColumnCompare.
                return _ColumnObj.Table.ColumnList[_ColumnObj.Index + 1];
            }
        }

        /// <summary>
        /// 相邻前列(没有则返回null)
        /// </summary>
        public CColumnInfo PreviousColumn
        {
            get
            {
                if (IsFirstColumn)
                    return null;
                return _ColumnObj.Table.ColumnList[_ColumnObj.Index - 1];
            }
        }

        /// <summary>
        /// 列关联的Cell
        /// </summary>
        public List<CCellInfo> CellList
        {
            get
            {
                // Gathers cells through the rows, not through the column's own CellsList. It takes
                // position Index in each row's CellsList, so every row must hold one cell per
                // column, sorted by column. A null or empty RowList gives an empty list, not null.
                List<CCellInfo> list = new List<CCellInfo>();
                List<CRowInfo> rowList = _ColumnObj.Table.RowList;
                if (rowList == null || rowList.Count == 0)
                    return list;
                CCellInfo cell = null;
                foreach (CRowInfo row in rowList)
                {
                    cell = row.CellsList[_ColumnObj.Index];
                    list.Add(cell);
                }
                return list;
            }
        }

        /// <summary>
        /// 列所关联的链接列表
        /// </summary>
        public List<CLinkCell> LinkCellList
        {
            get
            {
                // Returns null when the column has no cells, but an empty list when its cells have
                // no links, so callers must test for both.
                List<CCellInfo> cellList = _ColumnObj.CellsList;
                if (cellList == null || cellList.Count == 0)
                {
                    return null;
                }
                else
                {
                    List<CLinkCell> resultList = new List<CLinkCell>();
                    List<CLinkCell> list;
                    foreach (CCellInfo cell in cellList)
                    {
                        list = cell.LinkList;
                        if (list != null && list.Count != 0)
                            resultList.AddRange(list);
                    }
                    return resultList;
                }
            }
        }
        #endregion 属性

        #region 公共方法
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="columnInfo"></param>
        public BColumn(CColumnInfo columnInfo)
        {
            // Stores columnInfo without copying or checking it; a null argument only fails when a
            // member is first used.
            _ColumnObj = columnInfo;
        }

        /// <summary>
        ///  添加列--添加到Column总宽是否增加
        /// </summary>
        /// <param name="isAfterAdd">是追加,还是原地添加</param>
        /// <returns></returns>
        public void AddColumn(bool isAfterAdd)
        {
            // Here _ColumnObj is the column being inserted: it is not yet in ColumnList, and its
            // Index is the slot to insert at. Existing columns from that slot onward move one
            // place right, each row gets a new cell, the column joins the sorted list and the
            // table is validated. Any failure is rethrown as a new Exception whose message starts
            // with "AddColumn: ".
            try
            {
                CTableInfo table = _ColumnObj.Table;
                double widthPhy = _ColumnObj.Width_Phy;

                //调整列宽度
                double widthPoint = _ColumnObj.Width_Point;
                List<CColumnInfo> ColumnList = table.ColumnList;
                // Runs before the new column is added, so positions from Index onward hold the
                // existing columns that must move. Example: inserting at Index 1 with Width_Phy 10
                // into columns 0 to 2 turns columns 1 and 2 into 2 and 3 and moves their WidthTo
                // right by 10; their widths stay the same.
                for (int i = _ColumnObj.Index; i < ColumnList.Count; i++)
                {
                    BColumn column = new BColumn(ColumnList[i]);
                    column.SetColumnIndex(ColumnList[i].Index + 1);
                    column.AdjustColumnWidth__OnlyWidthTo_OnlySelf(widthPhy, widthPoint);
                }
                //增加Row里的Cell
                for (int i = 0; i < table.RowList.Count; i++)
                {
                    CRowInfo row = _ColumnObj.Table.RowList[i];
                    // The new cell copies the column's character count, widths and WidthTo, so
                    // cell and column start equal. The adjust methods keep them in step from then
                    // on.
                    CCellInfo cCell = new CCellInfo();
                    cCell.ColumnIndex = _ColumnObj.Index;
                    cCell.Row = row;
                    cCell.Column = _ColumnObj;
                    cCell.RowIndex = row.Index;
                    cCell.CharacterCount = _ColumnObj.CharactCount;
                    cCell.Width_Point = _ColumnObj.Width_Point;
                    cCell.Width_Physical = _ColumnObj.Width_Phy;
                    cCell.CellWidthTo_Physical = _ColumnObj.WidthTo_Phy;
                    cCell.CellWidthTo_Point = _ColumnObj.WidthTo_Point;
                    _ColumnObj.CellsList.Add(cCell);
                    row.CellsList.Add(cCell);
                    // Appending and then sorting puts the new cell at its column's position in the
                    // row, which CellList's lookup by Index depends on.
                    row.CellsList.Sort(new CellComparer());
                }
                table.ColumnList.Add(_ColumnObj); //不添加到Column，不影响结果
                table.ColumnList.Sort(new ColumnCompare());
                //只有不是填充表格操作时在增加表总宽度
                if (table.Width_Phsycal != 0 && isAfterAdd)//填充表格时，列宽度在最后统一调整
                {
                    table.Width_Phsycal += _ColumnObj.Width_Phy;
                    table.Width_Point += _ColumnObj.Width_Point;
                }

                BTable tableBL = new BTable(_ColumnObj.Table);
                tableBL.CheckTableValid();
            }
            catch (Exception ex)
            {
                throw new Exception("AddColumn: " + ex.Message);
            }
        }

        /// <summary>
        /// 初始化Row里的Cells
        /// </summary>
        private void InitialColumnCells()
        {
            // Builds cells the same way as AddColumn, but does not shift columns or touch table
            // widths. SplitColumn calls it on each new column once that column's Index, widths and
            // Table are set.
            CTableInfo table = _ColumnObj.Table;
            for (int i = 0; i < table.RowList.Count; i++)
            {
                CRowInfo row = _ColumnObj.Table.RowList[i];
                CCellInfo cCell = new CCellInfo();
                cCell.ColumnIndex = _ColumnObj.Index;
                cCell.Row = row;
                cCell.Column = _ColumnObj;
                cCell.RowIndex = row.Index;
                cCell.CharacterCount = _ColumnObj.CharactCount;
                cCell.Width_Point = _ColumnObj.Width_Point;
                cCell.Width_Physical = _ColumnObj.Width_Phy;
                cCell.CellWidthTo_Physical = _ColumnObj.WidthTo_Phy;
                cCell.CellWidthTo_Point = _ColumnObj.WidthTo_Point;
                _ColumnObj.CellsList.Add(cCell);
                row.CellsList.Add(cCell);
                row.CellsList.Sort(new CellComparer());
            }
        }

        /// <summary>
        /// 删除指定列--调整相邻后列的WidthTo
        /// </summary>
        public void DeleteColumn_AdjustNextWidth()
        {
            // The next column absorbs the removed width: its Width grows while its WidthTo stays,
            // because its right edge does not move. Example: with widths 10 and 20 ending at 10
            // and 30, deleting the first leaves one column of width 30 ending at 30. Later indices
            // are lowered while this column is still listed; then its cells leave the rows and the
            // column leaves the list. Table width is not changed, and CheckTableValid is not
            // called.
            DeleteLinkCellsList();
            CColumnInfo nexColumn = NextColumn;
            BColumn columnBL = new BColumn(nexColumn);
            columnBL.AdjustColumnWidth_OnlyWidth_OnlySelf(_ColumnObj.Width_Phy, _ColumnObj.Width_Point);
            AdjustFollowingColumnIndex(false);
            RemoveColumnCells();
            _ColumnObj.Table.ColumnList.Remove(_ColumnObj);
        }

        /// <summary>
        /// 删除ColumnObj所连结的链接
        /// </summary>
        private void DeleteLinkCellsList()
        {
            // Collects links through LinkCellList, so this must run while the column still has its
            // cells. Each link is removed by BLinkCell.DeleteLinkCell; with no links, nothing
            // happens.
            List<CLinkCell> linkList = LinkCellList;
            if (linkList != null && linkList.Count != 0)
            {
                BLinkCell linkBL;
                foreach (CLinkCell link in linkList)
                {
                    linkBL = new BLinkCell(link);
                    linkBL.DeleteLinkCell();
                }
            }
        }

        /// <summary>
        /// 调整_ColumnObj之后的列索引(且只调整索引)
        /// </summary>
        /// <param name="addFlag">删除：false; 增加：true</param>
        ///
        private void AdjustFollowingColumnIndex(bool addFlag)
        {
            // Starts just after the column itself and reads positions from ColumnList, so it must
            // run while this column is still in the list at position Index. Only Index and each
            // cell's ColumnIndex change.
            int factor = addFlag ? 1 : -1;
            int curIndex = _ColumnObj.Index;
            List<CColumnInfo> ColumnList = _ColumnObj.Table.ColumnList;
            for (int i = curIndex + 1; i < ColumnList.Count; i++)
            {
                BColumn columnBL = new BColumn(ColumnList[i]);
                columnBL.SetColumnIndex(ColumnList[i].Index + factor);
            }
        }

        /// <summary>
        /// 调整_ColumnObj之后的列Width(仅调整列Width)
        /// </summary>
        private void AdjustFollowingColumnWidthTo(double gapWidthPhy, double gapWidthPoint)
        {
            // Moves the WidthTo of every later column by the gaps, which may be negative, and
            // leaves their widths alone.
            int curIndex = _ColumnObj.Index;
            List<CColumnInfo> ColumnList = _ColumnObj.Table.ColumnList;
            for (int i = curIndex + 1; i < ColumnList.Count; i++)
            {
                BColumn columnBL = new BColumn(ColumnList[i]);
                columnBL.AdjustColumnWidth__OnlyWidthTo_OnlySelf(gapWidthPhy, gapWidthPoint);
            }
        }

        /// <summary>
        /// 调整_ColumnObj之后的列宽度
        /// </summary>
        /// <param name="addFlag">增加：true；减少：false</param>
        private void AdjustFollowingColumnWidth(bool addFlag)
        {
            // Moves only the WidthTo of later columns, by this column's width: forward when
            // addFlag is true, backward when it is false.
            double gapWidthPhy = addFlag ? _ColumnObj.Width_Phy : 0 - _ColumnObj.Width_Phy;
            double gapWidthPoint = addFlag ? _ColumnObj.Width_Point : 0 - _ColumnObj.Width_Point;
            int curIndex = _ColumnObj.Index;
            List<CColumnInfo> ColumnList = _ColumnObj.Table.ColumnList;
            for (int i = curIndex + 1; i < ColumnList.Count; i++)
            {
                BColumn columnBL = new BColumn(ColumnList[i]);
                columnBL.AdjustColumnWidth__OnlyWidthTo_OnlySelf(gapWidthPhy, gapWidthPoint);
            }
        }

        /// <summary>
        /// 移除与该列相关的所有Cell
        /// </summary>
        private void RemoveColumnCells()
        {
            // Takes each cell out of its row's CellsList but leaves the column's own CellsList
            // filled, so the column and its cells keep their values afterwards.
            List<CCellInfo> list = _ColumnObj.CellsList;
            foreach (CCellInfo cell in list)
            {
                cell.Row.CellsList.Remove(cell);
            }
        }

        /// <summary>
        /// 删除当前列--调整所有后表列的WidthTo
        /// </summary>
        public void DeleteColumn_AdjustFollowingWidthTo()
        {
            // Later columns keep their widths and move left by the removed width. Example: with
            // widths 10, 20 and 30 ending at 10, 30 and 60, deleting the middle column gives the
            // last column Index 1 and WidthTo 40. The steps run in this order: links, later
            // WidthTo, later indices while the column is still listed, list removal, cell removal,
            // total width when it is non-zero, then validation. Failures are rethrown with a
            // "DeleteColumn: " prefix.
            try
            {
                DeleteLinkCellsList();
                //调整后列宽度
                AdjustFollowingColumnWidthTo(0 - _ColumnObj.Width_Phy, 0 - _ColumnObj.Width_Point);
                AdjustFollowingColumnIndex(false);

                _ColumnObj.Table.ColumnList.Remove(_ColumnObj);

                RemoveColumnCells();

                if (_ColumnObj.Table.Width_Phsycal != 0)
                {
                    //在单元格改变字符数时调用
                    _ColumnObj.Table.Width_Phsycal -= _ColumnObj.Width_Phy;
                    _ColumnObj.Table.Width_Point -= _ColumnObj.Width_Point;
                }

                BTable tableBL = new BTable(_ColumnObj.Table);
                tableBL.CheckTableValid();
            }
            catch (Exception ex)
            {
                throw new Exception("DeleteColumn: " + ex.Message);
            }
        }

        /// <summary>
        /// 调整列宽度--只调整WidthTo,只调章与ColumnObj相关的cell
        /// </summary>
        /// <param name="gapWidthToPhy"></param>
        /// <param name="gapWidthToPnt"></param>
        public void AdjustColumnWidth__OnlyWidthTo_OnlySelf(double gapWidthToPhy, double gapWidthToPnt)
        {
            // Moves only the right edge; widths stay the same, and a negative gap moves the edge
            // left.
            _ColumnObj.WidthTo_Point += gapWidthToPnt;
            _ColumnObj.WidthTo_Phy += gapWidthToPhy;
            List<CCellInfo> list = _ColumnObj.CellsList;
            foreach (CCellInfo cell in list)
            {
                cell.CellWidthTo_Physical += gapWidthToPhy;
                cell.CellWidthTo_Point += gapWidthToPnt;
            }
        }
        /// <summary>
        /// 调整列宽度--只调Width,只调章与ColumnObj相关的cell
        /// </summary>
        /// <param name="gapWidthPhy"></param>
        /// <param name="gapWidthPoint"></param>
        public void AdjustColumnWidth_OnlyWidth_OnlySelf(double gapWidthPhy, double gapWidthPoint)
        {
            // Changes the width while keeping the right edge fixed, as when a neighbour takes over
            // space or gives it up.
            _ColumnObj.Width_Point += gapWidthPoint;
            _ColumnObj.Width_Phy += gapWidthPhy;
            List<CCellInfo> list = _ColumnObj.CellsList;
            foreach (CCellInfo cell in list)
            {
                cell.Width_Physical += gapWidthPhy;
                cell.Width_Point += gapWidthPoint;
            }
        }
        /// <summary>
        /// 调整列宽度--宽度跟WidthTo,只调章与ColumnObj相关的cell
        /// </summary>
        /// <param name="gapWidthPhy"></param>
        /// <param name="gapWidthPoint"></param>
        public void AdjustColumnWidth_WidthAndTo_OnlySelf(double gapWidthPhy, double gapWidthPoint)
        {
            // Width and right edge move by the same gap, so the left edge stays put. Callers
            // decide what happens to the columns after this one.
            _ColumnObj.Width_Point += gapWidthPoint;
            _ColumnObj.WidthTo_Point += gapWidthPoint;
            _ColumnObj.Width_Phy += gapWidthPhy;
            _ColumnObj.WidthTo_Phy += gapWidthPhy;
            List<CCellInfo> list = _ColumnObj.CellsList;
            foreach (CCellInfo cell in list)
            {
                cell.Width_Physical += gapWidthPhy;
                cell.Width_Point += gapWidthPoint;
                cell.CellWidthTo_Physical += gapWidthPhy;
                cell.CellWidthTo_Point += gapWidthPoint;
            }
        }

        /// <summary>
        /// 调整列宽度(宽度跟WidthTo),并级联调整相邻列的宽度
        /// </summary>
        /// <param name="gapWidthPhy"></param>
        /// <param name="gapWidthPoint"></param>
        public void Adjust_WidthAndTo_Cacasde_AdjustNext(double gapWidthPhy, double gapWidthPoint)
        {
            // Resizes this column and applies the opposite gap to the next column's width only, so
            // the next column's right edge and the table total stay fixed. Example: a gap of +5
            // before a neighbour of width 20 leaves the neighbour at 15 with the same WidthTo. The
            // last column has no neighbour, so the table total grows by the gap instead.
            try
            {
                //调整当前列
                AdjustColumnWidth_WidthAndTo_OnlySelf(gapWidthPhy, gapWidthPoint);
                bool isLast = IsLastColumn;
                if (isLast)//该列是最后一列
                {
                    _ColumnObj.Table.Width_Phsycal += gapWidthPhy;
                    _ColumnObj.Table.Width_Point += gapWidthPoint;
                }
                else
                {
                    CColumnInfo nextColumn = _ColumnObj.Table.ColumnList[_ColumnObj.Index + 1];
                    BColumn columnBL = new BColumn(nextColumn);
                    columnBL.AdjustColumnWidth_OnlyWidth_OnlySelf(0 - gapWidthPhy, 0 - gapWidthPoint);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("AdjustColumnWidth: " + ex.Message);
            }
        }
        /// <summary>
        /// 调整列宽度,并级联调整后续列的宽度
        /// </summary>
        /// <param name="gapWidthPhy"></param>
        /// <param name="gapWidthPoint"></param>
        public void Adjust_WidthAndTo_Cacasde_AllFollowing(double gapWidthPhy, double gapWidthPoint)
        {
            // Every later column keeps its width and shifts by the gap, so the outermost right
            // edge moves by the gap. The table's own width fields are not changed here. Failures
            // are rethrown with an "AdjustColumnWidth_NoAdjustOthers: " prefix.
            try
            {
                //调整当前列
                AdjustColumnWidth_WidthAndTo_OnlySelf(gapWidthPhy, gapWidthPoint);
                bool isAdd = gapWidthPhy > 0;
                //调整后续列
                AdjustFollowingColumnWidthTo(gapWidthPhy, gapWidthPoint);//无论是增加还是删除
            }
            catch (Exception ex)
            {
                throw new Exception("AdjustColumnWidth_NoAdjustOthers: " + ex.Message);
            }
        }

        /// <summary>
        /// 调整列宽度,并调整Width,WidthTo
        /// 添加的字符数
        /// </summary>
        /// <param name="gapCount"></param>
        /// <param name="fontType"></param>
        public void AdjustColumnCharacterCount(int gapCount, string fontType)
        {
            // Turns a change in character count into widths. The physical gap is gapCount times
            // the per-character size for fontType, and the point gap is ConvertMMToPix of that
            // value. Example: with gapCount 2 and size 3.5 the physical gap is 7. A negative
            // gapCount shrinks the column and shifts later columns left.
            double size = CharacterSizeHelper.GetFontSize(fontType);
            double gapWidthPhy = gapCount * size;
            double gapWidthPoint = MetricHelper._MetricHelper.ConvertMMToPix(gapWidthPhy);
            _ColumnObj.CharactCount += gapCount;
            Adjust_WidthAndTo_Cacasde_AllFollowing(gapWidthPhy, gapWidthPoint);
        }

        /// <summary>
        /// 验证改变宽度后，列表格是否符合宽度要求
        /// </summary>
        /// <returns></returns>
        public bool ValidateWidthTo(double width)
        {
            // width is a candidate WidthTo_Phy, that is, a new right edge; zero or a negative
            // value is always rejected. Example: with a previous edge of 10 and a next edge of 40,
            // 25 passes while 10 and 40 fail.
            if (width <= 0)
            {
                return false;
            }
            int curIndex = _ColumnObj.Index;
            // Requires the new right edge to lie strictly between the previous and next columns'
            // edges. The only column of a table has neither, so any positive width is valid.
            if (IsLastColumn)
            {
                if (IsFirstColumn || width > PreviousColumn.WidthTo_Phy)
                {
                    return true;
                }
                else
                    return false;
            }
            else if (IsFirstColumn)
            {
                // A first column that is not also the last has only an upper bound: the next
                // column's edge.
                if (width < NextColumn.WidthTo_Phy)
                {
                    return true;
                }
                else
                    return false;
            }
            else
            {
                if (PreviousColumn.WidthTo_Phy < width && width < NextColumn.WidthTo_Phy)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// 克隆ColumnObj列(与CTableInfo分离开的列)
        /// </summary>
        /// <returns></returns>
        internal CColumnInfo CloneColumn()
        {
            try
            {
                // Copies the scalar fields into a new record that has no Table. Its cells are
                // looked up in BCloneTable._OldNewCellDic, so every cell of the column must
                // already be cloned and registered there, or the lookup throws. Errors are traced
                // and rethrown with their stack intact.
                CColumnInfo result = new CColumnInfo();
                result.CharactCount = _ColumnObj.CharactCount;
                result.Index = _ColumnObj.Index;
                result.Width_Phy = _ColumnObj.Width_Phy;
                result.Width_Point = _ColumnObj.Width_Point;
                result.WidthTo_Phy = _ColumnObj.WidthTo_Phy;
                result.WidthTo_Point = _ColumnObj.WidthTo_Point;
                result.CellsList = new List<CCellInfo>();
                List<CCellInfo> cellList = _ColumnObj.CellsList;
                if (cellList != null && cellList.Count != 0)
                {
                    foreach (CCellInfo cell in cellList)
                    {
                        result.CellsList.Add(BCloneTable._OldNewCellDic[cell]);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.Message + "," + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// 检查列是否含有链接
        /// </summary>
        /// <returns></returns>
        public bool CheckExistLinkCell()
        {
            // Stops at the first cell whose LinkList is non-empty. No cells, or no links in any
            // cell, gives false.
            List<CCellInfo> cellList = _ColumnObj.CellsList;
            if (cellList == null || cellList.Count == 0)
                return false;
            List<CLinkCell> list;
            foreach (CCellInfo cell in cellList)
            {
                list = cell.LinkList;
                if (list == null || list.Count == 0)
                {
                    continue;
                }
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 分解列
        /// </summary>
        public void SplitColumn(int columnCount)
        {
            // Cuts the column into columnCount equal parts. This column keeps the first part and
            // its left edge, and columnCount - 1 new columns follow it up to the old right edge.
            // The physical width passes through BUtility.SubLongDouble, while the point width is
            // plain division. Failures are traced and rethrown.
            try
            {
                //计算分解后列宽
                double newWidthPhy = BUtility.SubLongDouble(_ColumnObj.Width_Phy / columnCount);
                double newWidthPnt = _ColumnObj.Width_Point / columnCount;
                //调整添加列位置列号
                for (int i = _ColumnObj.Index + 1; i < _ColumnObj.Table.ColumnList.Count; i++)
                {
                    // Later columns move up by columnCount - 1 before any new column exists, so
                    // the new columns can take indices from Index + 1 onward without duplicates.
                    int index = _ColumnObj.Table.ColumnList[i].Index + columnCount - 1;
                    BColumn columnBL = new BColumn(_ColumnObj.Table.ColumnList[i]);
                    columnBL.SetColumnIndex(index);
                }
                // Saves the old right edge here, because the adjustment below moves this column's
                // WidthTo.
                double widthTo = _ColumnObj.WidthTo_Phy;
                double widthToPnt = _ColumnObj.WidthTo_Point;
                int columnIndex = _ColumnObj.Index;
                // Example: Width 30, WidthTo 50 and columnCount 3 give a new width of 10 and a gap
                // of -20, so this column then ends at 30.
                double gapWidthPhy = newWidthPhy - _ColumnObj.Width_Phy;
                double gapWidthPoint = newWidthPnt - _ColumnObj.Width_Point;

                //调整当前列WidthPhy
                AdjustColumnWidth_WidthAndTo_OnlySelf(gapWidthPhy, gapWidthPoint);//该方法会调整至列
                //添加列
                for (int i = 1; i < columnCount; i++)
                {
                    CColumnInfo columnInfo = new CColumnInfo();
                    columnInfo.Index = columnIndex + i;
                    columnInfo.Width_Phy = newWidthPhy;
                    columnInfo.Width_Point = newWidthPnt;
                    // Continuing the example, the column for i = 1 ends at 50 - 1 * 10 = 40 and
                    // the one for i = 2 at 50. The last new column ends where the old one did, so
                    // the table width is unchanged.
                    columnInfo.WidthTo_Phy = widthTo - ((columnCount - i - 1) * newWidthPhy);
                    columnInfo.WidthTo_Point = widthToPnt - ((columnCount - i - 1) * newWidthPnt);
                    columnInfo.Table = _ColumnObj.Table;
                    _ColumnObj.Table.ColumnList.Add(columnInfo);
                    BColumn bColumn = new BColumn(columnInfo);
                    bColumn.InitialColumnCells();
                }
                //给每行Cell排序
                foreach (CRowInfo row in _ColumnObj.Table.RowList)
                {
                    // InitialColumnCells already sorts each row, but this final pass and the
                    // ColumnList sort restore position order once all columns are in place.
                    row.CellsList.Sort(new CellComparer());
                }
                _ColumnObj.Table.ColumnList.Sort(new ColumnCompare());
            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// 设置ColumnIndex
        /// </summary>
        /// <param name="index"></param>
        public void SetColumnIndex(int index)
        {
            // Keeps every cell's ColumnIndex equal to its column's Index. A null or empty
            // CellsList changes only the column.
            _ColumnObj.Index = index;
            List<CCellInfo> cellList = _ColumnObj.CellsList;
            if (cellList != null && cellList.Count != 0)
            {
                foreach (CCellInfo cell in cellList)
                {
                    cell.ColumnIndex = index;
                }
            }
        }
        #endregion 公共方法
    }
}
