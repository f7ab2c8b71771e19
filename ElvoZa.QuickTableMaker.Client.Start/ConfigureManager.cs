/*
 * Reads and writes the client's user settings as text in an XML file in the application's base
 * directory, with one static property per setting. Each property builds a relative path such as
 * "Network/Port" from a group name and a node name, then passes it to GetNodeValue or
 * SetNodeValue. Both of these load the file fresh on every call, and a set saves the whole file at
 * once. Only the file path is cached, so a value written through one property is seen by the next
 * read. A few properties convert the stored text to bool, int or DateTime and fall back to a
 * default when it does not parse.
 */
using System;
using System.Xml;

namespace ElvoZa.QuickTableMaker.Client.Start
{
    /// <summary>
    /// 客户端所有的全局常量、环境变量等都维护在这个类里
    /// </summary>
    public class ConfigureManager
    {
        /// <summary>
        /// Network is a group element; Proxy, Port and UseProxy name its child nodes, which
        /// RenderNetworkPath joins to it.
        /// </summary>
        private const string Network = "Network";
        private const string Proxy = "Proxy";
        private const string Port = "Port";
        private const string UseProxy = "UseProxy";

        private const string Root = "UserConfig";
        /// <summary>
        /// ShortCut, SpFileType and UserInfor are group elements directly under the document
        /// element, and the names that follow each are their children. Version and
        /// LastVersionCheckTime are also read as direct children of the document element by the
        /// version properties.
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
        private const string LastVersionCheckTime = "LastVersionCheckTime";

        public static bool UseProxyValue
        {
            get
            {
                // bool.TryParse ignores case, so "True" and "true" both read as true; anything
                // else, including an empty node, leaves false.
                bool useProxy = false;
                string nodeValue = GetNodeValue(RenderNetworkPath(UseProxy));
                bool.TryParse(nodeValue, out useProxy);
                return useProxy;
            }
            set
            {
                // bool.ToString writes "True" or "False", which the getter parses back.
                SetNodeValue(RenderNetworkPath(UseProxy), value.ToString());
            }
        }

        public static string ProxyValue
        {
            get
            {
                return GetNodeValue(RenderNetworkPath(Proxy));
            }
            set
            {
                SetNodeValue(RenderNetworkPath(Proxy), value);
            }
        }

        public static int PortValue
        {
            get
            {
                int port = 0;
                string nodeValue = GetNodeValue(RenderNetworkPath(Port));
                // An empty or non-numeric node gives 80 rather than the 0 that TryParse leaves,
                // while "8080" reads as 8080. Only parse failure is checked, so a number such as
                // 70000 comes back unchanged.
                if (!int.TryParse(nodeValue, out port))
                    return 80;//默认端口80
                else
                    return port;
            }
            set
            {
                SetNodeValue(RenderNetworkPath(Port), value.ToString());
            }
        }
        #region =======sp file=======

        public static string FileExtentionSP
        {
            get
            {
                return GetNodeValue(RenderSPFilePath(FileExtention));
            }

            set
            {
                SetNodeValue(RenderSPFilePath(FileExtention), value);
            }
        }

        public static string VersionSP
        {
            get
            {
                // Reads SpFileType/Version, which is a different node from the top-level Version
                // read by VersionValue.
                return GetNodeValue(RenderSPFilePath(Version));
            }

            set
            {
                SetNodeValue(RenderSPFilePath(Version), value);
            }
        }
        /// <summary>
        /// 带客户端文件用户最后修改时间
        /// </summary>
        public static string LastUpdateTimeForSPFile
        {
            get
            {
                return GetNodeValue(RenderSPFilePath(LastUpdateTime));
            }

            set
            {
                SetNodeValue(RenderSPFilePath(LastUpdateTime), value);
            }
        }

        public static string NormalSPFile
        {
            get
            {
                return GetNodeValue(RenderSPFilePath(Normal_SP));
            }

            set
            {
                SetNodeValue(RenderSPFilePath(Normal_SP), value);
            }
        }

        public static string InNormalSPFile
        {
            get
            {
                return GetNodeValue(RenderSPFilePath(InNormal));
            }
            set
            {
                SetNodeValue(RenderSPFilePath(InNormal), value);
            }
        }
        #endregion

        public static string ConfigFile
        {
            get
            {
                // The path is built once on first use and kept in _ConfigFile, so every later read
                // returns the same string.
                if (string.IsNullOrEmpty(_ConfigFile))
                {
                    // The file is looked up under the application's base directory rather than the
                    // current working directory.
                    _ConfigFile = System.AppDomain.CurrentDomain.BaseDirectory + @"UserData.xml";
                }
                return _ConfigFile;
            }
        }

        private static string _ConfigFile;

        #region ==========键盘快捷操作设置=========
        /// <summary>
        /// Shortcut keys are stored and returned as plain text, with no key parsing here.
        /// </summary>
        public static string LeftDownKey
        {
            get
            {
                return GetNodeValue(RenderShortCutPath(LeftDown));
            }
            set
            {
                SetNodeValue(RenderShortCutPath(LeftDown), value);
            }
        }

        public static string RightDownKey
        {
            get
            {
                return GetNodeValue(RenderShortCutPath(RightDown));
            }
            set
            {
                SetNodeValue(RenderShortCutPath(RightDown), value);
            }
        }

