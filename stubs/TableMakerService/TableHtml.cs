// A stand-in for the table-making server, which is not part of this product: it renders the
// table it is given as a plain HTML document instead of a real Word, WPS or Excel file.
using ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Text;

namespace TableMakerService
{
    public static class TableHtml
    {
        /// <summary>
        /// An HTML table with the given column widths and row heights in mm; a merged region is one
        /// cell with colspan/rowspan, and the cells it covers are left out. UTF-8 with a BOM.
        /// </summary>
        public static byte[] Render(TableParamters table)
        {
            List<double> widths = table.ColumnWidths ?? new List<double>();
            List<double> heights = table.RowHeights ?? new List<double>();

            // The region starting at each cell, and the cells covered by a region.
            MergeRegion[,] starts = new MergeRegion[heights.Count, widths.Count];
            bool[,] covered = new bool[heights.Count, widths.Count];
            foreach (MergeRegion region in table.MergeRegions ?? new List<MergeRegion>())
            {
                if (region.StartRow < 0 || region.StartColumn < 0 || region.EndRow >= heights.Count
                    || region.EndColumn >= widths.Count || region.StartRow > region.EndRow || region.StartColumn > region.EndColumn)
                    throw new FaultException("合并区域超出表格范围.");
                for (int row = region.StartRow; row <= region.EndRow; row++)
                    for (int column = region.StartColumn; column <= region.EndColumn; column++)
                        covered[row, column] = true;
                starts[region.StartRow, region.StartColumn] = region;
            }

            double tableWidth = table.TableWidth > 0 ? table.TableWidth : widths.Sum();
            StringBuilder html = new StringBuilder();
            html.Append("<html>\r\n<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head>\r\n<body>\r\n");
            html.AppendFormat(CultureInfo.InvariantCulture,
                "<table border=\"1\" cellspacing=\"0\" cellpadding=\"0\" style=\"border-collapse:collapse;table-layout:fixed;width:{0}mm\">\r\n", tableWidth);
            foreach (double width in widths)
                html.AppendFormat(CultureInfo.InvariantCulture, "<col style=\"width:{0}mm\">\r\n", width);
            for (int row = 0; row < heights.Count; row++)
            {
                html.AppendFormat(CultureInfo.InvariantCulture, "<tr style=\"height:{0}mm\">", heights[row]);
                for (int column = 0; column < widths.Count; column++)
                {
                    MergeRegion region = starts[row, column];
                    if (region == null && covered[row, column])
                        continue;
                    int columnSpan = region == null ? 1 : region.EndColumn - region.StartColumn + 1;
                    int rowSpan = region == null ? 1 : region.EndRow - region.StartRow + 1;
                    html.AppendFormat(CultureInfo.InvariantCulture, "<td style=\"width:{0}mm\"", widths.Skip(column).Take(columnSpan).Sum());
                    if (columnSpan > 1)
                        html.AppendFormat(" colspan=\"{0}\"", columnSpan);
                    if (rowSpan > 1)
                        html.AppendFormat(" rowspan=\"{0}\"", rowSpan);
                    html.Append(">&nbsp;</td>");
                }
                html.Append("</tr>\r\n");
            }
            html.Append("</table>\r\n</body>\r\n</html>\r\n");

            return Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(html.ToString())).ToArray();
        }
    }
}
