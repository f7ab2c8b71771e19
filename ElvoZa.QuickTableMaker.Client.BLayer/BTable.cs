/*
 * Edits and checks a table model held in one CTableInfo, which every method reads and changes in
 * place. MergeLinkedCell turns cell links into merged regions: it copies and prunes the stored
 * regions, adds one region per link pair through Step1RenderRoughtMergeCellList, and then
 * Step2FurtherDealMergeCells joins runs on rows and columns and builds rectangles where they meet.
 * ConvertUnNormalToTwoversion cuts cells onto a shared grid of edges and records merges that keep
 * the old shapes. Only after that does it build ColumnList through InitialColumnByRowCells. Row
 * insertion, column removal and width alignment work on the same lists, and CheckTableValid checks
 * the result afterwards, only tracing what it finds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    /// <summary>
    /// Works only through the CTableInfo given to the constructor; the helper objects BColumn,
    /// BRow, BCell and BMergeCell are created on the spot around single items for each use and are
    /// not kept.
    /// </summary>
    public class BTable
    {
        /// <summary>
        /// Set once by the constructor and never replaced, so all methods share the same rows,
        /// columns, link cells and merge regions. The constructor does not test it for null; only
        /// CheckTableValid does before use.
        /// </summary>
        private CTableInfo _TableInf = null;
        public BTable(CTableInfo tableInfo)
        {
            this._TableInf = tableInfo;
        }

        #region public functions

        /// <summary>
        /// Entry point for dropping columns under 2 physical units wide. It returns at once for a
        /// missing or empty ColumnList. Any exception is written to the event log with its message
        /// only and then swallowed, so a caller sees no failure even if only some columns were
        /// processed.
        /// </summary>
        public void RemoveColumnWhichWidthSmallerThan2ForWPS()
        {
            try
            {
                if ((_TableInf.ColumnList == null) || (_TableInf.ColumnList.Count == 0))
                    return;

                DoColumnWidthWork(_TableInf.ColumnList);
            }
            catch (Exception ex)
            {
                EventLogHelper.LogError("error occurred when RemoveColumnWhichWidthSmallerThan2ForWPS: " + ex.Message);
            }
        }

        /// <summary>
        /// Scans from the first column for one whose own width is below 2, hands that single column
        /// to BColumn.DeleteColumn_AdjustNextWidth and stops the scan. It then calls itself to
        /// rescan from index 0 rather than keep walking, so it never goes on with indexes taken
        /// before the change. The recursion ends on the first full pass that finds no column under
        /// 2, and each handled column adds one level of recursion.
        /// </summary>
        private void DoColumnWidthWork(List<CColumnInfo> columnList)
        {
            if ((columnList == null) || (columnList.Count == 0))
                return;

            bool deteleColumn = false;
            for (int i = 0; i < columnList.Count; i++)
            {
                CColumnInfo cc = columnList[i];
                // Width_Phy is the column's own width, not its right edge WidthTo_Phy;
                // InitialColumnByRowCells fills the two from a cell's Width_Physical and
                // CellWidthTo_Physical.
                double physicalWidth = cc.Width_Phy;
                if (physicalWidth < 2)
                {
                    deteleColumn = true;
                    
                    BColumn ccb = new BColumn(cc);
                    ccb.DeleteColumn_AdjustNextWidth();
                    break;
                }
            }

            // Only a pass that handled a column triggers another pass; for example, with widths
            // 10, 1.5, 30 the first pass hands over the column at index 1 and the second pass
            // starts again at index 0.
            if (!deteleColumn)
            {
                return;
            }
            else
            {
                DoColumnWidthWork(columnList);
            }
        }

        /// <summary>
        /// Makes every row end at the same right edge. The first pass finds the largest right edge
        /// of a row's last cell, in points and in physical units separately. The second pass moves
        /// the last cell of each row whose point edge falls short out to both maxima and recomputes
        /// its own widths. Fewer than two rows leaves nothing to align, and errors are traced and
        /// swallowed.
        /// </summary>
        public void AdjustRowWidthToMax()
        {
            try
            {
                if ((_TableInf.RowList == null) || (_TableInf.RowList.Count <= 1))
                    return;

                double maxPointWidth = 0;
                double maxPhysicalWidth = 0;
                foreach (CRowInfo rowObj in _TableInf.RowList)
                {
                    // CellWidthTo values are right edges measured from the table's left side, so
                    // the last cell's value is the row's width. A row with no cells makes count -
                    // 1 equal -1, and the resulting exception ends up in the catch below.
                    int count = rowObj.CellsList.Count;
                    double pointWidth = (rowObj.CellsList[count - 1]).CellWidthTo_Point;
                    double physicalWidth = (rowObj.CellsList[count - 1]).CellWidthTo_Physical;

                    // Both maxima start at 0 and are tracked independently, so they may come from
                    // different rows.
                    maxPointWidth = (maxPointWidth < pointWidth) ? pointWidth : maxPointWidth;
                    maxPhysicalWidth = (maxPhysicalWidth < physicalWidth) ? physicalWidth : maxPhysicalWidth;
                }

                foreach (CRowInfo rowObj in _TableInf.RowList)
                {
                    int count = rowObj.CellsList.Count;
                    CCellInfo cellObj = (rowObj.CellsList[count - 1]);
                    CCellInfo previousCellObj = ((rowObj.CellsList.Count > 1) ? rowObj.CellsList[count - 2] : null);
                    double pointWidth = cellObj.CellWidthTo_Point;
                    // Only the point edge decides whether a row is moved; the physical edge is
                    // updated with it, so a row whose point edge already equals the maximum keeps
                    // its physical edge unchanged.
                    if (pointWidth < maxPointWidth)
                    {
                        cellObj.CellWidthTo_Point = maxPointWidth;
                        // The own width is the new edge minus the previous cell's edge, or the
                        // edge itself for a row's only cell. Example: a maximum physical edge of
                        // 100 and a previous cell ending at 60 give CellWidthTo_Physical 100 and
                        // Width_Physical 40.
                        cellObj.Width_Point = (previousCellObj == null) ? cellObj.CellWidthTo_Point : cellObj.CellWidthTo_Point - previousCellObj.CellWidthTo_Point;

                        cellObj.CellWidthTo_Physical = maxPhysicalWidth;
                        cellObj.Width_Physical = (previousCellObj == null) ? cellObj.CellWidthTo_Physical : cellObj.CellWidthTo_Physical - previousCellObj.CellWidthTo_Physical;
                    }
                }
                // The table width follows the physical maximum even when no row needed moving; no
                // point width is set on the table here.
                _TableInf.Width_Phsycal = maxPhysicalWidth;
            }
            catch (Exception ex)
            {
                BUtility.TraceError(ex);
            }
        }

        /// <summary>
        /// Removes from the table's LinkCellList only the first link cell whose Type equals
        /// linkType. The return right after Remove matters, because continuing a foreach over a
        /// List that was just changed throws InvalidOperationException. Cells' own LinkList
        /// collections are not touched, and a missing or empty list is a no-op.
        /// </summary>
        public void RemoveLinkCell(CLinkType linkType)
        {
            if ((_TableInf.LinkCellList == null) || (_TableInf.LinkCellList.Count == 0))
                return;

            foreach (CLinkCell linkObj in _TableInf.LinkCellList)
            {
                if (linkObj.Type == linkType)
                {
                    _TableInf.LinkCellList.Remove(linkObj);
                    return;
                }
            }
        }

        /// <summary>
        /// Combines the columns from startColumnIndex up to endColumnIndex by handing the column at
        /// startColumnIndex to BColumn.DeleteColumn_AdjustNextWidth endColumnIndex -
        /// startColumnIndex times. Example: start 2 and end 4 give two calls, each on whatever
        /// column sits at index 2 at that moment. When start is not below end nothing happens, and
        /// a bad index throws inside the try and is only traced.
        /// </summary>
        public void CombineColumns(int startColumnIndex, int endColumnIndex)
        {
            try
            {
                List<CColumnInfo> columnList = _TableInf.ColumnList;
                for (int i = startColumnIndex; i < endColumnIndex; i++)
                {
                    // The index is read fresh on each pass and is always startColumnIndex, not i,
                    // so each call sees the column that now sits at that position.
                    CColumnInfo colObj = columnList[startColumnIndex];
                    BColumn bCol = new BColumn(colObj);
                    bCol.DeleteColumn_AdjustNextWidth();
                }
            }
            catch (Exception ex)
            {
                BUtility.TraceError(ex);
            }
        }

        /// <summary>
        /// Builds the full list of merged regions while leaving the list _TableInf.MergeCellsList
        /// unchanged. Stored regions are copied into a new list, pruned of regions lying inside
        /// others, and joined by one region per linked cell pair. Step2FurtherDealMergeCells then
        /// rebuilds the list, and a last pruning drops runs covered by its rectangles. Failures are
        /// rethrown as a new Exception prefixed with the method name, without the original attached
        /// as inner exception.
        /// </summary>
        public List<CMergeCells> MergeLinkedCell()
        {
            try
            {
                List<CMergeCells> mergeCellList = new List<CMergeCells>();

                List<CMergeCells> rowMerList = _TableInf.MergeCellsList;
                if ((rowMerList != null) && (rowMerList.Count != 0))
                {
                    mergeCellList.AddRange(rowMerList);
                    // The region list is logged before and after pruning.
                    BUtility.LogMeregeCellsInformation(mergeCellList);

                    RemoveDuplicateMergeCells(mergeCellList);
                    BUtility.LogMeregeCellsInformation(mergeCellList);
                }

                if ((_TableInf.LinkCellList != null) && (_TableInf.LinkCellList.Count != 0))
                {
                    // Link regions are added after pruning, so they are compared with the stored
                    // regions only in the final RemoveDuplicateMergeCells call.
                    List<CMergeCells> roughMergeList = Step1RenderRoughtMergeCellList(_TableInf.LinkCellList);
                    mergeCellList.AddRange(roughMergeList);

                }

                // Step2FurtherDealMergeCells returns a new list, so the reference is replaced
                // here; the list passed in is left holding only its single-row and single-column
                // regions.
                mergeCellList = Step2FurtherDealMergeCells(mergeCellList);
                RemoveDuplicateMergeCells(mergeCellList);

                return mergeCellList;
            }
            catch (Exception ex)
            {
                throw new Exception("MergeLinkedCell: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes every region that lies inside another region's row and column range, with each
        /// corner taken in either order. Of two identical regions, the later one is kept.
        /// </summary>
        private void RemoveDuplicateMergeCells(List<CMergeCells> meregeCellList)
        {
            // Marked regions are collected and removed only after both loops, because removing
            // from meregeCellList inside its own foreach would throw.
            List<CMergeCells> removeCellList = new List<CMergeCells>();

            int i = 0;
            foreach (CMergeCells cm in meregeCellList)
            {
                int startRowIndex =  cm.StartCell.RowIndex;
                int startColumnIndex =  cm.StartCell.ColumnIndex;
                int endRowIndex =  cm.EndCell.RowIndex;
                int endColumnIndex =  cm.EndCell.ColumnIndex;

                // Each region's corners are normalised to a row range and a column range, so a
                // region stored from (row 3, column 4) to (row 1, column 2) is treated as rows 1
                // to 3 and columns 2 to 4.
                int smallestRowIndex = (startRowIndex <= endRowIndex) ? startRowIndex : endRowIndex;
                int biggestRowIndex = (endRowIndex >= startRowIndex) ? endRowIndex : startRowIndex;
                int smallestColumnIndex = (startColumnIndex <= endColumnIndex) ? startColumnIndex : endColumnIndex;
                int biggestColumnIndex = (endColumnIndex >= startColumnIndex) ? endColumnIndex : startColumnIndex;

                int j = 0;
                foreach (CMergeCells cm2 in meregeCellList)
                {
                    // The positions i and j are compared, not references. The same object added
                    // twice is therefore treated as two entries, and one of them is kept.
                    if (i == j)
                    {
                        j++;
                        continue;
                    }

                    int startRowIndex2 =  cm2.StartCell.RowIndex;
                    int startColumnIndex2 =  cm2.StartCell.ColumnIndex;
                    int endRowIndex2 =  cm2.EndCell.RowIndex;
                    int endColumnIndex2 =  cm2.EndCell.ColumnIndex;

                    int smallestRowIndex2 = (startRowIndex2 <= endRowIndex2) ? startRowIndex2 : endRowIndex2;
                    int biggestRowIndex2 = (endRowIndex2 >= startRowIndex2) ? endRowIndex2 : startRowIndex2;
                    int smallestColumnIndex2 = (startColumnIndex2 <= endColumnIndex2) ? startColumnIndex2 : endColumnIndex2;
                    int biggestColumnIndex2 = (endColumnIndex2 >= startColumnIndex2) ? endColumnIndex2 : startColumnIndex2;
                    // A region already marked for removal removes no other, so one of two identical
                    // regions stays.
                    if (smallestColumnIndex2 <= smallestColumnIndex && biggestColumnIndex2 >= biggestColumnIndex &&
                        smallestRowIndex2 <= smallestRowIndex && biggestRowIndex2 >= biggestRowIndex && !removeCellList.Contains(cm2))
                    {
                        // Example: a region over rows 1–2 and column 1 inside one over rows 1–3
                        // and columns 1–4 is marked; the larger one survives unless some other
                        // region contains it.
                        if (!removeCellList.Contains(cm))
                        {
                            removeCellList.Add(cm);
                        }
                    }
                    
                    j++;
                }
                i++;
            }

            if (removeCellList.Count != 0)
            {
                foreach (CMergeCells mergObj in removeCellList)
                {
                    meregeCellList.Remove(mergObj);
                }
            }

        }

        /// <summary>
        /// Returns false and sets invalidCellObj when the table's links give a merge layout that is
        /// not allowed, and true otherwise. A table with no columns or no link cells counts as
        /// valid. With columns present, the regions come from MergeLinkedCell and each unordered
        /// pair goes once to BMergeCell.CheckLinkedWith; the first pair it reports stops the check.
        /// Exceptions are rethrown wrapped with the method name.
        /// </summary>
        public bool CheckMergeCellStandarize(out CCellInfo invalidCellObj)
        {
            try
            {
                // An out parameter must be assigned before any return, so it is cleared before the
                // early exits.
                invalidCellObj = null;

                if ((_TableInf.ColumnList == null) || (_TableInf.ColumnList.Count == 0))
                    return true;

                if ((_TableInf.LinkCellList == null) || (_TableInf.LinkCellList.Count == 0))
                    return true;

                if ((_TableInf.ColumnList == null) || (_TableInf.ColumnList.Count == 0))
                {
                    // Each cell's list holds each link type at most once, so the counts below are
                    // counts of distinct types.
                    Dictionary<CCellInfo, List<CLinkType>> dic = GroupLinkCellByCell(_TableInf.LinkCellList);
                    foreach (CCellInfo cellObj in dic.Keys)
                    {
                        BCell cellObjb = new BCell(cellObj);
                        bool firstOrLast = cellObjb.IsLastCell ||cellObjb.IsFirstCell;

                        BRow rowObjb = new BRow(cellObj.Row);
                        // True when the row is the first or last row, and otherwise whether the
                        // cell is the first or last in its row, so it tells whether the cell lies
                        // on the table's border.
                        bool firstRowLastRow =rowObjb.IsFirstRow || rowObjb.IsLastRow ? true : firstOrLast;
                        int linkCount = dic[cellObj].Count;

                        // An inner cell may carry one link or an even number of them. Example: two
                        // links pass and three fail, while three links on a border cell pass.
                        if ((linkCount != 1) && (!firstRowLastRow) && ((linkCount % 2) != 0))
                        {
                            invalidCellObj = cellObj;
                            return false;
                        }
                    }

                    foreach (CCellInfo cellObj in dic.Keys)
                    {
                        int linkCount = dic[cellObj].Count;
                        //如果只有一个link点就跳过
                        if (linkCount == 1)
                            continue;

                        List<CLinkType> linkList = dic[cellObj];
                        // Each direction must come with its opposite: LinkLeft_H only together
                        // with LinkRight_H, and LinkUp_V only together with LinkDown_V, border
                        // cells included. Example: a list of LinkLeft_H and LinkUp_V fails the
                        // first clause and returns this cell. Other link types are not checked
                        // here.
                        if (!((!linkList.Contains(CLinkType.LinkLeft_H) || linkList.Contains(CLinkType.LinkRight_H)) &&
                            (!linkList.Contains(CLinkType.LinkRight_H) || linkList.Contains(CLinkType.LinkLeft_H)) &&
                            (!linkList.Contains(CLinkType.LinkUp_V) || linkList.Contains(CLinkType.LinkDown_V)) &&
                            (!linkList.Contains(CLinkType.LinkDown_V) || linkList.Contains(CLinkType.LinkUp_V))))
                        {
                            invalidCellObj = cellObj;
                            return false;
                        }
                    }
                }
                else
                {
                    List<CMergeCells> meregeCellList = MergeLinkedCell();
                    if ((meregeCellList == null) || (meregeCellList.Count == 0))
                        return true;

                    for (int i = 0; i < meregeCellList.Count; i++)
                    {
                        CMergeCells mergCell1 = meregeCellList[i];
                        BMergeCell mergCell1b = new BMergeCell(mergCell1);

                        for (int j = (i + 1); j < meregeCellList.Count; j++)
                        {
                            // j starts at i + 1, so each pair is tested once and a region is never
                            // tested against itself.
                            bool rc = mergCell1b.CheckLinkedWith(meregeCellList[j]);
                            if (rc)
                            {
                                CMergeCells mergCell2 = meregeCellList[j];
                                // The cell reported is the start corner of the later region of the
                                // pair.
                                invalidCellObj = mergCell2.StartCell;
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("CheckMergeCellStandarize: " + ex.Message);
            }

        }

        /// <summary>
        /// Groups link types by the cell they sit on, keyed by the CCellInfo object. Repeated types
        /// on a cell are kept once. Null or empty input yields an empty dictionary, not null.
        /// </summary>
        private static Dictionary<CCellInfo, List<CLinkType>> GroupLinkCellByCell(List<CLinkCell> linkCellList)
        {
            Dictionary<CCellInfo, List<CLinkType>> dic = new Dictionary<CCellInfo, List<CLinkType>>();

            if ((linkCellList == null) || (linkCellList.Count == 0))
            {
                return dic;
            }

            foreach (CLinkCell lobj in linkCellList)
            {
                CCellInfo cellObj = lobj.Cell;
                CLinkType linkType = lobj.Type;

                if (!dic.ContainsKey(cellObj))
                {
                    dic.Add(cellObj, new List<CLinkType>());
                }

                if (!dic[cellObj].Contains(linkType))
                {
                    dic[cellObj].Add(linkType);
                }
            }

            return dic;
        }

        /// <summary>
        /// Returns the corner two regions share: the first region's start cell if it equals either
        /// corner of the second, else its end cell if that does, else null. Cells are compared with
        /// ==, and the start cell wins when both corners match.
        /// </summary>
        private CCellInfo GetLinkCell(CMergeCells megCell1, CMergeCells mergCell2)
        {
            CCellInfo startCell1 = megCell1.StartCell;
            CCellInfo endCell1 = megCell1.EndCell;

            CCellInfo startCell2 = mergCell2.StartCell;
            CCellInfo endCell2 = mergCell2.EndCell;

            if ((startCell1 == startCell2) || (startCell1 == endCell2))
            {
                return startCell1;
            }
            else if ((endCell1 == startCell2) || (endCell1 == endCell2))
            {
                return endCell1;
            }

            return null;
        }

        /// <summary>
        /// Turns each link cell and its paired cell into one two-cell region. In the same column
        /// the cell with the lower Row.Index becomes the start; in different columns the one with
        /// the lower ColumnIndex does, whatever the rows. If both link cells of a pair are in the
        /// list they give the same oriented region twice, and CheckMergeCellsContains keeps only
        /// the first. Missing or empty input returns null, not an empty list.
        /// </summary>
        private List<CMergeCells> Step1RenderRoughtMergeCellList(List<CLinkCell> linkCellList)
        {
            try
            {
                if ((linkCellList == null) || (linkCellList.Count == 0))
                    return null;

                List<CMergeCells> list = new List<CMergeCells>();
                if ((linkCellList != null) || (linkCellList.Count != 0))
                {
                    foreach(CLinkCell lk in linkCellList)
                    {
                        CCellInfo cellObj1 = lk.Cell;
                        // PaireLinkCell is dereferenced without a check, so every link cell here
                        // needs a partner.
                        CCellInfo cellObj2 = (lk.PaireLinkCell).Cell;
                        CCellInfo startCellObj = null;
                        CCellInfo endCellObj = null;

                        // Example: cells at (row 3, column 2) and (row 1, column 2) share a
                        // column, so the row 1 cell becomes the start and the row 3 cell the end.
                        if (cellObj1.ColumnIndex == cellObj2.ColumnIndex)
                        {
                            if (cellObj1.Row.Index > cellObj2.Row.Index)
                            {
                                startCellObj = cellObj2;
                                endCellObj = cellObj1;
                            }
                            else
                            {
                                startCellObj = cellObj1;
                                endCellObj = cellObj2;
                            }
                        }
                        else
                        {
                            // Cells in different columns are ordered by column alone, so (row 4,
                            // column 1) and (row 2, column 3) give the start (row 4, column 1).
                            if (cellObj1.ColumnIndex > cellObj2.ColumnIndex)
                            {
                                startCellObj = cellObj2;
                                endCellObj = cellObj1;
                            }
                            else
                            {
                                startCellObj = cellObj1;
                                endCellObj = cellObj2;
                            }
                        }

                        CMergeCells mergeCellObj = new CMergeCells();
                        mergeCellObj.StartCell = startCellObj;
                        mergeCellObj.EndCell = endCellObj;

                        if (!CheckMergeCellsContains(list, mergeCellObj))
                        {
                            list.Add(mergeCellObj);
                        }
                    }
                }

                return list;
            }
            catch (Exception ex)
            {
                throw new Exception("GetStartEndCellKeyValueBasedOnLink: " + ex.Message);
            }
        }

        /// <summary>
        /// Orders two cells by the rule Step1RenderRoughtMergeCellList applies inline: by Row.Index
        /// when they share a column, and by ColumnIndex otherwise. ConvertUnNormalToTwoversion uses
        /// it to orient regions built from links.
        /// </summary>
        private void CheckStartEndCell(CCellInfo cellObj1, CCellInfo cellObj2, out CCellInfo startCellObj, out CCellInfo endCellObj)
        {
            startCellObj = null;
            endCellObj = null;
            if (cellObj1.ColumnIndex == cellObj2.ColumnIndex)
            {
                if (cellObj1.Row.Index > cellObj2.Row.Index)
                {
                    startCellObj = cellObj2;
                    endCellObj = cellObj1;
                }
                else
                {
                    startCellObj = cellObj1;
                    endCellObj = cellObj2;
                }
            }
            else
            {
                if (cellObj1.ColumnIndex > cellObj2.ColumnIndex)
                {
                    startCellObj = cellObj2;
                    endCellObj = cellObj1;
                }
                else
                {
                    startCellObj = cellObj1;
                    endCellObj = cellObj2;
                }
            }
        }

        /// <summary>
        /// Rebuilds the region list from line runs. Regions whose corners differ in both row and
        /// column are taken out of mergeCellList and start the result unchanged.
        /// RenderStartEndIndex maps what remains into joined runs per row and per column. With runs
        /// in one direction only, those runs complete the result. With both, a row run becomes a
        /// rectangle when both its end columns carry column runs and BUtility.RenderKeyValue finds
        /// a value for its row; other row runs stay, and all column runs are added.
        /// </summary>
        private List<CMergeCells> Step2FurtherDealMergeCells(List<CMergeCells> mergeCellList)
        {
            try
            {
                List<CMergeCells> removeList = new List<CMergeCells>();
                foreach (CMergeCells mergobj in mergeCellList)
                {
                    int startRowIndex = mergobj.StartCell.RowIndex;
                    int startCellIndex = mergobj.StartCell.ColumnIndex;
                    int endRowIndex = mergobj.EndCell.RowIndex;
                    int endCellIndex = mergobj.EndCell.ColumnIndex;
                    // Example: a region from (row 1, column 1) to (row 3, column 2) differs in
                    // both and is set aside, while one from (row 1, column 1) to (row 1, column 4)
                    // stays for the run maps.
                    if ((startRowIndex != endRowIndex) && (startCellIndex != endCellIndex))
                    {
                        removeList.Add(mergobj);
                    }
                }

                // Removal happens after the scan so the foreach does not run over a changing list.
                foreach (CMergeCells megcell in removeList)
                {
                    mergeCellList.Remove(megcell);
                }

                // Each map is keyed by the region's Index, which the code below uses as the row
                // for horizontal runs and as the column for vertical ones, and maps a run's start
                // to its end. A map is null when no regions remain at all and empty when none run
                // in its direction.
                Dictionary<int, Dictionary<int, int>> hirzDic = RenderStartEndIndex(mergeCellList, Direction.Hirizontal);
                Dictionary<int, Dictionary<int, int>> vertDic = RenderStartEndIndex(mergeCellList, Direction.Vertical);

                // With no runs at all, only the rectangles set aside above are returned.
                if (((hirzDic == null) || (hirzDic.Count == 0)) && ((vertDic == null) || (vertDic.Count == 0)))
                {
                    return removeList;
                }
                else if (((hirzDic != null) && (hirzDic.Count != 0)) && ((vertDic == null) || (vertDic.Count == 0)))
                {
                    List<CMergeCells> hirzList = RenderMergeCellsOfHirz(hirzDic);
                    removeList.AddRange(hirzList);
                    return removeList;
                }
                else if (((hirzDic == null) || (hirzDic.Count == 0)) && ((vertDic != null) && (vertDic.Count != 0)))
                {
                    List<CMergeCells> vertList = RenderMergeCellOfVertical(vertDic);
                    removeList.AddRange(vertList);
                    return removeList;
                }

                // Records each rectangle built below by its start and end cell, so row runs
                // already inside one are skipped.
                Dictionary<CCellInfo, CCellInfo> tempMergeCells = new Dictionary<CCellInfo, CCellInfo>();
                foreach (int key in hirzDic.Keys)
                {
                    Dictionary<int, int> dic = hirzDic[key];
                    foreach (int startColumnIndex in dic.Keys)
                    {
                        int endColumnIndex = dic[startColumnIndex];

                        // Example: once a rectangle over rows 1–3 and columns 2–4 exists, a run in
                        // row 2 from column 2 to 4 met afterwards is covered and makes no second
                        // region.
                        bool alreadyDealed = CheckCellDealed(tempMergeCells, key, startColumnIndex, endColumnIndex);
                        if (alreadyDealed)
                            continue;

                        bool dealOk = false;
                        // A rectangle is tried only when both end columns of the row run carry
                        // column runs; otherwise the row run is kept unchanged below.
                        if (vertDic.ContainsKey(startColumnIndex) && vertDic.ContainsKey(endColumnIndex))
                        {
                            Dictionary<int, int> startDic = vertDic[startColumnIndex];

                            // The value found in the start column's runs for this row becomes the
                            // other row bound; null falls back to the plain row run.
                            int? startKey = BUtility.RenderKeyValue(startDic, key);
                            if (startKey != null)
                            {
                                Dictionary<int, int> endDic = vertDic[endColumnIndex];
                                int? endKey = BUtility.RenderKeyValue(endDic, key);
                                // The rectangle spans the rows between key and that value, smaller
                                // first, and the columns of the row run. Example: key 1 and value
                                // 3 over columns 2 to 4 give the region from (row 1, column 2) to
                                // (row 3, column 4).
                                int startRow =((int)startKey < key) ? ((int)startKey) : key;
                                int endRow = ((int)startKey > key) ? ((int)startKey) : key;

                                CCellInfo startCellObj = RenderCellByIndex(startRow, startColumnIndex);
                                CCellInfo endCellObj = RenderCellByIndex(endRow, endColumnIndex);
                                tempMergeCells.Add(startCellObj, endCellObj);

                                CMergeCells megCell = new CMergeCells();
                                megCell.StartCell = startCellObj;
                                megCell.EndCell = endCellObj;
                                removeList.Add(megCell);
                                dealOk = true;
                            }
                            else
                            {
                                dealOk = false;
                            }
                        }
                        // A row run that did not become a rectangle is kept as a one-row region.
                        if (!dealOk)
                        {
                            CCellInfo startCellObj = RenderCellByIndex(key, startColumnIndex);
                            CCellInfo endCellObj = RenderCellByIndex(key, endColumnIndex);
                            CMergeCells megCell = new CMergeCells();
                            megCell.StartCell = startCellObj;
                            megCell.EndCell = endCellObj;
                            removeList.Add(megCell);
                        }

                    }
                }

                // All column runs are added, even where a rectangle covers them; the pruning in
                // MergeLinkedCell removes those that lie inside.
                List<CMergeCells> vertList2 = RenderMergeCellOfVertical(vertDic);
                removeList.AddRange(vertList2);

                return removeList;
            }
            catch (Exception ex)
            {
                throw new Exception("DealMergeCells: " + ex.Message);
            }
        }

        /// <summary>
        /// Tells whether a row run lies wholly inside a recorded rectangle: the row within its rows
        /// and both end columns within its columns. Each recorded start cell is taken as the
        /// top-left corner.
        /// </summary>
        private bool CheckCellDealed(Dictionary<CCellInfo, CCellInfo> tempMergeCells, int rowIndex, int startColumnIndex, int endColumnIndex)
        {
            if ((tempMergeCells == null) || (tempMergeCells.Count == 0))
                return false;

            foreach (CCellInfo startCell in tempMergeCells.Keys)
            {
                CCellInfo endCell = tempMergeCells[startCell];
                int tempStartRow = startCell.RowIndex;
                int tempStartColumn = startCell.ColumnIndex;
                int tempEndRow = endCell.RowIndex;
                int tempEndColumn = endCell.ColumnIndex;

                // Example: for a rectangle over rows 1–3 and columns 2–4, row 2 with columns 2–3
                // gives true, while row 2 with columns 1–3 and row 4 give false.
                if ((rowIndex >= tempStartRow) && (rowIndex <= tempEndRow) && (startColumnIndex >= tempStartColumn) && (startColumnIndex <= tempEndColumn) && (endColumnIndex >= tempStartColumn) && (endColumnIndex <= tempEndColumn))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shifts region corners left and up by the cells that earlier regions absorb. After
        /// sorting with MergeCellComparer it keeps two offset maps: per row, the columns absorbed
        /// by regions covering that row, and per column, the rows absorbed. Each region's corners
        /// are reduced by the offsets so far, and then its own span is added. ColumnIndex and
        /// RowIndex are changed on the corner cell objects themselves.
        /// </summary>
        private void Step3AdjustMergeCellIndex(List<CMergeCells> mergeCellList)
        {
            try
            {
                if ((mergeCellList == null) || (mergeCellList.Count == 0))
                {
                    return;
                }

                mergeCellList.Sort(new MergeCellComparer());
                Dictionary<int, int> dicAddByColumnIndex = new Dictionary<int, int>();
                Dictionary<int, int> dicAddByRowIndex = new Dictionary<int, int>();

                foreach (CMergeCells mgCell in mergeCellList)
                {
                    // The indexes are read before any adjustment, so both the offset lookups and
                    // the spans added below use the unshifted positions.
                    int rowIndex1 = mgCell.StartCell.Row.Index;
                    int columnIndex1 = mgCell.StartCell.ColumnIndex;
                    int rowIndex2 = mgCell.EndCell.Row.Index;
                    int columnIndex2 = mgCell.EndCell.ColumnIndex;

                    if (dicAddByColumnIndex.ContainsKey(rowIndex1))
                    {
                        mgCell.StartCell.ColumnIndex -= dicAddByColumnIndex[rowIndex1];
                    }
                    if (dicAddByColumnIndex.ContainsKey(rowIndex2))
                    {
                        mgCell.EndCell.ColumnIndex -= dicAddByColumnIndex[rowIndex2];
                    }

                    if (dicAddByRowIndex.ContainsKey(columnIndex1))
                    {
                        mgCell.StartCell.RowIndex -= dicAddByRowIndex[columnIndex1];
                    }
                    if (dicAddByRowIndex.ContainsKey(columnIndex2))
                    {
                        mgCell.EndCell.RowIndex -= dicAddByRowIndex[columnIndex2];
                    }

                    // A region covering columns c1 to c2 absorbs c2 - c1 cells in each of its
                    // rows. Example: a region in row 0 from column 1 to column 3 adds 2 to row 0's
                    // offset, so a later region starting at row 0, column 5 moves to column 3.
                    int addCount = (columnIndex2 - columnIndex1);
                    if (addCount != 0)
                    {
                        for (int i = rowIndex1; i <= rowIndex2; i++)
                        {
                            if (!dicAddByColumnIndex.ContainsKey(i))
                            {
                                dicAddByColumnIndex.Add(i, 0);
                            }

                            dicAddByColumnIndex[i] = dicAddByColumnIndex[i] + addCount;
                        }
                    }

                    // Likewise, rows r1 to r2 add r2 - r1 to the row offset of every column the
                    // region spans.
                    addCount = (rowIndex2 - rowIndex1);
                    if (addCount != 0)
                    {
                        for (int i = columnIndex1; i <= columnIndex2; i++)
                        {
                            if (!dicAddByRowIndex.ContainsKey(i))
                            {
                                dicAddByRowIndex.Add(i, 0);
                            }

                            dicAddByRowIndex[i] = dicAddByRowIndex[i] + addCount;
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                throw new Exception("AdjustMergeCellIndexStep3: " + ex.Message);
            }
        }

        /// <summary>
        /// Turns each column run into a region from (start row, column) to (end row, column), with
        /// cells found by RenderCellByIndex; a position without a cell gives a null corner.
        /// </summary>
        private List<CMergeCells> RenderMergeCellOfVertical(Dictionary<int, Dictionary<int, int>> vertDic)
        {
            List<CMergeCells> list = new List<CMergeCells>();
            foreach (int columnIndex in vertDic.Keys)
            {
                Dictionary<int, int> dic = vertDic[columnIndex];
                foreach (int rowIndex in dic.Keys)
                {
                    CCellInfo startCell = RenderCellByIndex(rowIndex, columnIndex);
                    CCellInfo endCell = RenderCellByIndex(dic[rowIndex], columnIndex);

                    CMergeCells megCell = new CMergeCells();
                    megCell.StartCell = startCell;
                    megCell.EndCell = endCell;
                    list.Add(megCell);
                }
            }

            return list;
        }

        /// <summary>
        /// Same as the vertical case with rows and columns swapped: the outer key is the row, and
        /// each entry maps a start column to an end column.
        /// </summary>
        private List<CMergeCells> RenderMergeCellsOfHirz(Dictionary<int, Dictionary<int, int>> hirzDic)
        {
            List<CMergeCells> list = new List<CMergeCells>();
            foreach (int rowIndex in hirzDic.Keys)
            {
                Dictionary<int, int> dic = hirzDic[rowIndex];
                foreach (int startColumn in dic.Keys)
                {
                    CCellInfo startCell = RenderCellByIndex(rowIndex, startColumn);
                    CCellInfo endCell = RenderCellByIndex(rowIndex, dic[startColumn]);

                    CMergeCells megCell = new CMergeCells();
                    megCell.StartCell = startCell;
                    megCell.EndCell = endCell;
                    list.Add(megCell);
                }
            }

            return list;
        }

        /// <summary>
        /// Groups regions running in one direction by their Index, mapping each start position to
        /// its end, and then lets BUtility.LinkContinueStartEnd join the runs of each group.
        /// Horizontal runs are measured in ColumnIndex and vertical ones in Row.Index. A null or
        /// empty input gives null, and a direction with no regions gives an empty map.
        /// </summary>
        private Dictionary<int, Dictionary<int, int>> RenderStartEndIndex(List<CMergeCells> mergeCellList, Direction dire)
        {
            try
            {
                if ((mergeCellList == null) || (mergeCellList.Count == 0))
                    return null;

                Dictionary<int, Dictionary<int, int>> dic = new Dictionary<int, Dictionary<int, int>>();
                foreach (CMergeCells mergCell in mergeCellList)
                {
                    if (mergCell.MergeDirection != dire)
                        continue;

                    int tmpIndex = mergCell.Index;
                    int start = (dire == Direction.Hirizontal) ? mergCell.StartCell.ColumnIndex : mergCell.StartCell.Row.Index;
                    int end = (dire == Direction.Hirizontal) ? mergCell.EndCell.ColumnIndex : mergCell.EndCell.Row.Index;

                    if (!dic.ContainsKey(tmpIndex))
                    {
                        dic.Add(tmpIndex, new Dictionary<int, int>());
                    }
                    // Two regions of the same direction and Index with the same start make Add
                    // throw, and the catch rewraps that with this method's name.
                    dic[tmpIndex].Add(start, end);
                }

                Dictionary<int, Dictionary<int, int>> resultDic = new Dictionary<int, Dictionary<int, int>>();
                Dictionary<int, int> tempDic;
                foreach (int tempIndex in dic.Keys)
                {
                    tempDic = dic[tempIndex];
                    tempDic = BUtility.LinkContinueStartEnd(tempDic);
                    resultDic.Add(tempIndex, tempDic);
                }
                return resultDic;
            }
            catch (Exception ex)
            {
                throw new Exception("RenderStartEndIndex: " + ex.Message);
            }
        }

        /// <summary>
        /// Scans every row whose Index equals rowIndex for a cell whose ColumnIndex equals
        /// columnIndex and returns the first match. Stored indexes are compared, not list
        /// positions, so it finds cells even while positions and indexes disagree. It returns null
        /// when nothing matches or the table has no rows.
        /// </summary>
        public CCellInfo RenderCellByIndex(int rowIndex, int columnIndex)
        {
            try
            {
                List<CRowInfo> rowList = _TableInf.RowList;
                if ((rowList == null) || (rowList.Count == 0))
                {
                    return null;
                }

                List<CCellInfo> cellList;
                foreach (CRowInfo row in _TableInf.RowList)
                {
                    if (rowIndex != row.Index)
                        continue;

                    cellList = row.CellsList;
                    foreach (CCellInfo cellObj in cellList)
                    {
                        if (cellObj.ColumnIndex == columnIndex)
                        {
                            return cellObj;
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                throw new Exception("RenderCellByIndex: " + ex.Message);
            }
        }

        /// <summary>
        /// Reports whether the list already holds a region with the same corners, in either corner
        /// order, matched by ColumnIndex and Row.Index rather than by object. Example: an entry
        /// from (row 1, column 2) to (row 1, column 4) matches a candidate from (row 1, column 4)
        /// to (row 1, column 2). A null or empty list holds nothing.
        /// </summary>
        private bool CheckMergeCellsContains(List<CMergeCells> mergeList, CMergeCells mergeCell)
        {
            try
            {
                if ((mergeList == null) || (mergeList.Count == 0))
                    return false;

                CCellInfo startCell;
                CCellInfo endCell;
                CCellInfo tmpStartCell;
                CCellInfo tmpEndCell;
                foreach (CMergeCells tmpMerg in mergeList)
                {
                    startCell = tmpMerg.StartCell;
                    endCell = tmpMerg.EndCell;
                    tmpStartCell = mergeCell.StartCell;
                    tmpEndCell = mergeCell.EndCell;

                    if ((startCell.ColumnIndex == tmpStartCell.ColumnIndex) && (startCell.Row.Index == tmpStartCell.Row.Index) && (endCell.ColumnIndex == tmpEndCell.ColumnIndex) && (endCell.Row.Index == tmpEndCell.Row.Index))
                    {
                        return true;
                    }

                    if ((startCell.ColumnIndex == tmpEndCell.ColumnIndex) && (startCell.Row.Index == tmpEndCell.Row.Index) && (endCell.ColumnIndex == tmpStartCell.ColumnIndex) && (endCell.Row.Index == tmpStartCell.Row.Index))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                throw new Exception("CheckMergeCellsContains: " + ex.Message);
            }
        }

        /// <summary>
        /// Drops every link by giving the table a new empty LinkCellList and each cell a new empty
        /// LinkList. When the table's list is already null or empty it returns first, so cells'
        /// LinkList collections are left as they are in that case.
        /// </summary>
        public void ClearAllLinkCell()
        {
            List<CLinkCell> linkList = _TableInf.LinkCellList;
            if ((linkList == null) || (linkList.Count == 0))
                return;

            // New lists are assigned rather than the old ones cleared, so anything still holding
            // an old list keeps its contents.
            _TableInf.LinkCellList = new List<CLinkCell>();

            List<CCellInfo> cellList;
            foreach (CRowInfo row in _TableInf.RowList)
            {
                cellList = row.CellsList;
                foreach (CCellInfo cellObj in cellList)
                {
                    cellObj.LinkList = new List<CLinkCell>();
                }
            }
        }

        /// <summary>
        /// Checks border rules first and only then asks the cell. Column 0 rejects LinkLeft_H and
        /// LinkTopLeft_H, and the last column rejects LinkRight_H and LinkTopRight_H. Row 0 rejects
        /// LinkUp_V, the last row rejects LinkDown_V and both top links, and the second-to-last row
        /// rejects both top links. Example: rowCount 5, row 3 and LinkTopRight_H give false.
        /// Otherwise BCell.CheckLinkTypeIsValid decides for the cell RenderCellByIndex finds.
        /// </summary>
        public bool CheckLinkTypeValid(int rowIndex, int columnIndex, CLinkType linkType, int rowCount, int columnCount)
        {
            try
            {
                if ((columnIndex == 0) && ((linkType == CLinkType.LinkLeft_H) || (linkType == CLinkType.LinkTopLeft_H)))
                {
                    return false;
                }
                else if ((columnIndex == (columnCount - 1)) && ((linkType == CLinkType.LinkRight_H) || (linkType == CLinkType.LinkTopRight_H)))
                {
                    return false;
                }
                else if ((rowIndex == 0) && (linkType == CLinkType.LinkUp_V))
                {
                    return false;
                }
                else if ((rowIndex == (rowCount - 1)) && ((linkType == CLinkType.LinkDown_V) || (linkType == CLinkType.LinkTopLeft_H) || (linkType == CLinkType.LinkTopRight_H)))
                {
                    return false;
                }
                else if ((rowIndex == (rowCount - 2)) && ((linkType == CLinkType.LinkTopLeft_H) || (linkType == CLinkType.LinkTopRight_H)))
                {
                    return false;
                }

                CCellInfo cellObj = RenderCellByIndex(rowIndex, columnIndex);
                BCell cellObjb = new BCell(cellObj);
                return cellObjb.CheckLinkTypeIsValid(linkType);
            }
            catch (Exception ex)
            {
                throw new Exception("CheckLinkTypeValid: " + ex.Message);
            }
        }

        /// <summary>
        /// Brings rows whose cell edges differ onto one shared grid of edges. Each cell receives
        /// from BUtility.RenderNumberBetween the table's edges lying within its span, and
        /// BCell.SplitCells cuts it at them. oldDic maps each old cell to its replacements, or to
        /// itself when it is not cut. Rows then take the new cells, and each cut cell becomes a
        /// merge region from its first to its last piece. Columns are built next, and link pairs
        /// become regions.
        /// </summary>
        public void ConvertUnNormalToTwoversion()
        {
            try
            {
                List<CRowInfo> rowList = _TableInf.RowList;
                if ((rowList == null) || (rowList.Count == 0))
                    return;

                // Example: one row with edges 50 and 100 and another with 30 and 100 give the
                // sorted list 30, 50, 100, and the cell covering 0 to 50 is the one that can be
                // cut at 30.
                List<double> allWidthList = RenderCellWidthToList(rowList);

                Dictionary<CRowInfo, List<CCellInfo>> dic = new Dictionary<CRowInfo, List<CCellInfo>>();
                Dictionary<CCellInfo, List<CCellInfo>> oldDic = new Dictionary<CCellInfo, List<CCellInfo>>();

                foreach (CRowInfo rowObj in rowList)
                {
                    List<CCellInfo> list = rowObj.CellsList;
                    List<CCellInfo> returnList = new List<CCellInfo>();
                    foreach (CCellInfo cellObj in list)
                    {
                        // A cell's left edge is its right edge minus its own width, so the range
                        // passed is the cell's span.
                        List<double> widthList = BUtility.RenderNumberBetween(allWidthList, (cellObj.CellWidthTo_Physical - cellObj.Width_Physical), cellObj.CellWidthTo_Physical);
                        if ((widthList == null) || (widthList.Count == 0))
                        {
                            returnList.Add(cellObj);
                            // An uncut cell maps to a one-item list of itself, so every old cell
                            // has an entry for the lookups below.
                            oldDic.Add(cellObj, new List<CCellInfo>()
                {
                    cellObj
                });
                        }
                        else
                        {
                            BCell cellObjb = new BCell(cellObj);
                            List<CCellInfo> cellList = cellObjb.SplitCells(widthList);
                            returnList.AddRange(cellList);
                            oldDic.Add(cellObj, cellList);
                        }
                    }

                    dic.Add(rowObj, returnList);

                }


                // The old cell list is read before rowObj.CellsList is replaced, because the
                // oldDic lookups are keyed by old cells.
                foreach (CRowInfo rowObj in dic.Keys)
                {
                    List<CCellInfo> cellList = rowObj.CellsList;
                    List<CCellInfo> newCellsList = dic[rowObj];

                    rowObj.CellsList = newCellsList;

                    foreach (CCellInfo cellObj in cellList)
                    {
                        List<CCellInfo> splitCellList = oldDic[cellObj];
                        // Only cells cut into two or more pieces need a region; MergeCellsList
                        // must already exist, since it is added to without a check.
                        if ((splitCellList == null) || (splitCellList.Count == 0) || (splitCellList.Count == 1))
                            continue;

                        CCellInfo startCell = splitCellList[0];
                        CCellInfo endCell = splitCellList[splitCellList.Count - 1];

                        CMergeCells mergObj = new CMergeCells();
                        mergObj.StartCell = startCell;
                        mergObj.EndCell = endCell;

                        _TableInf.MergeCellsList.Add(mergObj);
                    }
                }

                // Columns are built only after every row holds its new cells, so ColumnIndex
                // values and column contents follow the cut grid.
                InitialColumnByRowCells();

                List<CLinkCell> linkCellList = _TableInf.LinkCellList;
                if ((linkCellList != null) && (linkCellList.Count != 0))
                {
                    List<CLinkCell> oldLinkList = new List<CLinkCell>();
                    // Links that BLinkCell.CheckLinkCellContains finds among those already handled
                    // are skipped.
                    foreach (CLinkCell linkObj in linkCellList)
                    {
                        if (BLinkCell.CheckLinkCellContains(oldLinkList, linkObj))
                        {
                            continue;
                        }
                        CCellInfo cellObj1 = linkObj.Cell;
                        CCellInfo cellObj2 = linkObj.PaireLinkCell.Cell;
                        bool isHirz = (linkObj.Type != CLinkType.LinkDown_V) && (linkObj.Type != CLinkType.LinkUp_V);

                        // Links still point at old cells, so oldDic maps them to pieces. The
                        // region runs from the first piece of the link's cell to the last piece of
                        // its partner, and CheckStartEndCell orients it. Example: a cell cut into
                        // pieces at columns 2 and 3, linked to an uncut partner at column 5 in the
                        // same row, gives a region from column 2 to 5.
                        List<CCellInfo> list1 = oldDic[cellObj1];
                        List<CCellInfo> list2 = oldDic[cellObj2];
                        CCellInfo startCell1 = list1[0];
                        CCellInfo endCell1 = list2[list2.Count - 1];


                        CCellInfo startCell2 = null;
                        CCellInfo endCell2 = null;
                        CheckStartEndCell(startCell1, endCell1, out startCell2, out endCell2);

                        CMergeCells megObj = new CMergeCells();
                        megObj.StartCell = startCell2;
                        megObj.EndCell = endCell2;

                        // A region already present in either corner order is not added twice.
                        if (!CheckMergeCellsContains(_TableInf.MergeCellsList, megObj))
                        {
                            _TableInf.MergeCellsList.Add(megObj);
                        }

                        oldLinkList.Add(linkObj);
                    }

                    // Only the table's list is emptied; cells' own LinkList collections are left
                    // as they are.
                    _TableInf.LinkCellList = new List<CLinkCell>();

                }
            }
            catch (Exception ex)
            {
                // The warning records the message and stack trace, and throw; rethrows the same
                // exception with its stack intact.
                BUtility.TraceWarning(ex.Message + "," + ex.StackTrace);
                throw;
            }


        }

        /// <summary>
        /// Renumbers each cell's ColumnIndex to its position in its row. It then appends to
        /// ColumnList one column per cell of row 0, taking that cell's widths and collecting the
        /// cell at the same position from every row. At least one row is needed, and every row
        /// needs at least as many cells as row 0, or the indexing throws. ColumnList must exist and
        /// is appended to without being cleared.
        /// </summary>
        private void InitialColumnByRowCells()
        {
            for (int i = 0; i < _TableInf.RowList.Count; i++)
            {
                CRowInfo rowObj = _TableInf.RowList[i];
                for (int j = 0; j < rowObj.CellsList.Count; j++)
                {
                    rowObj.CellsList[j].ColumnIndex = j;
                }
            }

            for (int i = 0; i < _TableInf.RowList[0].CellsList.Count; i++)
            {
                CCellInfo cellObj = _TableInf.RowList[0].CellsList[i];
                List<CCellInfo> cellList = new List<CCellInfo>();

                for (int j = 0; j < _TableInf.RowList.Count; j++)
                {
                    // Rows are taken in list order, so a column's cells follow RowList order.
                    cellList.Add(_TableInf.RowList[j].CellsList[i]);
                }

                CColumnInfo colObj = new CColumnInfo()
                {
                    WidthTo_Phy = cellObj.CellWidthTo_Physical,
                    WidthTo_Point = cellObj.CellWidthTo_Point,
                    Width_Phy = cellObj.Width_Physical,
                    Width_Point = cellObj.Width_Point,
                    Index = i,
                    Table = _TableInf,
                    CellsList = cellList,
                };
                _TableInf.ColumnList.Add(colObj);
            }
        }

        /// <summary>
        /// Collects each distinct CellWidthTo_Physical value across all rows and sorts the values
        /// ascending. Distinctness is exact double equality, so edges differing by tiny rounding
        /// amounts both stay.
        /// </summary>
        private static List<double> RenderCellWidthToList(List<CRowInfo> rowList)
        {
            List<double> list = new List<double>();
            foreach (CRowInfo ri in rowList)
            {
                foreach (CCellInfo ci in ri.CellsList)
                {
                    double wt = ci.CellWidthTo_Physical;
                    if (!list.Contains(wt))
                    {
                        list.Add(wt);
                    }
                }
            }

            list.Sort();
            return list;
        }

        /// <summary>
        /// Links a selection into one region: each selected cell to its right neighbour and to the
        /// cell below it when that cell is selected too. Returns the links added, by cell.
        /// </summary>
        public Dictionary<CCellInfo, List<CLinkType>> LinkCells(List<CCellInfo> cellList)
        {
            Dictionary<CCellInfo, List<CLinkType>> dic = new Dictionary<CCellInfo, List<CLinkType>>();
            foreach (CCellInfo cellObj in cellList)
            {
                BCell cellObjb = new BCell(cellObj);
                List<CLinkType> linkTypes = new List<CLinkType>();

                // A right link is added only when the cell has none yet and its next cell is also
                // in the selection.
                if (!cellObjb.IsRightLink && cellList.Contains(cellObjb.NextCell))
                {
                    linkTypes.Add(CLinkType.RightLink);
                }

                // The cell below is found the way AddLinker finds it, by physical width and edge.
                CRowInfo nextRow = new BRow(cellObj.Row).NextRow;
                // nextRow may be null, and then no down link is made; otherwise the cell below
                // must also be in the selection.
                if (!cellObjb.IsDownLink && nextRow != null
                    && cellList.Contains(new BRow(nextRow).GetCellInRow_Phy(cellObj.Width_Physical, cellObj.CellWidthTo_Physical)))
                {
                    linkTypes.Add(CLinkType.DownLink);
                }

                foreach (CLinkType linkType in linkTypes)
                {
                    cellObjb.AddLinker(linkType);
                }
                // Cells that received no new link are left out of the result.
                if (linkTypes.Count != 0)
                {
                    dic.Add(cellObj, linkTypes);
                }
            }

            return dic;
        }

        /// <summary>
        /// 插入新行(Normal)
        /// </summary>
        /// <param name="newRowObj">插入行对象</param>
        public void InsertRow_Normal(CRowInfo newRowObj)
        {
            try
            {
                // Rows at and after newRowObj.Index get their Index raised by one and their
                // heights adjusted by BRow for the new row's height. The new row is not in the
                // list yet, so its own Index stays. After sorting, the row at position Index - 1
                // initialises the new row's cells, and each new cell joins the column at its
                // ColumnIndex. Index 0 makes Index - 1 negative and throws, and errors are traced
                // and rethrown.
                int newRowIndex = newRowObj.Index;

                //设置插入下面行的Index
                for (int i = newRowIndex; i < _TableInf.RowList.Count; i++)
                {
                    BRow rowObj = new BRow(_TableInf.RowList[i]);
                    rowObj.AdjustRowIndex(1);
                    rowObj.AdjustRowHeight_InsertRowCaused(newRowObj.Height_Phsycal, newRowObj.Height_Point);
                }

                newRowObj.Table = _TableInf;
                _TableInf.RowList.Add(newRowObj);
                // The row is added at the end and the list is then sorted with RowCompare; the
                // lookup at position Index - 1 relies on positions matching Index afterwards.
                _TableInf.RowList.Sort(new RowCompare());

                BRow br = new BRow(_TableInf.RowList[newRowObj.Index - 1]);
                br.InitialRowCellsBasedOnCurrentRow(newRowObj.Index);

                // Each new cell's ColumnIndex must name an existing column, whose cells are
                // re-sorted after every addition.
                foreach (CCellInfo cellObj in newRowObj.CellsList)
                {
                    _TableInf.ColumnList[cellObj.ColumnIndex].CellsList.Add(cellObj);
                    _TableInf.ColumnList[cellObj.ColumnIndex].CellsList.Sort(new Cell_RowComparer());
                }

                // CheckTableValid only traces inconsistencies and neither throws nor repairs, so
                // an inconsistent insert still returns normally.
                this.CheckTableValid();
            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Verifies that row Index equals list position and that each cell's ColumnIndex and
        /// RowIndex match its positions. When columns exist, it also checks column Index, cell
        /// order and cell counts against the rows in both directions. Every problem is only traced,
        /// once per failing item, and any exception is traced and swallowed.
        /// </summary>
        public void CheckTableValid()
        {
            try
            {
                if ((_TableInf == null) || (_TableInf.RowList == null) || (_TableInf.RowList.Count == 0))
                    return;

                List<CRowInfo> rowList = _TableInf.RowList;
                for (int i = 0; i < rowList.Count; i++)
                {
                    CRowInfo rowObj = rowList[i];
                    if (rowObj.Index != i)
                    {
                        BUtility.TraceError("sequence of Row index is incorrect.");
                    }

                    for (int j = 0; j < rowObj.CellsList.Count; j++)
                    {
                        if (rowObj.CellsList[j].ColumnIndex != j)
                        {
                            BUtility.TraceError(string.Format("cell column index sequence of '{0}' row is not correct.", i));
                        }

                        if (rowObj.CellsList[j].RowIndex != i)
                        {
                            BUtility.TraceError(string.Format("cell row index of '{0}' row is not correct.", i));
                        }
                    }
                }

                if ((_TableInf.ColumnList != null) && (_TableInf.ColumnList.Count != 0))
                {
                    List<CColumnInfo> columnList = _TableInf.ColumnList;
                    int count = columnList.Count;
                    for (int i = 0; i < columnList.Count; i++)
                    {
                        if (columnList[i].Index != i)
                        {
                            BUtility.TraceError("sequence of Column index is incorrect.");
                        }

                        List<CCellInfo> cellList = columnList[i].CellsList;
                        // Example: 4 rows and a column with 3 cells trace one count error for that
                        // column, and the per-cell checks still run on its 3 cells.
                        if (cellList.Count != rowList.Count)
                        {
                            BUtility.TraceError(string.Format("cell count of '{0}' column is not equal row count", i));
                        }

                        for (int j = 0; j < cellList.Count; j++)
                        {
                            if (cellList[j].RowIndex != j)
                            {
                                BUtility.TraceError(string.Format("sequence of cell row index in '{0}' column is not correct", i));
                            }

                            if (cellList[j].ColumnIndex != i)
                            {
                                BUtility.TraceError(string.Format("sequence of cell column index in '{0}' column is not correct", i));
                            }
                        }
                    }

                    // count is the column count taken above, and every row must have exactly that
                    // many cells.
                    for (int i = 0; i < rowList.Count; i++)
                    {
                        if (rowList[i].CellsList.Count != count)
                        {
                            BUtility.TraceError(string.Format("cells count of '{0}' Row is not equal with column count", i));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                BUtility.TraceError(ex);
                return;
            }
        }
        /// <summary>
        /// 插入新行(In to Normal)
        /// </summary>
        /// <param name="newRowObj">插入行对象</param>
        public void InsertRow_InNormal(CRowInfo newRowObj)
        {
            try
            {
                // Follows InsertRow_Normal step for step, except that ColumnList is not touched
                // and the new row's cells join no column.
                int newRowIndex = newRowObj.Index;

                //设置插入下面行的Index
                for (int i = newRowIndex; i < _TableInf.RowList.Count; i++)
                {
                    BRow rowObj = new BRow(_TableInf.RowList[i]);
                    rowObj.AdjustRowIndex(1);
                    rowObj.AdjustRowHeight_InsertRowCaused(newRowObj.Height_Phsycal, newRowObj.Height_Point);
                }

                newRowObj.Table = _TableInf;
                _TableInf.RowList.Add(newRowObj);
                _TableInf.RowList.Sort(new RowCompare());

                // newRowIndex equals newRowObj.Index here, because the new row was not in the list
                // while indexes were raised.
                BRow br = new BRow(_TableInf.RowList[newRowObj.Index - 1]);
                br.InitialRowCellsBasedOnCurrentRow(newRowIndex);

                this.CheckTableValid();
            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the first row whose RowCode equals rowCode under ordinal string comparison, or
        /// null when none matches or the table has no rows. A null rowCode throws on ToString once
        /// a row is compared, and that exception is traced and rethrown.
        /// </summary>
        public CRowInfo RenderRowByCode(string rowCode)
        {
            try
            {
                if ((_TableInf.RowList == null) || (_TableInf.RowList.Count == 0))
                    return null;

                foreach (CRowInfo rowObj in _TableInf.RowList)
                {
                    if (rowObj.RowCode == rowCode.ToString())
                    {
                        return rowObj;
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.StackTrace);
                throw;
            }
        }



        /// <summary>
        /// Reports whether every gap between neighbouring distinct cell edges is at least 2
        /// physical units, and a table that already has columns passes at once. Example: edges 40,
        /// 41.5 and 90 give a gap of 1.5 and so false. Only right edges are listed, so the space
        /// left of the first edge is not measured. Any error is traced as a warning and counted as
        /// a pass.
        /// </summary>
        public bool CheckRowWidthForWPS()
        {
            try
            {
                if ((_TableInf.ColumnList != null) && (_TableInf.ColumnList.Count > 0))
                    return true;

                List<double> list = RenderCellWidthToList(_TableInf.RowList);
                for (int i = 1; i < list.Count; i++)
                {
                    double width = list[i] - list[i - 1];
                    if (width < 2)
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                BUtility.TraceWarning("Error occured when CheckRowWidthForWPS: " + ex.Message);
                return true;
            }
        }



        #endregion
    }
}
