/*
 * Describes one table row the same way CColumnInfo describes a column: a zero-based position,
 * height as physical and point values and as a character count, the owning table and its cells. It
 * also builds a row code and a display label from the position. Height_Display shows either the
 * physical height or the character count, depending on the table's IsAccurcy flag.
 */
using System;
using System.Collections.Generic;

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    [Serializable]
    public class CRowInfo
    {
        private double rowTo_Point;
        private double rowTo_Physical;
        private int index;
        private double height_Point;
        private double height_Phsycal;
        private int characterCount;

        private List<CCellInfo> cellsList;
        private CTableInfo table;

        public string Index_Display
        {
            get 
            {                             
              

                // The label joins RowCode, three spaces and the one-based position, so Index 0
                // gives the code "901", then the spaces, then the label for 1.
                string rowIndex =string.Format("第{0}行", this.Index + 1);
                string rowCode = this.RowCode;
                string anment="   ";
                return string.Format("{0}{1}{2}", rowCode, anment, rowIndex);
            }
        }

        public string RowCode
        {
            get
            {
                // Works from the one-based position and pads only a single digit with a leading
                // zero before adding the 9 prefix. Index 0 gives "901", Index 11 gives "912", and
                // Index 99 gives "9100", because three digits are not padded.
                string index = (this.Index+1).ToString();
                if (index.Length==1)
                {
                    index = "0" + index;
                }

                return string.Format("9{0}", index);
            }
        }

        public string Height_Display
        { 
            get
            {
                // Table must be set before this is read; the physical height is rounded to one
                // decimal by SubWidthHeight, so 4.75 is shown as 4.8.
                if (Table.IsAccurcy)
                {
                    string difResult = (this.RowTo_Physical - this.Height_Phsycal).ToString();
                    string current = this.RowTo_Physical.ToString();
                    difResult = UtilityForCommon.SubWidthHeight(difResult);
                    current = UtilityForCommon.SubWidthHeight(current);
                    return string.Format("{0}",current);
                }
                else
                {
                    return this.CharactCount.ToString();
                }         
            }
        }

        public double RowTo_Point
        {
            get { return this.rowTo_Point; }
            set { this.rowTo_Point = value; }
        }

        public double RowTo_Physical
        {
            get { return this.rowTo_Physical; }
            set { this.rowTo_Physical = value; }
        }

        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        public double Height_Point
        {
            get { return this.height_Point; }
            set { this.height_Point = value; }
        }

        public double Height_Phsycal
        {
            get { return this.height_Phsycal; }
            set { this.height_Phsycal = value; }
        }

        public int CharactCount
        {
            get { return this.characterCount; }
            set { this.characterCount = value; }
        }

        public List<CCellInfo> CellsList
        {
            get { return this.cellsList; }
            set { this.cellsList = value; }
        }

        public CTableInfo Table
        {
            get { return this.table; }
            set { this.table = value; }
        }

        public CRowInfo()
        {
            // The cell list starts empty; Table and all the measurements stay unset until
            // assigned.
            this.CellsList = new List<CCellInfo>();
        }
        
    }
}
