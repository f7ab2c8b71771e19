/*
 * Wraps one CRowInfo and edits it together with its table: vertical geometry, row indices, links,
 * cloning, and splitting or merging through BBaseRow. Geometry is each row's height plus its RowTo
 * bottom edge, in physical and point units. Rows are addressed by position, so a row's Index must
 * equal its position in Table.RowList, and each column's CellsList is indexed the same way.
 * DeleteRow and AdjustRowIndex keep these in step. The height methods differ in which neighbours
 * they shift. CloneRow fills BCloneTable._OldNewCellDic, which link cloning later reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    public class BRow
    {
        CRowInfo _RowObj;
        /// <summary>
        /// Relies on Index matching the row's position in Table.RowList. PreviousRow and NextRow
        /// use the same rule to find neighbours.
        /// </summary>
        public bool IsLastRow
        {
            get
            {
                return _RowObj.Table.RowList.Count == _RowObj.Index + 1;
            }
        }

        public bool IsFirstRow
        {
            get
            {
                return _RowObj.Index == 0;
            }
        }

        public CRowInfo PreviousRow
        {
            get
            {
                if (IsFirstRow) return null;
                return _RowObj.Table.RowList[_RowObj.Index - 1];
            }

        }

        public CRowInfo NextRow
        {
            get
            {
                if (IsLastRow) return null;
                return _RowObj.Table.RowList[_RowObj.Index + 1];
            }
        }

        /// <summary>
        /// Builds a new list on every read, so callers can remove links from the cells while
        /// iterating over the result.
        /// </summary>
        public List<CLinkCell> LinkCellList
        {
            get
            {
                List<CLinkCell> result = new List<CLinkCell>();

                List<CCellInfo> allCellList = _RowObj.CellsList;
                foreach (var item in allCellList)
                {
                    List<CLinkCell> tempList = item.LinkList;
                    if (tempList != null && tempList.Count != 0)
                    {
                        result.AddRange(tempList);
                    }
                }

                return result;
            }
        }

        public BRow(CRowInfo rowObj)
        {
            _RowObj = rowObj;
        }

        /// <summary>
        /// Matches a cell's right edge in points by exact floating-point equality. Returns null
        /// when no cell edge equals the value.
        /// </summary>
        public CCellInfo GetCellInRow(double widthTo_Point)
        {
            List<CCellInfo> cellList = _RowObj.CellsList;
            foreach (var item in cellList)
            {
                if (item.CellWidthTo_Point == widthTo_Point)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Both the physical width and the physical right edge must equal the arguments exactly;
        /// otherwise the method returns null.
        /// </summary>
        public CCellInfo GetCellInRow_Phy(double widthPhy, double widhtToPhy)
        {
            List<CCellInfo> cellList = _RowObj.CellsList;
            foreach (var item in cellList)
            {
                if (item.CellWidthTo_Physical == widhtToPhy && item.Width_Physical == widthPhy)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes this row and keeps the table consistent. The order of steps matters because
        /// later steps still use this row's original Index.
        /// </summary>
        public void DeleteRow()
        {
            try
            {
                //调整其他行
                int tempIndex = _RowObj.Index + 1;
                // Rows below move up by this row's height. With a deleted height of 10, a
                // following row that ended at 40 now ends at 30.
                for (; tempIndex < _RowObj.Table.RowList.Count; tempIndex++)
                {
                    CRowInfo other = _RowObj.Table.RowList[tempIndex];
                    other.RowTo_Physical -= _RowObj.Height_Phsycal;
                    other.RowTo_Point -= _RowObj.Height_Point;
                }

                //维护Link.
                List<CLinkCell> linkList = LinkCellList;
                if (linkList != null && linkList.Count != 0)
                {
                    foreach (var item in linkList)
                    {
                        BLinkCell blink = new BLinkCell(item);
                        blink.DeleteLinkCell();
                    }
                }


                //维护每列的CellsList.
                tempIndex = _RowObj.Index + 1;
                // The loop starts past this row, so _RowObj.Index itself is unchanged and still
                // gives the position to remove below.
                for (; tempIndex < _RowObj.Table.RowList.Count; tempIndex++)
                {
                    BRow brow = new BRow(_RowObj.Table.RowList[tempIndex]);
                    brow.AdjustRowIndex(-1);
                }

                List<CRowInfo> rowList = _RowObj.Table.RowList;
                rowList.RemoveAt(_RowObj.Index);

                List<CColumnInfo> columnList = _RowObj.Table.ColumnList;
                if (_RowObj.Table.ColumnList != null && columnList.Count != 0)
                {
                    foreach (var item in columnList)
                    {
                        // Each column's CellsList is indexed by row position, so this row's cell
                        // sits at the same index in every column.
                        item.CellsList.RemoveAt(_RowObj.Index);
                    }
                }

                _RowObj.Table.RowList.Sort(new RowCompare());

                BTable table = new BTable(_RowObj.Table);
                //注意表格是否还有效
                table.CheckTableValid();
            }
            catch (Exception ex)
            {
                throw new Exception("DeleteRow: " + ex.Message);
            }
        }

        /// <summary>
        /// Moves the boundary between this row and the next: this row grows by the gap and the next
        /// row shrinks by the same amount. Rows after the next keep their RowTo. Example: a row of
        /// height 10 ending at 30, with a next row of height 8 ending at 38, and a gap of 2. This
        /// row becomes 12 ending at 32, and the next becomes 6, still ending at 38. The last row
        /// only grows.
        /// </summary>
        public void AdjustRowHeight(double gapHight, double gapHeightPoint)
        {
            try
            {
                _RowObj.Height_Phsycal += gapHight;
                _RowObj.Height_Point += gapHeightPoint;

                _RowObj.RowTo_Physical += gapHight;
                _RowObj.RowTo_Point += gapHeightPoint;

                bool lastRow = this.IsLastRow;
                if (lastRow)
                {
                    return;
                }

                List<CRowInfo> rowList = _RowObj.Table.RowList;
                CRowInfo next = rowList[_RowObj.Index + 1];
                next.Height_Phsycal -= gapHight;
                next.Height_Point -= gapHeightPoint;
            }
            catch (Exception ex)
            {
                throw new Exception("AdjustRowHeight: " + ex.Message);
            }
        }

        /// <summary>
        /// Shifts only this row's bottom edge. Its height and all other rows stay unchanged.
        /// </summary>
        public void AdjustRowHeight_InsertRowCaused(double gapHight, double gapHeightPoint)
        {
            try
            {
                _RowObj.RowTo_Physical += gapHight;
                _RowObj.RowTo_Point += gapHeightPoint;

            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Grows this row and pushes every following row down by the same gap. Their heights stay
        /// the same, so the table's total height changes by the gap.
        /// </summary>
        public void AdjustRowHeight_NoAjustOthers(double gapHight, double gapHeightPoint)
        {
            try
            {
                _RowObj.Height_Phsycal += gapHight;
                _RowObj.Height_Point += gapHeightPoint;

                _RowObj.RowTo_Physical += gapHight;
                _RowObj.RowTo_Point += gapHeightPoint;

                List<CRowInfo> rowList = _RowObj.Table.RowList;
                for (int j = _RowObj.Index + 1; j < rowList.Count; j++)
                {
                    CRowInfo followingRow = rowList[j];
                    followingRow.RowTo_Physical += gapHight;
                    followingRow.RowTo_Point += gapHeightPoint;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("AdjustRowHeight_NoAjustOthers: " + ex.Message);
            }
        }

        public void AdjustRowCharactCount(int gapCount, string fontType)
        {
            // The height change is gapCount times the font's vertical size. For example, 2 extra
            // characters at size 5 add 10 physical units, and MetricHelper converts that to the
            // point height.
            double vertCharacterSpace = CharacterSizeHelper.GetFontSize(fontType);

            double heightPhy = gapCount * vertCharacterSpace;
            double heightPoint = MetricHelper._MetricHelper.ConvertMMToPix(heightPhy);

            _RowObj.CharactCount += gapCount;

            AdjustRowHeight_NoAjustOthers(heightPhy, heightPoint);
        }

        /// <summary>
        /// Copies the row's measurements and clones every cell; the clone has no Table set. Each
        /// old cell is mapped to its clone in BCloneTable._OldNewCellDic. Dictionary.Add throws if
        /// the same cell is mapped twice without the map being cleared.
        /// </summary>
        public CRowInfo CloneRow()
        {
            try
            {
                CRowInfo newRowObj = new CRowInfo();
                newRowObj.CharactCount = _RowObj.CharactCount;
                newRowObj.Height_Phsycal = _RowObj.Height_Phsycal;
                newRowObj.Height_Point = _RowObj.Height_Point;
                newRowObj.Index = _RowObj.Index;
                newRowObj.RowTo_Physical = _RowObj.RowTo_Physical;
                newRowObj.RowTo_Point = _RowObj.RowTo_Point;

                newRowObj.CellsList = new List<CCellInfo>();

                foreach (var item in _RowObj.CellsList)
                {
                    BCell bcell = new BCell(item);
                    CCellInfo newCell = bcell.CloneCell();
                    newCell.Row = newRowObj;
                    newRowObj.CellsList.Add(newCell);

                    BCloneTable._OldNewCellDic.Add(item, newCell);
                }

                return newRowObj;
            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.Message + "," + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// A new bottom edge is valid only when it is positive and lies strictly between the
        /// previous row's bottom and the next row's bottom. With neighbours ending at 20 and 50,
        /// the value 30 is valid but 20 and 50 are not.
        /// </summary>
        public bool ValidateHeightTo(double heightTo)
        {
            if (heightTo <= 0d)
            {
                return false;
            }
            if (this.IsLastRow)
            {
                // The only row of a table has no previous row, so any positive height is valid.
                if (this.IsFirstRow || heightTo > PreviousRow.RowTo_Physical)
                {
                    return true;
                }
                return false;
            }
            else if (this.IsFirstRow)
            {
                if (heightTo < NextRow.RowTo_Physical)
                {
                    return true;
                }
                return false;
            }
            else if (heightTo > PreviousRow.RowTo_Physical && heightTo < NextRow.RowTo_Physical)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shifts the row index and every cell's RowIndex together, so cell coordinates stay in
        /// step with the row's position.
        /// </summary>
        public void AdjustRowIndex(int gapIndex)
        {
            _RowObj.Index += gapIndex;
            for (int i = 0; i < _RowObj.CellsList.Count; i++)
            {
                _RowObj.CellsList[i].RowIndex += gapIndex;
            }
        }

        public void CombineCellsToOne(List<CCellInfo> cellList)
        {
            if (cellList == null || cellList.Count == 0)
                return;

            // Merging and splitting are delegated to the BBaseRow variant that RowFactory returns
            // for this row.
            BBaseRow brow = BBaseRow.RowFactory(_RowObj);
            brow.CombineCellsToOne(cellList);
        }

        public void SplitRow(int rowCount)
        {
            BBaseRow brow = BBaseRow.RowFactory(_RowObj);
            brow.SplitRow(rowCount);
        }

        /// <summary>
        /// 使用该方法，调用前请确定tempOldRow有值，否则会抛异常。
        /// </summary>
        public void InitialRowCellsBasedOnCurrentRow(int rowIndex)
        {
            try
            {
                // The row at rowIndex keeps its own height and bounds, but its cells are replaced
                // by copies of this row's cell layout. The copies have the same columns, widths
                // and character counts, with Row and RowIndex pointing at the target row.
                CRowInfo tempOldRow = _RowObj.Table.RowList[rowIndex];
                List<CCellInfo> newCellList = new List<CCellInfo>();
                foreach (var item in _RowObj.CellsList)
                {
                    CCellInfo newCell = new CCellInfo();
                    newCell.Column = item.Column;
                    newCell.ColumnIndex = item.ColumnIndex;
                    newCell.Row = tempOldRow;
                    newCell.RowIndex = rowIndex;
                    newCell.CellWidthTo_Physical = item.CellWidthTo_Physical;
                    newCell.CellWidthTo_Point = item.CellWidthTo_Point;
                    newCell.Width_Physical = item.Width_Physical;
                    newCell.Width_Point = item.Width_Point;
                    newCell.CharacterCount = item.CharacterCount;
                    newCellList.Add(newCell);
                }
                tempOldRow.CellsList = newCellList;
            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.StackTrace);
                throw;
            }
        }

    }
}
