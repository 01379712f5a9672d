using System;
using System.Windows;
using BelneLia.LanroVex;
using Microsoft.Practices.Composite.Logging;

namespace ValvoTec
{
    /// <summary>
    /// The program's start: runs the bootstrapper, which builds the container and the modules,
    /// then shows the shell window.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            var app = new App();
            var bootstrapper = new ValvoTecBootstrapper(new TextLogger());
            bootstrapper.Run();
            bootstrapper.ShowMainWindow();
            app.Run(app.MainWindow);
        }
    }
}
