/*
 * Runs the login window: on load it reads the saved login settings, fills the form and may start a
 * login at once. A login goes from btn_Login_Click (button, Enter key or auto-login) to
 * bgWorker_DoWork, which checks the user off the UI thread. It then goes to
 * bgWorker_RunWorkerCompleted and ValidateUserCompleted, which act on the returned result code.
 * The public _LoginFlag field is shared by these steps so only one login runs at a time, and every
 * failure path clears it again. Other handlers open registration (limited by stored daily
 * counters), the settings dialog and password recovery, and swap the title-bar images on hover.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.ComponentModel;
using System.IO;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using TableMakerService = ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// LoginFrm.xaml 的交互逻辑
    /// </summary>
    public partial class LoginFrm : Window
    {
        /// <summary>
        /// 记录登录是否已经进行标志
        /// </summary>
        public bool _LoginFlag;

        /// <summary>
        /// 初始化LoginFrm类的新实例
        /// </summary>        
        public LoginFrm()
        {
            // Builds the controls declared in the XAML; every handler below reads or writes those
            // controls, so nothing may touch them before this call.
            InitializeComponent();
        }
        /// <summary>
        /// 系统登录按钮事件
        /// </summary>
        /// <param name="sender">Login按钮对象</param>
        /// <param name="e">窗体事件</param>
        private void btn_Login_Click(object sender, RoutedEventArgs e)
        {
            // Re-entry guard: a second click or Enter press while a login is in flight returns
            // here. The flag is set before any work so a repeated call on the UI thread sees it at
            // once.
            if (_LoginFlag) return;
            _LoginFlag = true;

            try
            {
                //获取用户输入的登录信息
                String userName = this.txb_UserName.Text.Trim();
                // The password is not trimmed, unlike the user name, so surrounding spaces stay
                // part of it.
                String pwd = this.txb_Pwd.Password;

                // An empty user name or password ends the attempt before any service call, and the
                // flag is reset so the user can try again.
                if (String.IsNullOrEmpty(userName) || String.IsNullOrEmpty(pwd))
                {
                    this.txb_Info.Text = "信息填写不完整.";
                    _LoginFlag = false;
                    return;
                }
                else
                {
                    this.txb_Info.Text = "";
                }

                //获取用户登录信息与界面设置
                TableMakerService.UserToken user = new TableMakerService.UserToken()
                {
                    Name = userName,
                    Pwd = pwd
                };

                this.txb_Login.Text = "正在登录...";
                // Disables the input controls for the length of the background call;
                // ValidateUserCompleted turns them back on for any result other than 1.
                this.btn_Login.IsEnabled = this.btn_Set.IsEnabled = this.img_Close.IsEnabled = this.txb_Pwd.IsEnabled = this.txb_Login.IsEnabled = false;

                // A new worker is made on each attempt, and the token travels to DoWork as its
                // argument. Because the worker is started from the UI thread, RunWorkerCompleted
                // is raised back on the UI thread, so the completion handlers may touch controls
                // directly.
                BackgroundWorker bgWorker = new BackgroundWorker();
                bgWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
                bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);
                bgWorker.RunWorkerAsync(user);

                // Auto-login and the Enter key call this handler with no event arguments.
                if (e != null) e.Handled = true;
            }
            catch (Exception ex)
            {
                // An exception before the worker starts would otherwise leave the flag set and
                // block every later login.
                Utility.ClientErrorHandler(ex.Message);
                _LoginFlag = false;
            }
        }



        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on a thread-pool thread, so it uses only the token passed in and touches no
                // UI control.
                TableMakerService.UserToken user = e.Argument as TableMakerService.UserToken;
                int validResult = BLayer.BUser.ValidateUser(user);

                // Packs a two-element array of [result code, token] so the completion handler gets
                // both the code and the user name and password that produced it.
                object[] result = new object[2];
                result[0] = validResult;
                result[1] = user;
                e.Result = result;
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex.Message);
                // Reported as a failed connection, as ValidateUser does, so the completion handler
                // enables the form again for a retry.
                e.Result = new object[] { 4, e.Argument };
            }
        }

        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                object[] result = e.Result as object[];

                // The boxed code is converted through its text with int.Parse, which gives back
                // the same int that DoWork stored.
                int validResult = int.Parse(result[0].ToString());
                TableMakerService.UserToken user = result[1] as TableMakerService.UserToken;

                ValidateUserCompleted(validResult, user);
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex.Message);
            }
        }

     

        /// <summary>
        /// Acts on the code from ValidateUser: 1 means success; 0, 2, 3 and 4 pick an error
        /// message; any other value leaves the message empty while still re-enabling the form.
        /// </summary>
        private void ValidateUserCompleted(int validResult, TableMakerService.UserToken userToken)
        {
            try
            {
                Utility.TraceInform("Validate user successfully,enter completely event.");
                //进行操作界面跳转
                if (validResult == 1)
                {
                    // The UserManager is created from the validated name and handed to the main
                    // window below.
                    UserManager um = new UserManager(userToken.Name);
                    // The flag stays set on success so no new login can start while the window
                    // closes.
                    _LoginFlag = true;

                    //获取用户登录信息与界面设置
                    Boolean rememberPwd = this.ckb_RemPwd.IsChecked.Value;
                    Boolean autoLogin = this.ckb_AutoLogin.IsChecked.Value;


                    //保存登录配置
                    BLayer.ConfigureManager.UserNameValue = userToken.Name;
                    BLayer.ConfigureManager.AutoLoginValue = autoLogin.ToString();
                    // Auto-login forces the password to be remembered, because the next automatic
                    // start needs the stored password. For example, auto-login on and remember off
                    // saves RemPwdValue "True" and the real password; both off saves "False" and
                    // an empty password.
                    rememberPwd = autoLogin ? true : rememberPwd;
                    BLayer.ConfigureManager.RemPwdValue = rememberPwd.ToString();
                    BLayer.ConfigureManager.PwdValue = rememberPwd ? userToken.Pwd : "";

                    //打开主界面窗体
                    MainWindow mw = new MainWindow(um);
                    // The main window is shown before this window closes.
                    mw.Show();

                    this.Close();
                }
                else
                {
                    // Re-enables the same controls that were disabled when the attempt started.
                    this.btn_Login.IsEnabled = this.btn_Set.IsEnabled = this.img_Close.IsEnabled = this.txb_Pwd.IsEnabled = this.txb_Login.IsEnabled = true;

                    string msg = string.Empty;
                    if (validResult == 0)
                    {
                        msg = "用户名密码输入有误.";
                    }
                    else if (validResult == 2)
                    {
                        msg = "服务器忙,请稍后重试.";
                    }
                    else if (validResult == 3)
                    {
                        msg = "当前用户已登录,不能重复登录.";
                    }
                    else if (validResult == 4)
                    {
                        msg = "连接服务器失败,请检查网络连接.";
                    }
                    this.txb_Info.Text = msg;
                    // Replaces the "logging in" caption set when the attempt began.
                    this.txb_Login.Text = "示范软件工作室";

                    //当登录失败后焦点定位到密码框,便于用户更改登录密码
                    this.txb_Pwd.Password = "";
                    this.txb_Pwd.Focus();
                    _LoginFlag = false;
                }
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex.Message);
            }
        }

        /// <summary>
        /// 登录窗体装载事件
        /// </summary>
        /// <param name="sender">Login窗体对象</param>
        /// <param name="e">窗体事件</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Errors in loading are reported and leave the form in manual-login state.
            try
            {
                //跟踪日志添加Handle            
                Utility.AddTracer();

                // Sets up the proxy before anything below can call the service; btn_Set_Click
                // repeats it after the settings dialog closes.
                BLayer.BUtility.InitialProxySetting();

                //读取登录配置                
                string userName = BLayer.ConfigureManager.UserNameValue;
                string pwd = BLayer.ConfigureManager.PwdValue;
                bool autoLogin = false;
                // A missing or unreadable stored value makes TryParse leave the flag false, so
                // auto-login and password memory default to off.
                bool.TryParse(BLayer.ConfigureManager.AutoLoginValue, out autoLogin);
                bool rememberPwd = false;
                bool.TryParse(BLayer.ConfigureManager.RemPwdValue, out rememberPwd);

                //设置界面默认配置
                this.ckb_AutoLogin.IsChecked = autoLogin;
                this.ckb_RemPwd.IsChecked = rememberPwd;

                //进行用户登录验证;
                if (autoLogin)
                {
                    this.txb_UserName.Text = userName;
                    this.txb_Pwd.Password = pwd;
                    // Starts a login at once with the stored name and password, passing null
                    // arguments the same way the Enter key does.
                    btn_Login_Click(null, null);                    
                }
                else
                {
                    this.txb_UserName.Text = userName;
                    this.txb_UserName.Focus();
                    // The stored password is filled only when remembering is on; focus stays on
                    // the user name box.
                    if (rememberPwd)
                    {
                        this.txb_Pwd.Password = pwd;
                        this.txb_UserName.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex.Message);
            }
        }

        /// <summary>
        /// 系统退出按钮事件
        /// </summary>
        /// <param name="sender">Close按钮</param>
        /// <param name="e">鼠标点击事件</param>
        private void lbl_Close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 系统退出按钮
        /// </summary>
        /// <param name="sender">label对象</param>
        /// <param name="e">事件</param>
        private void img_Close_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover images are loaded from files under BLayer.BUtility.ImgePath; MouseEnter loads
            // the highlight image and the leave handlers restore the normal one.
            String highlightImageFile = System.IO.Path.Combine(BLayer.BUtility.ImgePath, "btn_close_highlight.png");
            img_Close.Source = new BitmapImage(new Uri(highlightImageFile, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        ///系统退出按钮
        /// </summary>
        /// <param name="sender">label对象</param>
        /// <param name="e">事件</param>
        private void ime_Close_MouseLeave(object sender, MouseEventArgs e)
        {
            String normalImageFile = System.IO.Path.Combine(BLayer.BUtility.ImgePath, "btn_close_normal.png");
            img_Close.Source = new BitmapImage(new Uri(normalImageFile, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// 系统最小化按钮
        /// </summary>
        /// <param name="sender">label对象</param>
        /// <param name="e">事件</param>
        private void img_Min_MouseLeave(object sender, MouseEventArgs e)
        {
            String normalImageFile = System.IO.Path.Combine(BLayer.BUtility.ImgePath, "btn_mini_normal.png");
            img_Min.Source = new BitmapImage(new Uri(normalImageFile, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// 系统最小化按钮
        /// </summary>
        /// <param name="sender">label对象</param>
        /// <param name="e">事件</param>
        private void img_Min_MouseEnter(object sender, MouseEventArgs e)
        {
            String highlightImageFile = System.IO.Path.Combine(BLayer.BUtility.ImgePath, "btn_mini_highlight.png");
            img_Min.Source = new BitmapImage(new Uri(highlightImageFile, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Opens registration as a modal dialog with no daily limit, unlike the label handler
        /// below.
        /// </summary>
        private void btn_Register_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RegisterUserFrm registerFrm = new RegisterUserFrm();
                registerFrm.ShowDialog();
            }
            catch (Exception ex)
            {
                Utility.ServerErrorHandler(ex.Message);
            }
        }
        /// <summary>
        /// 跳转注册款界面
        /// </summary>
        /// <param name="sender">标签对象</param>
        /// <param name="e">鼠标事件</param>
        private void lbl_Register_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Limits registration to five openings per calendar day. The first opening on a
                // new day (or with no stored time) stores today's time and sets the count to 1.
                // Later openings raise the count, and the sixth is refused once the count is 5.
                // For example, the counts 1 to 5 each open the form, and the next click on the
                // same day shows the limit message.
                DateTime lastGrapDate = BLayer.ConfigureManager.LastGrapTime;
                if ((lastGrapDate == default(DateTime)) || (DateTime.Now.Date != lastGrapDate.Date))
                {
                    // The stored time is changed only here, on the first opening of a day, so the
                    // date check compares against that first opening.
                    BLayer.ConfigureManager.LastGrapTime = DateTime.Now;
                    BLayer.ConfigureManager.GrapCount = 1;
                }
                else
                {
                    if (BLayer.ConfigureManager.GrapCount == 5)
                    {
                        MessageBox.Show("系统每天最多允许进行5次获取帐号,您今天已达5次.");
                        return;
                    }
                    else
                    {
                        BLayer.ConfigureManager.GrapCount++;
                    }
                }
                

                RegisterUserFrm registerFrm = new RegisterUserFrm();
                // ShowDialog blocks until the registration window closes.
                registerFrm.ShowDialog();
            }
            catch (Exception ex)
            {
                Utility.ServerErrorHandler(ex.Message);
            }
        }

        private void btn_Set_Click(object sender, RoutedEventArgs e)
        {
            //原生窗体对象
            SettingFrm sf = new SettingFrm(null, true);
            // Opens settings as a modal dialog; ShowDialog returns only after it closes.
            sf.ShowDialog();

            // Runs the proxy setup again so any change made in the dialog takes effect on the next
            // login.
            BLayer.BUtility.InitialProxySetting();
        }

        /// <summary>
        /// 重置密码
        /// </summary>
        /// <param name="sender">label对象</param>
        /// <param name="e">事件</param>
        private void lbl_ForgetPwd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                MessageBoxResult result = MessageBox.Show("系统将会自动向您预留的邮箱发送密码,确定提交吗？", "找回密码确认", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    // Falls back to the stored user name when the box is empty, and asks for input
                    // only when both are empty.
                    String userName = this.txb_UserName.Text.Trim();
                    if (String.IsNullOrEmpty(userName))
                    {
                        userName = BLayer.ConfigureManager.UserNameValue;
                    }

                    if (String.IsNullOrEmpty(userName))
                    {
                        MessageBox.Show("请您先输入用户帐号.");
                        this.txb_UserName.Focus();
                        return;
                    }

                    //调用代理,找回邮件
                    int backResult = BLayer.BUser.GetBackEmail(userName);
                    if (0 == backResult)
                    {
                        MessageBox.Show("抱歉,您在系统中没有预留邮箱,不能发送找回密码邮件.");
                        return;
                    }
                    else if (1 == backResult)
                    {
                        MessageBox.Show("邮件发送成功, 请查收.");
                        return;
                    }
                    else
                    {
                        MessageBox.Show("服务器端发生未知错误,请稍后重试.");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex.Message);
            }
        }

        /// <summary>
        /// 回车快捷键
        /// </summary>
        /// <param name="sender">快捷键</param>
        /// <param name="e">事件</param>
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Only the Return key starts a login; the guard in btn_Login_Click ignores it
                // while an attempt is in flight.
                if (e.Key != Key.Return)
                {
                    return;
                }

                btn_Login_Click(null, null);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex.Message);
            }
        }

        /// <summary>
        /// 窗口拖动
        /// </summary>
        /// <param name="sender">窗体</param>
        /// <param name="e">事件</param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Utility.MoveForm(this);
        }

        /// <summary>
        /// 退出程序
        /// </summary>
        /// <param name="sender">close按钮</param>
        /// <param name="e">事件</param>
        private void img_Close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 窗口最小化事件
        /// </summary>
        /// <param name="sender">Min对象</param>
        /// <param name="e">事件</param>
        private void img_Min_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            WindowState = WindowState.Minimized;
            // Marks the mouse-down as handled so it does not also reach Window_MouseDown.
            e.Handled = true;
        }

        private void lbl_Register_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Forwards to the same counting logic, so each call here also counts toward the daily
            // limit.
            lbl_Register_MouseLeftButtonUp(sender, e);
        }

        private void txb_Pwd_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all on focus lets new typing replace the whole field.
            this.txb_Pwd.SelectAll();
        }

        private void txb_UserName_GotFocus(object sender, RoutedEventArgs e)
        {
            this.txb_UserName.SelectAll();
        }


    }
}
