/*
 * A small window used as a tray icon menu: each clickable panel passes the choice to static
 * members of MiniInstallerUI and then hides the window instead of closing it, so the same instance
 * can be shown again. Losing focus also hides it, which dismisses the menu when the user clicks
 * elsewhere.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ixtelin.UpdateNInstallManagerUI
{
    /// <summary>
    /// Interaction logic for RzNotifyIconContextMenu.xaml
    /// </summary>
    public partial class RzNotifyIconContextMenu : System.Windows.Window
    {
        public RzNotifyIconContextMenu()
        {
            InitializeComponent();
        }

        private void spNeverInstall_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The static flag is set first, so it is already true while Exit_SynapseNeverInstall
            // runs.
            MiniInstallerUI.bNiMenuNeverInstall = true;
            MiniInstallerUI.Exit_SynapseNeverInstall();
            this.Hide();
        }

        private void spInstallLater_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // As above, the flag is set before the exit call runs.
            MiniInstallerUI.bNiMenuInstallLater = true;
            MiniInstallerUI.Exit_SynapseInstallLater();
            this.Hide();
        }

        private void spInstallNow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MiniInstallerUI.RzNIContextMenu_InstallSynapse();
            this.Hide();
        }

        private void mainwnd_Deactivated(object sender, EventArgs e)
        {
            this.Hide();
        }
    }
}
