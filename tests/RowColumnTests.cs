/*
 * Tests row and column edits through BRow, BColumn and BTable on tables from TableBuilder. After
 * each edit the test checks that indexes, running edge positions (the "To" values, each a sum of
 * the sizes before it plus its own) and the cell lists of rows, columns and table still agree.
 * NextRow builds a row to insert directly after a given one.
 */
using System.Linq;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using Xunit;
using static ElvoZa.QuickTableMaker.Client.Tests.TableBuilder;

namespace ElvoZa.QuickTableMaker.Client.Tests
{
    public class RowColumnTests
    {
        static CRowInfo NextRow(CRowInfo current)
        {
            // The new row copies the height and ends one height further down. After row 0 (height
            // 10, ending at 10) it has index 1 and ends at 20.
            return new CRowInfo
            {
                Index = current.Index + 1,
                Height_Phsycal = current.Height_Phsycal,
                RowTo_Physical = current.RowTo_Physical + current.Height_Phsycal
            };
        }

        [Fact]
        public void InsertRowNormal_AddsARowBelow_WithCellsInEveryColumn()
        {
            CTableInfo table = Normal(2, 30, 20);
            CRowInfo newRow = NextRow(table.RowList[0]);

            // Inserting after row 0 pushes the old row 1 down to end at 30 and gives the new row a
            // cell in each column.
            new BTable(table).InsertRow_Normal(newRow);

            Assert.Same(newRow, table.RowList[1]);
            Assert.Equal(new[] { 10.0, 20, 30 }, table.RowList.Select(r => r.RowTo_Physical));
            Assert.Equal(new[] { 30.0, 20 }, newRow.CellsList.Select(c => c.Width_Physical));
            // Column 1's cells are renumbered so their row indexes run 0, 1, 2, and the middle one
            // belongs to the new row.
            Assert.Equal(new[] { 0, 1, 2 }, table.ColumnList[1].CellsList.Select(c => c.RowIndex));
            Assert.Same(newRow, table.ColumnList[1].CellsList[1].Row);
        }

        [Fact]
        public void InsertRowInNormal_CopiesTheCellsOfTheRowAbove()
        {
            CTableInfo table = Abnormal(new[] { 20.0, 40 }, new[] { 60.0 });
            CRowInfo newRow = NextRow(table.RowList[0]);

            // In an abnormal table the new row copies the 20 and 40 mm cells of row 0 rather than
            // the 60 mm row below. The old row 1 becomes index 2, ending at 30.
            new BTable(table).InsertRow_InNormal(newRow);

            Assert.Equal(new[] { 20.0, 40 }, newRow.CellsList.Select(c => c.Width_Physical));
            Assert.Equal(new[] { 1, 1 }, newRow.CellsList.Select(c => c.RowIndex));
            Assert.Equal(2, table.RowList[2].Index);
            Assert.Equal(30, table.RowList[2].RowTo_Physical);
        }

        [Fact]
        public void DeleteRow_RemovesItsCellsAndLinks_AndMovesTheRowsBelowUp()
        {
            CTableInfo table = Normal(3, 30, 30);
            // The down link joins rows 1 and 2. Deleting row 1 must also remove the link entry
            // left on the cell below and the table's list.
            new BCell(Cell(table, 1, 0)).AddLinker(CLinkType.DownLink);
            CCellInfo below = Cell(table, 2, 0);

            new BRow(table.RowList[1]).DeleteRow();

            Assert.Equal(new[] { 0, 1 }, table.RowList.Select(r => r.Index));
            Assert.Equal(new[] { 10.0, 20 }, table.RowList.Select(r => r.RowTo_Physical));
            // The cell below keeps its identity but moves up to row index 1, and the remaining
            // rows end at 10 and 20.
            Assert.Same(below, table.ColumnList[0].CellsList[1]);
            Assert.Equal(1, below.RowIndex);
            Assert.Empty(below.LinkList);
            Assert.Empty(table.LinkCellList);
        }

        [Fact]
        public void AdjustRowHeight_GrowsTheRow_AndShrinksTheNext()
        {
            CTableInfo table = Normal(2, 30);

            // As asserted, the first row grows by 5 to 15 mm and the next shrinks to 5 mm. The
            // table's bottom edge stays at 20.
            new BRow(table.RowList[0]).AdjustRowHeight(5, 19);

            Assert.Equal(new[] { 15.0, 5 }, table.RowList.Select(r => r.Height_Phsycal));
            Assert.Equal(new[] { 15.0, 20 }, table.RowList.Select(r => r.RowTo_Physical));
        }

