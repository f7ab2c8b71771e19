/*
 * Holds UI label text plus the prompt and caption asking to confirm that switching table-making
 * mode clears the drawn table.
 */
namespace ElvoZa.QuickTableMaker.Client.UI
{
    class UIConstant
    {
        public const string TableWidth_Lable = "表格总宽度";
        public const string ChooseFont_Lable = "选择字号";

        public const string Toggle_Accurcy_Count_Warning = "切换制表模式,会清空已画的表格,确定吗？";
        public const string Confirm_Form_Header = "信息确认";
    }
}
