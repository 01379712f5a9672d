using System;
using System.Windows;
using BelneLia.LanroVex;

namespace ValvoTec
{
    /// <summary>
    /// The program's start: ApplicationHelper reads the command line, runs the bootstrapper with
    /// the program's logger (container, modules) and shows the shell window; the application then
    /// runs until the shell shuts it down.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            var app = new App();
            // No splash screen is shown, so closing it and reporting to it do nothing.
            ApplicationHelper.Run(app, () => { }, message => { });
            app.Run();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            ApplicationHelper.OnExit(e);
            base.OnExit(e);
        }
    }
}
