/*
 * Final installer window that shows either a launch panel or a restart panel, depending on whether
 * a reboot is required. Each button sets MiniInstallerUI.bLaunchSynapse before calling Close,
 * because OnWindowClosing cancels every close attempt made without that flag and resets the flag
 * after letting one through. Once the window is closed, each button hands off to the matching
 * MiniInstallerUI exit method.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.ComponentModel;

namespace Ixtelin.UpdateNInstallManagerUI
{
    public partial class LaunchWindow : Window
    {
        public LaunchWindow(bool bRestartRequired)
        {
            this.InitializeComponent();

            if( bRestartRequired )
            {
                this.Canvas_Launch.Visibility = Visibility.Hidden;
                this.Canvas_Restart.Visibility = Visibility.Visible;
            }
            else
            {
                this.Canvas_Launch.Visibility = Visibility.Visible;
                this.Canvas_Restart.Visibility = Visibility.Hidden;
            }
            SetUp();
        }

        private void SetUp()
        {

        }
        
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }

        private void ButtonLaunch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String synapse;
                // On 64-bit Windows the executable is looked for under the 32-bit Program Files
                // folder, otherwise under the regular one.
                if (Environment.Is64BitOperatingSystem)
                {
                    synapse = Path.Combine
                                (
                                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                                    @"Ixtelin\Synapse",
                                    @"RzSynapse.exe"
                                );
                }
                else
                {
                    synapse = Path.Combine
                    (    
                        Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), 
                          @"Ixtelin\Synapse",
                        @"RzSynapse.exe"
                    );
                }
                // If the process cannot be started, the exception skips the flag and Close, so the
                // window stays open and the error is only logged.
                Process.Start(synapse);

                // Set before Close so that OnWindowClosing lets the close through.
                MiniInstallerUI.bLaunchSynapse = true;
                this.Close();

                // Runs only after Close has returned.
                MiniInstallerUI.Exit_SynapseInstalled();
            }
            catch (Exception ex)
            {
                Log.LoggerInstance.Debug ("RzWizard UI : {0} exception : {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        private void ButtonRestartLater_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MiniInstallerUI.bLaunchSynapse = true;
                this.Close();

                MiniInstallerUI.Exit_SynapseInstalledWithRebootLater();
            }
            catch (Exception ex)
            {
                Log.LoggerInstance.Debug ("RzWizard UI : {0} exception : {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            } 
        }

        private void ButtonRestartNow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MiniInstallerUI.bLaunchSynapse = true;
                this.Close();

                MiniInstallerUI.Exit_SynapseInstalledWithReboot();
            }
            catch (Exception ex)
            {
                Log.LoggerInstance.Debug ("RzWizard UI : {0} exception : {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (MiniInstallerUI.bLaunchSynapse)
            {
                // Cleared again, so the next close attempt made without a button press is
                // cancelled.
                MiniInstallerUI.bLaunchSynapse = false;
            }
            else
            {
                // Blocks closing by any route other than the three buttons, such as Alt+F4.
                e.Cancel = true;
            }
        }
    }
}
