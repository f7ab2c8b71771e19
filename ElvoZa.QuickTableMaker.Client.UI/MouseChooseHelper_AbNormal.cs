/*
 * Tracks a mouse-drag selection of table cells whose rows may be split into cells of different
 * widths, letting the selection grow by whole columns or whole rows only where cells line up.
 * MouseDown seeds the state with the pressed cell, MouseMove extends or shrinks it through
 * MoveToCell as the pointer enters new cells, and MouseUp returns the chosen cells and clears the
 * state for the next drag. Two views of one selection are kept in step: row index to the column
 * indexes chosen in that row, and a numbered sequence per added column holding its cells across
 * rows. Cells line up when their Width_Physical and CellWidthTo_Physical match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using System.Windows.Controls;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// Forward steps add each new cell to both maps and backward steps remove it from both, so any
    /// change to one map must be mirrored in the other.
    /// </summary>
    class MouseChooseHelper_AbNormal:MouseChooseHelper
    {
        private int _LastRowIndex = 0;//非第一次单击，最新选中的行

        //key-行 value:选中的列
        private Dictionary<int, List<int>> _RowIndexColumnIndexDic;

        //列 选中行的集合
        //key-遍历序号
        private int _MaxSequenceId;
        /// <summary>
        /// Forward and backward steps keep one cell per selected row in each list, so a sequence is
        /// one column of the selection read top to bottom.
        /// </summary>
        private Dictionary<int, List<CellIndex>> _VerticalSeqCellListDic;//key-列序

        public MouseChooseHelper_AbNormal(MainWindow mainWindow)
            : base(mainWindow)
        {
            _RowIndexColumnIndexDic = new Dictionary<int, List<int>>();
            _VerticalSeqCellListDic = new Dictionary<int, List<CellIndex>>();
        }

        #region 基类实现
        #region Mouse Down
        /// <summary>
        /// Both maps must be empty, as after construction or MouseUp, because Dictionary.Add throws
        /// on a key already present; the pressed cell becomes the last row and the only cell of
        /// sequence 1.
        /// </summary>
        public override void MouseDown(CCellInfo cellObj, bool clearFlag)
        {
            _DownCellObj = cellObj;
            _MainFrm.DrawBackground(cellObj, clearFlag);

            _RowIndexColumnIndexDic.Add(cellObj.RowIndex, new List<int> { cellObj.ColumnIndex });
            _LastRowIndex = cellObj.RowIndex;
            _MaxSequenceId = 1;
            _VerticalSeqCellListDic.Add(_MaxSequenceId,
                new List<CellIndex> { new CellIndex {  RowIndex = cellObj.RowIndex, ColumnIndex = cellObj.ColumnIndex } });
        }
        #endregion
        #region Mouse Move
        /// <summary>
        /// The first move away from the pressed cell is handled here rather than in MoveToCell: a
        /// horizontal step adds one column to the pressed row as a new sequence, and any other
        /// direction adds one row, but only if its cell lines up with the pressed cell.
        /// </summary>
        public override void MouseMove(CCellInfo cellObj)
        {
            if (_PreviousCellObj_Move == null)
            {   //第一次：只可以是横移一个，或则纵选一个
                if (cellObj == _DownCellObj)
                {   //在同1个单元格中
                    return;
                }
                CellMoveDirection moveDirection = GetCellMoveDirection(_DownCellObj, cellObj);
                if (moveDirection == CellMoveDirection.Horizen)
                {

                    _RowIndexColumnIndexDic[cellObj.RowIndex].Add(cellObj.ColumnIndex);

                    _MaxSequenceId++;
                    _VerticalSeqCellListDic.Add(_MaxSequenceId,
                        new List<CellIndex> { new CellIndex {  ColumnIndex = cellObj.ColumnIndex, RowIndex = cellObj.RowIndex } });
                }

                else
                {   //纵向选中,宽度一致才可以接受
                    // On a mismatch the method returns before _PreviousCellObj_Move is set, so the
                    // next move is again treated as the first one.
                    if (CheckWidthInfoSame(cellObj, _DownCellObj) == true)
                    {
                        _RowIndexColumnIndexDic.Add(cellObj.RowIndex, new List<int> { cellObj.ColumnIndex });
                        _LastRowIndex = cellObj.RowIndex;
                        _VerticalSeqCellListDic[_MaxSequenceId].Add(new CellIndex
                        {  ColumnIndex = cellObj.ColumnIndex, RowIndex = cellObj.RowIndex });
                    }
                    else
                        return;
                }
                _MainFrm.DrawBackground(cellObj, false);
                // From here on, moves go through MoveToCell and their direction is measured from
                // this cell.
                _PreviousCellObj_Move = cellObj;
            }
            else
            {
                if (_PreviousCellObj_Move == cellObj)
                {   //在同1个单元格中
                    return;
                }
                // _PreviousCellObj_Move is updated even when MoveToCell rejects the move, so the
                // next direction is taken from the cell the pointer last entered.
                MoveToCell(cellObj);
                _PreviousCellObj_Move = cellObj;
            }

        }

        /// <summary>
        /// Forward means the entered cell is not selected yet: horizontally its column is absent
        /// from its row's list or the row has none; in any other direction no sequence holds a cell
        /// in its row. False sends MoveToCell into its backward branch.
        /// </summary>
        protected override bool CheckMoveForward(CCellInfo newCell, CellMoveDirection moveDirection)
        {
            int rowIndex = newCell.RowIndex;

            if (moveDirection == CellMoveDirection.Horizen)
            {
                if (_RowIndexColumnIndexDic.ContainsKey(rowIndex) == false)
                {     //当前行没有选中过
                    return true;
                }

                List<int> columnIndexs = _RowIndexColumnIndexDic[rowIndex];

                if (columnIndexs.Contains(newCell.ColumnIndex))
                    return false;
                else
                    return true;

            }
            else
            {
                if (_VerticalSeqCellListDic == null || _VerticalSeqCellListDic.Count == 0)
                    return true;
                //列序
                List<CellIndex> cellList;
                foreach (int sequenceId in _VerticalSeqCellListDic.Keys)
                {
                    cellList = _VerticalSeqCellListDic[sequenceId];
                    if (cellList == null || cellList.Count == 0)
                    {
                        continue;
                    }
                    foreach (CellIndex cellIndex in cellList)
                    {
                        if (cellIndex.RowIndex == rowIndex)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }


        }


        /// <summary>
        /// 移动到新单元格：选中或取消选中
        /// </summary>
        /// <param name="cellObj"></param>
        protected override void MoveToCell(CCellInfo cellObj)
        {
            //1.判断移动是否合法
            CellMoveDirection moveDirection = GetCellMoveDirection(_PreviousCellObj_Move, cellObj);
            // Any direction other than Horizen, including Both, takes the vertical path below.
            bool isHzonal = moveDirection == CellMoveDirection.Horizen;

            bool checkForward = CheckMoveForward(cellObj, moveDirection);

            if (checkForward == true)
            {    //存储新的值
                //获取需要选中的新单元格
                List<CCellInfo> newCellList = GetNewsCells(moveDirection, cellObj);
                // A null list means some selected row has no cell at the new column, or the target
                // row has no cell matching a chosen one, so the move is ignored.
                if (newCellList == null || newCellList.Count == 0)
                    return;

                if (isHzonal == true)
                {   //横向移动------------在原有的基础上增加列
                    //合法性检验需要
                    if (CheckHasSameWidthCell_Horzal(newCellList) == false)
                    {    //不能相选
                        return;
                    }
                    _MaxSequenceId++;
                    _VerticalSeqCellListDic.Add(_MaxSequenceId, new List<CellIndex>());

                    foreach (CCellInfo newCell in newCellList)
                    {
                        _MainFrm.DrawBackground(newCell, false);//画上色,不清除旧的

                        _VerticalSeqCellListDic[_MaxSequenceId].Add(new CellIndex
                        { RowIndex = newCell.RowIndex, ColumnIndex = newCell.ColumnIndex });
                    }

                    // Pairs the nth row key with the nth new cell, which holds because
                    // GetNewsCells built the list by walking the same keys in the same order.
                    int count = 0;
                    foreach (int rowIndex in _RowIndexColumnIndexDic.Keys)
                    {
                        _RowIndexColumnIndexDic[rowIndex].Add(newCellList[count].ColumnIndex);
                        count++;
                    }

                }
                else if (isHzonal == false)
                {
                    bool checkRst = CheckHasSameWidthCell_Vertical(cellObj);
                    if (checkRst == false)
                    {    //不能相选
                        return;
                    }

                    // The width check above reads the previous last row, so this reassignment has
                    // to come after it.
                    _LastRowIndex = cellObj.RowIndex;
                    _RowIndexColumnIndexDic.Add(_LastRowIndex, new List<int>());


                    foreach (CCellInfo newCell in newCellList)
                    {
                        _MainFrm.DrawBackground(newCell, false);
                        _RowIndexColumnIndexDic[_LastRowIndex].Add(newCell.ColumnIndex);
                    }

                    // Pairs the nth sequence with the nth new cell, relying on the last row's
                    // columns being listed in sequence order, as each forward step appends them
                    // that way.
                    int count = 0;
                    foreach (int sequenceId in _VerticalSeqCellListDic.Keys)
                    {
                        CCellInfo newCellObj = newCellList[count];
                        _VerticalSeqCellListDic[sequenceId].Add(new CellIndex
                        {  RowIndex = newCellObj.RowIndex, ColumnIndex = newCellObj.ColumnIndex });
                        count++;
                    }

                }
            }
            else
            {   //回退：取消已选中的单元格
                // Steps back until the current cell's column is the newest in its row, or its row
                // the last row, so a move back over several columns or rows drops them all.
                while (isHzonal == true
                    ? _RowIndexColumnIndexDic[cellObj.RowIndex][_RowIndexColumnIndexDic[cellObj.RowIndex].Count - 1] != cellObj.ColumnIndex
                    : _LastRowIndex != cellObj.RowIndex)
                {
                    // 需要删除的单元格
                    List<CCellInfo> deleteCells = GetDeleteCells(moveDirection, cellObj);
                    foreach (CCellInfo deleteCell in deleteCells)
                    {
                        _MainFrm.RemoveBackGroud(deleteCell);
                    }

                    // Step back: horizontal drops the newest column sequence, vertical drops the
                    // newest row and makes the row added before it the last one.
                    if (isHzonal == true)
                    {
                        // Example: row 5 holds columns [1,2,3] in sequences 1 to 3; moving back to
                        // column 2 drops sequence 3 and column 3 from every row, after which
                        // column 2 is newest and the loop stops.
                        _VerticalSeqCellListDic.Remove(_MaxSequenceId);//移除最大列序
                        _MaxSequenceId--;
                        // Each row's newest column belongs to the dropped sequence.
                        foreach (List<int> columnIndexs in _RowIndexColumnIndexDic.Values)
                        {
                            columnIndexs.RemoveAt(columnIndexs.Count - 1);
                        }
                    }
                    else
                    {
                        // Example: rows 2, 3 and 4 are selected with 4 last and the pointer
                        // returns to row 2; the first pass drops row 4 and makes 3 last, the
                        // second drops row 3 and makes 2 last, and the loop ends.
                        foreach (List<CellIndex> cellList in _VerticalSeqCellListDic.Values)
                        {
                            cellList.RemoveAll(cellIndex => cellIndex.RowIndex == _LastRowIndex);
                        }
                        _RowIndexColumnIndexDic.Remove(_LastRowIndex);//移除最后选中的行
                        //更新：最后选中的行
                        // Rows leave only from the end, so key order stays the order of adding.
                        _LastRowIndex = _RowIndexColumnIndexDic.Keys.Last();
                    }
                }
            }
        }

        #endregion
        #region Mouse Up
        /// <summary>
        /// 将选中的数据集传出,返回单元格列表
        /// </summary>
        /// <returns></returns>
        public override List<CCellInfo> MouseUp()
        {
            // Cells come out row by row in the row map's key order and, within a row, in the order
            // their columns were added.
            List<CCellInfo> newCellList = new List<CCellInfo>();
            foreach (int rowIndex in _RowIndexColumnIndexDic.Keys)
            {
                //每行中包含列集合
                List<int> columnListOfRow = _RowIndexColumnIndexDic[rowIndex];
                //每列
                foreach (int columnIndex in columnListOfRow)
                {
                    // Indexes straight into _TableParm.RowList and its CellsList, so the table's
                    // rows and cells must keep the positions they had when the indexes were
                    // recorded.
                    newCellList.Add(_MainFrm._TableParm.RowList[rowIndex].CellsList[columnIndex]);
                }
            }
            //清空
            _VerticalSeqCellListDic.Clear();
            // Clearing both maps lets the next MouseDown use Dictionary.Add again without a
            // duplicate key.
            _RowIndexColumnIndexDic.Clear();
            _LastRowIndex = 0;
            _MaxSequenceId = 0;
            return newCellList;
        }
        #endregion
        #endregion
        #region 私有
        /// <summary>
        /// Returns true at once when the newest sequence holds at most one cell, that is a single
        /// selected row; otherwise every new cell must line up with the first new cell.
        /// </summary>
        private bool CheckHasSameWidthCell_Horzal(List<CCellInfo> newCellList)
        {
            //判断合法性
            if (_VerticalSeqCellListDic[_MaxSequenceId].Count <= 1)
            {  //只有一个，首次输出结果
                return true;
            }

            CCellInfo firstCellObj = null;

            foreach (CCellInfo cellObj in newCellList)
            {
                if (firstCellObj == null)
                {
                    firstCellObj = cellObj;
                }
                else
                {
                    if (CheckWidthInfoSame(firstCellObj, cellObj) == false)
                    {
                        return false;
                    }
                }

            }


            return true;
        }

        /// <summary>
        /// For each column chosen in the last row, looks for any cell in the new row with matching
        /// Width_Physical and CellWidthTo_Physical; a single column without a match rejects the
        /// row, and tempCellObj only marks that a match was found.
        /// </summary>
        private bool CheckHasSameWidthCell_Vertical(CCellInfo cellObj)
        {
            //判断合法性
            int newRowIndex = cellObj.RowIndex;
            List<int> lastColumnList = _RowIndexColumnIndexDic[_LastRowIndex];

            foreach (int columnIndex in lastColumnList)
            {
                CCellInfo lastSelectedCellInLast = _MainFrm._TableParm.RowList[_LastRowIndex].CellsList[columnIndex];
                CCellInfo tempCellObj = null;
                foreach (CCellInfo otherCell in _MainFrm._TableParm.RowList[newRowIndex].CellsList)
                {
                    if (
                        lastSelectedCellInLast.Width_Physical == otherCell.Width_Physical
                        && lastSelectedCellInLast.CellWidthTo_Physical == otherCell.CellWidthTo_Physical
                        )
                    {
                        tempCellObj = lastSelectedCellInLast;
                        break;
                    }
                }
                if (tempCellObj == null)
                {  //没有找到
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region 移动:获取需要操作的单元格

        /// <summary>
        /// 获取 回退移动情况下：应取消选中的单元格
        /// </summary>
        /// <param name="moveDirection"></param>
        /// <param name="cellObj"></param>
        /// <returns></returns>
        protected override List<CCellInfo> GetDeleteCells(CellMoveDirection moveDirection, CCellInfo cellObj)
        {
            // Returns what one backward step removes: horizontally the cells of the newest
            // sequence, vertically the chosen cells of the last row; MoveToCell calls it once per
            // pass of its loop.
            bool isHzonal = moveDirection == CellMoveDirection.Horizen;

            List<CCellInfo> deleteCells = new List<CCellInfo>();

            if (isHzonal == true)
            {
                //横向：删除最大列序中的单元格
                List<CellIndex> cellList = _VerticalSeqCellListDic[_MaxSequenceId];
                foreach (CellIndex index in cellList)
                {
                    CCellInfo deleteCell = _MainFrm._TableParm.RowList[index.RowIndex].CellsList[index.ColumnIndex];
                    deleteCells.Add(deleteCell);
                }

            }
            else//纵向
            {

                List<int> columnList = _RowIndexColumnIndexDic[_LastRowIndex];
                foreach (int columnIndex in columnList)
                {
                    CCellInfo deleteCell = _MainFrm._TableParm.RowList[_LastRowIndex].CellsList[columnIndex];
                    deleteCells.Add(deleteCell);
                }

            }

            return deleteCells;
        }

        /// <summary>
        /// 获取 前进移动情况下：应选中的单元格
        /// </summary>
        /// <param name="moveDirection"></param>
        /// <param name="cellObj"></param>
        protected override List<CCellInfo> GetNewsCells(CellMoveDirection moveDirection, CCellInfo cellObj)
        {
            // Horizontally the new column is taken by the same index in every selected row;
            // vertically each column chosen in the last row is matched in the target row through
            // BRow.GetCellInRow_Phy by physical width, so column indexes can differ between rows.
            // A null from either path rejects the whole move.
            bool isHzonal = moveDirection == CellMoveDirection.Horizen;

            List<CCellInfo> newCells = new List<CCellInfo>();
            if (isHzonal == true)
            {   //横向
                int currColIndex = cellObj.ColumnIndex;

                foreach (int rowIndex in _RowIndexColumnIndexDic.Keys)
                {

                    // Horizontal: the cell at the current column index in every selected row; a
                    // row with no cell there cannot take the column.
                    if (currColIndex >= _MainFrm._TableParm.RowList[rowIndex].CellsList.Count)
                    {
                        return null;
                    }
                    CCellInfo hCell = _MainFrm._TableParm.RowList[rowIndex].CellsList[currColIndex];
                    newCells.Add(hCell);
                }


            }
            else
            {   //纵向
                int currRowIndex = cellObj.RowIndex;
                List<int> columnList = _RowIndexColumnIndexDic[_LastRowIndex];
                foreach (int columnIndex in columnList)
                {
                    CCellInfo vCell = _MainFrm._TableParm.RowList[_LastRowIndex].CellsList[columnIndex];
                    BRow tempRow = new BRow(_MainFrm._TableParm.RowList[currRowIndex]);
                    CCellInfo tempCellObj = tempRow.GetCellInRow_Phy(vCell.Width_Physical, vCell.CellWidthTo_Physical);
                    if (tempCellObj == null)
                    {
                        return null;
                    }
                    newCells.Add(tempCellObj);
                }

            }

            return newCells;
        }
        #endregion

        #region 小功能微块

        /// <summary>
        /// 坐标实体类
        /// </summary>
        private class CellIndex
        {
            public int RowIndex { get; set; }
            public int ColumnIndex { get; set; }


            /// <summary>
            /// Equal only when both row and column indexes match; any other type, and null, gives
            /// false.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is CellIndex)
                {
                    CellIndex indexObj = obj as CellIndex;
                    if (indexObj.RowIndex == this.RowIndex
                        && indexObj.ColumnIndex == this.ColumnIndex
                        )
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    return false;
                }
            }
        }

       /// <summary>
       /// 检验两单元格的宽度是否一致
       /// </summary>
       /// <param name="cellObjA"></param>
       /// <param name="cellObjB"></param>
       /// <returns></returns>
        private bool CheckWidthInfoSame(CCellInfo cellObjA ,CCellInfo cellObjB)
        {
            // Compares the same pair of fields that CheckHasSameWidthCell_Vertical checks inline.
            if (
                cellObjA.CellWidthTo_Physical == cellObjB.CellWidthTo_Physical
                && cellObjA.Width_Physical == cellObjB.Width_Physical
                )
                              return true;
            return false;
        }
        #endregion 


    }
}
