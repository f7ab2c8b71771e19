namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    /// <summary>
    /// Kind of a recorded step. The records set the first name of each pair and the undo factory
    /// switches on the second, so both names of a pair share one value.
    /// </summary>
    public enum OpertType
    {
        TableOpert,
        RowOpert,
        ColumnOpert,
        CellOpert,

        AddColumn,
        AppendColumnOpert = AddColumn,
        AddRow,
        AppendRowOpert = AddRow,
        DeleteRow,
        DeleteRowOpert = DeleteRow,
        DeleteColumn,
        DeleteColumnOpert = DeleteColumn,
        RowFinish,
        RowFinishOpert = RowFinish,
        CellFinishForCharct,
        CellFinishForCharactOpert = CellFinishForCharct,
        AdjustCellWidth,
        AdjustCellWidthOpert = AdjustCellWidth,
        AdjustRowHeight,
        AdjustRowHeightOpert = AdjustRowHeight,
        AdjustColumnWidth,
        AdjustClomunWidthOpert = AdjustColumnWidth,
        Linker,
        LinkTableOpert = Linker,
        SplitRow,
        SplitRowOpert = SplitRow,
        SplitColumn,
        SplitColumnOpert = SplitColumn,
        MakingHeader,
        HeadMakeOpert = MakingHeader,
        SplitCellVertical,
        SplitCellOpert_Vertical = SplitCellVertical,
        CharacterCount_Height,
        AdjustCharactCount_HeightOpert = CharacterCount_Height,
        CharacterCount_Width,
        AdjustCharactCount_WidthOperet = CharacterCount_Width
    }
}
