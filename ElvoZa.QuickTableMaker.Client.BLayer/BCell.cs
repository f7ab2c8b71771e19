/*
 * Wraps one table cell and edits it in place. It reads the cell's position in its row and in the
 * table's row list to answer boundary questions, and it adds and removes paired link records
 * between neighbouring cells. It also changes the widths and running right edges (CellWidthTo) of
 * the cell and the cells after it, and deletes or plans splits of cells. Each BCell is a
 * short-lived operator over a shared CCellInfo. All changes land in that cell, its row's CellsList
 * and the table's lists, so ColumnIndex must match the cell's position in CellsList for the index
 * arithmetic here to hold. Rendering, and splitting by a count, are handed to the object that
 * BBaseCell.CellFactory returns for the cell.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    /// <summary>
    /// BCell Class
    /// </summary>
    public class BCell
    {
        /// <summary>
        /// The cell every member reads and changes. It is set once by the constructor and is never
        /// null-checked, so every member assumes a cell that has a Row, and a Row.Table.
        /// </summary>
        private CCellInfo _CellObj;

        #region Property

        /// <summary>
        /// The four link flags each ask CheckCellIsLinked whether the cell's LinkList holds a
        /// record of that type; a null or empty list gives false.
        /// </summary>
        public bool IsTopLink
        {
            get { return CheckCellIsLinked(CLinkType.TopLink); }
        }

        public bool IsDownLink
        {
            get { return CheckCellIsLinked(CLinkType.DownLink); }
        }

        public bool IsLeftLink
        {
            get { return CheckCellIsLinked(CLinkType.LeftLink); }
        }

        public bool IsRightLink
        {
            get { return CheckCellIsLinked(CLinkType.RightLink); }
        }

        public bool IsLastCell
        {
            // True when ColumnIndex + 1 equals the row's cell count, e.g. index 3 in a row of 4
            // cells; a single-cell row is both first and last.
            get { return (_CellObj.Row.CellsList.Count == _CellObj.ColumnIndex + 1); }
        }

        public bool IsFirstCell
        {
            get { return _CellObj.ColumnIndex == 0; }
        }

        public CCellInfo PreviouCell
        {
            // Null for the first cell; otherwise the entry one position to the left, looked up by
            // ColumnIndex rather than by searching the list.
            get { return this.IsFirstCell ? null : this._CellObj.Row.CellsList[this._CellObj.ColumnIndex - 1]; }
        }

        public CCellInfo NextCell
        {
            // Null for the last cell; otherwise the entry one position to the right, again found
            // by ColumnIndex.
            get { return this.IsLastCell ? null : this._CellObj.Row.CellsList[this._CellObj.ColumnIndex + 1]; }
        }

        #endregion Property

        /// <summary>
        /// Initializes a new instance of the BCell class.
        /// </summary>
        public BCell(CCellInfo cellObj)
        {
            _CellObj = cellObj;
        }

        public List<CCellInfo> RenderCellList(CCellInfo endCellObj)
        {
            // Rendering is left to whichever BBaseCell implementation the factory returns for this
            // cell; BCell itself only forwards the end cell and the result.
            BBaseCell cls = BBaseCell.CellFactory(_CellObj);

            return cls.RenderCellList(endCellObj);
        }

        /// <summary>
        /// Undo adding arrow link cell for current cell.
        /// </summary>
        /// <param name="linkType"></param>
        public void RemoveLink(CLinkType linkType)
        {
            try
            {
                // A cell with no links has nothing to undo, so the call is a silent no-op.
                if (this._CellObj.LinkList == null || this._CellObj.LinkList.Count == 0)
                    return;

                CLinkCell lnObj = null;

                // The loop does not stop at a match, so when several records share the type, the
                // last one found is the one removed.
                foreach (CLinkCell lk in _CellObj.LinkList)
                {
                    if (lk.Type == linkType)
                    {
                        lnObj = lk;
                    }
                }

                if (lnObj == null)
                    return;

                // The found record reaches its neighbour's record through PaireLinkCell, which
                // AddLinker sets; the removal itself is done by BLinkCell.DeleteLinkCell.
                BLinkCell oLink = new BLinkCell(lnObj);
                oLink.DeleteLinkCell();
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception whose message is prefixed with the
                // method name; the original exception is not attached as the inner exception.
                throw new Exception("RemoveLink: " + e.Message);
            }
        }

        public bool CheckCellIsLinked(CLinkType linkType)
        {
            List<CLinkCell> LinkList;
            try
            {
                LinkList = _CellObj.LinkList;

                // Null and empty lists count as "not linked" rather than failing.
                if (LinkList == null || LinkList.Count == 0)
                    return false;

                return LinkList.Exists(lk => lk.Type == linkType);
            }
            catch (Exception e)
            {
                throw new Exception("CheckCellIsLinked: " + e.Message);
            }
        }

        /// <summary>
        /// add linker between current selected cell and the neighbor cell.
        /// </summary>
        /// <param name="linkType"></param>
        /// <returns></returns>
        public List<CLinkCell> AddLinker(CLinkType linkType)
        {
            try
            {
                // Returns an empty list whenever no link is made. Otherwise it returns exactly two
                // records: this cell's record first, then the neighbour's.
                List<CLinkCell> linkCellObjs = new List<CLinkCell>();

                int rowIndex = _CellObj.Row.Index;
                int cellIndex = _CellObj.ColumnIndex;

                // the cell in the first row cannot link upward.
                if (rowIndex == 0 && linkType == CLinkType.TopLink)
                {
                    return linkCellObjs;
                }
                // the cell in the last row cannot link downward.
                if (rowIndex == _CellObj.Row.Table.RowList.Count - 1 && linkType == CLinkType.DownLink)
                {
                    return linkCellObjs;
                }
                // The first column has no left neighbour, so left and upper-left links are
                // refused.
                if (cellIndex == 0 && (linkType == CLinkType.LeftLink || linkType== CLinkType.UpLeftLink))
                {
                    return linkCellObjs;
                }
                // The last column has no right neighbour, so a right link is refused here rather
                // than failing on the index lookup below.
                if (cellIndex == _CellObj.Row.CellsList.Count - 1 && (linkType == CLinkType.RightLink || linkType == CLinkType.RightLink))
                {
                    return linkCellObjs;
                }

                CRowInfo currentRow = this._CellObj.Row;

                CCellInfo ddestCell = null;
                // Only the four direct directions have a case below. For any other type, ddestCell
                // stays null and an empty list is returned.
                CLinkType paireLinkType = CLinkType.DownLink;

                switch (linkType)
                {
                    // add arrow link to the below cell  this cell --> (arrow) other cell.
                    case CLinkType.DownLink:
                        CRowInfo belowRow = currentRow.Table.RowList[currentRow.Index + 1];
                        BRow operrow = new BRow(belowRow);

                        // Vertical neighbours are found by physical position rather than by index,
                        // because rows can hold different numbers of cells. The lower row is asked
                        // for the cell matching this cell's physical width and right edge.
                        ddestCell = operrow.GetCellInRow_Phy(this._CellObj.Width_Physical, this._CellObj.CellWidthTo_Physical);
                        // The neighbour's record faces back toward this cell, so a downward link
                        // here is stored as a top link on the cell below.
                        paireLinkType = CLinkType.TopLink;
                        break;
                    // add arrow link to the left cell this cell <-- (arrow) other cell.
                    case CLinkType.LeftLink:
                        ddestCell = this._CellObj.Row.CellsList[this._CellObj.ColumnIndex - 1];
                        paireLinkType = CLinkType.RightLink;
                        break;

                    // add arrow link to the right cell this cell ---> (arrow) other cell.
                    case CLinkType.RightLink:
                        ddestCell = this._CellObj.Row.CellsList[this._CellObj.ColumnIndex + 1];
                        paireLinkType = CLinkType.LeftLink;
                        break;

                    // add arrow link to the above cell this cell <-- (arrow) other cell.
                    case CLinkType.TopLink:
                        CRowInfo aboveRow = currentRow.Table.RowList[currentRow.Index - 1];
                        BRow operAboveRow = new BRow(aboveRow);

                        // Same lookup as the downward case, but against the row above; a top link
                        // here is stored as a down link on that cell.
                        ddestCell = operAboveRow.GetCellInRow_Phy(this._CellObj.Width_Physical, this._CellObj.CellWidthTo_Physical);
                        paireLinkType = CLinkType.DownLink;
                        break;
                }

                // No matching cell in the other row means no link is made.
                if (ddestCell == null)
                {
                    return linkCellObjs;
                }

                // Each side gets a record that names the other cell and the direction as seen from
                // that side. The two records point at each other through PaireLinkCell.
                CLinkCell LinkCellObj = new CLinkCell()
                {
                    Cell = ddestCell,
                    Type = paireLinkType
                };

                CLinkCell pairedCellObj = new CLinkCell()
                {
                    Cell = this._CellObj,
                    Type = linkType
                };

                LinkCellObj.PaireLinkCell = pairedCellObj;

                pairedCellObj.PaireLinkCell = LinkCellObj;

                // Both cells' LinkLists must already exist here. Nothing checks for an existing
                // link, so calling again for the same direction adds a second pair.
                _CellObj.LinkList.Add(pairedCellObj);

                ddestCell.LinkList.Add(LinkCellObj);

                // The table keeps a flat list of every link record; both halves of the pair are
                // registered there, in the same order as they are returned.
                currentRow.Table.LinkCellList.Add(pairedCellObj);
                currentRow.Table.LinkCellList.Add(LinkCellObj);

                linkCellObjs.Add(pairedCellObj);
                linkCellObjs.Add(LinkCellObj);

                return linkCellObjs;
            }
            catch (Exception e)
            {
                throw new Exception("AddLinker: " + e.Message);
            }
        }

        /// <summary>
        /// clear current cell.
        /// </summary>
        public void DeleteCell()
        {
            try
            {
                int oriColumIndex = _CellObj.ColumnIndex;

                // Whether the removed cell was last decides which neighbour absorbs its width.
                bool deletedCellIsLast = oriColumIndex == _CellObj.Row.CellsList.Count - 1;

                // Removal comes first, so the indices used below refer to the shortened list.
                _CellObj.Row.CellsList.Remove(_CellObj);

                if (deletedCellIsLast)
                {
                    // A last cell's width goes to its left neighbour, which also takes over its
                    // right edge, so the row keeps its total width. For example, cells of width 20
                    // and 30 ending at 20 and 50 become one cell of width 50 ending at 50.
                    _CellObj.Row.CellsList[oriColumIndex - 1].Width_Physical += _CellObj.Width_Physical;
                    _CellObj.Row.CellsList[oriColumIndex - 1].Width_Point += _CellObj.Width_Point;
                    _CellObj.Row.CellsList[oriColumIndex - 1].CellWidthTo_Physical = _CellObj.CellWidthTo_Physical;
                    _CellObj.Row.CellsList[oriColumIndex - 1].CellWidthTo_Point = _CellObj.CellWidthTo_Point;
                }
                else
                {
                    // Otherwise each later cell's ColumnIndex drops by one, and the cell now at
                    // the removed index takes the removed width. Its right edge stays as it was,
                    // because it already ended beyond the gap. Links on the removed cell are not
                    // touched here.
                    foreach (CCellInfo cell in _CellObj.Row.CellsList)
                    {
                        if (cell.ColumnIndex > oriColumIndex)
                        {
                            cell.ColumnIndex -= 1;

                            if (cell.ColumnIndex == oriColumIndex)
                            {
                                cell.Width_Physical += _CellObj.Width_Physical;
                                cell.Width_Point += _CellObj.Width_Point;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("DeleteCell: " + e.Message);
            }
        }

        /// <summary>
        /// check if the width value is valid.
        /// </summary>
        /// <param name="widthToPhy"></param>
        /// <returns></returns>
        public bool CheckCellWidthTo(double widthToPhy)
        {
            // A proposed right edge must be positive and must lie strictly between the left
            // neighbour's right edge and the right neighbour's right edge.
            if (widthToPhy <= 0)
            {
                return false;
            }

            if (this.IsLastCell)
            {
                // For the last cell only the left bound applies, and none applies when it is also
                // the first cell. For example, with a left edge of 40, the value 41 passes but 40
                // does not.
                if (!this.IsFirstCell && this.PreviouCell.CellWidthTo_Physical >= widthToPhy)
                {
                    return false;
                }

                return true;
            }
            else if (this.IsFirstCell)
            {
                // For a first cell that is not last, only the right bound applies. For example,
                // with the next edge at 60, the value 59.9 passes but 60 does not.
                if (this.NextCell.CellWidthTo_Physical <= widthToPhy)
                {
                    return false;
                }

                return true;
            }
            else
            {
                // For a middle cell both bounds apply and both are strict, e.g. with neighbouring
                // edges at 40 and 60, only 40 < x < 60 passes.
                if (this.PreviouCell.CellWidthTo_Physical < widthToPhy && widthToPhy < this.NextCell.CellWidthTo_Physical)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Changes the cell's character count by gapCount, which may be negative. The width change
        /// is gapCount times the value CharacterSizeHelper.GetFontSize returns for the font, and
        /// its point value comes from ConvertMMToPix. The cell then grows, and the edges of the
        /// cells after it shift.
        /// </summary>
        public void AdjustCellCharacterCount(int gapCount, string fontType)
        {
            // adjust character count.
            _CellObj.CharacterCount += gapCount;

            //  calculate the width for new character count.
            double gapWidth = gapCount * CharacterSizeHelper.GetFontSize(fontType);
            double gapWidthPoint = MetricHelper._MetricHelper.ConvertMMToPix(gapWidth);

            AdjustCellWidth_FollowingWidthTo(gapWidth, gapWidthPoint);
        }

        /// <summary>
        /// Widens this cell by the gap and moves the right edge of every later cell by the same
        /// amount, so the row grows instead of a neighbour shrinking. For example, with edges at
        /// 20, 50 and 80, a gap of 5 on the first cell gives 25, 55 and 85. Afterwards the table's
        /// AdjustRowWidthToMax is called, because this row's total width has changed.
        /// </summary>
        public void AdjustCellWidth_FollowingWidthTo(double gapWidth, double gapWidthPoint)
        {
            try
            {
                _CellObj.Width_Physical += gapWidth;
                _CellObj.Width_Point += gapWidthPoint;

                _CellObj.CellWidthTo_Physical += gapWidth;
                _CellObj.CellWidthTo_Point += gapWidthPoint;

                int index = _CellObj.ColumnIndex;

                // Later cells only move; their own widths stay the same.
                for (int count = index + 1; count < _CellObj.Row.CellsList.Count; count++)
                {
                    CCellInfo followingCell = _CellObj.Row.CellsList[count];
                    followingCell.CellWidthTo_Point += gapWidthPoint;
                    followingCell.CellWidthTo_Physical += gapWidth;
                }

                BTable operTable = new BTable(_CellObj.Row.Table);
                operTable.AdjustRowWidthToMax();
            }
            catch (Exception e)
            {
                throw new Exception("AdjustCellWidthTo: " + e.Message);
            }
        }

        /// <summary>
        /// Moves this cell's right edge by the gap. For a last cell, the last cell of every row and
        /// the table width all grow together, which keeps the rows equally wide. Otherwise the
        /// row's total is kept: this cell grows and the next cell shrinks by the same amount. For
        /// example, widths 20 and 30 with a gap of 5 become 25 and 25, and the next cell's edge
        /// stays at 50. The gap is not checked against the next cell's width here.
        /// </summary>
        public void AdjustCellWidthTo(double gapWidth, double gapWidthPoint)
        {
            try
            {
                if (IsLastCell)
                {
                    // current is the last cell in current row.
                    List<CRowInfo> rows = _CellObj.Row.Table.RowList;
                    foreach (CRowInfo row in rows)
                    {
                        // The loop reaches this cell too, as its row's last cell, so it is not
                        // changed again separately.
                        CCellInfo cell = row.CellsList[row.CellsList.Count - 1];
                        cell.Width_Physical += gapWidth;
                        cell.Width_Point += gapWidthPoint;
                        cell.CellWidthTo_Physical += gapWidth;
                        cell.CellWidthTo_Point += gapWidthPoint;
                    }

                    _CellObj.Row.Table.Width_Phsycal += gapWidth;
                    _CellObj.Row.Table.Width_Point += gapWidthPoint;
                }
                else
                {
                    _CellObj.Width_Physical += gapWidth;
                    _CellObj.Width_Point += gapWidthPoint;

                    _CellObj.CellWidthTo_Physical += gapWidth;
                    _CellObj.CellWidthTo_Point += gapWidthPoint;

                    // adjust the next cell .
                    CRowInfo row = _CellObj.Row;
                    int index = _CellObj.ColumnIndex + 1;
                    CCellInfo nextCell = row.CellsList[index];

                    nextCell.Width_Point -= gapWidthPoint;
                    nextCell.Width_Physical -= gapWidth;
                }
            }
            catch (Exception e)
            {
                throw new Exception("AdjustCellWidthTo: " + e.Message);
            }
        }

        /// <summary>
        /// True only when a right neighbour exists and has a top or down link; left and right links
        /// on that neighbour are ignored.
        /// </summary>
        public bool CheckNextCellIsLinked()
        {
            if (IsLastCell)
            {
                return false;
            }

            BCell nextCell = new BCell(this.NextCell);

            bool isTopLink = nextCell.IsTopLink;
            bool isDownLink = nextCell.IsDownLink;

            if (isTopLink || isDownLink)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs three checks in order and stops at the first one that refuses: the left neighbour's
        /// links, then the links of the cell at the same column index in the row below, then both
        /// of those together.
        /// </summary>
        internal bool CheckLinkTypeIsValid(CLinkType linkType)
        {
            try
            {
                // step 1 check left cell
                bool rtnflag = this.CheckLinkTypeIsValid_LeftCell(linkType);

                // step 2 check down cell
                if (rtnflag)
                {
                    rtnflag = this.CheckLinkTypeIsValid_DownCell(linkType);
                }

                // step 3 check both left cell and down cell
                if (rtnflag)
                {
                    rtnflag = CheckLinkTypeIsValid_Mix(linkType);
                }

                return rtnflag;
            }
            catch (Exception e)
            {
                throw new Exception("CheckLinkTypeIsValid: " + e.Message);
            }
        }

        /// <summary>
        /// Refuses link types that would clash with the links of the cell below. That cell is found
        /// by ColumnIndex, so the row below must have at least that many cells.
        /// </summary>
        private bool CheckLinkTypeIsValid_DownCell(CLinkType linkType)
        {
            int rowIndex = this._CellObj.Row.Index;
            List<CRowInfo> rowObjs = this._CellObj.Row.Table.RowList;

            bool isLastRow = rowIndex == rowObjs.Count - 1;

            // The last row has nothing below it, so every type passes.
            if (isLastRow)
            {
                return true;
            }

            CCellInfo DownCellObj = rowObjs[rowIndex + 1].CellsList[this._CellObj.ColumnIndex];

            BCell DownCell = new BCell(DownCellObj);

            bool IsLeftLink = DownCell.IsLeftLink;
            bool IsRightlink = DownCell.IsRightLink;
            bool IsDownLink = DownCell.IsDownLink;

            // down cell only has left link.
            if (IsLeftLink == true && IsDownLink == false)
            {
                if (linkType == CLinkType.DownLink || linkType == CLinkType.UpRightLink)
                {
                    return false;
                }

                return true;
            }
            // down cell only has right link.
            else if (IsRightlink == true && IsDownLink == false)
            {
                if (linkType == CLinkType.DownLink || linkType == CLinkType.UpLeftLink || linkType == CLinkType.LeftLink)
                {
                    return false;
                }

                return true;
            }
            // down cell has right and down link.
            else if (IsRightlink == true && IsDownLink == true)
            {
                if (linkType == CLinkType.DownLink || linkType == CLinkType.UpLeftLink)
                {
                    return false;
                }
                return true;
            }
            // down cell has the left and down link.
            else if (IsLeftLink == true && IsDownLink == true)
            {
                if (linkType == CLinkType.DownLink || linkType == CLinkType.UpRightLink)
                {
                    return false;
                }
                return true;
            }
            else if (IsDownLink == true && IsLeftLink == false && IsRightlink == false)
            {
                if (linkType == CLinkType.UpRightLink || linkType == CLinkType.UpLeftLink)
                {
                    return false;
                }
                return true;
            }
            else if (IsDownLink == false && IsLeftLink == false && IsRightlink == false)
            {
                if (linkType == CLinkType.UpLeftLink || linkType == CLinkType.UpRightLink)
                {
                    return false;
                }
                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Refuses link types that would clash with the left neighbour's links; a first-column cell
        /// has no left neighbour and always passes.
        /// </summary>
        private bool CheckLinkTypeIsValid_LeftCell(CLinkType linkType)
        {
            if (this.IsFirstCell)
            {
                return true;
            }

            int index = _CellObj.ColumnIndex;

            CCellInfo LeftCellObj = _CellObj.Row.CellsList[index - 1];

            BCell LeftCell = new BCell(LeftCellObj);
            bool IsDownLink = LeftCell.IsDownLink;
            bool IsLeftLink = LeftCell.IsLeftLink;
            bool IsRightlink = LeftCell.IsRightLink;
            bool IsTopLink = LeftCell.IsTopLink;

            // The branch order matters. A left cell with only a down link blocks left and
            // upper-left links. A left cell with a right link and no down link is tested next, and
            // it allows only left or right links.
            if (IsDownLink == true && IsLeftLink == false && IsRightlink == false)
            {
                if (linkType == CLinkType.LeftLink || linkType == CLinkType.UpLeftLink)
                {
                    return false;
                }

                return true;
            }
            else if (IsRightlink == true && IsDownLink == false)
            {
                if (linkType != CLinkType.LeftLink && linkType != CLinkType.RightLink)
                {
                    return false;
                }

                return true;
            }
            else if (IsLeftLink == true && IsDownLink == false)
            {
                if (linkType == CLinkType.UpLeftLink || linkType == CLinkType.LeftLink)
                {
                    return false;
                }

                return true;
            }
            else if (IsLeftLink == true && IsDownLink == true)
            {
                if (linkType == CLinkType.UpLeftLink || linkType == CLinkType.LeftLink)
                {
                    return false;
                }
                return true;
            }
            else if (IsLeftLink == false && IsRightlink == false && IsDownLink == false)
            {
                // A left cell with no left, right or down link refuses only an upper-left link.
                if (linkType == CLinkType.UpLeftLink)
                {
                    return false;
                }
                return true;
            }
            else
            {
                // A left cell with right and down links but no left link ends up here and passes;
                // that combination is judged by CheckLinkTypeIsValid_Mix.
                return true;
            }
        }

        /// <summary>
        /// Applies only when the left neighbour has both right and down links. In that case exactly
        /// one type is allowed: upper-right if the cell below has a right link, otherwise
        /// upper-left. In the last row or the first column, every type passes.
        /// </summary>
        private bool CheckLinkTypeIsValid_Mix(CLinkType linkType)
        {
            CCellInfo DownCellObj = this.RenderDownCell();

            if (DownCellObj == null)
            {
                return true;
            }

            BCell DownCell = new BCell(DownCellObj);

            if (this.IsFirstCell)
            {
                return true;
            }

            int index = _CellObj.ColumnIndex;

            CCellInfo LeftCellObj = _CellObj.Row.CellsList[index - 1];

            BCell LeftCell = new BCell(LeftCellObj);

            if (LeftCell.IsRightLink && LeftCell.IsDownLink)
            {
                if (DownCell.IsRightLink)
                {
                    if (linkType != CLinkType.UpRightLink)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    if (linkType != CLinkType.UpLeftLink)
                    {
                        return false;
                    }
                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns null in the last row; otherwise the cell with the same ColumnIndex in the next
        /// row, which assumes that row has at least as many cells.
        /// </summary>
        private CCellInfo RenderDownCell()
        {
            int rowIndex = this._CellObj.Row.Index;
            List<CRowInfo> rowObjs = this._CellObj.Row.Table.RowList;

            bool isLastRow = rowIndex == rowObjs.Count - 1;

            if (isLastRow)
            {
                return null;
            }

            return rowObjs[rowIndex + 1].CellsList[this._CellObj.ColumnIndex];
        }

        public void SplitCells_Column(int columnCount)
        {
            BBaseCell cls = BBaseCell.CellFactory(_CellObj);
            cls.SplitCells_Column(columnCount);
        }

        /// <summary>
        /// Builds, but does not insert, the cells that would replace this one when it is cut at the
        /// given right edges. The caller's list is changed in place: this cell's own edge is
        /// appended if it is missing, so the last piece ends where this cell did. The match uses
        /// exact double equality. Edges are used in list order and are not sorted, so callers must
        /// pass ascending values inside the cell. For example, with a previous edge of 20, this
        /// cell's edge at 60 and input [35, 50], the pieces have widths 15, 15 and 10 and end at
        /// 35, 50 and 60.
        /// </summary>
        public List<CCellInfo> SplitCells(List<double> widhtToList)
        {
            if (widhtToList == null || widhtToList.Count == 0)
                return null;

            // add the current cell's width-to value in the widthtolist.
            if (!widhtToList.Contains(_CellObj.CellWidthTo_Physical))
            {
                widhtToList.Add(_CellObj.CellWidthTo_Physical);
            }

            List<CCellInfo> cellList = new List<CCellInfo>();
            for (int count = 0; count < widhtToList.Count; count++)
            {
                double widthTo = widhtToList[count];

                double widthToPoint = MetricHelper._MetricHelper.ConvertMMToPix(widthTo);

                double width = 0;
                double wdPt = 0;

                if (count == 0)
                {
                    if (this.IsFirstCell)
                    {
                        width = widthTo;
                    }
                    else
                    {
                        // The first piece starts at the left neighbour's edge, or at 0 in the
                        // first column.
                        width = widthTo - PreviouCell.CellWidthTo_Physical;
                    }
                }
                else
                {
                    width = widhtToList[count] - widhtToList[count - 1];
                }

                wdPt = MetricHelper._MetricHelper.ConvertMMToPix(width);

                CCellInfo newCellInfo = new CCellInfo()
                {
                    CellWidthTo_Physical = widthTo,
                    CellWidthTo_Point = widthToPoint,
                    ColumnIndex = _CellObj.ColumnIndex + count,
                    Width_Physical = width,
                    Width_Point = wdPt,
                    RowIndex = _CellObj.Row.Index,
                    Row = _CellObj.Row
                };

                cellList.Add(newCellInfo);
            }

            return cellList;
        }

        /// <summary>
        /// Classifies the cell by row first, then by column, into one of nine positions. In a
        /// single-row table, row 0 wins, so the cell is reported as a first-row type. In a
        /// single-cell row it is reported as a first-column type.
        /// </summary>
        public CellType CheckCellType()
        {
            int currentRowIndex = this._CellObj.Row.Index;
            int currentColumIndex = this._CellObj.ColumnIndex;

            int maxRowIndex = this._CellObj.Row.Table.RowList.Count - 1;
            int maxColumnIndex = this._CellObj.Row.CellsList.Count - 1;

            if (currentRowIndex == 0)
            {
                if (currentColumIndex == 0)
                {
                    return CellType.FirstRow_FirstColumn;
                }
                else if (currentColumIndex == maxColumnIndex)
                {
                    return CellType.FirstRow_LastColumn;
                }
                else
                {
                    return CellType.FirstRow_MiddleColumn;
                }
            }
            else if (currentRowIndex == maxRowIndex)
            {
                if (currentColumIndex == 0)
                {
                    return CellType.LastRow_FirstColumn;
                }

                else if (currentColumIndex == maxColumnIndex)
                {
                    return CellType.LastRow_LastColumn;
                }
                else
                {
                    return CellType.LastRow_MiddleColumn;
                }
            }
            else
            {
                if (currentColumIndex == 0)
                {
                    return CellType.MiddleRow_FirstColumn;
                }

                else if (currentColumIndex == maxColumnIndex)
                {
                    return CellType.MiddleRow_LastColumn;
                }
                else
                {
                    return CellType.MiddleRow_MiddleColumn;
                }
            }
        }

        /// <summary>
        /// True when the cell's span, from the left neighbour's edge (0 in the first column) to its
        /// own edge, lies inside [start, end] with both ends inclusive. For example, a cell from 20
        /// to 50 fits in 20..50 but not in 25..60.
        /// </summary>
        public bool CheckCellWidthLayin(double startWidthToPhy, double endWidthToPhy)
        {
            double currentCellWdToPhy = this._CellObj.CellWidthTo_Physical;
            double preCellWdToPhy = this.IsFirstCell ? 0 : this.PreviouCell.CellWidthTo_Physical;

            if (preCellWdToPhy >= startWidthToPhy && currentCellWdToPhy <= endWidthToPhy)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps only the cells lying fully inside the range, each judged against its own row's
        /// left neighbour. A null or empty input gives null; when no cell fits, the result is an
        /// empty list.
        /// </summary>
        public static List<CCellInfo> RenderCells(double startWidthToPhy, double endWidthToPhy, List<CCellInfo> cellList)
        {
            if (cellList == null || cellList.Count == 0)
                return null;

            List<CCellInfo> rtnList = new List<CCellInfo>();
            foreach (CCellInfo cell in cellList)
            {
                BCell operCell = new BCell(cell);
                bool checkFlag = operCell.CheckCellWidthLayin(startWidthToPhy, endWidthToPhy);

                if (checkFlag)
                {
                    rtnList.Add(cell);
                }
            }

            return rtnList;
        }

        /// <summary>
        /// Copies the widths, edges, character count and both indices. Row is not assigned, so the
        /// copy is not attached to a row, and LinkList is not copied.
        /// </summary>
        public CCellInfo CloneCell()
        {
            return new CCellInfo
            {
                CellWidthTo_Physical = this._CellObj.CellWidthTo_Physical,
                CellWidthTo_Point = this._CellObj.CellWidthTo_Point,
                CharacterCount = this._CellObj.CharacterCount,
                ColumnIndex = this._CellObj.ColumnIndex,
                RowIndex = this._CellObj.RowIndex,
                Width_Physical = this._CellObj.Width_Physical,
                Width_Point = this._CellObj.Width_Point
            };
        }

        public void SplitCells_Row(int columnCount)
        {
            BBaseCell cls = BBaseCell.CellFactory(_CellObj);
            cls.SplitCells_Row(columnCount);
        }
    }
}
