/*
 * Backs the settings window. Window_Loaded fills the fields from ConfigureManager and fetches the
 * user's stored email. btn_Save_Click writes the proxy settings and, only when the user tab is
 * enabled, also the shortcut keys, the auto-login flag and a changed email. btn_ModifyPwd_Click
 * sends a password change through the MakeTableClient service. The loginFlag constructor argument
 * decides which of these paths the window allows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.BLayer;

namespace ElvoZa.QuickTableMaker.Client.UI {
    /// <summary>
    /// Interaction logic for SettingFrm.xaml
    /// </summary>
    public partial class SettingFrm : Window {
        private UserManager _UserObj;
        /// <summary>
        /// Holds the email loaded in Window_Loaded; btn_Save_Click compares against it to decide
        /// whether to call ModifyEmail.
        /// </summary>
        private string _OldEmail = null;

        public SettingFrm(UserManager userObj, bool loginFlag) {
            this.InitializeComponent();
            this._UserObj = userObj;
            // With loginFlag true the shortcut and user tabs are disabled and the network tab is
            // opened. btn_Save_Click later reads tab_User.IsEnabled to decide how much to save.
            this.tab_ShortCutSet.IsEnabled = this.tab_User.IsEnabled = !loginFlag;
            tab_NetSet.IsSelected = loginFlag;
        }

        private void btn_Save_Click(object sender, RoutedEventArgs e) {
            try {
                bool useProxy = ckb_Proxy.IsChecked.Value;
                ConfigureManager.UseProxyValue = useProxy;
                if (useProxy) {
                    string proxy = txb_Proxy.Text.Trim();
                    string portStr = txb_Port.Text.Trim();
                    int port = 0;
                    // A port such as "8080" parses. A value such as "80a" fails, and the method
                    // returns without storing the proxy or port and without closing the window.
                    bool isOk = int.TryParse(portStr, out port);
                    if (isOk == false) {
                        MessageBox.Show("代理服务器的端口必须为数值.");
                        return;
                    }
                    ConfigureManager.PortValue = port;
                    ConfigureManager.ProxyValue = proxy;
                }

                // In the loginFlag mode only the proxy settings above are saved before the window
                // closes.
                if (this.tab_User.IsEnabled == false) {
                    MessageBox.Show("设置成功.");
                    this.Close();
                    return;
                }
                #region 存储快捷键设置
                string leftDown = txb_LeftDown.Text.Trim();
                string rightDown = txb_rightDown.Text.Trim();
                string right = txb_Right.Text.Trim();
                string normal = txb_Normal.Text.Trim();
                string down = txb_Down.Text.Trim();
                string left = txb_Left.Text.Trim();
                bool autoLogin = ckb_Auto.IsChecked.Value;

                // All six shortcut boxes must be non-empty after trimming, and one blank box
                // aborts the save. The proxy settings written above stay saved in that case.
                if (string.IsNullOrEmpty(leftDown) || string.IsNullOrEmpty(rightDown) || string.IsNullOrEmpty(right) || string.IsNullOrEmpty(normal)
                    || string.IsNullOrEmpty(down) || string.IsNullOrEmpty(left)) {
                    MessageBox.Show("快捷键不能为空.");
                    return;
                }

                ConfigureManager.DownKey = down;
                ConfigureManager.RightDownKey = rightDown;
                ConfigureManager.LeftDownKey = leftDown;
                ConfigureManager.RightKey = right;
                ConfigureManager.LeftKey = left;
                ConfigureManager.NormalKey = normal;
                // bool.ToString stores "True" or "False", which Window_Loaded reads back with
                // bool.Parse.
                ConfigureManager.AutoLoginValue = autoLogin.ToString();
                #endregion 存储快捷键设置

                #region 修改Email
                string email = this.txb_Email.Text.Trim();
                // The server is called only for a non-empty email that differs from the one
                // loaded. Clearing the box therefore leaves the stored email unchanged.
                if (!string.IsNullOrEmpty(email) && email != _OldEmail) {
                    BLayer.BUser.ModifyEmail(email, this._UserObj.UserName);
                }
                #endregion

                MessageBox.Show("设置成功.");
                this.Close();
            } catch (Exception err) {
                Utility.ClientErrorHandler(err.Message);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            try {
                //读取快捷键
                this.txb_rightDown.Text = ConfigureManager.RightDownKey;
                this.txb_LeftDown.Text = ConfigureManager.LeftDownKey;
                this.txb_Right.Text = ConfigureManager.RightKey;
                this.txb_Normal.Text = ConfigureManager.NormalKey;
                this.txb_Left.Text = ConfigureManager.LeftKey;
                this.txb_Down.Text = ConfigureManager.DownKey;
                this.ckb_Proxy.IsChecked = ConfigureManager.UseProxyValue;
                this.txb_Proxy.Text = ConfigureManager.ProxyValue;
                this.txb_Port.Text = ConfigureManager.PortValue.ToString();
                // The proxy and port boxes follow the checkbox here. ckb_Proxy_Checked and
                // ckb_Proxy_Unchecked keep them in step after that.
                this.txb_Proxy.IsEnabled = this.txb_Port.IsEnabled = ckb_Proxy.IsChecked.Value;
                this.ckb_Auto.IsChecked = bool.Parse(ConfigureManager.AutoLoginValue);
                // The auto-login box is enabled only when auto-login is already on, so this window
                // can switch it off but never on.
                this.ckb_Auto.IsEnabled = this.ckb_Auto.IsChecked.Value;
                // If fetching the email fails, the box is emptied and _OldEmail stays null. Any
                // non-empty email typed before saving then counts as changed.
                try {
                    this._OldEmail = BUser.RenderMail(this._UserObj.UserName);
                    this.txb_Email.Text = this._OldEmail;
                } catch (Exception) {
                    this.txb_Email.Text = "";
                }
            } catch (Exception err) {
                Utility.ClientErrorHandler(err.Message);
            }
        }

        private void btn_ModifyPwd_Click(object sender, RoutedEventArgs e) {
            try {
                string oldPwd = this.psb_Old.Password;
                string newPwd = this.psb_New.Password;
                string confirm = this.psb_Confirm.Password;

                // The mismatch check runs before any service call. The confirm value sent below
                // therefore equals newPwd.
                if (!string.Equals(newPwd, confirm)) {
                    MessageBox.Show("两次输入的密码不一致.");
                    this.psb_New.SelectAll();
                    this.psb_New.Focus();
                    return;
                }
                string val;
                using (CommonLib.TableMakerService.MakeTableClient client = new CommonLib.TableMakerService.MakeTableClient()) {
                    val = client.ModifyPassword(this._UserObj.UserName, oldPwd, confirm);
                }
                // An empty or null reply from ModifyPassword means success and clears all three
                // boxes. Any other reply is shown as the error text.
                if (string.IsNullOrEmpty(val)) {
                    MessageBox.Show("密码修改成功.");
                    this.psb_Old.Password = this.psb_New.Password = this.psb_Confirm.Password = "";
                } else {
                    MessageBox.Show(val);
                }
            } catch (Exception err) {
                Utility.ClientErrorHandler(err.Message);
            }
        }

        #region 界面事件处理
        private void btn_Close_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void ckb_Proxy_Checked(object sender, RoutedEventArgs e) {
            this.txb_Port.IsEnabled = this.txb_Proxy.IsEnabled = true;
        }

        private void ckb_Proxy_Unchecked(object sender, RoutedEventArgs e) {
            this.txb_Port.IsEnabled = this.txb_Proxy.IsEnabled = false;
        }
        #endregion
    }
}
