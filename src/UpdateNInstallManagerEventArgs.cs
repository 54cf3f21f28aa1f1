/*
 * Event argument classes that each carry one value: a waiting flag, a progress number, a status
 * text, a progress description and a reboot-required flag. Each value is set by the constructor
 * and stays writable through its property afterwards, so it can change after construction.
 */
using System;

namespace Ixtelin.UpdateNInstallManagerUI
{
    public class ProgressWaitingEventArgs : System.EventArgs
    {
        private bool progressWaiting;

        public ProgressWaitingEventArgs(bool newValue)
        {
            progressWaiting = newValue;
        }
        public bool ProgressWaiting
        {
            set { progressWaiting = value; }
            get { return progressWaiting;  }
        }
    }
    public class ProgressEventArgs : System.EventArgs
    {
        private int progress;

        /// <summary>
        /// There is no range check, so any int is stored as given, including a negative value or
        /// one above 100.
        /// </summary>
        public ProgressEventArgs(int newValue)
        {
            progress = newValue;
        }
        public int Progress
        {
            set { progress = value; }
            get { return progress; }
        }
    }

    public class StatusEventArgs : System.EventArgs
    {
        private string status;

        /// <summary>
        /// Null is stored as is and is not replaced with an empty string.
        /// </summary>
        public StatusEventArgs(string s)
        {
            status = s;
        }
        public string Status
        {
            set { status = value; }
            get { return status; }
        }
    }

    public class ProgressInfoEventArgs : System.EventArgs
    {
        private string _progressInfo;

        public ProgressInfoEventArgs(string s)
        {
            _progressInfo = s;
        }
        public string ProgressInfo
        {
            set { _progressInfo = value; }
            get { return _progressInfo; }
        }
    }

    public class UnICompltedEventArgs : System.EventArgs
    {
        private bool rebootRequired;

        public UnICompltedEventArgs(bool newValue)
        {
            rebootRequired = newValue;
        }
        public bool RebootRequired
        {
            set { rebootRequired = value; }
            get { return rebootRequired; }
        }
    }
}
