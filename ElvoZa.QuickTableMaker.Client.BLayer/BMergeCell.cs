using System;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    /// <summary>
    /// 合并区域
    /// </summary>
    public class BMergeCell
    {
        private CMergeCells _MergeCellObj;

        public BMergeCell(CMergeCells mergeCellObj)
        {
            _MergeCellObj = mergeCellObj;
        }

        /// <summary>
        /// True when the two regions clash: their row ranges and their column ranges both overlap,
        /// so at least one cell would belong to both merges. Corners may be given in either order.
        /// </summary>
        public bool CheckLinkedWith(CMergeCells other)
        {
            try
            {
                CMergeCells self = _MergeCellObj;

                int firstRow1 = Math.Min(self.StartCell.RowIndex, self.EndCell.RowIndex);
                int lastRow1 = Math.Max(self.StartCell.RowIndex, self.EndCell.RowIndex);
                int firstColumn1 = Math.Min(self.StartCell.ColumnIndex, self.EndCell.ColumnIndex);
                int lastColumn1 = Math.Max(self.StartCell.ColumnIndex, self.EndCell.ColumnIndex);

                int firstRow2 = Math.Min(other.StartCell.RowIndex, other.EndCell.RowIndex);
                int lastRow2 = Math.Max(other.StartCell.RowIndex, other.EndCell.RowIndex);
                int firstColumn2 = Math.Min(other.StartCell.ColumnIndex, other.EndCell.ColumnIndex);
                int lastColumn2 = Math.Max(other.StartCell.ColumnIndex, other.EndCell.ColumnIndex);

                bool rowsMixed = firstRow1 <= lastRow2 && firstRow2 <= lastRow1;
                bool columnsMixed = firstColumn1 <= lastColumn2 && firstColumn2 <= lastColumn1;

                return rowsMixed && columnsMixed;
            }
            catch (Exception ex)
            {
                throw new Exception("CheckLinkedWith: " + ex.Message);
            }
        }
    }
}
