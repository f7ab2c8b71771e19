/*
 * Holds a display string, an index, an IsRow flag and optional references to a table row and a
 * cell. The code here sets none of them; callers fill in whichever apply.
 */
#region Using

using System;

#endregion

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    /// <summary>
    /// 节点
    /// </summary>
    public class NodeInfo
    {
        private bool _IsRow;
        /// <summary>
        /// 是否是行
        /// </summary>
        public bool IsRow
        {
            get { return _IsRow; }
            set { _IsRow = value; }
        }
        private int _Index;
        /// <summary>
        /// 当前节点索引
        /// </summary>
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        private string _NodeValue;
        /// <summary>
        /// 节点值
        /// </summary>
        public string NodeValue
        {
            get { return _NodeValue; }
            set { _NodeValue = value; }
        }
        private CRowInfo _Row;
        /// <summary>
        /// 行
        /// </summary>
        public CRowInfo Row
        {
            get { return _Row; }
            set { _Row = value; }
        }
        private CCellInfo _Cell;
        /// <summary>
        /// 单元格
        /// </summary>
        public CCellInfo Cell
        {
            get { return _Cell; }
            set { _Cell = value; }
        }

        public override string ToString()
        {
            // Returns NodeValue unchanged, so formatting the node as text shows that value, or
            // null if NodeValue was never set.
            return NodeValue;
        }
    }
}
