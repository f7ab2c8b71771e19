/*
 * Describes one table column: its zero-based position, its width as physical and point values and
 * as a character count, a reference back to the owning table, and the cells it contains.
 * Width_Display shows either the physical width or the character count, depending on the table's
 * IsAccurcy flag, and rounds the physical value to one decimal through
 * UtilityForCommon.SubWidthHeight.
 */
using System;
using System.Collections.Generic;

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    [Serializable]
    public class CColumnInfo
    {
        private int index;
        private int characterCount;
        private double widthTo_Phy;
        private double widthTo_Point;
        private double width_Phy;
        private double width_Point;

        private CTableInfo table;
        private List<CCellInfo> cellsList;

        public string Index_Display
        {
            get 
            { 
                // Index is zero-based, so the label is built from Index + 1 and a column at index
                // 0 is shown as 1.
                return string.Format("第{0}列",this.Index+1); 
            }
        }

        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        public string Width_Display
        { 
            get
            {
                // Table must be assigned before this getter is read, or the dereference throws
                // NullReferenceException.
                if (Table.IsAccurcy)
                {

                    string difResult = (this.WidthTo_Phy - this.Width_Phy).ToString();
                    // Example: a WidthTo_Phy of 2.36 is cut to 2.3, has 0.1 added and is shown as
                    // 2.4, while 2.34 is shown as 2.3.
                    string current = this.WidthTo_Phy.ToString();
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

        public int CharactCount
        {
            get { return this.characterCount; }
            set { this.characterCount = value; }
        }

        public double WidthTo_Phy
        {
            get { return this.widthTo_Phy; }
            set { this.widthTo_Phy = value; }
        }

        public double WidthTo_Point
        {
            get { return this.widthTo_Point; }
            set { this.widthTo_Point = value; }
        }

        public double Width_Phy
        {
            get { return this.width_Phy; }
            set { this.width_Phy = value; }
        }

        public double Width_Point
        {
            get { return this.width_Point; }
            set { this.width_Point = value; }
        }

        public CTableInfo Table
        {
            get { return this.table; }
            set { this.table = value; }
        }

        public List<CCellInfo> CellsList
        {
            get { return this.cellsList; }
            set { this.cellsList = value; }
        }


        public CColumnInfo()
        {
            // The list starts empty, so cells can be added without a null check; Table stays null
            // until it is set.
            this.CellsList = new List<CCellInfo>();
        }
        
    }
}
