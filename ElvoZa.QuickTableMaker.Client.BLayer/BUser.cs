/*
 * Client-side wrappers around the MakeTableClient service for login, heartbeat, logoff,
 * registration and account settings. Each call opens its own client and disposes or closes it
 * afterwards. ValidateUser stores the user's name in _UserName. SendHeartbeat and UserLogOff send
 * whatever name was last stored, so they rely on a prior ValidateUser call.
 */
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService;
using System;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    public class BUser
    {
        /// <summary>
        /// Set by ValidateUser whenever the login call returns, whatever the result code.
        /// </summary>
        public static string _UserName;

        /// <summary>
        /// (out)是否合法，<br/>
        /// 用户名(out)用于解析加密文件，
        /// </summary>
        public static MyAction<bool, string,UserToken> ValidateUserEvent;
    
        public static void SendHeartbeat()
        {
            // Exceptions from the call reach the caller.
            using (MakeTableClient client = new MakeTableClient())
            {
                client.Heatbeat(_UserName);
            }
        }

        /// <summary>
        /// Ends the login of the current user on the service.
        /// </summary>
        public static void UserLogOff()
        {
            using (MakeTableClient client = new MakeTableClient())
            {
                client.UserLogOff(_UserName);
            }
        }

        /// <summary>
        /// 返回：<br/>
        /// 0:Unknown exception.<br/>
        /// 1:Account is valid.<br/>
        /// 2:Account already expried.<br/>
        /// 3:Account is not registed.<br/>
        /// 4:Service connect failed.<br/>
        /// 5:Another account logined.<br/>
        /// 6:Password not match.<br/>
        /// </summary>
        /// <param name="userObj"></param>
        public static int ValidateUser(object userObj)
        {
            // If userObj is not a UserToken, user is null and reading user.Name throws at the
            // latest, so the method returns 4. Every other exception in the try block also becomes
            // 4.
            UserToken user = userObj as UserToken;
            MakeTableClient client = null;

            try
            {
                BUtility.TraceInform("Enter BUser.ValidateUser to validate user.");

                client = new MakeTableClient();

                int result = client.UserLogin(user);
                BUtility.TraceInform(string.Format("Validate user completely with result {0}.", result));

                _UserName = user.Name;

                return result;
            }
            catch (Exception)
            {
                return 4;
            }
            finally
            {
                // A failure to close is only traced, so it cannot replace the result already being
                // returned.
                try
                {
                    if (client != null)
                        client.Close();
                }
                catch (Exception ex)
                {
                    BUtility.TraceWarning("ValidateUser: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// An instance method, unlike the rest of the class. It returns the service's numeric
        /// result as a string.
        /// </summary>
        public string RegisteUser()
        {

            using (MakeTableClient client = new MakeTableClient())
            {
                long result = client.RegisteUser();
                return result.ToString();
            }

        }

        #region Account settings.

        public static string ModifyPassword(string userName, string oldPwd, string newPwd)
        {
            using (MakeTableClient client = new MakeTableClient())
            {
                return client.ModifyPassword(userName, oldPwd, newPwd);
            }
        }

        public static void ModifyEmail(string email, string userName)
        {
            using (MakeTableClient client = new MakeTableClient())
            {
                client.ModifyEmail(userName, email);
            }
        }

        public static string RenderMail(string userName)
        {
            using (MakeTableClient client = new MakeTableClient())
            {
                return client.RenderUserMail(userName);
            }
        }

        public static int GetBackEmail(string userName)
        {
            using (MakeTableClient client = new MakeTableClient())
            {
                return client.SendUserPwdEmail(userName);
            }
        }

        #endregion
    }
}
