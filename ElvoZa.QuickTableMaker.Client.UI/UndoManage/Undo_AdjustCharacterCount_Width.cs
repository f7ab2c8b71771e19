using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    /// <summary>
    /// 撤销调节宽度字符数
    /// </summary>
    public class Undo_AdjustCharacterCount_Width : UndoBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="opInfo"></param>
        public Undo_AdjustCharacterCount_Width(OpertionInfo opInfo)
            : base(opInfo)
        {

        }

        /// <summary>
        /// 撤销
        /// </summary>
        public override void UnDo(MainWindow mainWindow)
        {
            try
            {
                OpertionInfo_Character_Width opInfo = this._OpertInfo as OpertionInfo_Character_Width;

                string fontType = opInfo.FontType;
                int gapCharacterCount = opInfo.GapCharacterCount;
                CCellInfo modifyCell = opInfo.CellObj;

                // The negated gap goes where the dialog applied it: to the cell's column when the
                // cell has one, otherwise to the cell alone.
                if (modifyCell.Column != null)
                {
                    BColumn bColumn = new BColumn(modifyCell.Column);
                    bColumn.AdjustColumnCharacterCount(-gapCharacterCount, fontType);
                    mainWindow.LoadColumnToLsb();
                }
                else
                {
                    BCell bCell = new BCell(modifyCell);
                    bCell.AdjustCellCharacterCount(-gapCharacterCount, fontType);
                    mainWindow.LoadTableInfoToTreeView();
                }

                mainWindow.DrawWholeTable(mainWindow._TableParm);
            }
            catch (System.Exception ex)
            {
                Utility.TraceError(ex);
            }
        }
    }

}
