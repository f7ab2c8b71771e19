/*
 * Collects feedback text and optional contact details and adds the current user name and local
 * time. It sends them through the MakeTableClient service proxy, then confirms and closes the
 * window. Empty feedback stops the submit with an inline message, and any exception goes to
 * Utility.ClientErrorHandler.
 */
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// FeedbackFrm.xaml 的交互逻辑
    /// </summary>
    public partial class FeedbackFrm : Window
    {
        public FeedbackFrm()
        {
            InitializeComponent();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txb_Contact.Focus();//设置焦点
        }

        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string contactInfo = txb_Contact.Text.Trim();
                string feedback = txb_Feedback.Text.Trim();

                // Only the feedback is required and the contact may stay blank; whitespace-only
                // text counts as empty because of the Trim above.
                if (string.IsNullOrEmpty(feedback))
                {
                    lbl_Error.Content = "反馈内容不能为空,请填写后再提交,谢谢";
                    return;
                }

                var fb = new FeedbackInfo();
                fb.ContactInfo = contactInfo;
                fb.UserName = BUser._UserName;
                fb.Time = DateTime.Now;
                fb.Feedback = feedback;

                using (var client = new MakeTableClient())
                {
                    client.UserFeedback(fb);
                }

                MessageBox.Show("您的反馈已成功提交, 谢谢您的反馈！");
                // Reached only after UserFeedback returns; on an exception the window stays open
                // with the typed text kept.
                this.Close();

            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
        }
    }
}
