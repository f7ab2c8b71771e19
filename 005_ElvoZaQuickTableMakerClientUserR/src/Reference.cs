namespace ElvoZa.QuickTableMaker.Client.UserRegister.TableMakeService {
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

namespace ElvoZa.QuickTableMaker.Client.UserRegister.TableMakeService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MakeTableClient : System.ServiceModel.ClientBase<global::ElvoZa.QuickTableMaker.Client.UserRegister.TableMakeService.IMakeTable>, global::ElvoZa.QuickTableMaker.Client.UserRegister.TableMakeService.IMakeTable {
        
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
        
        public global::ElvoZa.QuickTableMaker.Client.UserRegister.TableMakeService.UpgradeFilesInfo GetUpgradingDlls(int dateVersion) {
            return base.Channel.GetUpgradingDlls(dateVersion);
        }
        
        public System.IO.Stream MakeTable(global::ElvoZa.QuickTableMaker.Client.UserRegister.TableMakeService.TableParamters tableParamter, string userName) {
            return base.Channel.MakeTable(tableParamter, userName);
        }
        
        public bool UserLogin(global::ElvoZa.QuickTableMaker.Client.UserRegister.TableMakeService.UserToken userObj) {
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
        
        public System.IO.Stream DownLoadFile(string filePath) {
            return base.Channel.DownLoadFile(filePath);
        }
        
        public global::ElvoZa.QuickTableMaker.Client.UserRegister.TableMakeService.SupportFileTypeInfo RenderSupportFileType(int versionInfo) {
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
