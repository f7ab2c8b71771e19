// A stand-in for the table-making server, which is not part of this product: it does only what
// the client calls, keeps its state in the folder it was started with and sends no mail.
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;

namespace TableMakerService
{
    [DataContract]
    public class Account
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Pwd { get; set; }

        [DataMember]
        public string Email { get; set; }
    }

    /// <summary>
    /// One instance serves every call, one call at a time. Accounts are kept in accounts.xml,
    /// mails in outbox/, feedback in feedback.txt and upgrade files under
    /// upgrade/&lt;version&gt;/&lt;relative path&gt;/&lt;file&gt;, all in the state folder; logins are kept in memory.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class MakeTableService : IMakeTable
    {
        /// <summary>
        /// A login counts as live until UserLogOff or until no heartbeat came for this long (the
        /// client sends one a minute by default).
        /// </summary>
        private static readonly TimeSpan LoginTimeout = TimeSpan.FromMinutes(3);

        private const long FirstAccount = 10001;

        private readonly string _StateFolder;
        private readonly List<Account> _Accounts;
        private readonly Dictionary<string, DateTime> _Logins = new Dictionary<string, DateTime>();

        public MakeTableService(string stateFolder)
        {
            _StateFolder = stateFolder;
            _Accounts = new List<Account>();
            if (File.Exists(AccountsFile))
            {
                using (FileStream stream = File.OpenRead(AccountsFile))
                {
                    _Accounts = (List<Account>)new DataContractSerializer(typeof(List<Account>)).ReadObject(stream);
                }
            }
        }

        private string AccountsFile
        {
            get { return Path.Combine(_StateFolder, "accounts.xml"); }
        }

        private void SaveAccounts()
        {
            using (FileStream stream = File.Create(AccountsFile))
            {
                new DataContractSerializer(typeof(List<Account>)).WriteObject(stream, _Accounts);
            }
        }

        private Account FindAccount(string userName)
        {
            return _Accounts.FirstOrDefault(a => a.Name == userName);
        }

        private bool IsLoggedIn(string userName)
        {
            DateTime lastSeen;
            return userName != null && _Logins.TryGetValue(userName, out lastSeen)
                && DateTime.Now - lastSeen < LoginTimeout;
        }

        #region Accounts and logins

        public long RegisteUser()
        {
            long number = _Accounts.Count == 0 ? FirstAccount : _Accounts.Max(a => long.Parse(a.Name)) + 1;
            _Accounts.Add(new Account { Name = number.ToString(), Pwd = Constant.DefaultPwd });
            SaveAccounts();
            return number;
        }

        /// <summary>
        /// 1: good name and password; 0: unknown name or wrong password; 3: already logged in.
        /// </summary>
        public int UserLogin(UserToken userObj)
        {
            Account account = userObj == null ? null : FindAccount(userObj.Name);
            if (account == null || account.Pwd != userObj.Pwd)
                return 0;
            if (IsLoggedIn(account.Name))
                return 3;
            _Logins[account.Name] = DateTime.Now;
            return 1;
        }

        public void UserLogOff(string userName)
        {
            if (userName != null)
                _Logins.Remove(userName);
        }

        /// <summary>
        /// Refreshes a live login; "1" when it was live, "0" when the user is not logged in.
        /// </summary>
        public string Heatbeat(string userName)
        {
            if (!IsLoggedIn(userName))
                return "0";
            _Logins[userName] = DateTime.Now;
            return "1";
        }

        /// <summary>
        /// Null on success, otherwise the message the client shows.
        /// </summary>
        public string ModifyPassword(string userName, string oldPwd, string newPwd)
        {
            Account account = FindAccount(userName);
            if (account == null || account.Pwd != oldPwd)
                return "原密码输入有误.";
            if (string.IsNullOrEmpty(newPwd))
                return "新密码不能为空.";
            account.Pwd = newPwd;
            SaveAccounts();
            return null;
        }

        public void ModifyEmail(string userName, string email)
        {
            Account account = FindAccount(userName);
            if (account == null)
                throw new FaultException("用户不存在.");
            account.Email = email;
            SaveAccounts();
        }

        public string RenderUserMail(string userName)
        {
            Account account = FindAccount(userName);
            if (account == null)
                throw new FaultException("用户不存在.");
            return account.Email;
        }

        /// <summary>
        /// 0 when the user has no address; 1 after the mail is written to outbox/ (it is not sent).
        /// </summary>
        public int SendUserPwdEmail(string userName)
        {
            Account account = FindAccount(userName);
            if (account == null || string.IsNullOrEmpty(account.Email))
                return 0;
            string outbox = Path.Combine(_StateFolder, "outbox");
            Directory.CreateDirectory(outbox);
            string mail = string.Format("To: {0}\r\nSubject: 找回密码\r\n\r\n用户 {1} 的密码是: {2}\r\n",
                account.Email, account.Name, account.Pwd);
            File.WriteAllText(Path.Combine(outbox, account.Name + "_" + DateTime.Now.Ticks + ".txt"), mail, Encoding.UTF8);
            return 1;
        }

        public void UserFeedback(FeedbackInfo feedbackInfo)
        {
            string entry = string.Format("Time: {0:yyyy-MM-dd HH:mm:ss}\r\nUser: {1}\r\nContact: {2}\r\n{3}\r\n\r\n",
                feedbackInfo.Time, feedbackInfo.UserName, feedbackInfo.ContactInfo, feedbackInfo.Feedback);
            File.AppendAllText(Path.Combine(_StateFolder, "feedback.txt"), entry, Encoding.UTF8);
        }

        #endregion

        #region Upgrade files

        private class UpgradeEntry
        {
            public int Version;
            public string RelativeFile;
            public string FullPath;
        }

        /// <summary>
        /// Every file under upgrade/&lt;version&gt;/, by version, then by path; a file's id is its
        /// place in this list plus one.
        /// </summary>
        private List<UpgradeEntry> UpgradeFiles()
        {
            List<UpgradeEntry> files = new List<UpgradeEntry>();
            string upgrade = Path.Combine(_StateFolder, "upgrade");
            if (!Directory.Exists(upgrade))
                return files;
            foreach (string folder in Directory.GetDirectories(upgrade))
            {
                int version;
                if (!int.TryParse(Path.GetFileName(folder), out version))
                    continue;
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    files.Add(new UpgradeEntry { Version = version, RelativeFile = file.Substring(folder.Length + 1), FullPath = file });
            }
            return files.OrderBy(f => f.Version).ThenBy(f => f.RelativeFile, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// The files of the versions newer than the caller's; a file in several of them is listed
        /// once, from the newest. Version is the newest version, or the caller's when none is newer.
        /// </summary>
        public UpgradeFilesInfo GetUpgradingDlls(int dateVersion)
        {
            List<UpgradeEntry> files = UpgradeFiles();
            Dictionary<string, UpgradeFile> newest = new Dictionary<string, UpgradeFile>();
            UpgradeFilesInfo info = new UpgradeFilesInfo { Version = dateVersion };
            for (int i = 0; i < files.Count; i++)
            {
                if (files[i].Version <= dateVersion)
                    continue;
                newest[files[i].RelativeFile] = new UpgradeFile
                {
                    FileId = i + 1,
                    FileName = Path.GetFileName(files[i].RelativeFile),
                    RelativePath = Path.GetDirectoryName(files[i].RelativeFile)
                };
                info.Version = files[i].Version;
            }
            info.FilePathList = newest.Values.OrderBy(f => f.FileId).ToList();
            return info;
        }

        public Stream DownLoadFile(int fileId)
        {
            List<UpgradeEntry> files = UpgradeFiles();
            if (fileId < 1 || fileId > files.Count)
                throw new FaultException("文件不存在.");
            return new MemoryStream(File.ReadAllBytes(files[fileId - 1].FullPath));
        }

        #endregion

        #region Tables

        /// <summary>
        /// Output type -> file extension. Every type gets the same HTML document, which Word, WPS
        /// and Excel all open.
        /// </summary>
        private static readonly Dictionary<string, string> FileExtentions = new Dictionary<string, string>
        {
            { "Word", "doc" },
            { "WPS", "wps" },
            { "Excel", "xls" }
        };

        public SupportFileTypeInfo RenderSupportFileType(int versionInfo)
        {
            return new SupportFileTypeInfo
            {
                FileExtention = new Dictionary<string, string>(FileExtentions),
                NormalSPFileType = FileExtentions.Keys.ToArray(),
                InNormalSPFileType = FileExtentions.Keys.ToArray(),
                Version = 1
            };
        }

        public Stream MakeTable(TableParamters tableParamter, string userName)
        {
            if (!IsLoggedIn(userName))
                throw new FaultException("用户未登录.");
            if (tableParamter == null || tableParamter.FileType == null || !FileExtentions.ContainsKey(tableParamter.FileType))
                throw new FaultException("不支持的文件类型.");
            return new MemoryStream(TableHtml.Render(tableParamter));
        }

        #endregion

        #region Not called by the client

        public AppPoolInfo GetWordAppPoolInfo()
        {
            throw new NotSupportedException();
        }

        public AppPoolInfo GetWPSAppPoolInfo()
        {
            throw new NotSupportedException();
        }

        public void ResetWordAppPool()
        {
            throw new NotSupportedException();
        }

        public void ResetWPSAppPool()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
