/*
 * Provides static access to two kinds of settings. Program settings come from the application's
 * appSettings and fall back to fixed defaults when a key is missing or its text does not parse.
 * User settings live in UserData.xml in the application base directory, addressed by two-step
 * element paths such as Network/Proxy built from the name constants. Each getter loads the file
 * anew, and each setter loads it, changes one element and saves the whole file, so nothing is
 * cached between calls. Typed user properties parse the stored text and write values back with
 * ToString.
 */
using System;
using System.Configuration;
using System.Xml;
namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    /// <summary>
    /// 配置管理类。原则上section的属性值存放程序配置，配置方法如下：
    ///    <add key="MinColumnWidth" value="2"/>
    ///    <add key="Eventlog" value="false"/>
    ///    <add key="Frequncy" value="1000"/>
    ///    <add key="Deruation" value="10"/>
    ///    <add key="Version" value="1.0.0.1"/>
    /// 原则上branch的属性值存放用户设置，配置方法如下：
    ///  <UserConfig>
    ///    <Network>
    ///      <Proxy>www.remote.ip.localhost</Proxy>
    ///      <Port>80</Port>
    ///      <UseProxy>FALSE</UseProxy>
    ///    </Network>
    ///    <SpFileType>
    /// 
    /// </summary>
    public class ConfigureManager
    {
        #region 全局配置路径
        /// <summary>
        /// Element names under the Network group of the user file, joined by RenderNetworkPath into
        /// paths such as Network/Port.
        /// </summary>
        private const string Network = "Network";
        private const string Proxy = "Proxy";
        private const string Port = "Port";
        private const string UseProxy = "UseProxy";
        #endregion 全局配置路径

        #region 用户配置路径
        private const string Root = "UserConfig";
        /// <summary>
        /// Hotkey element names, read under ShortCut. Normal is also used under SpFileType, where
        /// it selects a different element because the parent differs.
        /// </summary>
        private const string ShortCut = "ShortCut";
        private const string RightDown = "RightDown";
        private const string LeftDown = "LeftDown";
        private const string Down = "Down";
        private const string Left = "Left";
        private const string Right = "Right";
        private const string Normal = "Normal";

        private const string Version = "Version";
        private const string SpFileType = "SpFileType";
        private const string LastUpdateTime = "LastUpdateTime";

        private const string Normal_SP = "Normal";
        private const string InNormal = "InNormal";

        private const string Version_SP = "Version";
        private const string FileExtention = "FileExtention";

        private const string UserInfor = "UserInfor";
        private const string AutoLogin = "AutoLogin";
        private const string UserName = "UserName";
        private const string Pwd = "Pwd";
        private const string RemPwd = "RemPwd";

        /// <summary>
        /// Group and element names for the values read by LastGrapTime, GrapCount and
        /// LastVersionCheckTimeForApp. The C# names differ from the string values, and only the
        /// string values must match the file.
        /// </summary>
        private const string Miscellaneous = "Misceltanous";
        private const string LastGrapAccountTime = "LastTimeGrapAccount";
        private const string TodayGrapCount = "TodayCount";
        private const string LastVersionCheckTime = "LastVersionCheckTime";
     #endregion 系统配置路径

         /// <summary>
        /// 最近一次参团时间
        /// </summary>
        public static DateTime LastGrapTime
        {
            get
            {
                // Text that does not parse, including empty text, gives default(DateTime), which
                // is DateTime.MinValue. The setter writes value.ToString() and the getter uses
                // DateTime.TryParse, both in the current culture.
                string value = GetNodeValue(RenderSubNodePath(Miscellaneous, LastGrapAccountTime));
                DateTime dt = default(DateTime);
                if (!DateTime.TryParse(value, out dt))
                {
                    dt = default(DateTime);
                }
                return dt;
            }
            set { SetNodeValue(RenderSubNodePath(Miscellaneous, LastGrapAccountTime), value.ToString()); }
        }

        /// <summary>
        /// 当天参团次数
        /// </summary>
        public static int GrapCount
        {
            get
            {
                // TryParse leaves count at 0 when the text is not an integer.
                string value = GetNodeValue(RenderSubNodePath(Miscellaneous, TodayGrapCount));
                int count = 0;
                int.TryParse(value, out count);
                return count;
            }
            set { SetNodeValue(RenderSubNodePath(Miscellaneous, TodayGrapCount), value.ToString()); }
        }
        private const string MinColumnWidthKey = "MinColumnWidth";

        /// <summary>
        /// 列最小宽度
        /// </summary>
        public static float MinColumnWidth
        {
            get
            {
                // A missing key gives null, which TryParse rejects, so the fallback of 4 applies.
                // TryParse writes 0 when it fails, hence the reassignment.
                string valueInConfig = ConfigurationManager.AppSettings[MinColumnWidthKey];
                float value = 4f;
                if (!float.TryParse(valueInConfig, out value))
                {
                    value = 4f;
                }
                return value;
            }
        }

        private const string EventlogKey = "Eventlog";

        /// <summary>
        /// 事件日志开关
        /// </summary>
        public static bool EventlogFlag
        {
            get
            {
                // Logging stays on unless the key holds text that bool.TryParse reads as false.
                bool flag = true;
                string value = ConfigurationManager.AppSettings[EventlogKey];
                if (!bool.TryParse(value, out flag))
                {
                    flag = true;
                }
                return flag;
            }
        }

        private const string FrquencyKey = "Frequncy";

        /// <summary>
        /// 处理剩余位置时间隔间
        /// </summary>
        public static int Frquency
        {
            get
            {
                // A missing or non-integer value falls back to 1000. A parsed value is returned
                // without a range check, so 0 or a negative number passes through.
                int value = 1000;
                string valueInConfig = ConfigurationManager.AppSettings[FrquencyKey];
                if (!int.TryParse(valueInConfig, out value))
                {
                    value = 1000;
                }
                return value;
            }
        }

        private const string DurationKey = "Deruation";

        /// <summary>
        /// 处理剩余位置时长
        /// </summary>
        public static int Duration
        {
            get
            {
                // Follows the same pattern as Frquency, with a fallback of 10.
                int value = 10;
                string valueInConfig = ConfigurationManager.AppSettings[DurationKey];
                if (!int.TryParse(valueInConfig, out value))
                {
                    value = 10;
                }
                return value;
            }
        }

        private const string VersionKey = "Version";

        /// <summary>
        /// 版本
        /// </summary>
        public static string AppVersion
        {
            get
            {
                // An empty or missing value gives a fixed version string rather than null.
                string value = ConfigurationManager.AppSettings[VersionKey];
                if (string.IsNullOrEmpty(value))
                {
                    value = "1.0.0.1";
                }
                return value;
            }
        }

        private const string RevertStepCount = "RevertStepCount";
		
        /// <summary>
        /// 撤销当前步骤数
        /// </summary>
        public static int RevertStepCountValue
        {
            get
            {
                // Falls back to 20 steps when the key is absent or not an integer.
                int value = 20;
                string valueInConfig = ConfigurationManager.AppSettings[RevertStepCount];
                if (!int.TryParse(valueInConfig, out value))
                {
                    value = 20;
                }
                return value;
            }
        }
		
		#region Dump文件的生成开关
        /// <summary>
        /// Dump文件的生成开关
        /// </summary>
        private const string Dump = "Dump";
        /// <summary>
        /// 获取Dump文件的生成开关值
        /// </summary>
        public static bool IsDump
        {
            get
            {
                try
                {
                    bool isDump = false;
                    // A missing key makes the indexer return null, so ToString throws and the
                    // catch returns false. Text that is not a boolean also yields false.
                    string isDumpValue = ConfigurationManager.AppSettings[Dump].ToString();
                    bool.TryParse(isDumpValue, out isDump);
                    return isDump;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        #endregion

        /// <summary>
        /// 自动发文的检测周期
        /// </summary>
        private const string CheckingDayKey = "CheckDay";

        /// <summary>
        /// 检测周期（默认为1）
        /// </summary>
        public static int CheckingDay
        {
            get
            {
                // Falls back to 1 when the key is absent or not an integer.
                int value = 1;
                string valueInConfig = ConfigurationManager.AppSettings[CheckingDayKey];
                if (!int.TryParse(valueInConfig, out value))
                {
                    value = 1;
                }
                return value;
            }
        }

        private const string HeartbeatInterval = "HeartbeatInterval";
        /// <summary>
        /// 心跳时钟的HeartbeatInterval
        /// </summary>
        public static int HeartbeatInterval_Sconds
        {
            get
            {
                int value = 60;
                // The null check keeps ToString from running on a missing key. The value then
                // stays at its default of 60, as it also does for text that does not parse.
                if (ConfigurationManager.AppSettings[HeartbeatInterval] != null)
                {
                    string valueInConfig = ConfigurationManager.AppSettings[HeartbeatInterval].ToString();
                    if (!int.TryParse(valueInConfig , out value))
                    {
                        value = 60;
                    }
                }
                return value;
            }
        }
		
		#region 代理类

        /// <summary>
        /// 获取或设置GetUseProxyValue
        /// </summary>
        public static bool UseProxyValue
        {
            get
            {
                // bool.TryParse ignores case, so stored text such as FALSE or true is read
                // correctly; anything else gives false. The setter writes True or False.
                bool isProxy = false;
                string value = GetNodeValue(RenderNetworkPath(UseProxy));
                bool.TryParse(value, out isProxy);
                return isProxy;
            }
            set { SetNodeValue(RenderNetworkPath(UseProxy), value.ToString()); }
        }

        /// <summary>
        /// 获取或设置ProxyValue
        /// </summary>
        public static string ProxyValue
        {
            // Returns the element text as stored, without parsing.
            get { return GetNodeValue(RenderNetworkPath(Proxy)); }
            set { SetNodeValue(RenderNetworkPath(Proxy), value); }
        }

        /// <summary>
        /// 获取或设置GetPortValue
        /// </summary>
        public static int PortValue
        {
            get
            {
                // Non-integer text gives 80; a parsed number is returned unchecked, including 0.
                int port = 0;
                string portValue = GetNodeValue(RenderNetworkPath(Port));
                if (!int.TryParse(portValue, out port))
                {
                    return 80;
                }
                else
                {
                    return port;
                }
            }
            set { SetNodeValue(RenderNetworkPath(Port), value.ToString()); }
        }


        #endregion 代理类

        /// <summary>
        /// 支持文件后缀名
        /// </summary>
        public static string FileExtentionSP
        {
            // The SpFileType properties read and write raw text under the SpFileType element, with
            // no parsing.
            get { return GetNodeValue(RenderSPFilePath(FileExtention)); }
            set { SetNodeValue(RenderSPFilePath(FileExtention), value); }
        }
        /// <summary>
        /// 支持文件的版本
        /// </summary>
        public static string Version_SupportFile
        {
            get { return GetNodeValue(RenderSPFilePath(Version)); }
            set { SetNodeValue(RenderSPFilePath(Version), value); }
        }
        /// <summary>
        /// 支持文件的最近一次更新时间
        /// </summary>
        public static string LastUpdateTimeForSPFile
        {
            get { return GetNodeValue(RenderSPFilePath(LastUpdateTime)); }
            set { SetNodeValue(RenderSPFilePath(LastUpdateTime), value); }
        }

        /// <summary>
        /// 获取外部SP文件的路径
        /// </summary>
        public static string NormalSPFile
        {
            get { return GetNodeValue(RenderSPFilePath(Normal)); }
            set { SetNodeValue(RenderSPFilePath(Normal), value); }
        }

        /// <summary>
        /// 获取内部SP字符串
        /// </summary>
        public static string InNormalSPFile
        {
            get { return GetNodeValue(RenderSPFilePath(InNormal)); }
            set { SetNodeValue(RenderSPFilePath(InNormal), value); }
        }

        private static string _ConfigFile;
        /// <summary>
        /// 获取或设置配置文件名
        /// </summary>
        public static string ConfigFile
        {
            get
            {
                // The path is built once, on first use, from the application base directory. Only
                // this getter assigns _ConfigFile, so every read and write goes to the same file.
                if (string.IsNullOrEmpty(_ConfigFile))
                {
                    _ConfigFile = AppDomain.CurrentDomain.BaseDirectory + "UserData.xml";
                }
                return _ConfigFile;
            }
        }


        #region 新增热键
        public static string LeftDownKey
        {
            // The hotkey properties store text under ShortCut as given; callers decide how to read
            // it as a key.
            get { return GetNodeValue(RenderShortCutPath(LeftDown)); }
            set { SetNodeValue(RenderShortCutPath(LeftDown), value); }
        }
        public static string RightDownKey
        {
            get { return GetNodeValue(RenderShortCutPath(RightDown)); }
            set { SetNodeValue(RenderShortCutPath(RightDown), value); }
        }
        public static string DownKey
        {
            get { return GetNodeValue(RenderShortCutPath(Down)); }
            set { SetNodeValue(RenderShortCutPath(Down), value); }
        }
        public static string LeftKey
        {
            get { return GetNodeValue(RenderShortCutPath(Left)); }
            set { SetNodeValue(RenderShortCutPath(Left), value); }
        }
        public static string RightKey
        {
            get { return GetNodeValue(RenderShortCutPath(Right)); }
            set { SetNodeValue(RenderShortCutPath(Right), value); }
        }
        public static string NormalKey
        {
            get { return GetNodeValue(RenderShortCutPath(Normal)); }
            set { SetNodeValue(RenderShortCutPath(Normal), value); }
        }
        #endregion 新增热键

        #region 用户信息存储
        public static string UserNameValue
        {
            // User details are kept exactly as the text passed in, under the UserInfor element.
            get { return GetNodeValue(RenderUserInfoPath(UserName)); }
            set { SetNodeValue(RenderUserInfoPath(UserName), value); }
        }

        public static string PwdValue
        {
            get { return GetNodeValue(RenderUserInfoPath(Pwd)); }
            set { SetNodeValue(RenderUserInfoPath(Pwd), value); }
        }

        public static string AutoLoginValue
        {
            get { return GetNodeValue(RenderUserInfoPath(AutoLogin)); }
            set { SetNodeValue(RenderUserInfoPath(AutoLogin), value); }
        }

        public static string RemPwdValue
        {
            get { return GetNodeValue(RenderUserInfoPath(RemPwd)); }
            set { SetNodeValue(RenderUserInfoPath(RemPwd), value); }
        }
        #endregion 用户信息存储

        #region 程序升级信息存储
        public static string VersionApp_Upgrading
        {
            // The path here is a bare element name, so it addresses a Version element directly
            // under the document element, separate from SpFileType/Version.
            get { return GetNodeValue(Version); }
            set { SetNodeValue(Version, value); }
        }

        public static DateTime LastVersionCheckTimeForApp
        {
            get
            {
                // A missing or unparsable value gives default(DateTime), because TryParse writes
                // that value when it fails.
                string value = GetNodeValue(LastVersionCheckTime);
                DateTime dt = default(DateTime);
                DateTime.TryParse(value, out dt);
                return dt;
            }
            set { SetNodeValue(LastVersionCheckTime, value.ToString()); }
        }
        #endregion 程序升级信息存储

        #region Get,Set
        private static string GetNodeValue(string path)
        {
            // Loads the whole file on every call. Setting XmlResolver to null stops the document
            // from resolving external references, such as an external DTD, while loading.
            XmlDocument myDoc = new XmlDocument();
            myDoc.XmlResolver = null;
            myDoc.Load(ConfigFile);
            XmlElement root = myDoc.DocumentElement;
            // Paths are relative to the document element, so the root element's name is not part
            // of them. Every addressed element is expected to exist in the file already; none is
            // created here.
            XmlNode node = root.SelectSingleNode(path);
            return node.InnerText;
        }
        private static void SetNodeValue(string path, string value)
        {
            // Load, change and save happen in one call, so each setter rewrites the whole file.
            // Setting InnerText replaces any child content of the element with plain text.
            XmlDocument myDoc = new XmlDocument();
            myDoc.XmlResolver = null;
            myDoc.Load(ConfigFile);
            XmlElement root = myDoc.DocumentElement;
            XmlNode node = root.SelectSingleNode(path);
            node.InnerText = value;
            myDoc.Save(ConfigFile);
        }

        /// <summary>
        /// 用户信息文件节点路径呈现器
        /// </summary>
        /// <returns></returns>
        private static string RenderUserInfoPath(string type)
        {
            // The path helpers join a group name and an element name with "/" into a two-step path
            // such as UserInfor/UserName; the names are inserted unescaped.
            return UserInfor + "/" + type;
        }

        /// <summary>
        /// 热键设置文件节点路径呈现器
        /// </summary>
        /// <returns></returns>
        private static string RenderShortCutPath(string type)
        {
            return ShortCut + "/" + type;
        }

        /// <summary>
        /// 产费文件节点路径呈现器
        /// </summary>
        /// <returns></returns>
        private static string RenderSPFilePath(string type)
        {
            return SpFileType + "/" + type;
        }
        /// <summary>
        /// 网络节点路径呈现
        /// </summary>
        private static string RenderNetworkPath(string type)
        {
            return Network + "/" + type;
        }

        /// <summary>
        /// General form of the helpers above, used for the Misceltanous group.
        /// </summary>
        private static string RenderSubNodePath(string node, string subNode)
        {
            return node + "/" + subNode;
        }
        #endregion
    }
}
