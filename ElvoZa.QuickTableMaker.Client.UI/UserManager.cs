/*
 * Holds the login name of the current user, set once by the constructor and readable but never
 * changed afterwards.
 */
namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// 当前登录用户
    /// </summary>
    public class UserManager
    {
        private string _UserName;

        /// <summary>
        /// 登录帐号
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
        }

        public UserManager(string userName)
        {
            _UserName = userName;
        }
    }
}
