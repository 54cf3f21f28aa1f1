using System.Windows.Controls;
using System.Windows;
using System;
using System.Windows.Input;
using System.Windows.Shell;

namespace Ixtelin.UpdateNInstallManagerUI
{
    /// <summary>
    /// Interaction logic for NetworkWindow.xaml
    /// </summary>
    public partial class NetworkWindow : Window
    {
        /// <summary>
        /// Takes progress as 0 to 100 and shows it on the taskbar button in the error state.
        /// </summary>
        public NetworkWindow(int taskbarItemProgressValue)
        {
            // Must come first, because TaskbarItemInfo is created by the XAML.
            InitializeComponent();

            // Default centring on the primary screen. MiniInstallerUI overrides Left and Top after
            // construction to place it over the progress window.
            Left = SystemParameters.PrimaryScreenWidth / 2 - Width / 2;
            Top = SystemParameters.PrimaryScreenHeight / 2 - Height / 2;

            // TaskbarItemInfo expects 0.0 to 1.0. For example, 45 becomes 0.45. Integer division
            // would have turned every value below 100 into 0, so the cast matters.
            TaskbarItemProgressValue = (double)taskbarItemProgressValue / 100;
            TaskbarItemProgressStatus = TaskbarItemProgressState.Error;

        }

        // Move Window when mouse is down inside Canvas
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Lets the user drag the window by any point. DragMove only works while the left
            // button is down, which is why it runs from MouseLeftButtonDown.
            this.DragMove();
        }

        private void ButtonExit_Click(object sender, RoutedEventArgs e)
        {
            // Closing ends ShowDialog for the caller, which was darkening the progress window.
            Close();

            // Set before the reset so handlers raised during the reset can already see why the UI
            // is leaving.
            MiniInstallerUI.bExitInternetLost = true;

            // Closes every installer window and returns to the tray icon instead of exiting.
            MiniInstallerUI.ResetToNotifyIcon_MiniInstallerUI();
        }

        #region UI Indicator
        /*
         Progress Value  Meaning System response (All three Boolean values are zeroed at this point)
         Any value (x)	 Stop:  The status will be set to Error. an error status is also
                                if the ProgressValue is 100 or Indeterminate state is true.
                                If the IsIndeterminate property is set to true, both a value
                                and the IsIndeterminate property will be zeroed.
         0.0	         Start: The status will be set to Normal.
         1.0	         Stop : This value will be zeroed and the status will be set to
                                None.
         Changed	     Step : First, if the ProgressState property is Normal, the
                                progress will be updated. Otherwise, this value will be
                                stored until the Normal status is set by using the
                                ProgressState property. Second, SetWindowPos will be
                                called to ensure that the progress is visible on the
                                task bar.
         */

        /*	taskbarItem indicator	*/
        private TaskbarItemProgressState TaskbarItemProgressStatus
        {
            get
            {
                return TaskbarItemProgressState.None;
            }

            set
            {
                TaskbarItemInfo.ProgressState = value;
            }
        }

        private double TaskbarItemProgressValue
        {
            get
            {
                return 0.0;
            }

            set
            {
                TaskbarItemInfo.ProgressValue = value;
            }
        }
        #endregion
    }
}
