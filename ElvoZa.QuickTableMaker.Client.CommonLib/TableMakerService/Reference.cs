namespace ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SupportFileTypeInfo", Namespace="http://schemas.datacontract.org/2004/07/ElvoZa.QuickTableMaker.Server.CommonLib" +
        "")]
    [System.SerializableAttribute()]
    public class SupportFileTypeInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.Dictionary<string, string> FileExtentionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] InNormalSPFileTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] NormalSPFileTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int VersionField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<string, string> FileExtention {
            get {
                return this.FileExtentionField;
            }
            set {
                if ((object.ReferenceEquals(this.FileExtentionField, value) != true)) {
                    this.FileExtentionField = value;
                    this.RaisePropertyChanged("FileExtention");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] InNormalSPFileType {
            get {
                return this.InNormalSPFileTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.InNormalSPFileTypeField, value) != true)) {
                    this.InNormalSPFileTypeField = value;
                    this.RaisePropertyChanged("InNormalSPFileType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] NormalSPFileType {
            get {
                return this.NormalSPFileTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.NormalSPFileTypeField, value) != true)) {
                    this.NormalSPFileTypeField = value;
                    this.RaisePropertyChanged("NormalSPFileType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Version {
            get {
                return this.VersionField;
            }
            set {
                if ((this.VersionField.Equals(value) != true)) {
                    this.VersionField = value;
                    this.RaisePropertyChanged("Version");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

namespace ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService {
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    [DataContract(Name="UserToken", Namespace="http://schemas.datacontract.org/2004/07/ElvoZa.QuickTableMaker.Server.CommonLib")]
    public class UserToken {
        
        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public string Pwd { get; set; }
    }
    
    [DataContract(Name="FeedbackInfo", Namespace="http://schemas.datacontract.org/2004/07/ElvoZa.QuickTableMaker.Server.CommonLib")]
    public class FeedbackInfo {
        
        [DataMember]
        public string ContactInfo { get; set; }
        
        [DataMember]
        public string UserName { get; set; }
        
        [DataMember]
        public System.DateTime Time { get; set; }
        
        [DataMember]
        public string Feedback { get; set; }
    }
    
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
    
    [DataContract(Name="AppPoolInfo", Namespace="http://schemas.datacontract.org/2004/07/ElvoZa.QuickTableMaker.Server.CommonLib")]
    public class AppPoolInfo {
    }
    
    /// <summary>
    /// The table handed to MakeTable, flat because the model's objects point back at each other:
    /// the output type, the widths and heights in millimetres and the merged regions by index.
    /// </summary>
    [DataContract(Name="TableParamters", Namespace="http://schemas.datacontract.org/2004/07/ElvoZa.QuickTableMaker.Server.CommonLib")]
    public class TableParamters {
        
        [DataMember]
        public string FileType { get; set; }
        
        [DataMember]
        public double TableWidth { get; set; }
        
        [DataMember]
        public List<double> RowHeights { get; set; }
        
        [DataMember]
        public List<double> ColumnWidths { get; set; }
        
        [DataMember]
        public List<MergeRegion> MergeRegions { get; set; }
    }
    
    [DataContract(Name="MergeRegion", Namespace="http://schemas.datacontract.org/2004/07/ElvoZa.QuickTableMaker.Server.CommonLib")]
    public class MergeRegion {
        
        [DataMember]
        public int StartRow { get; set; }
        
        [DataMember]
        public int StartColumn { get; set; }
        
        [DataMember]
        public int EndRow { get; set; }
        
        [DataMember]
        public int EndColumn { get; set; }
    }
}

namespace ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MakeTableClient : System.ServiceModel.ClientBase<global::ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService.IMakeTable>, global::ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService.IMakeTable {
        
        public MakeTableClient() {
        }
        
        public MakeTableClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MakeTableClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MakeTableClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MakeTableClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public global::ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService.UpgradeFilesInfo GetUpgradingDlls(int dateVersion) {
            return base.Channel.GetUpgradingDlls(dateVersion);
        }
        
        public System.IO.Stream MakeTable(global::ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService.TableParamters tableParamter, string userName) {
            return base.Channel.MakeTable(tableParamter, userName);
        }
        
        public int UserLogin(global::ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService.UserToken userObj) {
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
        
        public global::ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService.SupportFileTypeInfo RenderSupportFileType(int versionInfo) {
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
        
        public global::ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService.AppPoolInfo GetWordAppPoolInfo() {
            return base.Channel.GetWordAppPoolInfo();
        }
        
        public global::ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService.AppPoolInfo GetWPSAppPoolInfo() {
            return base.Channel.GetWPSAppPoolInfo();
        }
        
        public void ResetWordAppPool() {
            base.Channel.ResetWordAppPool();
        }
        
        public void ResetWPSAppPool() {
            base.Channel.ResetWPSAppPool();
        }
        
        public void UserFeedback(global::ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService.FeedbackInfo feedbackInfo) {
            base.Channel.UserFeedback(feedbackInfo);
        }
    }
}
