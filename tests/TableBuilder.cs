/*
 * Builds test tables in memory, always with 10 mm rows. Rows makes the rows first. Normal then
 * adds each column through BColumn.AddColumn, which the tests expect to create that column's cell
 * in every existing row. Abnormal instead fills each row with its own list of cells. Point values
 * come from Pix through the shared static MetricHelper, which the static constructor sets before
 * any builder method runs.
 */
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.Tests
{
    /// <summary>
    /// Builds tables the way the main window's entry steps do: rows from heights, then a normal
    /// table's columns through BColumn.AddColumn, or an abnormal table's cells row by row.
    /// </summary>
    static class TableBuilder
    {
        static TableBuilder()
        {
            // This static instance is shared with the code under test, so every Pix value and any
            // conversion that code makes use this setting.
            MetricHelper._MetricHelper = new MetricHelper(1, 1);
        }

        static double Pix(double mm)
        {
            return MetricHelper._MetricHelper.ConvertMMToPix(mm);
        }

        static CTableInfo Rows(bool isNormal, int rowCount, double rowHeight)
        {
            CTableInfo table = new CTableInfo { IsNormal = isNormal };
            for (int i = 0; i < rowCount; i++)
            {
                // RowTo is the running bottom edge: row i ends at height × (i + 1), so 10 mm rows
                // end at 10, 20, 30.
                table.RowList.Add(new CRowInfo
                {
                    Index = i,
                    Height_Phsycal = rowHeight,
                    Height_Point = Pix(rowHeight),
                    RowTo_Physical = rowHeight * (i + 1),
                    RowTo_Point = Pix(rowHeight * (i + 1)),
                    Table = table
                });
            }
            return table;
        }

        public static CTableInfo Normal(int rowCount, params double[] columnWidths)
        {
            CTableInfo table = Rows(true, rowCount, 10);
            // Widths 20, 30 and 10 give column edges 20, 50 and 60 and a table 60 mm wide.
            double widthTo = 0;
            for (int j = 0; j < columnWidths.Length; j++)
            {
                widthTo += columnWidths[j];
                CColumnInfo column = new CColumnInfo
                {
                    Index = j,
                    Width_Phy = columnWidths[j],
                    Width_Point = Pix(columnWidths[j]),
                    WidthTo_Phy = widthTo,
                    WidthTo_Point = Pix(widthTo),
                    Table = table
                };
                // The rows already exist here, which lets the added column fill each of them with
                // a cell.
                new BColumn(column).AddColumn(false);
            }
            table.Width_Phsycal = widthTo;
            table.Width_Point = Pix(widthTo);
            return table;
        }

        public static CTableInfo Abnormal(params double[][] cellWidths)
        {
            // Each inner array is one row's cell widths. The table width is overwritten on every
            // row, so it ends as the last row's total.
            CTableInfo table = Rows(false, cellWidths.Length, 10);
            for (int i = 0; i < cellWidths.Length; i++)
            {
                CRowInfo row = table.RowList[i];
                double widthTo = 0;
                for (int j = 0; j < cellWidths[i].Length; j++)
                {
                    widthTo += cellWidths[i][j];
                    row.CellsList.Add(new CCellInfo
                    {
                        ColumnIndex = j,
                        RowIndex = i,
                        Row = row,
                        Width_Physical = cellWidths[i][j],
                        Width_Point = Pix(cellWidths[i][j]),
                        CellWidthTo_Physical = widthTo,
                        CellWidthTo_Point = Pix(widthTo)
                    });
                }
                table.Width_Phsycal = widthTo;
            }
            return table;
        }

        public static CCellInfo Cell(CTableInfo table, int row, int column)
        {
            // The column is the position in the row's CellsList; in an abnormal table that is not
            // a shared grid column.
            return table.RowList[row].CellsList[column];
        }
    }
}
