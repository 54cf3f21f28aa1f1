using System;
using System.Windows;
using System.Windows.Input;

namespace Ixtelin.UpdateNInstallManagerUI
{
    /// <summary>
    /// The progress window. MiniInstallerUI writes the engine's status and progress into it on
    /// its own thread.
    /// </summary>
    public partial class UpdateNInstallManagerWindow : Window
    {
        private String status;

        public UpdateNInstallManagerWindow()
        {
            this.InitializeComponent();
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }

        /// <summary>
        /// Shows the text localized, or as given where it holds no status word. The getter
        /// returns the text as it was set.
        /// </summary>
        public String Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                this.StatusText.Text = Localization.Localize(value) ?? value;
            }
        }

        public String ProgressInfo
        {
            set
            {
                this.ProgressInfoText.Text = Localization.Localize(value) ?? value;
            }
        }

        public int Progress
        {
            get
            {
                return (int)this.InstallProgressBar.Value;
            }
            set
            {
                this.InstallProgressBar.Value = value;
            }
        }

        public int DownloadProgress
        {
            set
            {
                this.DownloadProgressBar.Value = value;
            }
        }

        public void ProgressWaiting(bool bWaiting)
        {
            this.InstallProgressBar.IsIndeterminate = bWaiting;
        }

        public void DownloadProgressWaiting(bool bWaiting)
        {
            this.DownloadProgressBar.IsIndeterminate = bWaiting;
        }
    }
}
