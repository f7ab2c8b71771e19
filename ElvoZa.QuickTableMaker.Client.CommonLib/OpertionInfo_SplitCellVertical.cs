/*
 * Records one vertical cell split. The record carries the target cell, a count and a header flag,
 * and its constructor marks it as the SplitCellVertical kind.
 */
namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    public class OpertionInfo_SplitCellVertical : OpertionInfo
    {
        #region 属性
        private CCellInfo m_CellObj;

        public CCellInfo CellObj
        {
            get { return m_CellObj; }
            set { m_CellObj = value; }
        }

        private int m_Count;

        public int Count
        {
            get { return m_Count; }
            set { m_Count = value; }
        }

        private bool isHeader;

        public bool IsHeader
        {
            get { return isHeader; }
            set { isHeader = value; }
        }

        #endregion
        /// <summary>
        /// Setting OType here fixes the operation kind when the object is built, so the caller does
        /// not have to set it.
        /// </summary>
        public OpertionInfo_SplitCellVertical()
        {
            OType = OpertType.SplitCellVertical;
        }
    }
}
