/*
 * Shows an error window centred on the primary screen and sets the taskbar button's progress to
 * the given percentage in the Error state. Its exit button closes the window and returns
 * MiniInstallerUI to its tray icon state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Shell;

namespace Ixtelin.UpdateNInstallManagerUI
{
    /// <summary>
    /// Interaction logic for ErrorWindow.xaml
    /// </summary>
    public partial class ErrorWindow : Window
    {
        public ErrorWindow(int taskbarItemProgressValue)
        {
            this.InitializeComponent();

            this.Left = (SystemParameters.PrimaryScreenWidth / 2) - (this.Width / 2);
            this.Top = (SystemParameters.PrimaryScreenHeight / 2) - (this.Height / 2);
            
            // The caller passes a percentage but TaskbarItemInfo takes 0.0 to 1.0, so 45 becomes
            // 0.45.
            TaskbarItemProgressValue = taskbarItemProgressValue / 100.0;
            TaskbarItemProgressStatus = TaskbarItemProgressState.Error;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove lets the window be moved by dragging its body while the left button is
            // held.
            DragMove();
        }

        private void ButtonExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();

            // The flag is set before ResetToNotifyIcon_MiniInstallerUI runs, so it is already true
            // while that method executes.
            MiniInstallerUI.bExitInstallError = true;
            MiniInstallerUI.ResetToNotifyIcon_MiniInstallerUI();
        }

        /// <summary>
        /// Setters forward to TaskbarItemInfo, while the getters return fixed values and never read
        /// it back.
        /// </summary>
        TaskbarItemProgressState TaskbarItemProgressStatus
        {
            get { return TaskbarItemProgressState.None; }
            set { TaskbarItemInfo.ProgressState = value; }
        }

        double TaskbarItemProgressValue
        {
            get { return 0; }
            set { TaskbarItemInfo.ProgressValue = value; }
        }
    }
}
