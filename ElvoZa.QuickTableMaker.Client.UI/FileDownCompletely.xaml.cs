/*
 * A dialog that keeps the file path it was built with. button2_Click passes that path to
 * Process.Start and then closes the window, while btn_Close_Click only closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// FileDownCompletely.xaml 的交互逻辑
    /// </summary>
    public partial class FileDownCompletely : Window
    {
        private string _FilePath;
        public FileDownCompletely(string filePath)
        {
            InitializeComponent();
            _FilePath = filePath;
            btn_OpenFile.Focus();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            // If Process.Start throws, Close is skipped and the window stays open.
            Process.Start(_FilePath);            
            this.Close();
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
