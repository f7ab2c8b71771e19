using System;
using System.Collections.Generic;
using System.Linq;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// Tracks a drag selection as two lists: visited column indexes and visited row indexes. Entry
    /// 0 is the mouse-down cell and the last entry is the current outer edge. The selection is the
    /// rectangle between first and last of each list.
    /// </summary>
    class MouseChooseHelper
    {
        protected MainWindow _MainFrm;
        protected CCellInfo _DownCellObj;
        protected CCellInfo _PreviousCellObj_Move;
        private List<int> _HorozCellsColumnIndex;
        private List<int> _VerticalCellsRowIndex;
        protected MouseChooseHelper(MainWindow mainFrm) 
        {
            _MainFrm = mainFrm;
            _HorozCellsColumnIndex = new List<int>();
            _VerticalCellsRowIndex = new List<int>();
        }
        /// <summary>
        /// The index lists are private and never cleared, so each drag needs a new helper from this
        /// factory. A reused helper would keep the old anchor at entry 0.
        /// </summary>
        public static MouseChooseHelper MouseHelperFactory(MainWindow mainFrm)
        {
            if (mainFrm.tabItem_Advance.IsSelected)
            {
                return new MouseChooseHelper_AbNormal(mainFrm);
            }
            else
            {
                return new MouseChooseHelper_Normal(mainFrm);
            }
        }

        #region 这两个方法根据是否是异形表格,重写不重写
        /// <summary>
        /// Must run before MouseMove or MouseUp. It seeds both lists with the anchor cell, and
        /// MouseUp on empty lists throws ArgumentOutOfRangeException.
        /// </summary>
        public virtual void MouseDown(CCellInfo cellObj,bool clearFlag)
        {
            _DownCellObj = cellObj;
            _MainFrm.DrawBackground(cellObj, clearFlag);
            _HorozCellsColumnIndex.Add(cellObj.ColumnIndex);
            _VerticalCellsRowIndex.Add(cellObj.RowIndex);
        }
        public virtual List<CCellInfo> MouseUp()
        {
            // The order of entries may run backwards. For example, rows [3,2] and columns [1,4]
            // give rows 2..3 and columns 1..4, which is 8 cells returned row by row. Every row in
            // that range must have at least collastIndex+1 cells.
            int StartRowIndex = _VerticalCellsRowIndex[0];
            int EndRowIndex = _VerticalCellsRowIndex[_VerticalCellsRowIndex.Count - 1];
            int StartColumnIndex = _HorozCellsColumnIndex[0];
            int EndColumnIndex = _HorozCellsColumnIndex[_HorozCellsColumnIndex.Count - 1];
            int rowfristIndex = StartRowIndex <= EndRowIndex ? StartRowIndex : EndRowIndex;
            int rowlastIndex = StartRowIndex > EndRowIndex ? StartRowIndex : EndRowIndex;
            int colfristIndex = StartColumnIndex <= EndColumnIndex ? StartColumnIndex : EndColumnIndex;
            int collastIndex = StartColumnIndex > EndColumnIndex ? StartColumnIndex : EndColumnIndex;
            List<CCellInfo> cellObjsList = new List<CCellInfo>();
            for (int iRowIndex = rowfristIndex; iRowIndex <= rowlastIndex; iRowIndex++)
            {
                for (int iColumnIndex = colfristIndex; iColumnIndex <= collastIndex; iColumnIndex++)
                {
                    CCellInfo cell = _MainFrm._TableParm.RowList[iRowIndex].CellsList[iColumnIndex];
                    cellObjsList.Add(cell);
                }
            }
            return cellObjsList;
        }
        #endregion

        //鼠标移动选择Cell
        public virtual void MouseMove(CCellInfo cellObj)
        {
            // The first move after mouse-down is measured against the anchor. Later moves are
            // measured against the previous move cell.
            if (_PreviousCellObj_Move == null)
            {
                // This is a reference comparison, so hovering over the anchor itself changes
                // nothing.
                if (cellObj == _DownCellObj)
                    return;
                bool isNotHorizAndVertical = CheckIsNotHorizAndVertical(_DownCellObj, cellObj);
                if (isNotHorizAndVertical)
                {
                    // A diagonal first move is snapped to the anchor's row at the new column, so
                    // the first extension is horizontal. If the table has no columns, no snap
                    // happens and the move extends both ways.
                    cellObj = _DownCellObj.Row.CellsList[cellObj.ColumnIndex];
                }
                // Moving on from the anchor paints and records every cell up to the new one.
                _PreviousCellObj_Move = _DownCellObj;
                MoveToCell(cellObj);
                _PreviousCellObj_Move = cellObj;
            }
            else
            {
                if (cellObj == _PreviousCellObj_Move)
                    return;
                MoveToCell(cellObj);
                _PreviousCellObj_Move = cellObj;
            }
        }
        /// <summary>
        /// Forward means the new cell's index is not recorded yet: new cells are painted and their
        /// indexes appended. Otherwise the rows or columns recorded after the new cell's are
        /// unpainted and their entries dropped. Exceptions are only traced, so the lists can be
        /// left partly updated.
        /// </summary>
        protected virtual void MoveToCell(CCellInfo cellObj)
        {
            try
            {
                CellMoveDirection MoveDirection = GetCellMoveDirection(_PreviousCellObj_Move, cellObj);
                bool isMoveForward = CheckMoveForward(cellObj,MoveDirection);
                if (isMoveForward) 
                {
                    List<CCellInfo> cellsList = GetNewsCells(MoveDirection, cellObj);
                    foreach (CCellInfo cell in cellsList)
                    {
                        _MainFrm.DrawBackground(cell, false);
                        // The Contains checks keep every index unique. That lets a retreat find
                        // the new cell's index and cut the list there.
                        if (!_HorozCellsColumnIndex.Contains(cell.ColumnIndex))
                        {
                            _HorozCellsColumnIndex.Add(cell.ColumnIndex);
                        }
                        if (!_VerticalCellsRowIndex.Contains(cell.RowIndex))
                        {
                            _VerticalCellsRowIndex.Add(cell.RowIndex);
                        }
                    }
                }
                else
                {
                    List<CCellInfo> cellsList = GetDeleteCells(MoveDirection, cellObj);
                    foreach (CCellInfo cell in cellsList)
                    {
                        _MainFrm.RemoveBackGroud(cell);
                    }
                    if (MoveDirection == CellMoveDirection.Horizen)
                    {
                        // Keeps the entries up to the new cell's column, which is recorded once.
                        _HorozCellsColumnIndex = _HorozCellsColumnIndex.GetRange(0, _HorozCellsColumnIndex.IndexOf(cellObj.ColumnIndex) + 1);
                    }
                    else if (MoveDirection == CellMoveDirection.Vertical)
                    {
                        _VerticalCellsRowIndex = _VerticalCellsRowIndex.GetRange(0, _VerticalCellsRowIndex.IndexOf(cellObj.RowIndex) + 1);
                    }
                    else
                    {
                        _HorozCellsColumnIndex = _HorozCellsColumnIndex.GetRange(0, _HorozCellsColumnIndex.IndexOf(cellObj.ColumnIndex) + 1);
                        _VerticalCellsRowIndex = _VerticalCellsRowIndex.GetRange(0, _VerticalCellsRowIndex.IndexOf(cellObj.RowIndex) + 1);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.TraceError(ex.Message + "," + ex.StackTrace);
            }
        }
        /// <summary>
        /// Returns the cells beyond the new cell: every column recorded after its column across
        /// all selected rows, and/or every row recorded after its row across all selected columns.
        /// </summary>
        protected virtual List<CCellInfo> GetDeleteCells(CellMoveDirection moveDirection,CCellInfo cellObj)
        {
            List<CCellInfo> deleteList = new List<CCellInfo>();

            int startColumnIndex = _HorozCellsColumnIndex[0];
            int endColumnIndex = _HorozCellsColumnIndex[_HorozCellsColumnIndex.Count - 1];
            int colfristIndex = startColumnIndex < endColumnIndex ? startColumnIndex : endColumnIndex;
            int collastIndex = startColumnIndex < endColumnIndex ? endColumnIndex : startColumnIndex;

            int startRowIndex = _VerticalCellsRowIndex[0];
            int endRowIndex = _VerticalCellsRowIndex[_VerticalCellsRowIndex.Count - 1];
            int rowfristIndex = startRowIndex < endRowIndex ? startRowIndex : endRowIndex;
            int rowlastIndex = startRowIndex < endRowIndex ? endRowIndex : startRowIndex; 
            if (moveDirection == CellMoveDirection.Horizen)//横向走
            {
                if (colfristIndex == collastIndex)
                {
                    // This is only traced. No column is recorded after the new cell's, so none is
                    // returned.
                    Utility.TraceError("GetDeleteCells.Ishorz is true,however startColumnIndex == endColumnIndex");
                } 
                int cellIndex_First = cellObj.ColumnIndex;
                for (int j = rowfristIndex; j <= rowlastIndex; j++)
                {
                    foreach (int cellColumnIndex_Last in _HorozCellsColumnIndex.Skip(_HorozCellsColumnIndex.IndexOf(cellIndex_First) + 1))
                    {
                        var cell = _MainFrm._TableParm.RowList[j].CellsList[cellColumnIndex_Last];
                        deleteList.Add(cell);
                    }
                }
            }
            else if(moveDirection == CellMoveDirection.Vertical)//纵向走
            {
                if (rowfristIndex == rowlastIndex)
                {
                    Utility.TraceError("GetDeleteCells.Ishorz is false,however startRowIndex == endRowIndex");
                } 
               
                int rowIndex_First = cellObj.RowIndex;
                foreach (int rowIndex_Last in _VerticalCellsRowIndex.Skip(_VerticalCellsRowIndex.IndexOf(rowIndex_First) + 1))
                {
                    for (int j = colfristIndex; j <= collastIndex; j++)
                    {
                        var cell = _MainFrm._TableParm.RowList[rowIndex_Last].CellsList[j];
                        deleteList.Add(cell);
                    }
                }
            }
            else//两向都走
            {
                // In the Both case the corner cells (dropped rows by dropped columns) are added by
                // both loops, so they are returned twice.
                int rowIndex_First = cellObj.RowIndex;
                foreach (int rowIndex_Last in _VerticalCellsRowIndex.Skip(_VerticalCellsRowIndex.IndexOf(rowIndex_First) + 1))
                {
                    for (int j = colfristIndex; j <= collastIndex; j++)
                    {
                        var cell = _MainFrm._TableParm.RowList[rowIndex_Last].CellsList[j];
                        deleteList.Add(cell);
                    }
                }
                int cellColumnIndex_First = cellObj.ColumnIndex;
                for (int j = rowfristIndex; j <= rowlastIndex; j++)
                {
                    foreach (int cellColumnIndex_Last in _HorozCellsColumnIndex.Skip(_HorozCellsColumnIndex.IndexOf(cellColumnIndex_First) + 1))
                    {
                        var cell = _MainFrm._TableParm.RowList[j].CellsList[cellColumnIndex_Last];
                        deleteList.Add(cell);
                    }
                }
            }
            return deleteList;
        }

        /// <summary>
        /// 获得新添加的CellList
        /// </summary>
        /// <param name="moveDirection"></param>
        /// <param name="cellObj"></param>
        /// <returns></returns>
        protected virtual List<CCellInfo> GetNewsCells(CellMoveDirection moveDirection, CCellInfo cellObj)
        {
            try
            {
                List<CCellInfo> newCellsList = new List<CCellInfo>(); 
                int startColumnIndex = _HorozCellsColumnIndex[0];
                int endColumnIndex = _HorozCellsColumnIndex[_HorozCellsColumnIndex.Count - 1];
                int colfristIndex = startColumnIndex < endColumnIndex ? startColumnIndex : endColumnIndex;
                int collastIndex = startColumnIndex < endColumnIndex ? endColumnIndex : startColumnIndex;

                int startRowIndex = _VerticalCellsRowIndex[0];
                int endRowIndex = _VerticalCellsRowIndex[_VerticalCellsRowIndex.Count - 1];
                int rowfristIndex = startRowIndex < endRowIndex ? startRowIndex : endRowIndex;
                int rowlastIndex = startRowIndex < endRowIndex ? endRowIndex : startRowIndex; 
                // Cells between the last recorded column endColumnIndex and the new column,
                // excluding endColumnIndex, for every selected row, walked outward from
                // endColumnIndex so the new column is recorded last. With endColumnIndex=3 and a
                // new column of 5 they are 4,5. With a new column of 1, 2,1.
                if (moveDirection == CellMoveDirection.Horizen)
                {
                    int cellColumnIndex = cellObj.ColumnIndex;
                    //横向走,则增加的每一行的cell1
                    for (int j = rowfristIndex; j <= rowlastIndex; j++)
                    {
                        int step = cellColumnIndex > endColumnIndex ? 1 : -1;
                        for (int i = endColumnIndex + step; i != cellColumnIndex + step; i += step)
                        {
                            CCellInfo cell = _MainFrm._TableParm.RowList[j].CellsList[i];
                            newCellsList.Add(cell);
                        }
                    }
                }
                else if (moveDirection == CellMoveDirection.Vertical)
                {
                    // Same rule for rows against the last recorded row endRowIndex. With
                    // endRowIndex=2 and a new row of 4 they are 3,4. With a new row of 0, 1,0.
                    int rowIndex = cellObj.RowIndex;
                    //纵向走,则增加的每一列的cell
                    for (int j = colfristIndex; j <= collastIndex; j++)
                    {
                        int step = rowIndex > endRowIndex ? 1 : -1;
                        for (int i = endRowIndex + step; i != rowIndex + step; i += step)
                        {
                            CCellInfo cell = _MainFrm._TableParm.RowList[i].CellsList[j];
                            newCellsList.Add(cell);
                        }
                    }
                }
                else
                {
                    // The new columns, walked outward from endColumnIndex, over the current row
                    // span, plus the new rows, walked outward from endRowIndex, over the column
                    // span widened to the new column. For example, columns 1..2, rows 1..2 and a
                    // new cell at (4,4) give columns 3,4 across rows 1..2 plus rows 3,4 across
                    // columns 1..4.
                    int CellColumnIndex = cellObj.ColumnIndex;
                    int rowIndex = cellObj.RowIndex;
                    colfristIndex = colfristIndex < CellColumnIndex ? colfristIndex : CellColumnIndex;
                    collastIndex = collastIndex > CellColumnIndex ? collastIndex : CellColumnIndex;
                    int columnStep = CellColumnIndex > endColumnIndex ? 1 : -1;
                    int rowStep = rowIndex > endRowIndex ? 1 : -1;
                    for (int j = rowfristIndex; j <= rowlastIndex; j++)
                    {
                        for (int i = endColumnIndex + columnStep; i != CellColumnIndex + columnStep; i += columnStep)
                        {
                            CCellInfo cell = _MainFrm._TableParm.RowList[j].CellsList[i];
                            newCellsList.Add(cell);
                        }
                    }
                    for (int i = endRowIndex + rowStep; i != rowIndex + rowStep; i += rowStep)
                    {
                        for (int j = colfristIndex; j <= collastIndex; j++)
                        {
                            CCellInfo cell = _MainFrm._TableParm.RowList[i].CellsList[j];
                            newCellsList.Add(cell);
                        }
                    }
                }
                return newCellsList;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// True only when both row and column differ. Always false when the table's ColumnList is
        /// null or empty.
        /// </summary>
        protected bool CheckIsNotHorizAndVertical(CCellInfo previousCell, CCellInfo newCell) 
        {
            if (previousCell.Row.Table.ColumnList != null
                && previousCell.Row.Table.ColumnList.Count != 0)
            {
                int previousCell_RowIndex = previousCell.RowIndex;
                int previousCell_ColumnIndex = previousCell.ColumnIndex;

                int newCell_RowIndex = newCell.RowIndex;
                int newCell_ColumnIndex = newCell.ColumnIndex;
                if (previousCell_RowIndex != newCell_RowIndex && previousCell_ColumnIndex != newCell_ColumnIndex)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Rows are checked first, so the same row, including the same cell, gives Horizen. Only
        /// then does the same column give Vertical, and anything else gives Both.
        /// </summary>
        protected CellMoveDirection GetCellMoveDirection(CCellInfo previousCell, CCellInfo newCell) 
        {
            int previousCell_RowIndex = previousCell.RowIndex;
            int previousCell_ColumnIndex = previousCell.ColumnIndex;

            int newCell_RowIndex = newCell.RowIndex;
            int newCell_ColumnIndex = newCell.ColumnIndex;
            if (newCell_RowIndex == previousCell_RowIndex)
            {
                return CellMoveDirection.Horizen;
            }
            else if (newCell_ColumnIndex == previousCell_ColumnIndex)
            {
                return CellMoveDirection.Vertical;
            }
            else
            {
                return CellMoveDirection.Both;
            }
        }
        protected virtual bool CheckMoveForward(CCellInfo newCell,CellMoveDirection moveDirection) 
        {
            bool isForward  = false;
            if (moveDirection == CellMoveDirection.Horizen)
            {
                isForward = !_HorozCellsColumnIndex.Contains(newCell.ColumnIndex);
            }
            else if (moveDirection == CellMoveDirection.Vertical)
            {
                isForward = !_VerticalCellsRowIndex.Contains(newCell.RowIndex);
            }
            else
            {
                // For Both, a new row or a new column is enough: the selection grows that way.
                // Only when both are already recorded does the move count as a retreat.
                isForward = !_HorozCellsColumnIndex.Contains(newCell.ColumnIndex) || !_VerticalCellsRowIndex.Contains(newCell.RowIndex);
            }
            return isForward;
        }
    }

    class MouseChooseHelper_Normal : MouseChooseHelper
    {
        public MouseChooseHelper_Normal(MainWindow mainWindow):base(mainWindow)
        {
        }
    }
}
