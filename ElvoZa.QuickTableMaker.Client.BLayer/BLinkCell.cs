/*
 * Manages a link between two table cells, stored as a pair of CLinkCell objects that point at each
 * other through PaireLinkCell. Each half is kept in its own cell's LinkList and in its table's
 * LinkCellList. Deleting a link removes both halves from both lists. Cloning rebuilds the pair
 * against cells already mapped in BCloneTable._OldNewCellDic, so the cells must be cloned before
 * their links. CheckLinkCellContains compares links by cell coordinates in either direction.
 */
using System;
using System.Collections.Generic;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    public class BLinkCell
    {
        private CLinkCell _LinkCellObj;

        public BLinkCell(CLinkCell linkCell)
        {
            _LinkCellObj = linkCell;
        }

        public void DeleteLinkCell()
        {
            try
            {
                // Both halves leave both lists. List.Remove returns false instead of failing when
                // a half is already gone, so deleting the same pair twice does no harm.
                _LinkCellObj.Cell.LinkList.Remove(_LinkCellObj);
                _LinkCellObj.Cell.Row.Table.LinkCellList.Remove(_LinkCellObj);

                CLinkCell paireLink = _LinkCellObj.PaireLinkCell;
                paireLink.Cell.LinkList.Remove(paireLink);
                paireLink.Cell.Row.Table.LinkCellList.Remove(paireLink);
            }
            catch (Exception ex)
            {
                throw new Exception("DeleteLinkCell: " + ex.Message);
            }

        }

        internal CLinkCell CloneLinkCell()
        {
            try
            {
                // Throws KeyNotFoundException when either cell has no entry in the old-to-new cell
                // map; the exception is traced and then rethrown.
                CLinkCell newLink = new CLinkCell() { Type = _LinkCellObj.Type, Cell = BCloneTable._OldNewCellDic[_LinkCellObj.Cell] };

                CLinkCell tempOldPaired = _LinkCellObj.PaireLinkCell;
                CLinkCell newPaired = new CLinkCell() { Type = tempOldPaired.Type, Cell = BCloneTable._OldNewCellDic[tempOldPaired.Cell], PaireLinkCell = newLink };
                newLink.PaireLinkCell = newPaired;

                return newLink;
            }
            catch (Exception ex)
            {
                BUtility.TraceWarning(ex.Message + "," + ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Two links match if their end cells have the same row and column indices, in the same or
        /// in swapped order. For example, a link from (2,1) to (4,3) matches an item from (4,3) to
        /// (2,1). A null list or null link gives false.
        /// </summary>
        public static bool CheckLinkCellContains(List<CLinkCell> linkList, CLinkCell linkCell)
        {
            if (linkList == null || linkCell == null)
                return false;

            foreach (var item in linkList)
            {
                CCellInfo itemStartCell = item.Cell;
                CCellInfo itemEndCell = item.PaireLinkCell.Cell;

                CCellInfo linkStartCell = linkCell.Cell;
                CCellInfo linkEndCell = linkCell.PaireLinkCell.Cell;

                if (linkStartCell.ColumnIndex == itemStartCell.ColumnIndex
                    && linkStartCell.RowIndex == itemStartCell.RowIndex
                    && linkEndCell.ColumnIndex == itemEndCell.ColumnIndex
                    && linkEndCell.RowIndex == itemEndCell.RowIndex)
                {
                    return true;
                }

                if (linkStartCell.ColumnIndex == itemEndCell.ColumnIndex
                    && linkStartCell.RowIndex == itemEndCell.RowIndex
                    && linkEndCell.ColumnIndex == itemStartCell.ColumnIndex
                    && linkEndCell.RowIndex == itemStartCell.RowIndex)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
