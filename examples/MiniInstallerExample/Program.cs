using System;
using System.Windows;
using Ixtelin.UpdateNInstallManagerUI;

namespace MiniInstallerExample
{
    /// <summary>
    /// Does the caller's part: hands in the engine, starts it once the progress window listens,
    /// and ends the application on a final choice. Install later keeps it running with the tray
    /// icon.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application app = new Application();
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            ExampleEngine engine = new ExampleEngine(args.Length > 0 ? args[0] : null);
            MiniInstallerUI.SetUp_IUpdateManager(engine);
            MiniInstallerUI.RaiseUpdateManagerModule += (sender, e) => engine.Start();

            EventHandler shutdown = (sender, e) => app.Shutdown();
            MiniInstallerUI.RaiseExitWithSynapseInstalledEvent += shutdown;
            MiniInstallerUI.RaiseExitWithSynapseInstalledWithRebootEvent += shutdown;
            MiniInstallerUI.RaiseExitWithSynapseInstalledWithRebootLaterEvent += shutdown;
            MiniInstallerUI.RaiseExitWithSynapseNeverInstallEvent += shutdown;

            new MiniInstallerUI(true);
            app.Run();
        }
    }
}
