/*
 * Carries the state of one merge as plain properties: whether it is horizontal, an index, a start
 * and an end coordinate, and a list of indexes. No logic ties these values together.
 */
using System;
using System.Collections.Generic;

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    public class MergeCellHelper
    {
        private bool isHorizenMerge;
        private int index;
        private double startX;
        private double endX;
        /// <summary>
        /// Stays null until a caller assigns a list; nothing in this class creates it.
        /// </summary>
        private List<int> mergeIndexArray;

        public bool IsHorizenMerge
        {
            get { return this.isHorizenMerge; }
            set { this.isHorizenMerge = value; }
        }

        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        public double StartX
        {
            get { return this.startX; }
            set { this.startX = value; }
        }

        public double EndX
        {
            get { return this.endX; }
            set { this.endX = value; }
        }

        public List<int> MergeIndexArray
        {
            get { return this.mergeIndexArray; }
            set { this.mergeIndexArray = value; }
        }     

    }
}
