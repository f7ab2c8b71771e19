/*
 * A warning dialog that shows the given text in lbl_Info. After it closes, the caller reads the
 * public _IsContinual, which is true only when btn_Continue was clicked and false after Cancel or
 * any other close.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// InvalidTableWarning.xaml 的交互逻辑
    /// </summary>
    public partial class InvalidTableWarning : Window
    {
        public bool _IsContinual = false;
        public InvalidTableWarning(string warning)
        {
            InitializeComponent();
            lbl_Info.Content = warning;
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            _IsContinual = false;
            this.Close();
        }

        private void btn_Continue_Click(object sender, RoutedEventArgs e)
        {
            _IsContinual = true;
            this.Close();
        }
    }
}