        public static string DownKey
        {
            get
            {
                return GetNodeValue(RenderShortCutPath(Down));
            }
            set
            {
                SetNodeValue(RenderShortCutPath(Down), value);
            }
        }

        public static string LeftKey
        {
            get
            {
                return GetNodeValue(RenderShortCutPath(Left));
            }
            set
            {
                SetNodeValue(RenderShortCutPath(Left), value);
            }
        }

        public static string RightKey
        {
            get
            {
                return GetNodeValue(RenderShortCutPath(Right));
            }
            set
            {
                SetNodeValue(RenderShortCutPath(Right), value);
            }
        }

        public static string NormalKey
        {
            get
            {
                return GetNodeValue(RenderShortCutPath(Normal));
            }
            set
            {
                SetNodeValue(RenderShortCutPath(Normal), value);
            }
        }
        #endregion

        #region =========记住密码、自动登录相关=========
        /// <summary>
        /// 用户名
        /// </summary>
        public static string UserNameValue
        {
            get
            {
                return GetNodeValue(RenderUserInfoPath(UserName));
            }
            set
            {
                SetNodeValue(RenderUserInfoPath(UserName), value);
            }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public static string PwdValue
        {
            get
            {
                return GetNodeValue(RenderUserInfoPath(Pwd));
            }
            set
            {
                SetNodeValue(RenderUserInfoPath(Pwd), value);
            }
        }

        /// <summary>
        /// 自动登录
        /// </summary>
        public static string AutoLoginValue
        {
            get
            {
                // Kept as raw text, unlike UseProxyValue, so callers decide how to interpret it;
                // the same holds for RemPwdValue.
                return GetNodeValue(RenderUserInfoPath(AutoLogin));
            }
            set
            {
                SetNodeValue(RenderUserInfoPath(AutoLogin), value);
            }
        }

        /// <summary>
        /// 记住密码
        /// </summary>
        public static string RemPwdValue
        {
            get
            {
                return GetNodeValue(RenderUserInfoPath(RemPwd));
            }
            set
            {
                SetNodeValue(RenderUserInfoPath(RemPwd), value);
            }
        }
        #endregion

        #region =========版本相关============
        /// <summary>
        /// 客户端最终获取到的版本
        /// </summary>
        public static string VersionValue
        {
            get
            {
                // The path "Version" is a direct child of the document element and is separate
                // from SpFileType/Version.
                return GetNodeValue(Version);
            }
            set
            {
                SetNodeValue(Version, value);
            }
        }
        /// <summary>
        /// 压中上一次检查版本的时间
        /// </summary>
        public static DateTime LastVersionCheckTimeForApp
        {
            get
            {
                string checkTime = GetNodeValue(LastVersionCheckTime);
                DateTime dateTime = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0));//初始化
                // An empty or unparsable stored time reads as exactly one day before the current
                // moment. TryParse uses the current culture.
                if (!DateTime.TryParse(checkTime, out dateTime))
                {
                    dateTime = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0));
                }
                return dateTime;
            }
            set
            {
                // DateTime.ToString writes in the current culture's format, which is the same
                // culture the getter parses with.
                SetNodeValue(LastVersionCheckTime, value.ToString());
            }
        }
        #endregion

        #region =========XML CURD============
        /// <summary>
        /// 获得节点值
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string GetNodeValue(string path)
        {
            // The whole file is loaded on every call, and a missing file makes Load throw.
            XmlDocument document = new XmlDocument();
            // With no resolver set, external resources referenced by the file are not fetched
            // while loading.
            document.XmlResolver = null;
            document.Load(ConfigFile);
            XmlElement xmlElement = document.DocumentElement;
            // The path is relative to the document element, so "Network/Port" finds Port inside
            // Network whatever the root is named; only the first match is used.
            XmlNode node = xmlElement.SelectSingleNode(path);
            // If no node matches, node is null and this line throws, so each path's node must
            // already be in the file.
            return node.InnerText;
        }

        /// <summary>
        /// 设置节点值
        /// </summary>
        /// <param name="path"></param>
        /// <param name="value"></param>
        private static void SetNodeValue(string path, string value)
        {
            // Load, change and save happen in one call, so each set rewrites the whole file and
            // two sets mean two full load-save cycles.
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(ConfigFile);
            XmlElement xmlElement = document.DocumentElement;
            // The node must already exist, because this method only changes text and never creates
            // elements.
            XmlNode node = xmlElement.SelectSingleNode(path);
            // InnerText replaces all content of the node, including any child elements.
            node.InnerText = value;
            document.Save(ConfigFile);
        }
        #endregion

        #region =======私有函数==========
        /// <summary>
        /// Each Render*Path joins a group element and a child name with "/" into a relative XPath;
        /// for example, RenderUserInfoPath(Pwd) gives "UserInfor/Pwd".
        /// </summary>
        private static string RenderUserInfoPath(string type)
        {
            return string.Format("{0}/{1}", UserInfor, type);
        }

        private static string RenderShortCutPath(string type)
        {
            return string.Format("{0}/{1}", ShortCut, type);
        }

        private static string RenderSPFilePath(string type)
        {
            return string.Format("{0}/{1}", SpFileType, type);
        }

        private static string RenderNetworkPath(string type)
        {
            return string.Format("{0}/{1}", Network, type);
        }
        #endregion
    }
}
