/*
 * Describes one undoable table operation as a record. The base class carries the operation kind
 * and two cell-related fields. Each subclass adds its own data, such as the row or column added or
 * deleted, a cell, row or column size change, link changes, split counts or earlier header links.
 * Every subclass constructor sets OType to its own kind, so a handler can switch on OType and cast
 * to the matching subclass. None of these classes applies or reverts a change itself.
 */
using System.Collections.Generic;

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    /// <summary>
    /// absctract info of opertion for undo and redo
    /// </summary>
    public class OpertionInfo
    {
        /// <summary>
        /// Each subclass constructor sets this field; a base instance created directly keeps the
        /// enum's default value.
        /// </summary>
        private OpertType oType;
        /// <summary>
        /// These two fields start as false and 0, and only callers set them.
        /// </summary>
        private bool isSameWithPreviousRow_Cell;
        private int rowIndex_Cell;

        public OpertType OType
        {
            get { return this.oType; }
            set { this.oType = value; }
        }
        public bool IsSameWithPreviousRow_Cell
        {
            get { return this.isSameWithPreviousRow_Cell; }
            set { this.isSameWithPreviousRow_Cell = value; }
        }
        public int RowIndex_Cell
        {
            get { return this.rowIndex_Cell; }
            set { this.rowIndex_Cell = value; }
        }        
    }

    /// <summary>
    /// used for add column
    /// </summary>
    public class OpertionInfo_AddColumn : OpertionInfo
    {
        CColumnInfo addedColumn;

        public CColumnInfo AddedColumn
        {
            get { return this.addedColumn; }
            set { this.addedColumn = value; }
        }
        
        /// <summary>
        /// Holds only a reference to the added column; AddedColumn stays null until assigned.
        /// </summary>
        public OpertionInfo_AddColumn()
        {
            this.OType = OpertType.AddColumn;
        }          
    }

    public class OpertionInfo_DeleteRow : OpertionInfo
    {
        /// <summary>
        /// Stores the removed row as a reference to the same object, cell list included, not as a
        /// copy.
        /// </summary>
        CRowInfo deletedRow;

        public CRowInfo DeletedRow
        {
            get { return this.deletedRow; }
            set { this.deletedRow = value; }
        }

        public OpertionInfo_DeleteRow()
        {
            this.OType = OpertType.DeleteRow;
        }    
    }

    public class OpertionInfo_DeleteColumn : OpertionInfo
    {
        CColumnInfo deletedColumn;

        public CColumnInfo DeletedColumn
        {
            get { return this.deletedColumn; }
            set { this.deletedColumn = value; }
        }

        public OpertionInfo_DeleteColumn()
        {
            this.OType = OpertType.DeleteColumn;
        }    
    }

    public class OpertionInfo_AddRow:OpertionInfo
    {
        CRowInfo addedRow;

        public CRowInfo AddedRow
        {
            get { return this.addedRow; }
            set { this.addedRow = value; }
        }

        public OpertionInfo_AddRow()
        {
            this.OType = OpertType.AddRow;
        }       
    }

    /// <summary>
    /// only used for undo redo profile show 
    /// </summary>
    public class OpertionInfo_RowFinish : OpertionInfo
    {
        /// <summary>
        /// Carries no data beyond the base fields; only its OType marks it apart from the other
        /// records.
        /// </summary>
        public OpertionInfo_RowFinish()
        {
            this.OType = OpertType.RowFinish;
        }
    }

    /// <summary>
    /// only used for undo redo profile show 
    /// </summary>
    public class OpertionInfo_CellFinishForChart : OpertionInfo
    {
        /// <summary>
        /// This row index is stored separately from the inherited RowIndex_Cell, and the two are
        /// never synchronized.
        /// </summary>
        private int rowIndex;

        public int RowIndex
        {
            get { return this.rowIndex; }
            set { this.rowIndex = value; }
        }

        public OpertionInfo_CellFinishForChart()
        {
            this.OType = OpertType.CellFinishForCharct;
        }
    }

    /// <summary>
    /// update cell width opertion
    /// </summary>
    public class OpertionInfo_AdjustCellWidth : OpertionInfo
    {
        private double gapWidthPhy;
        private double gapWidthPnt;

        /// <summary>
        /// A reference to the adjusted cell; it is null until assigned, like every object reference
        /// in these records.
        /// </summary>
        private CCellInfo cellObj;

        /// <summary>
        /// The physical width change of the cell; pairs with GapWidthPnt.
        /// </summary>
        public double GapWidthPhy
        {
            get { return this.gapWidthPhy; }
            set { this.gapWidthPhy = value; }
        }

        public double GapWidthPnt
        {
            get { return this.gapWidthPnt; }
            set { this.gapWidthPnt = value; }
        }

        public CCellInfo CellObj
        {
            get { return this.cellObj; }
            set { this.cellObj = value; }
        }
    
        public OpertionInfo_AdjustCellWidth()
        {
            this.OType = OpertType.AdjustCellWidth;
        }
    }

    /// <summary>
    /// update row height operation
    /// </summary>
    public class OpertionInfo_AdjustRowHeight : OpertionInfo
    {
        /// <summary>
        /// Unlike the cell-width record, the row-height record keeps a single gap value with no
        /// point counterpart.
        /// </summary>
        private double gapHeight;
        private CRowInfo rowObj;

        public double GapHeight
        {
            get { return this.gapHeight; }
            set { this.gapHeight = value; }
        }

        public CRowInfo RowObj
        {
            get { return this.rowObj; }
            set { this.rowObj = value; }
        }

        public OpertionInfo_AdjustRowHeight()
        {
            this.OType = OpertType.AdjustRowHeight;
        }
    }

    /// <summary>
    /// update column width opertion
    /// </summary>
    public class OpertionInfo_AdjustColumnWidth : OpertionInfo
    {
        /// <summary>
        /// The column-width record likewise keeps one gap value alongside the column reference.
        /// </summary>
        private double gapWidth;
        private CColumnInfo columnObj;
        public double GapWidth
        {
            get { return this.gapWidth; }
            set { this.gapWidth = value; }
        }

        public CColumnInfo ColumnObj
        {
            get { return this.columnObj; }
            set { this.columnObj = value; }
        }

        public OpertionInfo_AdjustColumnWidth()
        {
            this.OType = OpertType.AdjustColumnWidth;
        }
    }

    /// <summary>
    /// set linker opertion
    /// </summary>
    public class OpertionInfo_Linker : OpertionInfo
    {
        /// <summary>
        /// IsAdd tells which kind of link change was recorded. LinkCells maps each affected cell to
        /// its list of link types, one list per cell, because dictionary keys are unique.
        /// </summary>
        private bool isAdd;
        private Dictionary<CCellInfo, List<CLinkType>> linkCells;
     
        public bool IsAdd
        {
            get { return this.isAdd; }
            set { this.isAdd = value; }
        }

        public Dictionary<CCellInfo, List<CLinkType>> LinkCells
        {
            get { return this.linkCells; }
            set { this.linkCells = value; }
        }

        public OpertionInfo_Linker()
        {
            this.OType = OpertType.Linker;
            // This is the only record that creates its collection in the constructor, so LinkCells
            // can be filled without a null check; adding the same cell key twice with
            // Dictionary.Add throws ArgumentException.
            this.LinkCells = new Dictionary<CCellInfo, List<CLinkType>>();
        }
    }

    /// <summary>
    /// split row opertion
    /// </summary>
    public class OpertionInfo_SplitRow : OpertionInfo
    {
        /// <summary>
        /// Holds the split count and the index of the split row as plain numbers; nothing checks
        /// that the count is positive or that the index is in range.
        /// </summary>
        private int splitCount;
        private int rowIndex_Split;

        public int SplitCount
        {
            get { return this.splitCount; }
            set { this.splitCount = value; }
        }
        public int RowIndex_Split
        {
            get { return this.rowIndex_Split; }
            set { this.rowIndex_Split = value; }
        }


        public OpertionInfo_SplitRow()
        {
            this.OType = OpertType.SplitRow;
        }
    }

    /// <summary>
    /// split column opertion
    /// </summary>
    public class OpertionInfo_SplitColumn : OpertionInfo
    {
        /// <summary>
        /// Same as the row-split record, but for a column.
        /// </summary>
        private int splitCount;
        private int columnIndex_Split;

        public int SplitCount
        {
            get { return this.splitCount; }
            set { this.splitCount = value; }
        }
        public int ColumnIndex_Split
        {
            get { return this.columnIndex_Split; }
            set { this.columnIndex_Split = value; }
        }

        public OpertionInfo_SplitColumn()
        {
            this.OType = OpertType.SplitColumn;
        }    
    }

    /// <summary>
    /// set previous links for rollback opertion
    /// </summary>
    public class OpertionInfo_MakeHeader : OpertionInfo
    {
        /// <summary>
        /// The link list kept for rollback starts null, so callers must assign a list before adding
        /// to it.
        /// </summary>
        private List<CLinkCell> previousLinkCells;

        public List<CLinkCell> PreviousLinkCells
        {
            get { return this.previousLinkCells; }
            set { this.previousLinkCells = value; }
        }

        public OpertionInfo_MakeHeader()
        {
            this.OType = OpertType.MakingHeader;
        }
    }

    /// <summary>
    /// modify cell width by character count
    /// </summary>
    public class OpertionInfo_Character_Width : OpertionInfo
    {
        /// <summary>
        /// Keeps the font as a string along with the character-count gap and the target cell; none
        /// of the three is checked, and each keeps its default of null or 0 until set.
        /// </summary>
        private CCellInfo cellObj;
        private string fontType;
        private int gapCharacterCount;

        public CCellInfo CellObj
        {
            get { return this.cellObj; }
            set { this.cellObj = value; }
        }

        public string FontType
        {
            get { return this.fontType; }
            set { this.fontType = value; }
        }

        public int GapCharacterCount
        {
            get { return this.gapCharacterCount; }
            set { this.gapCharacterCount = value; }
        }
        public OpertionInfo_Character_Width()
        {
            this.OType = OpertType.CharacterCount_Width;
        }


    }

    /// <summary>
    /// modify cell height by character count
    /// </summary>
    public class OpertionInfo_Character_Height : OpertionInfo
    {
        /// <summary>
        /// Same layout as the width record, but tied to a row instead of a cell.
        /// </summary>
        private CRowInfo rowObj;
        private string fontType;
        private int gapCharacterCount;

        public CRowInfo RowObj
        {
            get { return this.rowObj; }
            set { this.rowObj = value; }
        }

        public string FontType
        {
            get { return this.fontType; }
            set { this.fontType = value; }
        }

        public int GapCharacterCount
        {
            get { return this.gapCharacterCount; }
            set { this.gapCharacterCount = value; }
        }
        public OpertionInfo_Character_Height()
        {
            this.OType = OpertType.CharacterCount_Height;
        }

    }
}
