using System.Windows.Forms.Integration;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// The screen of a plot made by a plot wizard: the plot control, titled with the subject's
    /// title and known by the wizard's tag id.
    /// </summary>
    public class ApwnPfsPlotWizardHost : ApwnDocumentControl
    {
        public AxPFSPlotLib.AxPfsplot _plot;
        public bool _bIsLoading;
        public string _tagID;

        public ApwnPfsPlotWizardHost(IUnityContainer container)
        {
            UnityContainer = container;
            _plot = new AxPFSPlotLib.AxPfsplot();
            Content = new WindowsFormsHost { Child = _plot };
        }

        [Dependency]
        public ApwnPfsPlotWizardHost_ViewModel ViewModel
        {
            get { return DataContext as ApwnPfsPlotWizardHost_ViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// The shell uses this factory. The host is resolved from the container so its view model
        /// is injected, and then it is initialised from the subject.
        /// </summary>
        public static ScreenContentControl CreateScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            var host = container.Resolve<ApwnPfsPlotWizardHost>();
            host.InitializeScreen(container, screenSubject, screenState);
            return host;
        }

        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            var subject = screenSubject as ApwnPfsPlotWizardScreenSubject;
            if (subject != null)
            {
                Header = subject.Title;
                _tagID = subject.TagID;
            }
            base.InitializeScreen(container, screenSubject, screenState);
        }

        /// <summary>Adds the curves of another plot value, the engine's plot value object, to the plot.</summary>
        public void MergePlotValObject(IHPlotVal plotVal)
        {
            _plot.MergePlotValObject(plotVal);
        }

        /// <summary>Redraws the plot; nothing is redrawn while the screen is loading.</summary>
        public void MainRedrawPlot(int nArg)
        {
            if (_bIsLoading || _plot == null)
            {
                return;
            }
            _plot.Refresh();
        }
    }
}
