/*
 * Records a merge between two cells and works out from their rows whether the merge runs along a
 * row or down a column, and which row or column it belongs to.
 */
using System;

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    [Serializable]
    public class CMergeCells
    {
        private CCellInfo startCell;
        private CCellInfo endCell;

        public CCellInfo StartCell
        {
            get { return this.startCell; }
            set { this.startCell = value; }
        }

        public CCellInfo EndCell
        {
            get { return this.endCell; }
            set { this.endCell = value; }
        }

        public Direction MergeDirection
        { 
            get
            {
                int startRowIndex = this.StartCell.Row.Index;
                int endRowIndex = this.EndCell.Row.Index;

                // Equal row indexes mean both cells lie in one row, so the merge is horizontal;
                // any difference counts as vertical, and the columns are not checked.
                if (startRowIndex == endRowIndex)
                {
                    return Direction.Herizont;
                }
                else
                {
                    return Direction.Vertical;
                }
            
            }
        }

        public int Index
        {
            get
            {
                // Example: a start and end in row 3 give 3, while a start in row 2 and an end in
                // row 5 give StartCell's column index.
                if (this.MergeDirection == Direction.Herizont)
                    return this.StartCell.Row.Index;
                else
                    return this.StartCell.ColumnIndex;
            }
        }
    }
}