        [Fact]
        public void ValidateHeightToAndWidthTo_InATableOfOneRowAndColumn_TakeAnyPositiveValue()
        {
            CTableInfo table = Normal(1, 30);

            // With one row and one column there is no neighbour to limit the size, so 15 and 40
            // are accepted and 0 is refused.
            Assert.True(new BRow(table.RowList[0]).ValidateHeightTo(15));
            Assert.False(new BRow(table.RowList[0]).ValidateHeightTo(0));
            Assert.True(new BColumn(table.ColumnList[0]).ValidateWidthTo(40));
            Assert.False(new BColumn(table.ColumnList[0]).ValidateWidthTo(0));
        }

        [Fact]
        public void AddColumn_ThenDeleteIt_RestoresTheColumnsAndTableWidth()
        {
            CTableInfo table = Normal(2, 30, 30);
            CColumnInfo current = table.ColumnList[0];
            // Placed after column 0, the new column has index 1, is 30 mm wide and ends at 60. The
            // old column 1 should move to end at 90.
            CColumnInfo newColumn = new CColumnInfo
            {
                Index = current.Index + 1,
                Width_Phy = current.Width_Phy,
                WidthTo_Phy = current.WidthTo_Phy + current.Width_Phy,
                Table = table
            };

            new BColumn(newColumn).AddColumn(true);

            Assert.Equal(new[] { 30.0, 60, 90 }, table.ColumnList.Select(c => c.WidthTo_Phy));
            // The cells' right edges follow the column edges, and the table width grows from 60 to
            // 90.
            Assert.Equal(new[] { 30.0, 60, 90 }, table.RowList[1].CellsList.Select(c => c.CellWidthTo_Physical));
            Assert.Equal(90, table.Width_Phsycal);
            Assert.Same(newColumn, table.ColumnList[1]);

            // Deleting the column renumbers the cells behind it and pulls their edges back by 30,
            // returning the table to 60 mm.
            new BColumn(newColumn).DeleteColumn_AdjustFollowingWidthTo();

            Assert.Equal(new[] { 30.0, 60 }, table.ColumnList.Select(c => c.WidthTo_Phy));
            Assert.Equal(new[] { 0, 1 }, table.RowList[1].CellsList.Select(c => c.ColumnIndex));
            Assert.Equal(new[] { 30.0, 60 }, table.RowList[1].CellsList.Select(c => c.CellWidthTo_Physical));
            Assert.Equal(60, table.Width_Phsycal);
        }

        [Fact]
        public void AdjustColumnWidth_MovesTheBorderWithTheNextColumn()
        {
            CTableInfo table = Normal(2, 30, 30);

            // Column 0 grows by 10 to 40 mm while column 1 gives up the same 10 and shrinks to 20.
            // The table stays 60 mm wide.
            new BColumn(table.ColumnList[0]).Adjust_WidthAndTo_Cacasde_AdjustNext(10, 38);

            Assert.Equal(new[] { 40.0, 20 }, table.RowList[1].CellsList.Select(c => c.Width_Physical));
            Assert.Equal(new[] { 40.0, 60 }, table.RowList[1].CellsList.Select(c => c.CellWidthTo_Physical));
            Assert.Equal(60, table.Width_Phsycal);
        }

        [Fact]
        public void SplitColumn_ThenCombineColumns_RestoresTheColumn()
        {
            CTableInfo table = Normal(2, 30, 30);

            // The 30 mm column 1 (edges 30 to 60) becomes three 10 mm columns with edges 40, 50
            // and 60, and the cells are renumbered 0 to 3.
            new BColumn(table.ColumnList[1]).SplitColumn(3);

            Assert.Equal(new[] { 30.0, 40, 50, 60 }, table.ColumnList.Select(c => c.WidthTo_Phy));
            Assert.Equal(new[] { 0, 1, 2, 3 }, table.RowList[0].CellsList.Select(c => c.ColumnIndex));

            // CombineColumns(1, 3) joins columns 1 through 3 back into one 30 mm column.
            new BTable(table).CombineColumns(1, 3);

            Assert.Equal(new[] { 30.0, 30 }, table.ColumnList.Select(c => c.Width_Phy));
            Assert.Equal(new[] { 30.0, 60 }, table.RowList[0].CellsList.Select(c => c.CellWidthTo_Physical));
        }

        [Fact]
        public void SplitRow_InAbnormalTable_CopiesTheCellLayout()
        {
            CTableInfo table = Abnormal(new[] { 20.0, 40 }, new[] { 60.0 });

            // Row 0 splits into two 5 mm rows, so the edges become 5, 10 and 20. The new row
            // copies row 0's uneven 20 and 40 mm cells.
            new BRow(table.RowList[0]).SplitRow(2);

            Assert.Equal(new[] { 0, 1, 2 }, table.RowList.Select(r => r.Index));
            Assert.Equal(new[] { 5.0, 10, 20 }, table.RowList.Select(r => r.RowTo_Physical));
            Assert.Equal(new[] { 20.0, 40 }, table.RowList[1].CellsList.Select(c => c.Width_Physical));
        }
    }
}
