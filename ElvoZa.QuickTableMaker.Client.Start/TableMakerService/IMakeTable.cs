namespace ElvoZa.QuickTableMaker.Client.Start.TableMakerService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TableMakerService.IMakeTable")]
    public interface IMakeTable {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMakeTable/GetUpgradingDlls", ReplyAction="http://tempuri.org/IMakeTable/GetUpgradingDllsResponse")]
        ElvoZa.QuickTableMaker.Client.Start.TableMakerService.UpgradeFilesInfo GetUpgradingDlls(int dateVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMakeTable/MakeTable", ReplyAction="http://tempuri.org/IMakeTable/MakeTableResponse")]
        System.IO.Stream MakeTable(ElvoZa.QuickTableMaker.Client.Start.TableMakerService.TableParamters tableParamter, string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMakeTable/UserLogin", ReplyAction="http://tempuri.org/IMakeTable/UserLoginResponse")]
        bool UserLogin(ElvoZa.QuickTableMaker.Client.Start.TableMakerService.UserToken userObj);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMakeTable/UserLogOff", ReplyAction="http://tempuri.org/IMakeTable/UserLogOffResponse")]
        void UserLogOff(string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMakeTable/Heatbeat", ReplyAction="http://tempuri.org/IMakeTable/HeatbeatResponse")]
        string Heatbeat(string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMakeTable/ModifyPassword", ReplyAction="http://tempuri.org/IMakeTable/ModifyPasswordResponse")]
        string ModifyPassword(string userName, string oldPwd, string newPwd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMakeTable/DownLoadFile", ReplyAction="http://tempuri.org/IMakeTable/DownLoadFileResponse")]
        System.IO.Stream DownLoadFile(int fileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMakeTable/RenderSupportFileType", ReplyAction="http://tempuri.org/IMakeTable/RenderSupportFileTypeResponse")]
        ElvoZa.QuickTableMaker.Client.Start.TableMakerService.SupportFileTypeInfo RenderSupportFileType(int versionInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMakeTable/RegisteUser", ReplyAction="http://tempuri.org/IMakeTable/RegisteUserResponse")]
        long RegisteUser();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMakeTable/ModifyEmail", ReplyAction="http://tempuri.org/IMakeTable/ModifyEmailResponse")]
        void ModifyEmail(string userName, string email);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMakeTable/RenderUserMail", ReplyAction="http://tempuri.org/IMakeTable/RenderUserMailResponse")]
        string RenderUserMail(string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMakeTable/SendUserPwdEmail", ReplyAction="http://tempuri.org/IMakeTable/SendUserPwdEmailResponse")]
        int SendUserPwdEmail(string userName);
    }
}
