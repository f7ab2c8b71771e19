namespace ElvoZa.QuickTableMaker.Client.Start.TableMakerService {
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    [DataContract(Name="UpgradeFilesInfo", Namespace="http://schemas.datacontract.org/2004/07/ElvoZa.QuickTableMaker.Server.CommonLib")]
    public class UpgradeFilesInfo {
        
        [DataMember]
        public int Version { get; set; }
        
        [DataMember]
        public List<UpgradeFile> FilePathList { get; set; }
    }
    
    [DataContract(Name="UpgradeFile", Namespace="http://schemas.datacontract.org/2004/07/ElvoZa.QuickTableMaker.Server.CommonLib")]
    public class UpgradeFile {
        
        [DataMember]
        public string FileName { get; set; }
        
        [DataMember]
        public int FileId { get; set; }
        
        [DataMember]
        public string RelativePath { get; set; }
    }
    
    // The upgrader calls only GetUpgradingDlls and DownLoadFile; the types below stand in the
    // contract's signatures and carry none of their members.
    [DataContract(Name="UserToken", Namespace="http://schemas.datacontract.org/2004/07/ElvoZa.QuickTableMaker.Server.CommonLib")]
    public class UserToken {
    }
    
    [DataContract(Name="TableParamters", Namespace="http://schemas.datacontract.org/2004/07/ElvoZa.QuickTableMaker.Server.CommonLib")]
    public class TableParamters {
    }
    
    [DataContract(Name="SupportFileTypeInfo", Namespace="http://schemas.datacontract.org/2004/07/ElvoZa.QuickTableMaker.Server.CommonLib")]
    public class SupportFileTypeInfo {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MakeTableClient : System.ServiceModel.ClientBase<IMakeTable>, IMakeTable {
        
        public MakeTableClient() {
        }
        
        public UpgradeFilesInfo GetUpgradingDlls(int dateVersion) {
            return base.Channel.GetUpgradingDlls(dateVersion);
        }
        
        public System.IO.Stream MakeTable(TableParamters tableParamter, string userName) {
            return base.Channel.MakeTable(tableParamter, userName);
        }
        
        public bool UserLogin(UserToken userObj) {
            return base.Channel.UserLogin(userObj);
        }
        
        public void UserLogOff(string userName) {
            base.Channel.UserLogOff(userName);
        }
        
        public string Heatbeat(string userName) {
            return base.Channel.Heatbeat(userName);
        }
        
        public string ModifyPassword(string userName, string oldPwd, string newPwd) {
            return base.Channel.ModifyPassword(userName, oldPwd, newPwd);
        }
        
        public System.IO.Stream DownLoadFile(int fileId) {
            return base.Channel.DownLoadFile(fileId);
        }
        
        public SupportFileTypeInfo RenderSupportFileType(int versionInfo) {
            return base.Channel.RenderSupportFileType(versionInfo);
        }
        
        public long RegisteUser() {
            return base.Channel.RegisteUser();
        }
        
        public void ModifyEmail(string userName, string email) {
            base.Channel.ModifyEmail(userName, email);
        }
        
        public string RenderUserMail(string userName) {
            return base.Channel.RenderUserMail(userName);
        }
        
        public int SendUserPwdEmail(string userName) {
            return base.Channel.SendUserPwdEmail(userName);
        }
    }
}
