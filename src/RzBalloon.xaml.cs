using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ixtelin.UpdateNInstallManagerUI
{
    /// <summary>
    /// Interaction logic for RzBalloon.xaml
    /// </summary>
    public partial class RzBalloon : System.Windows.Window
    {
        /// <summary>
        /// Slides in from below the primary screen and stops with its bottom edge on the working
        /// area, both in device-independent units; e.g. a working-area height of 1040 gives a final
        /// Top of 950.
        /// </summary>
        public RzBalloon()
        {
            InitializeComponent();

            this.Left = System.Windows.SystemParameters.PrimaryScreenWidth - this.Width;

            ((System.Windows.Media.Animation.DoubleAnimation)((System.Windows.Media.Animation.Storyboard)this.Resources["FadeIn"]).Children[1]).From = System.Windows.SystemParameters.PrimaryScreenHeight;
            ((System.Windows.Media.Animation.DoubleAnimation)((System.Windows.Media.Animation.Storyboard)this.Resources["FadeIn"]).Children[1]).To = System.Windows.SystemParameters.WorkArea.Height - this.Height;
        }

        private void spBalloon_InstallSynapse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            this.Close();
            MiniInstallerUI.SetBalloonExistence(false);
            
            MiniInstallerUI.RzBalloon_InstallSynapse();
        }

        private void OnFadeOutCompleted(object sender, EventArgs e)
        {
            this.Close();
            MiniInstallerUI.SetBalloonExistence(false);
        }

        /// <summary>
        /// FadeIn ends at 9 s with opacity back at 0, so completion means the balloon timed out;
        /// hovering pauses it.
        /// </summary>
        private void OnFadeInCompleted(object sender, EventArgs e)
        {
            this.Close();
            MiniInstallerUI.SetBalloonExistence(false);
        }

        private void btnExit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
            MiniInstallerUI.SetBalloonExistence(false);
        }
    }
}
