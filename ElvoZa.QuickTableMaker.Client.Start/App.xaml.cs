using System.Windows;

namespace ElvoZa.QuickTableMaker.Client.Start
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
