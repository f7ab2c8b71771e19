/*
 * Checks how cell links become merge regions, on tables built in memory by TableBuilder with no
 * service involved. Links are added one at a time with BCell.AddLinker or for a whole selection
 * with BTable.LinkCells. BTable.MergeLinkedCell is expected to turn each linked block into one
 * CMergeCells rectangle. CheckMergeCellStandarize reports a cell where regions clash, and
 * BMergeCell.CheckLinkedWith tests two regions for shared cells. ConvertUnNormalToTwoversion is
 * checked for turning uneven rows into one grid.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using Xunit;
using static ElvoZa.QuickTableMaker.Client.Tests.TableBuilder;

namespace ElvoZa.QuickTableMaker.Client.Tests
{
    public class MergeTests
    {
        /// <summary>
        /// Gives start and end as "(row,column)-(row,column)", so a region from (0,0) to (1,1)
        /// reads "(0,0)-(1,1)" and assertions can compare strings.
        /// </summary>
        static string Region(CMergeCells merge)
        {
            return string.Format("({0},{1})-({2},{3})", merge.StartCell.RowIndex, merge.StartCell.ColumnIndex,
                merge.EndCell.RowIndex, merge.EndCell.ColumnIndex);
        }

        static void Link(CTableInfo table, int row, int column, CLinkType linkType)
        {
            new BCell(Cell(table, row, column)).AddLinker(linkType);
        }

        [Fact]
        public void MergeLinkedCell_TurnsABlockOfLinksIntoOneRegion()
        {
            CTableInfo table = Normal(3, 10, 10, 10);
            // Right links in rows 0 and 1 and down links from columns 0 and 1 close a 2×2 block.
            // The separate right link at (2,1) forms a second region.
            Link(table, 0, 0, CLinkType.RightLink);
            Link(table, 1, 0, CLinkType.RightLink);
            Link(table, 0, 0, CLinkType.DownLink);
            Link(table, 0, 1, CLinkType.DownLink);
            Link(table, 2, 1, CLinkType.RightLink);

            List<CMergeCells> merges = new BTable(table).MergeLinkedCell();

            // The regions are sorted before comparing because this test does not fix the order
            // MergeLinkedCell returns them in.
            Assert.Equal(new[] { "(0,0)-(1,1)", "(2,1)-(2,2)" }, merges.Select(Region).OrderBy(r => r));
            CCellInfo invalid;
            Assert.True(new BTable(table).CheckMergeCellStandarize(out invalid));
            Assert.Null(invalid);
        }

        [Fact]
        public void MergeLinkedCell_KeepsOneOfTwoSameRegions()
        {
            CTableInfo table = Normal(2, 10, 10);
            // A region is already stored that matches the block the links form, so only one copy
            // is expected back.
            table.MergeCellsList.Add(new CMergeCells { StartCell = Cell(table, 0, 0), EndCell = Cell(table, 1, 1) });
            Link(table, 0, 0, CLinkType.RightLink);
            Link(table, 1, 0, CLinkType.RightLink);
            Link(table, 0, 0, CLinkType.DownLink);
            Link(table, 0, 1, CLinkType.DownLink);

            Assert.Equal(new[] { "(0,0)-(1,1)" }, new BTable(table).MergeLinkedCell().Select(Region));
        }

        [Fact]
        public void LinkCells_JoinsASelectedBlockIntoOneRegion()
        {
            CTableInfo table = Normal(3, 10, 10, 10);
            List<CCellInfo> selection = new List<CCellInfo> { Cell(table, 1, 1), Cell(table, 1, 2), Cell(table, 2, 1), Cell(table, 2, 2) };

            // For the 2×2 selection from (1,1) to (2,2), each cell gets a right link unless it is
            // in the selection's last column and a down link unless it is in the last row. So
            // (2,2) gets none.
            Dictionary<CCellInfo, List<CLinkType>> added = new BTable(table).LinkCells(selection);

            Assert.Equal(new[] { CLinkType.RightLink, CLinkType.DownLink }, added[Cell(table, 1, 1)].ToArray());
            Assert.Equal(new[] { CLinkType.DownLink }, added[Cell(table, 1, 2)].ToArray());
            Assert.Equal(new[] { CLinkType.RightLink }, added[Cell(table, 2, 1)].ToArray());
            Assert.False(added.ContainsKey(Cell(table, 2, 2)));
            Assert.Equal(new[] { "(1,1)-(2,2)" }, new BTable(table).MergeLinkedCell().Select(Region));
            // Linking the same selection again adds nothing, so the returned dictionary is empty.
            Assert.Empty(new BTable(table).LinkCells(selection));
        }

        [Fact]
        public void LinkCells_InAbnormalRows_LinksDownOnlyToTheCellOfTheSameWidth()
        {
            // Both first cells are 20 mm wide, so (0,0) links down. The 40 mm cell (0,1) sits over
            // a 10 mm cell and is last in its row, so it gets no link at all.
            CTableInfo table = Abnormal(new[] { 20.0, 40 }, new[] { 20.0, 10, 30 });
            List<CCellInfo> selection = new List<CCellInfo> { Cell(table, 0, 0), Cell(table, 0, 1), Cell(table, 1, 0), Cell(table, 1, 1) };

            Dictionary<CCellInfo, List<CLinkType>> added = new BTable(table).LinkCells(selection);

            Assert.Equal(new[] { CLinkType.RightLink, CLinkType.DownLink }, added[Cell(table, 0, 0)].ToArray());
            Assert.False(added.ContainsKey(Cell(table, 0, 1)));
            Assert.Equal(new[] { CLinkType.RightLink }, added[Cell(table, 1, 0)].ToArray());
        }

        [Fact]
        public void CheckMergeCellStandarize_ReportsClashingMerges()
        {
            CTableInfo table = Normal(3, 10, 10, 10);
            // A right link and a down link from the same cell make two strips, (0,0)-(0,1) and
            // (0,0)-(1,0), rather than one rectangle. They share (0,0), which is reported as the
            // invalid cell.
            Link(table, 0, 0, CLinkType.RightLink);
            Link(table, 0, 0, CLinkType.DownLink);

            List<CMergeCells> merges = new BTable(table).MergeLinkedCell();
            CCellInfo invalid;
            bool valid = new BTable(table).CheckMergeCellStandarize(out invalid);

            Assert.Equal(new[] { "(0,0)-(0,1)", "(0,0)-(1,0)" }, merges.Select(Region));
            Assert.False(valid);
            Assert.Same(Cell(table, 0, 0), invalid);
        }

        [Fact]
        public void BMergeCell_ClashesOnlyWhenRegionsShareCells()
        {
            CTableInfo table = Normal(3, 10, 10, 10);
            CMergeCells top = new CMergeCells { StartCell = Cell(table, 0, 0), EndCell = Cell(table, 1, 1) };
            CMergeCells beside = new CMergeCells { StartCell = Cell(table, 0, 2), EndCell = Cell(table, 2, 2) };
            // "under" has its start below and right of its end, covering rows 1–2 and columns 0–1.
            // It shares (1,0) and (1,1) with "top", and the clash is found in both directions.
            // "beside" only covers column 2, so it does not clash.
            CMergeCells under = new CMergeCells { StartCell = Cell(table, 2, 1), EndCell = Cell(table, 1, 0) };

            Assert.False(new BMergeCell(top).CheckLinkedWith(beside));
            Assert.True(new BMergeCell(top).CheckLinkedWith(under));
            Assert.True(new BMergeCell(under).CheckLinkedWith(top));
        }

        [Fact]
        public void ConvertUnNormalToTwoversion_MakesOneGrid_AndMergesTheSplitCells()
        {
            CTableInfo table = Abnormal(new[] { 30.0, 30 }, new[] { 30.0, 10, 20 });
            // Both rows start with a 30 mm cell, so this down link stays valid after the
            // conversion.
            new BCell(Cell(table, 0, 0)).AddLinker(CLinkType.DownLink);

            new BTable(table).ConvertUnNormalToTwoversion();

            // Edges 30, 40 and 60 give columns of 30, 10 and 20 mm. Every row gets a cell in every
            // column and every column gets one per row.
            Assert.Equal(new[] { 30.0, 10, 20 }, table.ColumnList.Select(c => c.Width_Phy));
            Assert.All(table.ColumnList, column => Assert.Equal(new[] { 0, 1 }, column.CellsList.Select(c => c.RowIndex)));
            Assert.All(table.RowList, row => Assert.Equal(new[] { 0, 1, 2 }, row.CellsList.Select(c => c.ColumnIndex)));
            // The links are used up. The down link becomes (0,0)-(1,0), and the 30 mm cell
            // spanning columns 1 and 2 becomes (0,1)-(0,2).
            Assert.Empty(table.LinkCellList);
            Assert.Equal(new[] { "(0,0)-(1,0)", "(0,1)-(0,2)" },
                table.MergeCellsList.Select(Region).OrderBy(r => r));
        }
    }
}
