/*
 * Undoes a row character-count change by applying the recorded character gap, negated, to the
 * recorded row with the recorded font type. It then reloads whichever view is active and redraws
 * the whole table. Any exception, including one from a record of another type, is traced and
 * swallowed, so the caller sees the undo as done.
 */
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI.UndoManage
{
    /// <summary>
    /// 撤销调节文字字符数
    /// </summary>
    public class Undo_AdjustCharacterCount_Height : UndoBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="opInfo"></param>
        public Undo_AdjustCharacterCount_Height(OpertionInfo opInfo)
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
                OpertionInfo_Character_Height opInfo = this._OpertInfo as OpertionInfo_Character_Height;

                string fontType = opInfo.FontType;
                // 获取字符数调节的间隔
                int gapCharacterCount = opInfo.GapCharacterCount;
                CRowInfo modifyRow = opInfo.RowObj;

                BRow bRow = new BRow(modifyRow);
                // Negating reverses the original step: a recorded gap of 3 is applied as -3.
                bRow.AdjustRowCharactCount(-gapCharacterCount, fontType);

                // Only the view on screen is reloaded: the row list on the header tab, otherwise
                // the tree.
                if (mainWindow.tabItem_Header.IsSelected)
                {
                    mainWindow.LoadRowToLsb();
                }
                else
                {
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
