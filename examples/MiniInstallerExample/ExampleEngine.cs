using System;
using System.Threading;
using Ixtelin.UpdateNInstallManagerUI;

namespace MiniInstallerExample
{
    /// <summary>
    /// A stand-in for the caller's update-and-install engine: it downloads and installs nothing,
    /// and only raises the events a real engine raises, on a background thread. The ending
    /// "reboot" completes with a restart required, "lost" loses the internet partway through the
    /// download and "error" fails partway through the install.
    /// </summary>
    class ExampleEngine : IUpdateNInstallManagerUI
    {
        public event EventHandler<StatusEventArgs> SetStatusEventHandler;
        public event EventHandler<ProgressEventArgs> SetProgressEventHandler;
        public event EventHandler<ProgressInfoEventArgs> SetProgressInfoEventHandler;
        public event EventHandler<ProgressWaitingEventArgs> SetProgressWaitingEventHandler;
        public event EventHandler<ProgressEventArgs> SetDownloadProgressEventHandler;
        public event EventHandler<ProgressWaitingEventArgs> SetDownloadProgressWaitingEventHandler;
        public event EventHandler<UnICompltedEventArgs> SetUpdateNInstallCompletedEventHandler;
        public event EventHandler<ProgressEventArgs> SetInternetLostErrorEventHandler;
        public event EventHandler<ProgressEventArgs> SetInstallationErrorEventHandler;

        private readonly String ending;

        public ExampleEngine(String ending)
        {
            this.ending = ending;
        }

        public void Start()
        {
            Thread worker = new Thread(Run);
            worker.IsBackground = true;
            worker.Start();
        }

        private void Run()
        {
            Raise(SetStatusEventHandler, new StatusEventArgs("Preparing"));
            Thread.Sleep(1000);

            if (RunStage("Downloading", SetDownloadProgressEventHandler, "lost", SetInternetLostErrorEventHandler)
                && RunStage("Installing", SetProgressEventHandler, "error", SetInstallationErrorEventHandler))
            {
                Raise(SetUpdateNInstallCompletedEventHandler, new UnICompltedEventArgs(ending == "reboot"));
            }
        }

        /// <summary>
        /// Raises the status, then the progress from 0 to 100. Where the ending is failingEnding,
        /// it raises the failure at 50 instead and returns false.
        /// </summary>
        private bool RunStage(String status, EventHandler<ProgressEventArgs> progressHandler, String failingEnding, EventHandler<ProgressEventArgs> failureHandler)
        {
            Raise(SetStatusEventHandler, new StatusEventArgs(status));
            for (int progress = 0; progress <= 100; progress += 5)
            {
                if (ending == failingEnding && progress == 50)
                {
                    Raise(failureHandler, new ProgressEventArgs(progress));
                    return false;
                }
                Raise(progressHandler, new ProgressEventArgs(progress));
                Thread.Sleep(100);
            }
            return true;
        }

        private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
