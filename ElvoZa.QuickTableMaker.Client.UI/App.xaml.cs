using System.Windows;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
    }
}
