/*
 * Runs a three-page marketing carousel that advances every five seconds and can be stepped with
 * arrow buttons, alongside the installer's accept and exit controls. The current page lives in
 * IntroPage; every change goes through MarketingImage_Show, which fades out the old panel and
 * fades in the new one, and only then is IntroPage updated and the "n/3" label rewritten. The exit
 * button opens ExitInstallationWindow as a modal dialog over a darkened canvas. Closing the window
 * stops the timer and clears whichever MiniInstallerUI exit flag is set, or reports an
 * install-later exit when none is.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Microsoft.Win32;
using System.Management;

namespace Ixtelin.UpdateNInstallManagerUI
{
    /// <summary>
    /// Interaction logic for IntroWindow.xaml
    /// </summary>
    public partial class IntroWindow : Window
    {
        /// <summary>
        /// NONE and END are sentinels around the three real pages, so stepping past either end is
        /// detected by comparing against them.
        /// </summary>
        private enum INTROPAGE { NONE = 0, DEVICE = 1, SETTINGS = 2, HEATMAP = 3, END };

        /// <summary>
        /// These animations have no From value, so each starts at the panel's current opacity and
        /// reaches 1 or 0 in half a second.
        /// </summary>
        DoubleAnimation FadeInAnimation = new DoubleAnimation(1, TimeSpan.FromSeconds(0.5));
        DoubleAnimation FadeOutAnimation = new DoubleAnimation(0, TimeSpan.FromSeconds(0.5));

        INTROPAGE    IntroPage;

        bool bClosedByExitWnd;

        DispatcherTimer DisplayTimer;
        int TimerInterval = 5;  //seconds

        /// <summary>
        /// Static, so it holds the single open exit dialog, and it is cleared when that dialog
        /// closes.
        /// </summary>
        static ExitInstallationWindow ExitInstallWnd;

        public IntroWindow()
        {
            InitializeComponent();
            SetUp();
        }

        private void SetUp()
        {
            // The carousel starts on DEVICE, and the timer begins ticking immediately afterwards.
            IntroPage = INTROPAGE.DEVICE;

            Timer_SetUp();
        }


        private void CleanUp()
        {
            Timer_CleanUp();
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }


        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // The overlay stays visible until ExitInstallerWndClosedEventHandler hides it when the
            // dialog closes.
            this.Canvas_DarkEffect.Visibility = Visibility.Visible;

            Show_ExitInstallWindow();
        }

        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }


        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting this first means a later close of this window takes OnWindowClosing's
                // first branch and only clears the flag, instead of reporting an install-later
                // exit.
                MiniInstallerUI.bInstallUserAccepted = true;
                MiniInstallerUI.bBalloonForbidden = true;
                MiniInstallerUI.NotifyIconSetUp_Processing();

                MiniInstallerUI.Show_UnIWindow();
            }
            catch (Exception ex)
            {
                Log.LoggerInstance.Debug ("RzWizard UI : {0} exception : {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        private void btnArrowLeft_Click(object sender, RoutedEventArgs e)
        {
            // Stopping and restarting the timer around a manual step gives the new page a full
            // five-second interval before the next automatic advance.
            DisplayTimer.Stop();

            INTROPAGE page = INTROPAGE.NONE;

            // Wraps from the first page to the last: DEVICE (1) minus one is NONE (0), so HEATMAP
            // is shown.
            if ( (int)IntroPage-1 == (int)INTROPAGE.NONE )
            {
                page = INTROPAGE.HEATMAP;
            }
            else
            {
                page = IntroPage - 1;
            }

            // This must run before IntroPage is reassigned, because MarketingImage_Show reads
            // IntroPage to pick the panel to fade out.
            MarketingImage_Show(page);
            IntroPage = page;
            IntroPageIndex.Content = String.Format("{0}/3", (int)IntroPage);

            DisplayTimer.Start();
        }

        private void btnArrowRight_Click(object sender, RoutedEventArgs e)
        {
            DisplayTimer.Stop();
            INTROPAGE page = INTROPAGE.NONE;

            // HEATMAP (3) + 1 equals END (4), so the step wraps back to DEVICE.
            if ((int)IntroPage + 1 == (int)INTROPAGE.END)
            {
                page = INTROPAGE.DEVICE;
            }
            else
            {
                page = IntroPage + 1;
            }
            
            MarketingImage_Show(page);
            IntroPage = page;
            IntroPageIndex.Content = String.Format("{0}/3", (int)IntroPage);
            DisplayTimer.Start();
        }


        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }


        private void MarketingImage_Show(INTROPAGE page)
        {
            // Switching on the field rather than the parameter fades out the page currently shown;
            // NONE and END match no case in either switch.
            switch ( IntroPage )
            {
                case INTROPAGE.DEVICE:
                    spDevice.BeginAnimation(OpacityProperty, FadeOutAnimation);
                    break;
                case INTROPAGE.SETTINGS:
                    spSettings.BeginAnimation(OpacityProperty, FadeOutAnimation);
                    break;
                case INTROPAGE.HEATMAP:
                    spHeatmap.BeginAnimation(OpacityProperty, FadeOutAnimation);
                    break;
            }

            switch ( page )
            {
                case INTROPAGE.DEVICE:
                    spDevice.BeginAnimation(OpacityProperty, FadeInAnimation);
                    break;
                case INTROPAGE.SETTINGS:
                    spSettings.BeginAnimation(OpacityProperty, FadeInAnimation);
                    break;
                case INTROPAGE.HEATMAP:
                    spHeatmap.BeginAnimation(OpacityProperty, FadeInAnimation);
                    break;
            }
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                // Flags are checked in order and only the first true one is cleared; every branch
                // stops the timer through CleanUp.
                if (MiniInstallerUI.bInstallUserAccepted)
                {
                    CleanUp();
                    MiniInstallerUI.bInstallUserAccepted = false;
                }
                else if (MiniInstallerUI.bExitWndInstallLater)
                {
                    CleanUp();
                    MiniInstallerUI.bExitWndInstallLater = false;
                }
                else if (MiniInstallerUI.bExitWndNeverInstall)
                {
                    CleanUp();
                    MiniInstallerUI.bExitWndNeverInstall = false;
                }
                else if (MiniInstallerUI.bNiMenuInstallLater)
                {
                    CleanUp();
                    MiniInstallerUI.bNiMenuInstallLater = false;
                }
                else if (MiniInstallerUI.bNiMenuNeverInstall)
                {
                    CleanUp();
                    MiniInstallerUI.bNiMenuNeverInstall = false;
                }
                else
                {
                    CleanUp();
                    // With no flag set, the close is reported through
                    // Exit_SynapseInstallLaterOnTaskbar.
                    MiniInstallerUI.Exit_SynapseInstallLaterOnTaskbar();
                }
            }
            catch (Exception ex)
            {
                Log.LoggerInstance.Debug ("RzWizard UI : {0} exception : {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }


        private void Timer_SetUp()
        {
            this.DisplayTimer = new DispatcherTimer();

            // TimerInterval is whole seconds, passed as the seconds part of the TimeSpan.
            this.DisplayTimer.Interval = new TimeSpan(0, 0, TimerInterval);
            this.DisplayTimer.Tick += new EventHandler(OnTimedEvent);
            this.DisplayTimer.Start();
        }


        private void Timer_CleanUp()
        {
            this.DisplayTimer.Stop();
            this.DisplayTimer = null;
        }

        /// <summary>
        /// DispatcherTimer raises Tick on the UI thread, so the panels and the label can be changed
        /// here directly; unlike the arrow handlers, this one leaves the timer running.
        /// </summary>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            INTROPAGE page = INTROPAGE.NONE;

            if ((int)IntroPage + 1 == (int)INTROPAGE.END)
            {
                page = INTROPAGE.DEVICE;
            }
            else
            {
                page = IntroPage + 1;
            }

            MarketingImage_Show(page);

            IntroPage = page;
            IntroPageIndex.Content = String.Format("{0}/3",(int)IntroPage);
        }


        //////////////////////////////////////////////////////////////////////////
        ///////////////////////// Exit Installation Window ///////////////////////
        //////////////////////////////////////////////////////////////////////////
        void ExitInstallerWndClosedEventHandler(object sender,EventArgs e)
        {
            ExitInstallWnd = null;
            this.Canvas_DarkEffect.Visibility = Visibility.Hidden;
        }
        private void Show_ExitInstallWindow()
        {
            // Each call creates a new dialog and replaces the static reference.
            ExitInstallWnd = new ExitInstallationWindow();

            ExitInstallWnd.Closed += new EventHandler(ExitInstallerWndClosedEventHandler);

            ExitInstallWnd.WindowStartupLocation = WindowStartupLocation.Manual;
            // Centres the dialog over this window using both windows' Width and Height.
            ExitInstallWnd.Left = this.Left + (this.Width - ExitInstallWnd.Width) / 2;
            ExitInstallWnd.Top = this.Top + (this.Height - ExitInstallWnd.Height) / 2;

            // ShowDialog blocks until the dialog closes and keeps input away from this window
            // meanwhile.
            ExitInstallWnd.ShowDialog();
        }

    }
}
