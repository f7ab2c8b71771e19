/*
 * Tests splitting one cell into columns or rows with BCell and undoing the column split through
 * the object BBaseCell.CellFactory returns. In a normal table the split adds grid columns or rows,
 * and the other cells are linked so they keep their old extent. In an abnormal table only the
 * split cell's row changes. Widths and Indexes read a row's cell widths and column indexes for the
 * assertions.
 */
using System.Linq;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using Xunit;
using static ElvoZa.QuickTableMaker.Client.Tests.TableBuilder;

namespace ElvoZa.QuickTableMaker.Client.Tests
{
    public class SplitTests
    {
        static double[] Widths(CRowInfo row)
        {
            return row.CellsList.Select(c => c.Width_Physical).ToArray();
        }

        static int[] Indexes(CRowInfo row)
        {
            return row.CellsList.Select(c => c.ColumnIndex).ToArray();
        }

        [Fact]
        public void SplitCellsColumn_InNormalTable_SplitsTheColumn_AndLinksTheOtherRows_UndoRestores()
        {
            CTableInfo table = Normal(2, 30, 30);
            CCellInfo cell = Cell(table, 0, 0);

            // The 30 mm cell becomes three 10 mm cells, so the grid gets four columns with edges
            // 10, 20, 30 and 60.
            new BCell(cell).SplitCells_Column(3);

            Assert.Equal(4, table.ColumnList.Count);
            Assert.Equal(new[] { 10.0, 10, 10, 30 }, Widths(table.RowList[0]));
            Assert.Equal(new[] { 10.0, 20, 30, 60 }, table.ColumnList.Select(c => c.WidthTo_Phy));
            // Cell (1,0) is linked right across the new columns through (1,2). The cells of the
            // split itself carry no links.
            Assert.True(new BCell(Cell(table, 1, 0)).IsRightLink);
            Assert.True(new BCell(Cell(table, 1, 2)).IsLeftLink);
            Assert.False(new BCell(Cell(table, 1, 2)).IsRightLink);
            Assert.Empty(Cell(table, 0, 0).LinkList);
            for (int j = 0; j < 4; j++)
            {
                Assert.Equal(new[] { 0, 1 }, table.ColumnList[j].CellsList.Select(c => c.RowIndex));
            }

            // Undoing with the same count removes the two added columns, restores the widths and
            // indexes, and clears every link.
            BBaseCell.CellFactory(cell).UndoSplitCells_Column(3);

            Assert.Equal(new[] { 30.0, 60 }, table.ColumnList.Select(c => c.WidthTo_Phy));
            Assert.Equal(new[] { 0, 1 }, table.ColumnList.Select(c => c.Index));
            Assert.Equal(new[] { 30.0, 30 }, Widths(table.RowList[1]));
            Assert.Equal(new[] { 0, 1 }, Indexes(table.RowList[1]));
            Assert.Empty(table.LinkCellList);
        }

        [Fact]
        public void SplitCellsColumn_InAbnormalTable_SplitsOnlyThatCell_UndoRestores()
        {
            CTableInfo table = Abnormal(new[] { 30.0, 30 }, new[] { 60.0 });
            CCellInfo cell = Cell(table, 0, 0);

            // Only row 0 changes: its 30 mm cell becomes two of 15 mm, and the row's cells are
            // renumbered 0 to 2. Row 1's single 60 mm cell is untouched.
            new BCell(cell).SplitCells_Column(2);

            Assert.Equal(new[] { 15.0, 15, 30 }, Widths(table.RowList[0]));
            Assert.Equal(new[] { 0, 1, 2 }, Indexes(table.RowList[0]));
            Assert.Equal(new[] { 60.0 }, Widths(table.RowList[1]));

            BBaseCell.CellFactory(cell).UndoSplitCells_Column(2);

            Assert.Equal(new[] { 30.0, 30 }, Widths(table.RowList[0]));
            Assert.Equal(new[] { 30.0, 60 }, table.RowList[0].CellsList.Select(c => c.CellWidthTo_Physical));
            Assert.Equal(new[] { 0, 1 }, Indexes(table.RowList[0]));
        }

        [Fact]
        public void UndoSplitCellsColumn_InAbnormalTable_AfterTheFirstColumn_KeepsTheIndexes()
        {
            // Splitting the third of four 20 mm cells checks that undo renumbers cells when the
            // split cell is not the first in its row.
            CTableInfo table = Abnormal(new[] { 20.0, 20, 20, 20 });
            CCellInfo cell = Cell(table, 0, 2);
            new BCell(cell).SplitCells_Column(2);

            BBaseCell.CellFactory(cell).UndoSplitCells_Column(2);

            Assert.Equal(new[] { 0, 1, 2, 3 }, Indexes(table.RowList[0]));
            Assert.Equal(new[] { 20.0, 20, 20, 20 }, Widths(table.RowList[0]));
        }

        [Fact]
        public void SplitCellsRow_InNormalTable_SplitsTheRow_AndLinksTheOtherCellsDown()
        {
            CTableInfo table = Normal(2, 30, 30);

            // Row 0 splits into two 5 mm rows, giving edges 5, 10 and 20. The unsplit cell (0,1)
            // is linked down to (1,1) so it still covers 10 mm.
            new BCell(Cell(table, 0, 0)).SplitCells_Row(2);

            Assert.Equal(3, table.RowList.Count);
            Assert.Equal(new[] { 5.0, 5, 10 }, table.RowList.Select(r => r.Height_Phsycal));
            Assert.Equal(new[] { 5.0, 10, 20 }, table.RowList.Select(r => r.RowTo_Physical));
            Assert.True(new BCell(Cell(table, 0, 1)).IsDownLink);
            Assert.True(new BCell(Cell(table, 1, 1)).IsTopLink);
            Assert.Empty(Cell(table, 0, 0).LinkList);
            Assert.Equal(new[] { 0, 1, 2 }, table.ColumnList[0].CellsList.Select(c => c.RowIndex));
            // Cells of the old row 1, now the third row, carry the updated row index 2.
            Assert.Equal(new[] { 2, 2 }, table.RowList[2].CellsList.Select(c => c.RowIndex));
        }
    }
}
