/*
 * Confirmation dialog shown when the user leaves the intro, offering to go back, install later or
 * never install. The never-install choice first swaps the option panel for a quit panel, which can
 * be swapped back. Both exit paths set a MiniInstallerUI flag before calling its exit method, and
 * IntroWindow's closing handler checks and clears those same flags.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Diagnostics;

namespace Ixtelin.UpdateNInstallManagerUI
{
    public partial class ExitInstallationWindow: Window
    {
        public ExitInstallationWindow()
        {
            InitializeComponent();
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }


        /// <summary>
        /// Closing raises Closed, which IntroWindow handles by hiding its dark overlay.
        /// </summary>
        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        private void ButtonNeverInstall_Click(object sender, RoutedEventArgs e)
        {
            this.spInstallOption.Visibility = Visibility.Hidden;
            
            this.spQuit.Visibility = Visibility.Visible;
        }

        private void ButtonInstallLater_Click(object sender, RoutedEventArgs e)
        {
            MiniInstallerUI.bExitWndInstallLater = true;
            MiniInstallerUI.Exit_SynapseInstallLater();

            // Closing the dialog before hiding the intro ends the ShowDialog call waiting in
            // IntroWindow.
            this.Close();
            MiniInstallerUI.Hide_IntroWindow();
        }
        
        
        //NeverInstall page
        private void Button_NeverInstall_Back_Click(object sender, RoutedEventArgs e)
        {
            this.spQuit.Visibility = Visibility.Hidden;

            this.spInstallOption.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Unlike install-later, this handler does not close the dialog itself.
        /// </summary>
        private void Button_NeverInstall_Quit_Click(object sender, RoutedEventArgs e)
        {
            MiniInstallerUI.bExitWndNeverInstall = true;
            MiniInstallerUI.Exit_SynapseNeverInstall();
        }


        /// <summary>
        /// Opens the link's URI with the shell's default handler.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }
    }
}
