namespace ElvoZa.QuickTableMaker.Client.Start.TableMakerService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "FileType", Namespace = "http://schemas.datacontract.org/2004/07/ElvoZa.QuickTableMaker.Server.CommonLib")]
    public enum FileType : int
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Word = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        WPS = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Excel = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Indesign = 3,
    }
}
