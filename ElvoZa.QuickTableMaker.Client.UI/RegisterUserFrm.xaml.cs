/*
 * On load, the window registers a new user on a background worker through BUser.RegisteUser, then
 * shows the returned user name with the fixed default password. The user can then submit an email,
 * which is saved through BUser.ModifyEmail. The close label and submit button stay disabled until
 * the worker finishes; after an error, only the close label comes back. The close label swaps its
 * background image on hover and asks for confirmation before closing, and pressing the mouse
 * anywhere else drags the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Controls;

using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// RegisterUserFrm.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterUserFrm : Window
    {
        public RegisterUserFrm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Submit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The user name is the text the completion handler filled in; only the mail is
                // checked for emptiness before saving.
                string username = txb_UserName.Text.Trim();
                string mail = txb_Mail.Text.Trim();
                if (string.IsNullOrEmpty(mail))
                {
                    MessageBox.Show("邮箱不能为空.");
                    return;
                }
                //修改邮箱
                BUser.ModifyEmail(mail, username);
                
                MessageBox.Show("邮箱设置成功.");
            }
            catch (Exception ex)
            {
                // Failures from ModifyEmail are reported here and the window stays open, so the
                // user can retry.
                Utility.ServerErrorHandler(ex.Message);
            }
        }
       
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                lbl_Info.Content = "正在获取用户名密码...";

                // Both controls stay disabled until registerWorker_RunWorkerCompleted runs, so
                // nothing can be submitted or closed before a user name exists.
                lbl_Close.IsEnabled = false;
                btn_Submit.IsEnabled = false;

                BackgroundWorker registerWorker = new BackgroundWorker();
                registerWorker.DoWork += new DoWorkEventHandler(RegisterUser);
                registerWorker.RunWorkerCompleted += registerWorker_RunWorkerCompleted;

                // RegisterUser runs on a pool thread; because the worker is started from the UI
                // thread, the completed handler is raised back on the UI thread and may touch
                // controls.
                registerWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Utility.ServerErrorHandler(ex.Message);
            }
        }
        /// <summary>
        /// 注册完毕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void registerWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown inside RegisterUser arrives as e.Error, and reading e.Result
            // would rethrow it; returning early leaves submit disabled and only re-enables
            // closing.
            if (e.Error != null)
            {
                Utility.ServerErrorHandler(e.Error.Message);
                lbl_Close.IsEnabled = true;
                return;
            }
            // The as cast gives null instead of throwing if the result is not a string.
            string username = e.Result as string;
            txb_UserName.Text = username;
            // The password is the fixed default, not a value returned by RegisteUser.
            txb_Pwd.Text = Constant.DefaultPwd;

            lbl_Info.Content = "用户注册成功.";

            lbl_Close.IsEnabled = true;
            btn_Submit.IsEnabled = true;
        }

        /// <summary>
        /// 注册用户方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RegisterUser(object sender, DoWorkEventArgs e)
        {
            // This runs off the UI thread, so it touches no controls and hands its value back only
            // through e.Result.
            BUser bUser = new BUser();
            e.Result = bUser.RegisteUser();
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_Close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Any answer other than Yes leaves the window open.
                MessageBoxResult mbresult = MessageBox.Show("确定要退出吗?", "信息提醒窗口", MessageBoxButton.YesNo);
                if (mbresult == MessageBoxResult.Yes)
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex.Message);
            }
        }

        /// <summary>
        /// 鼠标移至关闭按钮事件处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_Close_MouseEnter(object sender, MouseEventArgs e)
        {
            // The image is looked up under BUtility.ImgePath; RelativeOrAbsolute accepts either
            // form of that path.
            string closeBtnBGImagePath = Path.Combine(BUtility.ImgePath, "btn_close_highlight.png");
            lbl_Close.Background = new ImageBrush(new BitmapImage(new Uri(closeBtnBGImagePath, UriKind.RelativeOrAbsolute)));
        }
        /// <summary>
        /// 鼠标移开关闭按钮事件处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_Close_MouseLeave(object sender, MouseEventArgs e)
        {
            string closeBtnBGImagePath = Path.Combine(BUtility.ImgePath, "btn_close_normal.png");
            lbl_Close.Background = new ImageBrush(new BitmapImage(new Uri(closeBtnBGImagePath, UriKind.RelativeOrAbsolute)));
        }
        /// <summary>
        /// 鼠标左健按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The preview event fires before the label's own handlers, so a press on the close
            // label goes straight to the confirmation prompt; other labels are ignored.
            if (e.Source is Label)
            {
                Label label = e.Source as Label;
                if (label.Name == lbl_Close.Name)
                {
                    lbl_Close_MouseLeftButtonUp(label, e);
                }
            }
            else
            {
                // A press on any non-label element starts a window move, and the event is left
                // unhandled so it still reaches that element.
                e.Handled = false;
                Utility.MoveForm(this);
            }
        }
    }
}
