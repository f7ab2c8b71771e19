using System;

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    /// <summary>
    /// One end of a link between two neighbouring cells. Every link is a pair of records, one on
    /// each cell, pointing at each other through PaireLinkCell; records are compared by reference.
    /// </summary>
    [Serializable]
    public class CLinkCell
    {
        private CCellInfo cell;
        private CLinkType type;
        private CLinkCell paireLinkCell;

        /// <summary>
        /// The cell that owns this record.
        /// </summary>
        public CCellInfo Cell
        {
            get { return this.cell; }
            set { this.cell = value; }
        }

        /// <summary>
        /// Direction from Cell to the partner cell.
        /// </summary>
        public CLinkType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// The partner's record, whose Type is the opposite direction.
        /// </summary>
        public CLinkCell PaireLinkCell
        {
            get { return this.paireLinkCell; }
            set { this.paireLinkCell = value; }
        }
    }
}
