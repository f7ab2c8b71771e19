/*
 * Base of the undo actions. UndoFactory maps the OType of an OpertionInfo to its Undo_ subclass.
 * Each subclass keeps the info in _OpertInfo and overrides UnDo to reverse that operation on the
 * MainWindow. Subclasses can call RrfreshUI afterwards to redraw the table and reload the row and
 * column lists.
 */
using System.Windows;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.BLayer;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage {
    public class UndoBase {
        /// <summary>
        /// Holds the recorded operation. Subclasses cast it with "as" to their own OpertionInfo
        /// type, which yields null if the type does not match.
        /// </summary>
        protected OpertionInfo _OpertInfo;

        protected UndoBase(OpertionInfo opertInfo) {
            _OpertInfo = opertInfo;
        }

        /// <summary>
        /// Each listed OpertType creates its own Undo_ class. Any other OType leaves undoBase null,
        /// so a caller has to check for null before calling UnDo. A null opertInfo throws at the
        /// switch.
        /// </summary>
        public static UndoBase UndoFactory(OpertionInfo opertInfo) {
            UndoBase undoBase = null;
            switch (opertInfo.OType) {
                case OpertType.CellOpert:
                    undoBase = new Undo_Cell(opertInfo);
                    break;
                case OpertType.ColumnOpert:
                    undoBase = new Undo_Column(opertInfo);
                    break;
                case OpertType.RowOpert:
                    undoBase = new Undo_Row(opertInfo);
                    break;
                case OpertType.TableOpert:
                    undoBase = new Undo_Table(opertInfo);
                    break;
                case OpertType.SplitRowOpert:
                    undoBase = new Undo_SplitRow(opertInfo);
                    break;
                case OpertType.SplitColumnOpert:
                    undoBase = new Undo_SplitColumn(opertInfo);
                    break;
                case OpertType.HeadMakeOpert:
                    undoBase = new Undo_HeadMaker(opertInfo);
                    break;
                case OpertType.LinkTableOpert:
                    undoBase = new Undo_Linker(opertInfo);
                    break;
                case OpertType.AdjustCellWidthOpert:
                    undoBase = new Undo_AdjustCellWidth(opertInfo);
                    break;
                case OpertType.AdjustClomunWidthOpert:
                    undoBase = new Undo_AdjustColumnWidth(opertInfo);
                    break;
                case OpertType.AdjustRowHeightOpert:
                    undoBase = new Undo_AdjustRowHeight(opertInfo);
                    break;
                case OpertType.SplitCellOpert_Vertical:
                    undoBase = new Undo_SplitCellVertical(opertInfo);
                    break;
                case OpertType.CellFinishForCharactOpert:
                    undoBase = new Undo_CellFinisheForCharact(opertInfo);
                    break;
                case OpertType.RowFinishOpert:
                    undoBase = new Undo_RowFinish(opertInfo);
                    break;
                case OpertType.AppendColumnOpert:
                    undoBase = new Undo_AddColumn(opertInfo);
                    break;
                case OpertType.AppendRowOpert:
                    undoBase = new Undo_AddRow(opertInfo);
                    break;
                case OpertType.DeleteRowOpert:
                    undoBase = new Undo_DeleteRow(opertInfo);
                    break;
                case OpertType.DeleteColumnOpert:
                    undoBase = new Undo_DeleteColumn(opertInfo);
                    break;
                case OpertType.AdjustCharactCount_HeightOpert:
                    undoBase = new Undo_AdjustCharacterCount_Height(opertInfo);
                    break;
                case OpertType.AdjustCharactCount_WidthOperet:
                    undoBase = new Undo_AdjustCharacterCount_Width(opertInfo);
                    break;
            }
            return undoBase;
        }

        /// <summary>
        /// The base version does nothing, so an undo class that does not override it has no effect.
        /// </summary>
        public virtual void UnDo(MainWindow mainWindow) { }

        /// <summary>
        /// Always redraws the whole table from mainWindow._TableParm. With tabItem_Advance selected
        /// only the column list is reloaded; otherwise both the row and column lists are reloaded.
        /// </summary>
        protected void RrfreshUI(MainWindow mainWindow) {
            mainWindow.DrawWholeTable(mainWindow._TableParm);
            if (mainWindow.tabItem_Advance.IsSelected)
                mainWindow.LoadColumnToLsb();
            else {
                mainWindow.LoadRowToLsb();
                mainWindow.LoadColumnToLsb();
            }
        }
    }
}
