/*
 * Nine cell positions, each pairing a first, middle or last row with a first, middle or last
 * column; the main window derives which sides can be linked from it.
 */
namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    /// <summary>
    /// 单元格在表格中的位置：首行、中间行或末行，与首列、中间列或末列的组合。
    /// </summary>
    public enum CellType
    {
        FirstRow_FirstColumn,
        FirstRow_MiddleColumn,
        FirstRow_LastColumn,
        MiddleRow_FirstColumn,
        MiddleRow_MiddleColumn,
        MiddleRow_LastColumn,
        LastRow_FirstColumn,
        LastRow_MiddleColumn,
        LastRow_LastColumn
    }
}
