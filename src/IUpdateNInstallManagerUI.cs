using System;

namespace Ixtelin.UpdateNInstallManagerUI
{
    /// <summary>
    /// The engine of the caller, handed in through MiniInstallerUI.SetUp_IUpdateManager. The
    /// progress window listens to these events while it is open.
    /// </summary>
    public interface IUpdateNInstallManagerUI
    {
        event EventHandler<StatusEventArgs> SetStatusEventHandler;
        event EventHandler<ProgressEventArgs> SetProgressEventHandler;
        event EventHandler<ProgressInfoEventArgs> SetProgressInfoEventHandler;
        event EventHandler<ProgressWaitingEventArgs> SetProgressWaitingEventHandler;
        event EventHandler<ProgressEventArgs> SetDownloadProgressEventHandler;
        event EventHandler<ProgressWaitingEventArgs> SetDownloadProgressWaitingEventHandler;
        event EventHandler<UnICompltedEventArgs> SetUpdateNInstallCompletedEventHandler;
        event EventHandler<ProgressEventArgs> SetInternetLostErrorEventHandler;
        event EventHandler<ProgressEventArgs> SetInstallationErrorEventHandler;
    }
}
