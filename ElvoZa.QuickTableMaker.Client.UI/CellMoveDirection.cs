/*
 * Names the direction of a pointer move from one table cell to another.
 */
namespace ElvoZa.QuickTableMaker.Client.UI
{
   public enum CellMoveDirection
    {
        Horizen,
        Vertical,
        Both
    }
}
