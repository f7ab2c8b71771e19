/*
 * Tests cell linking in the business layer on tables from the shared TableBuilder helpers.
 * AddLinker and RemoveLink must change both cells of a pair and the table's LinkCellList together,
 * and must refuse links that leave the table. CheckLinkTypeValid is tried on edge cells.
 */
using System.Collections.Generic;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using Xunit;
using static ElvoZa.QuickTableMaker.Client.Tests.TableBuilder;

namespace ElvoZa.QuickTableMaker.Client.Tests
{
    public class LinkTests
    {
        [Fact]
        public void AddLinker_LinksBothCells_AndRemoveLink_UnlinksBoth()
        {
            CTableInfo table = Normal(2, 30, 30);
            CCellInfo left = Cell(table, 0, 0);
            CCellInfo right = Cell(table, 0, 1);

            List<CLinkCell> added = new BCell(left).AddLinker(CLinkType.RightLink);

            // AddLinker returns the records it added; here these are the table's whole list, the
            // own record and its partner.
            Assert.Equal(table.LinkCellList, added);
            CLinkCell own = Assert.Single(left.LinkList);
            CLinkCell partner = Assert.Single(right.LinkList);
            Assert.Equal(CLinkType.RightLink, own.Type);
            Assert.Equal(CLinkType.LeftLink, partner.Type);
            Assert.Same(partner, own.PaireLinkCell);
            Assert.Same(own, partner.PaireLinkCell);
            Assert.Equal(2, table.LinkCellList.Count);

            // Removing from either side is enough: dropping the right cell's LeftLink must also
            // clear the left cell and the table list.
            new BCell(right).RemoveLink(CLinkType.LeftLink);

            Assert.Empty(left.LinkList);
            Assert.Empty(right.LinkList);
            Assert.Empty(table.LinkCellList);
        }

        [Fact]
        public void AddLinker_Down_FindsTheCellBelowByPosition()
        {
            CTableInfo table = Abnormal(new[] { 20.0, 40 }, new[] { 20.0, 10, 30 });

            // Two DownLinks are asked for, but only one pair is expected: the one from cell (0,0).
            // The call on cell (0,1) must add nothing.
            new BCell(Cell(table, 0, 0)).AddLinker(CLinkType.DownLink);
            new BCell(Cell(table, 0, 1)).AddLinker(CLinkType.DownLink);

            CLinkCell below = Assert.Single(Cell(table, 1, 0).LinkList);
            Assert.Equal(CLinkType.TopLink, below.Type);
            Assert.Empty(Cell(table, 0, 1).LinkList);
            Assert.Equal(2, table.LinkCellList.Count);
        }

        [Fact]
        public void AddLinker_RefusesLinksOutOfTheTable()
        {
            CTableInfo table = Normal(2, 30, 30);

            // Each call points past an edge of the table, so none may add a record.
            new BCell(Cell(table, 0, 0)).AddLinker(CLinkType.TopLink);
            new BCell(Cell(table, 0, 0)).AddLinker(CLinkType.LeftLink);
            new BCell(Cell(table, 1, 1)).AddLinker(CLinkType.DownLink);
            new BCell(Cell(table, 1, 1)).AddLinker(CLinkType.RightLink);

            Assert.Empty(table.LinkCellList);
        }

        [Fact]
        public void CheckLinkTypeValid_RefusesLinksOverTheEdges()
        {
            CTableInfo table = Normal(3, 10, 10, 10);
            BTable bTable = new BTable(table);

            // Each False case sits on the edge its link would cross, e.g. column 0 with
            // LinkLeft_H.
            Assert.False(bTable.CheckLinkTypeValid(1, 0, CLinkType.LinkLeft_H, 3, 3));
            Assert.False(bTable.CheckLinkTypeValid(1, 2, CLinkType.LinkRight_H, 3, 3));
            Assert.False(bTable.CheckLinkTypeValid(0, 1, CLinkType.LinkUp_V, 3, 3));
            Assert.False(bTable.CheckLinkTypeValid(2, 1, CLinkType.LinkDown_V, 3, 3));
            Assert.True(bTable.CheckLinkTypeValid(1, 1, CLinkType.LinkRight_H, 3, 3));
            Assert.True(bTable.CheckLinkTypeValid(1, 1, CLinkType.LinkDown_V, 3, 3));
        }

        [Fact]
        public void CheckLinkTypeValid_OnTheBottomRow_AllowsRight_RefusesRightDown()
        {
            CTableInfo table = Normal(3, 10, 10, 10);
            BTable bTable = new BTable(table);

            // Cell (2,1) is on the bottom row: LinkRight_H is expected to pass, LinkTopRight_H to
            // be refused.
            Assert.True(bTable.CheckLinkTypeValid(2, 1, CLinkType.LinkRight_H, 3, 3));
            Assert.False(bTable.CheckLinkTypeValid(2, 1, CLinkType.LinkTopRight_H, 3, 3));
        }
    }
}
