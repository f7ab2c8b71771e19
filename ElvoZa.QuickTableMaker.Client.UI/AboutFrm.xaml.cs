/*
 * Shows the About window with a version label joined from ConfigureManager.AppVersion and
 * ConfigureManager.VersionApp_Upgrading; any exception while building the window goes to
 * Utility.ClientErrorHandler instead of leaving the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    /// <summary>
    /// AboutFrm.xaml 的交互逻辑
    /// </summary>
    public partial class AboutFrm : Window
    {
        public AboutFrm()
        {
            try
            {
                InitializeComponent();
                string verion = ConfigureManager.AppVersion;

                string updateVersion = ConfigureManager.VersionApp_Upgrading;

                // A dot is added only when the app version lacks a trailing one, so "1.2." with
                // "3" and "1.2" with "3" both give "1.2.3".
                verion = verion.EndsWith(".") ? verion + updateVersion : verion + "." + updateVersion;
                lbl_Version.Content = verion;
            }
            catch (Exception ex)
            {
                Utility.ClientErrorHandler(ex);
            }
         
        }
    }
}
