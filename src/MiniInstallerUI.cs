/*
 * Runs a small installer front end as a set of static windows and a tray icon. The constructor
 * sets up logging and localization, builds the tray icon and an intro window, and then, depending
 * on the saved PopupWay setting, either centers the intro window on screen or shows only the tray
 * icon. The flow goes from the intro window to the processing window and then to the launch
 * window. CurrentWindow records the current stage, so the tray menu and the balloon can bring the
 * right window back. An engine registered through SetUp_IUpdateManager raises status, progress,
 * completion and error events. These are wired when the processing window loads, removed when it
 * closes, and each is marshalled onto that window's dispatcher. The exit methods save PopupWay,
 * tear down or reset the UI, and raise a matching public event for the host.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Diagnostics;
using Ixtelin.UpdateNInstallManagerUI.Properties;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Interop;

namespace Ixtelin.UpdateNInstallManagerUI
{
    /// <summary>
    /// Every field is static, so all instances share one set of windows, flags and events. The two
    /// instance properties only return the shared static windows.
    /// </summary>
    public class MiniInstallerUI
    {
        #region Private definition
        /// <summary>
        /// Stage of the installer flow. WINDOW_NONE is only the starting value and matches no case
        /// in ShowWindow.
        /// </summary>
        private enum WINDOW { WINDOW_NONE, WINDOW_INTRO, WINDOW_PROCESSING, WINDOW_LAUNCH}
        /// <summary>
        /// Set to INTRO by Init_MiniInstallerUI and Exit_SynapseInstallLaterOnTaskbar, to
        /// PROCESSING by Show_UnIWindow, and to LAUNCH by Show_LaunchWindow.
        /// NotifyIcon_InstallSynapse reads it to decide which window to show again.
        /// </summary>
        private static WINDOW CurrentWindow = WINDOW.WINDOW_NONE;
        /// <summary>
        /// Each window reference is null until its window is created, and CleanUp_MiniInstallerUI
        /// sets it back to null after closing it.
        /// </summary>
        private static IntroWindow IntroWnd = null;
        private static UpdateNInstallManagerWindow UnIWnd = null;
        private static LaunchWindow LaunchWnd = null;
        private static NetworkWindow NetworkWnd = null;
        private static ErrorWindow ErrorWnd = null;
        /// <summary>
        /// Custom tray menu window. NotifyIconSetUp_Intro creates it hidden, and NotifiyIcon_Click
        /// positions it near the cursor and shows it.
        /// </summary>
        private static RzNotifyIconContextMenu nimenu = null;
        private static RzBalloon balloon = null;
        /// <summary>
        /// The engine whose events drive the processing window. While it is null, UnIWnd_Loaded and
        /// UnIWnd_Closing skip all wiring.
        /// </summary>
        private static IUpdateNInstallManagerUI IUpdateManager = null;
        /// <summary>
        /// Created by NotifyIconSetUp_Intro, and disposed and set to null by
        /// CleanUp_MiniInstallerUI and NotifyIconSetUp_Processing. Code that touches ni after
        /// either of those calls and before the next setup would find it null.
        /// </summary>
        public static NotifyIcon ni;

        /// <summary>
        /// Raised from UnIWnd_Loaded only after the engine handlers are attached, so work the host
        /// starts in response already has its progress reaching the window.
        /// </summary>
        public static EventHandler RaiseUpdateManagerModule;
        public static EventHandler RaiseUnIWndClosedEvent;
        /// <summary>
        /// Receives the processing window's Closing arguments. Setting Cancel there keeps the
        /// window open and the engine wired.
        /// </summary>
        public static CancelEventHandler RaiseUnIWndClosingEvent;
        /// <summary>
        /// Each exit event is raised by its matching Exit_ method, after cleanup or reset, with a
        /// null sender and EventArgs.Empty.
        /// </summary>
        public static EventHandler RaiseExitWithSynapseInstalledEvent;
        public static EventHandler RaiseExitWithSynapseInstalledWithRebootEvent;
        public static EventHandler RaiseExitWithSynapseInstalledWithRebootLaterEvent;
        public static EventHandler RaiseExitWithSynapseInstallLaterEvent;
        public static EventHandler RaiseExitWithSynapseNeverInstallEvent;
        public static EventHandler RaiseEndMiniInstallerUIEvent;

        public delegate void ShowCallback();

        public static bool bInstallUserAccepted = false;
        public static bool bInstallFinished = false;
        public static bool bLaunchSynapse = false;
        /// <summary>
        /// When true, SetBalloon_PopUp and SetBalloon_Disappear leave the balloon alone.
        /// </summary>
        public static bool bBalloonForbidden = false;

        /// <summary>
        /// Public flags that record how the flow ended. Notify_SynapseLaunched sets
        /// bExitWndNeverInstall, and NetworkWindow's exit button sets bExitInternetLost before
        /// resetting to the tray icon.
        /// </summary>
        public static bool bExitWndNeverInstall = false;
        public static bool bExitWndInstallLater = false;
        public static bool bExitInternetLost = false;
        public static bool bExitInstallError = false;
        
	    public static bool bNiMenuNeverInstall = false;
        public static bool bNiMenuInstallLater = false;

        /// <summary>
        /// Top-left of the processing or launch window as it was placed. Each stage copies its
        /// position from the window before it, so the stages open in the same spot.
        /// </summary>
        private static double StartupPosition_Left = 0;
        private static double StartupPosition_Top = 0;
        private static bool bLostInternet = false;

        /// <summary>
        /// This flag gates the balloon: Show_MiniInstallerUI_Balloon only shows one while this is
        /// false. Show_IntroWindow, Show_UnIWindow, Show_LaunchWindow and ShowWindow set it.
        /// Hide_IntroWindow and CloseWindow clear it.
        /// </summary>
        private static bool bMiniInstallerWindowsExistence = false;	// NOTE : when it's faulse, user can get the window only in const UI. under NI only. when it's true, the window will appear by event.
        /// <summary>
        /// Prevents a second balloon while one is open. It is cleared by
        /// Close_MiniInstallerUI_Balloon and SetBalloonExistence.
        /// </summary>
        private static bool bBalloonExistence = false;
        #endregion

        #region constructor for UIDecisionMaker
        /// <summary>
        /// Log and Localization are set up first, and then the controller creates and shows the UI.
        /// The WPF windows built here belong to the calling thread, which is the thread the later
        /// dispatcher calls marshal back to.
        /// </summary>
        public MiniInstallerUI(bool bNetworkConnected)
        {
            Log.SetUp();
            Localization.SetUp();
            
            bLostInternet = bNetworkConnected;

            MiniInstallerUI_Controller();            
        }

        /// <summary>
        /// Opens the network window non-modally, centered by its own constructor. A value of 100
        /// becomes 1.0 in NetworkWindow, so its taskbar entry shows a full bar in the error state.
        /// </summary>
        private static void MiniInstallerUI_NetworkNotConnected()
        {
            NetworkWnd = new NetworkWindow(100);
            NetworkWnd.Show();
            
        }

        /// <summary>
        /// The dark overlay is shown before the dialog so the processing window looks disabled
        /// behind it. The dialog's Left and Top are set after construction, which overrides the
        /// screen centering done in NetworkWindow's constructor. Example: UnIWnd at Left 100 with
        /// Width 500 and a dialog 300 wide gives Left 100 + (500 - 300) / 2 = 200.
        /// </summary>
        private static void MiniInstallerUI_UnIWnd_LostInternet(int ProgressValue)
        {
            UnIWnd.Canvas_DarkEffect.Visibility = Visibility.Visible;

            NetworkWnd = new NetworkWindow(ProgressValue);
            NetworkWnd.WindowStartupLocation = WindowStartupLocation.Manual;
            NetworkWnd.Left = UnIWnd.Left + (UnIWnd.Width - NetworkWnd.Width) / 2;
            NetworkWnd.Top = UnIWnd.Top + (UnIWnd.Height - NetworkWnd.Height) / 2;

            // ShowDialog does not return until the dialog closes. This method is reached through a
            // synchronous Dispatcher.Invoke from SetInternetLostError, so the thread that raised
            // the engine event also waits until the dialog closes.
            NetworkWnd.ShowDialog();
        }

        /// <summary>
        /// Same steps as the lost-internet case: darken the processing window, center the error
        /// dialog over it, and block in ShowDialog. ProgressValue is handed to ErrorWindow.
        /// </summary>
        private static void MiniInstallerUI_UnIWnd_InstallError(int ProgressValue)
        {
            UnIWnd.Canvas_DarkEffect.Visibility = Visibility.Visible;

            ErrorWnd = new ErrorWindow(ProgressValue);
            ErrorWnd.WindowStartupLocation = WindowStartupLocation.Manual;
            ErrorWnd.Left = UnIWnd.Left + (UnIWnd.Width - ErrorWnd.Width) / 2;
            ErrorWnd.Top = UnIWnd.Top + (UnIWnd.Height - ErrorWnd.Height) / 2;

            ErrorWnd.ShowDialog();
        }
        #endregion

        private static void MiniInstallerUI_Controller()
        {
            Init_MiniInstallerUI();

            // 1 means tray icon only, and any other value shows the centered window. The exit
            // methods write 0 after an install or a never-install choice and 1 after an
            // install-later choice, so the next start follows the user's last choice.
            int popupWay = Settings.Default.PopupWay;

            // 0 : popup in the center
            // 1 : popup in the NI menu

            if (popupWay == 1)
            {
                Show_MiniInstallerUI_NotifyIcon();
            }
            else
            {
                Show_MiniInstallerUI_Window();
            }
        }

        // Visual elements init
        private static void Init_MiniInstallerUI()
        {
            // Initialize NotifyIcon
            NotifyIconSetUp_Intro();

            // The intro window is created but not shown here. Showing it is left to the caller, or
            // to the tray path through ShowWindow.
            IntroWnd = new IntroWindow();

           // Init resets the stage to INTRO, so after Reset_MiniInstallerUI the tray menu reopens
           // the intro window.
           CurrentWindow = WINDOW.WINDOW_INTRO;
        }

        /// <summary>
        /// Closes the windows, then the tray menu and balloon, and finally disposes the tray icon.
        /// Each reference is set to null after closing, so a second call skips it. Everything sits
        /// in one try block: an exception from any Close stops the remaining steps, is logged at
        /// debug level, and is not rethrown.
        /// </summary>
        private static void CleanUp_MiniInstallerUI()
        {
            // Windows clean up
            #region Free memory
            try
            {
                if (IntroWnd != null)
                {
                    IntroWnd.Close();
                    IntroWnd = null;
                }

                if (UnIWnd != null)
                {
                    UnIWnd.Close();
                    UnIWnd = null;
                }

                if (LaunchWnd != null)
                {
                    LaunchWnd.Close();
                    LaunchWnd = null;
                }

                if (NetworkWnd != null)
                {
                    NetworkWnd.Close();
                    NetworkWnd = null;
                }

                if (ErrorWnd != null)
                {
                    ErrorWnd.Close();
                    ErrorWnd = null;
                }

                if (nimenu != null)
                {
                    nimenu.Close();
                    nimenu = null;
                }

                // Clears bBalloonExistence whether or not a balloon was open.
                Close_MiniInstallerUI_Balloon();

                if (ni != null)
                {
                    // Disposing the NotifyIcon removes it from the notification area.
                    ni.Dispose();
                    ni = null;
                }
            }
            catch (Exception e)
            {
                // The current method's name is found by reflection and logged together with the
                // exception.
                Log.LoggerInstance.Debug(
                    "TalraRa UI : {0} exception : {1}",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    e);
            }
            #endregion
        }

        // Show IntroWindow at the center of primary screen
        private static void Show_MiniInstallerUI_Window()
        {
            // Centers the window using WPF's device-independent screen size. Example: a screen
            // 1920 wide and a window 400 wide gives Left 960 - 200 = 760.
            IntroWnd.Left = SystemParameters.PrimaryScreenWidth / 2 - IntroWnd.Width / 2;
            IntroWnd.Top = SystemParameters.PrimaryScreenHeight / 2 - IntroWnd.Height / 2;
            Show_IntroWindow();
            
        }

        private static void Show_MiniInstallerUI_NotifyIcon()
        {
            // Tray-only start: no window is shown. The user reaches the installer through the tray
            // menu or the balloon, both of which lead to NotifyIcon_InstallSynapse.
            ni.Visible = true;
        }

        /// <summary>
        /// Shows a balloon only when none is open and no installer window is on screen. Both checks
        /// must pass.
        /// </summary>
        private static void Show_MiniInstallerUI_Balloon()
        {
            if (bBalloonExistence == false)
            {
                if (bMiniInstallerWindowsExistence == false)
                {
                    NotifyIconShow_Balloon();
                    bBalloonExistence = true;
                }
            }
        }

        /// <summary>
        /// The balloon is closed only if the flag says one exists. The flag is cleared in every
        /// case.
        /// </summary>
        private static void Close_MiniInstallerUI_Balloon()
        {
            if (bBalloonExistence == true)
            {
                if (balloon != null)
                {
                    balloon.Close();
                }
            }

            bBalloonExistence = false;
        }

        public static void Show_IntroWindow()
        {
            IntroWnd.Show();
            bMiniInstallerWindowsExistence = true;

        }

        /// <summary>
        /// The processing window opens at the intro window's position. Handlers are attached before
        /// Show, so the first Loaded event reaches UnIWnd_Loaded and starts the engine wiring. The
        /// new window is shown before the intro window closes, so there is no moment with no window
        /// on screen.
        /// </summary>
        public static void Show_UnIWindow()
        {
            UnIWnd = new UpdateNInstallManagerWindow();
            UnIWnd.WindowStartupLocation = WindowStartupLocation.Manual;
            UnIWnd.Left = IntroWnd.Left;
            UnIWnd.Top = IntroWnd.Top;

			StartupPosition_Left = UnIWnd.Left;
            StartupPosition_Top = UnIWnd.Top;

            UnIWnd.Loaded += new RoutedEventHandler(UnIWnd_Loaded);
            UnIWnd.Closed += new EventHandler(UnIWnd_Closed);
            UnIWnd.Closing += new CancelEventHandler(UnIWnd_Closing);

            UnIWnd.Show();

            IntroWnd.Close();
            bMiniInstallerWindowsExistence = true;
            CurrentWindow = WINDOW.WINDOW_PROCESSING;
        }

        /// <summary>
        /// The launch window opens where the processing window was. bRestartRequired comes from the
        /// completion event's RebootRequired value. Closing the processing window afterwards runs
        /// UnIWnd_Closing, which removes the engine handlers and notifies the host.
        /// </summary>
        public static void Show_LaunchWindow(bool bRestartRequired)
        {
            LaunchWnd = new LaunchWindow(bRestartRequired);
            LaunchWnd.WindowStartupLocation = WindowStartupLocation.Manual;
            LaunchWnd.Left = UnIWnd.Left;
            LaunchWnd.Top = UnIWnd.Top;

            StartupPosition_Left = LaunchWnd.Left;
            StartupPosition_Top = LaunchWnd.Top;

            LaunchWnd.Show();

            UnIWnd.Close();
            
            bMiniInstallerWindowsExistence = true;
            CurrentWindow = WINDOW.WINDOW_LAUNCH;
        }

        /// <summary>
        /// Hides rather than closes, so ShowWindow(WINDOW_INTRO) can show the same window again.
        /// Clearing the flag allows the balloon to appear.
        /// </summary>
        public static void Hide_IntroWindow()
        {
            IntroWnd.Hide();            
            bMiniInstallerWindowsExistence = false;
        }

        /// <summary>
        /// Resets PopupWay to 0 and saves it before cleanup, so the next start uses the centered
        /// window. The host is told only after every window and the tray icon are gone.
        /// </summary>
        public static void Exit_SynapseInstalled()
        {
            Settings.Default.PopupWay = 0;
            Settings.Default.Save();

            CleanUp_MiniInstallerUI();
            ExitWithSynapseInstalled(null, EventArgs.Empty);
        }

        /// <summary>
        /// Same order as Exit_SynapseInstalled, but raises the reboot event.
        /// </summary>
        public static void Exit_SynapseInstalledWithReboot()
        {
            Settings.Default.PopupWay = 0;
            Settings.Default.Save();

            CleanUp_MiniInstallerUI();
            ExitWithSynapseInstalledWithReboot(null, EventArgs.Empty);
        }

        /// <summary>
        /// Same order as Exit_SynapseInstalled, but raises the reboot-later event.
        /// </summary>
        public static void Exit_SynapseInstalledWithRebootLater()
        {
            Settings.Default.PopupWay = 0;
            Settings.Default.Save();

            CleanUp_MiniInstallerUI();
            ExitWithSynapseInstalledWithRebootLater(null, EventArgs.Empty);
        }

        /// <summary>
        /// Saves PopupWay as 1 so the next start is tray-only. It then tears everything down and
        /// rebuilds a fresh tray icon and intro window, with only the icon visible, so the install
        /// can still be started from the tray in this session. The host is notified last.
        /// </summary>
        public static void Exit_SynapseInstallLater()
        {
            Settings.Default.PopupWay = 1;
            Settings.Default.Save();

            ResetToNotifyIcon_MiniInstallerUI();

            ExitWithSynapseInstallLater(null, EventArgs.Empty);
        }

        /// <summary>
        /// Unlike Exit_SynapseInstallLater, nothing is cleaned up here. The event is raised first,
        /// then a new intro window replaces the reference and the existing tray icon is made
        /// visible. This relies on the icon created at startup still existing.
        /// </summary>
        public static void Exit_SynapseInstallLaterOnTaskbar()
        {
            Settings.Default.PopupWay = 1;
            Settings.Default.Save();

            ExitWithSynapseInstallLater(null, EventArgs.Empty);

            IntroWnd = new IntroWindow();

            CurrentWindow = WINDOW.WINDOW_INTRO;

            Show_MiniInstallerUI_NotifyIcon();
        }

        /// <summary>
        /// Resets PopupWay to 0, tears down the whole UI, and then raises the never-install event.
        /// </summary>
        public static void Exit_SynapseNeverInstall()
        {
            Settings.Default.PopupWay = 0;
            Settings.Default.Save();

            CleanUp_MiniInstallerUI();
            
            ExitWithSynapseNeverInstall(null, EventArgs.Empty);
        }

        /// <summary>
        /// The tray menu and the balloon both lead to the same path: hide the icon and show the
        /// current stage's window.
        /// </summary>
        public static void RzNIContextMenu_InstallSynapse()
        {
            NotifyIcon_InstallSynapse();
        }

        public static void RzBalloon_InstallSynapse()
        {
            NotifyIcon_InstallSynapse();
        }

        /// <summary>
        /// Rebuilds the UI through Reset_MiniInstallerUI and shows only the tray icon. The fresh
        /// NotifyIcon starts hidden.
        /// </summary>
        public static void ResetToNotifyIcon_MiniInstallerUI()
        {
            Reset_MiniInstallerUI();
            Show_MiniInstallerUI_NotifyIcon();

        }

         /// <summary>
         /// Cleanup followed by init leaves a new hidden tray icon, a new unshown intro window, and
         /// the stage set to INTRO.
         /// </summary>
         public static void Reset_MiniInstallerUI()
        {
            CleanUp_MiniInstallerUI();
            Init_MiniInstallerUI();
        }
        #region APIs

        #region Get instance
        /// <summary>
        /// Uses the private constructor, which stores neither argument and runs no setup. The
        /// returned instance only exposes the shared static windows.
        /// </summary>
        public static MiniInstallerUI GetUpdateNInstallManagerWindow(int StartupPostion_Left, int StartupPosition_Top)
        {
            MiniInstallerUI ret = new MiniInstallerUI(StartupPostion_Left, StartupPosition_Top);
            return ret;
        }
        #endregion

        #region Communication members
        #region IUpdateManager member registration
        /// <summary>
        /// Must be called before the processing window loads, because the engine's events are
        /// attached only in UnIWnd_Loaded. A later call replaces the reference without detaching
        /// handlers from the previous engine. Always returns true.
        /// </summary>
        public static bool SetUp_IUpdateManager(IUpdateNInstallManagerUI ui)
        {
            bool bRet = false;

            IUpdateManager = ui;
            bRet = true;

            return bRet;
        }
        #endregion

        #region Open/Close NotifyIcon Balloon
        /// <summary>
        /// Returns true whether a balloon was shown, skipped because one already exists, or
        /// forbidden.
        /// </summary>
        public static bool SetBalloon_PopUp()
        {
            bool bRet = true;

            if (bBalloonForbidden == false)
            {
                Show_MiniInstallerUI_Balloon();
            }

            return bRet;
        }
        #endregion

        #region Close NotifyIcon Balloon
        /// <summary>
        /// Returns true in every case. When the balloon is not forbidden, it closes the balloon and
        /// clears its flag.
        /// </summary>
        public static bool SetBalloon_Disappear()
        {
            bool bRet = true;

            if (bBalloonForbidden == false)
            {
                Close_MiniInstallerUI_Balloon();
            }

            return bRet;
        }
        #endregion

        #endregion

        #region Notify for Synapse 2.0 launched (for preventive method)
        /*	This function is for necessary to close or exit current working process of TalraRa by notifing from outside.	*/
        public static bool Notify_SynapseLaunched()
        {
            // The flag is set before Exit_SynapseNeverInstall runs, so it is already true when
            // subscribers to RaiseExitWithSynapseNeverInstallEvent are called.
            bool bRet = true;       // success

            /*	flow if this function success	*/
            bExitWndNeverInstall = true;            
            Exit_SynapseNeverInstall();

            return bRet;
        }
        #endregion
        #endregion

        #region Constructor for internally used
        private MiniInstallerUI(int StartupPostion_Left, int StartupPosition_Top)
        {
        }
        #endregion
        
        public void SetUserCancelledDelegate(EventHandler e)
        {
        }

        /// <summary>
        /// Attaches nine engine events to static forwarders, then raises RaiseUpdateManagerModule
        /// with the window as sender. This order lets the host start the engine knowing every
        /// update has a handler.
        /// </summary>
        private static void UnIWnd_Loaded(object sender, EventArgs e)
        {
            if (IUpdateManager != null)
            {
                IUpdateManager.SetStatusEventHandler += new EventHandler<StatusEventArgs>(doSetStatus);
                IUpdateManager.SetProgressEventHandler += new EventHandler<ProgressEventArgs>(doSetProgress);
                IUpdateManager.SetProgressInfoEventHandler += new EventHandler<ProgressInfoEventArgs>(doSetProgressInfo);
                IUpdateManager.SetProgressWaitingEventHandler += new EventHandler<ProgressWaitingEventArgs>(doSetProgressWaiting);
                IUpdateManager.SetDownloadProgressEventHandler += new EventHandler<ProgressEventArgs>(doSetDownloadProgress);
                IUpdateManager.SetDownloadProgressWaitingEventHandler += new EventHandler<ProgressWaitingEventArgs>(doSetDownloadProgressWaiting);
                IUpdateManager.SetUpdateNInstallCompletedEventHandler += new EventHandler<UnICompltedEventArgs>(doSetUpdateNInstallationCompleted);
                IUpdateManager.SetInternetLostErrorEventHandler += new EventHandler<ProgressEventArgs>(doSetInternetLostError);
                IUpdateManager.SetInstallationErrorEventHandler += new EventHandler<ProgressEventArgs>(doSetInstallationError);
            }

            EventHandler handler = RaiseUpdateManagerModule;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private static void UnIWnd_Closed(object sender, EventArgs e)
        {
            EventHandler handler = RaiseUnIWndClosedEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Runs only if nothing earlier cancelled the close. The host may still cancel through
        /// RaiseUnIWndClosingEvent. Removing with a new delegate works because the handlers are
        /// static methods, and delegates that name the same static method compare equal.
        /// </summary>
        private static void UnIWnd_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                // send a notification for updates-n-install closed.
                System.ComponentModel.CancelEventHandler handler = RaiseUnIWndClosingEvent;
                if (handler != null)
                {
                    handler(sender, e);
                }

                // A subscriber may cancel the close too; the engine then stays attached.
                if (!e.Cancel && IUpdateManager != null)
                {
                    IUpdateManager.SetStatusEventHandler -= new EventHandler<StatusEventArgs>(doSetStatus);
                    IUpdateManager.SetProgressEventHandler -= new EventHandler<ProgressEventArgs>(doSetProgress);
                    IUpdateManager.SetProgressInfoEventHandler -= new EventHandler<ProgressInfoEventArgs>(doSetProgressInfo);
                    IUpdateManager.SetProgressWaitingEventHandler -= new EventHandler<ProgressWaitingEventArgs>(doSetProgressWaiting);
                    IUpdateManager.SetDownloadProgressEventHandler -= new EventHandler<ProgressEventArgs>(doSetDownloadProgress);
                    IUpdateManager.SetDownloadProgressWaitingEventHandler -= new EventHandler<ProgressWaitingEventArgs>(doSetDownloadProgressWaiting);
                    IUpdateManager.SetUpdateNInstallCompletedEventHandler -= new EventHandler<UnICompltedEventArgs>(doSetUpdateNInstallationCompleted);
                    IUpdateManager.SetInternetLostErrorEventHandler -= new EventHandler<ProgressEventArgs>(doSetInternetLostError);
                    IUpdateManager.SetInstallationErrorEventHandler -= new EventHandler<ProgressEventArgs>(doSetInstallationError);
                }
            }
        }

        /// <summary>
        /// Each raise helper copies the event field to a local before the null check, so an
        /// unsubscribe between the check and the call cannot leave a null delegate to invoke.
        /// </summary>
        private static void ExitWithSynapseInstalled(object sender, EventArgs e)
        {
            EventHandler handler = RaiseExitWithSynapseInstalledEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private static void ExitWithSynapseInstalledWithReboot(object sender, EventArgs e)
        {
            EventHandler handler = RaiseExitWithSynapseInstalledWithRebootEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private static void ExitWithSynapseInstalledWithRebootLater(object sender, EventArgs e)
        {
            EventHandler handler = RaiseExitWithSynapseInstalledWithRebootLaterEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private static void ExitWithSynapseInstallLater(object sender, EventArgs e)
        {
            EventHandler handler = RaiseExitWithSynapseInstallLaterEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private static void ExitWithSynapseNeverInstall(object sender, EventArgs e)
        {
            EventHandler handler = RaiseExitWithSynapseNeverInstallEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private static void EndMiniInstallerUI(object sender, EventArgs e)
        {
            EventHandler handler = RaiseEndMiniInstallerUIEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #region member windows reference
        /// <summary>
        /// Returns the shared static intro window, or null after cleanup.
        /// </summary>
        public IntroWindow INTROWindow
        {
            get
            {
                return IntroWnd;
            }
        }

        public UpdateNInstallManagerWindow UnIWindow
        {
            get
            {
                return UnIWnd;
            }
        }
        #endregion

        #region IUpdateNInstallManagerUI Event Handler
        /// <summary>
        /// Reads the Status property, which hops to the processing window's dispatcher through
        /// GetStatus.
        /// </summary>
        protected static String doGetStatus(object sender, EventArgs e)
        {
            return Status;
        }

        /// <summary>
        /// Assigns the static Status property, whose setter goes through SetStatus and the
        /// dispatcher.
        /// </summary>
        protected static void doSetStatus(object sender, StatusEventArgs e)
        {
            Status = e.Status;
        }

        /// <summary>
        /// Each forwarder below takes the value out of its event arguments and passes it to the
        /// setter that handles dispatcher marshalling.
        /// </summary>
        protected static void doSetProgress(object sender, ProgressEventArgs e)
        {
            SetProgress(e.Progress);
        }

        protected static void doSetProgressInfo(object sender, ProgressInfoEventArgs e)
        {
            SetProgressInfo(e.ProgressInfo);
        }

        protected static void doSetProgressWaiting(object sender, ProgressWaitingEventArgs e)
        {
            SetProgressWaiting(e.ProgressWaiting);
        }

        protected static void doSetDownloadProgress(object sender, ProgressEventArgs e)
        {
            SetDownloadProgress(e.Progress);
        }

        protected static void doSetDownloadProgressWaiting(object sender, ProgressWaitingEventArgs e)
        {
            SetDownloadProgressWaiting(e.ProgressWaiting);
        }

        /// <summary>
        /// The reboot flag is passed along to choose the launch window's restart mode.
        /// </summary>
        protected static void doSetUpdateNInstallationCompleted(object sender, UnICompltedEventArgs e)
        {
            SetUpdateNInstallationCompleted(e.RebootRequired);
        }

        /// <summary>
        /// The progress value goes to the network dialog's taskbar indicator, where 100 means a
        /// full bar.
        /// </summary>
        protected static void doSetInternetLostError(object sender, ProgressEventArgs e)
        {
            SetInternetLostError(e.Progress);
        }

        protected static void doSetInstallationError(object sender, ProgressEventArgs e)
        {
            SetInstallationError(e.Progress);
        }
        #endregion


        public delegate string doGetStatusDelegate();
        /// <summary>
        /// A call from another thread uses a synchronous Invoke to run this same method on the
        /// window's thread. There CheckAccess is true and the value is read directly, so the
        /// recursion is one level deep. UnIWnd must be non-null.
        /// </summary>
        private static String GetStatus()
        {
            String ret;

            if (UnIWnd.Dispatcher.CheckAccess())
                ret = UnIWnd.Status;
            else
            {
                doGetStatusDelegate callback = new doGetStatusDelegate(GetStatus);
                ret = (String)UnIWnd.Dispatcher.Invoke(callback, new object[] { });
            }
            return ret;
        }

        public delegate void doSetProgressInfoDelegate(string s);
        /// <summary>
        /// Same pattern as GetStatus: direct set on the UI thread, otherwise one synchronous
        /// re-entry through Invoke.
        /// </summary>
        private static void SetProgressInfo(String s)
        {
            if (UnIWnd.Dispatcher.CheckAccess())
                UnIWnd.ProgressInfo = s;
            else
            {
                doSetProgressInfoDelegate callback = new doSetProgressInfoDelegate(SetProgressInfo);
                UnIWnd.Dispatcher.Invoke(callback, new object[] { s });
            }
        }

        public delegate void doSetStatusDelegate(string s);
        private static void SetStatus(String s)
        {
            if (UnIWnd.Dispatcher.CheckAccess())
                UnIWnd.Status = s;
            else
            {
                doSetStatusDelegate callback = new doSetStatusDelegate(SetStatus);
                UnIWnd.Dispatcher.Invoke(callback, new object[] { s });
            }
        }

        public delegate void doSetProgressDelegate(int v);
        /// <summary>
        /// Progress is an int here. The static Progress property truncates doubles before calling
        /// this method.
        /// </summary>
        private static void SetProgress(int v)
        {
            if (UnIWnd.Dispatcher.CheckAccess())
                UnIWnd.Progress = v;
            else
            {
                doSetProgressDelegate callback = new doSetProgressDelegate(SetProgress);
                UnIWnd.Dispatcher.Invoke(callback, new object[] { v });
            }
        }

        public delegate void doSetProgressWaitingDelegate(bool v);
        /// <summary>
        /// ProgressWaiting is a method call on the window, not a property set, but it is marshalled
        /// the same way.
        /// </summary>
        private static void SetProgressWaiting(bool v)
        {
            if (UnIWnd.Dispatcher.CheckAccess())
                UnIWnd.ProgressWaiting(v);
            else
            {
                doSetProgressWaitingDelegate callback = new doSetProgressWaitingDelegate(SetProgressWaiting);
                UnIWnd.Dispatcher.Invoke(callback, new object[] { v });
            }
        }

        public delegate void doSetDownloadProgressDelegate(int v);
        /// <summary>
        /// Download progress is kept separate from the overall Progress value and marshalled the
        /// same way.
        /// </summary>
        private static void SetDownloadProgress(int v)
        {
            if (UnIWnd.Dispatcher.CheckAccess())
                UnIWnd.DownloadProgress = v;
            else
            {
                doSetDownloadProgressDelegate callback = new doSetDownloadProgressDelegate(SetDownloadProgress);
                UnIWnd.Dispatcher.Invoke(callback, new object[] { v });
            }
        }

        public delegate void doSetDownloadProgressWaitingDelegate(bool v);
        private static void SetDownloadProgressWaiting(bool v)
        {
            if (UnIWnd.Dispatcher.CheckAccess())
                UnIWnd.DownloadProgressWaiting(v);
            else
            {
                doSetDownloadProgressWaitingDelegate callback = new doSetDownloadProgressWaitingDelegate(SetDownloadProgressWaiting);
                UnIWnd.Dispatcher.Invoke(callback, new object[] { v });
            }
        }

        public delegate void doSetUpdateNInstallationCompletedDelegate(bool v);
        /// <summary>
        /// On the UI thread this marks the install finished and moves to the launch window, which
        /// closes the processing window. The engine's thread waits in Invoke until all of this
        /// returns.
        /// </summary>
        private static void SetUpdateNInstallationCompleted(bool v)
        {
            if (UnIWnd.Dispatcher.CheckAccess())
            {
                bInstallFinished = true;

                NotifyIconSetUp_Launch();

                Show_LaunchWindow(v);
            }
            else
            {
                doSetUpdateNInstallationCompletedDelegate callback = new doSetUpdateNInstallationCompletedDelegate(SetUpdateNInstallationCompleted);
                UnIWnd.Dispatcher.Invoke(callback, new object[] { v });
            }
        }

        public delegate void doSetInternetLostErrorDelegate(int v);
        /// <summary>
        /// Forwards to the modal network dialog. Because Invoke is synchronous, the caller stays
        /// blocked until the dialog closes.
        /// </summary>
        private static void SetInternetLostError(int v)
        {
            if (UnIWnd.Dispatcher.CheckAccess())
            {
                MiniInstallerUI_UnIWnd_LostInternet(v);
            }
            else
            {
                doSetInternetLostErrorDelegate callback = new doSetInternetLostErrorDelegate(SetInternetLostError);
                UnIWnd.Dispatcher.Invoke(callback, new object[] { v });
            }
        }

        public delegate void doSetInstallationErrorDelegate(int v);
        /// <summary>
        /// Same as SetInternetLostError, but opens the modal error dialog.
        /// </summary>
        private static void SetInstallationError(int v)
        {
            if (UnIWnd.Dispatcher.CheckAccess())
            {
                MiniInstallerUI_UnIWnd_InstallError(v);
            }
            else
            {
                doSetInstallationErrorDelegate callback = new doSetInstallationErrorDelegate(SetInstallationError);
                UnIWnd.Dispatcher.Invoke(callback, new object[] { v });
            }
        }

        #region Properties of MainWindow UI
        /// <summary>
        /// Both accessors go through the dispatcher-aware helpers, so they can be used from any
        /// thread while UnIWnd exists.
        /// </summary>
        public static String Status
        {
            get
            {
                return GetStatus();
            }
            set
            {
                SetStatus(value);
            }
        }

        /// <summary>
        /// The setter casts to int, which truncates toward zero. Example: 42.9 becomes 42.
        /// </summary>
        public static double Progress
        {
            get
            {
                return UnIWnd.Progress;
            }
            set
            {
                SetProgress((int)value);
            }
        }

        /// <summary>
        /// Write-only. Forwards to SetProgressWaiting.
        /// </summary>
        public static bool ProgressWaiting
        {
            set
            {
                SetProgressWaiting(value);
            }
        }

        /// <summary>
        /// Write-only. Forwards to SetProgressInfo.
        /// </summary>
        public static String ProgressInfo
        {
            set
            {
                SetProgressInfo(value);
            }
        }
        #endregion

        #region NotifyIcon
        /// <summary>
        /// Creates a new tray icon, which WinForms leaves hidden until Visible is set. Its icon is
        /// read from the application's resources at the system small-icon size, and the stream is
        /// closed once the Icon is built. No built-in context menu is set, so clicks go to
        /// NotifiyIcon_Click, which shows the custom menu window created hidden here.
        /// </summary>
        public static void NotifyIconSetUp_Intro()
        {
            ni = new NotifyIcon();
            
            Stream iconStream = System.Windows.Application.GetResourceStream(new Uri("Ixtelin_Application.ico", UriKind.Relative)).Stream;
            ni.Icon = new Icon(iconStream, SystemInformation.SmallIconSize);            
            iconStream.Close();

            ni.ContextMenu = null;
            ni.Click += new EventHandler(NotifiyIcon_Click);
            nimenu = new RzNotifyIconContextMenu();
        }

        /// <summary>
        /// Closes the tray menu and balloon and disposes the icon, setting each to null, so no tray
        /// presence remains while installing. bBalloonExistence is left as it is.
        /// </summary>
        public static void NotifyIconSetUp_Processing()
        {
            if (null != nimenu)
            {
                nimenu.Close();
                nimenu = null;
            }

            if( null != balloon )           			
            {
				balloon.Close();
                balloon = null;
            }

            if (null != ni)
            {
                ni.Dispose();
                ni = null;
            }
        }

        public static void NotifyIconSetUp_Launch()
        {
        }

        /// <summary>
        /// Lets outside code set the balloon flag directly. For example, setting it to false lets
        /// SetBalloon_PopUp create a new balloon.
        /// </summary>
        public static void SetBalloonExistence(bool bExistence)
        {
            bBalloonExistence = bExistence;
        }

        /// <summary>
        /// Creates a new balloon each time and replaces the stored reference.
        /// </summary>
        private static void NotifyIconShow_Balloon()
        {
            balloon = new RzBalloon();
            balloon.Show();
        }


        /// <summary>
        /// Hides the tray icon and shows the window for the current stage. If that stage's window
        /// is null, nothing appears but the icon stays hidden.
        /// </summary>
        private static void NotifyIcon_InstallSynapse()
        {
            ni.Visible = false;
            ShowWindow(CurrentWindow);
        }

        /// <summary>
        /// Places the menu 210 left of and 130 above the cursor. Example at default DPI: cursor
        /// (1800, 1050) gives Left 1590 and Top 920. At other DPI settings the cursor position is
        /// first converted with DPIHelper's ScaleX and ScaleY, then the same offsets are
        /// subtracted.
        /// </summary>
        private static void NotifiyIcon_Click(object sender, EventArgs e)
        {
            if (true == DPIHelper.Instance.IsDefaultDPI())
            {
                nimenu.Left = Cursor.Position.X - 210;
                nimenu.Top = Cursor.Position.Y - 130;
            }
            else
            {
                // DPI scaling
                nimenu.Left = DPIHelper.Instance.ScaleX(Cursor.Position.X) - 210;
                nimenu.Top = DPIHelper.Instance.ScaleY(Cursor.Position.Y) - 130;
            }
            nimenu.Activate();
            nimenu.Show();
        }
        #endregion

        #region Manage Show and Close states for MiniInstallerUI windows
        /// <summary>
        /// Sets bMiniInstallerWindowsExistence to true even when no window was shown, such as for
        /// WINDOW_NONE or a null reference. That suppresses the balloon.
        /// </summary>
        private static void ShowWindow(WINDOW wnd)
        {
            switch (wnd)
            {
                case WINDOW.WINDOW_INTRO:
                    if (IntroWnd != null)
                        IntroWnd.Show();
                    break;
                case WINDOW.WINDOW_PROCESSING:
                    if (UnIWnd != null)
                        UnIWnd.Show();
                    break;
                case WINDOW.WINDOW_LAUNCH:
                    if (LaunchWnd != null)
                        LaunchWnd.Show();
                    break;
            }

            bMiniInstallerWindowsExistence = true;
        }

        /// <summary>
        /// Closes the stage's window without setting its reference to null, and clears the
        /// existence flag in every case.
        /// </summary>
        private static void CloseWindow(WINDOW wnd)
        {
            switch (wnd)
            {
                case WINDOW.WINDOW_INTRO:
                    if (IntroWnd != null)
                        IntroWnd.Close();
                    break;
                case WINDOW.WINDOW_PROCESSING:
                    if (UnIWnd != null)
                        UnIWnd.Close();
                    break;
                case WINDOW.WINDOW_LAUNCH:
                    if (LaunchWnd != null)
                        LaunchWnd.Close();
                    break;
            }

            bMiniInstallerWindowsExistence = false;
        }
        #endregion
    }
}
