using System.Windows.Forms.Integration;
using System.Xml;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// The screen of a plot made by a plot wizard: the plot control, titled with the subject's
    /// title and known by the wizard's tag id. The plot is read from the saved XML when there is
    /// one, else the wizard manager named by the subject makes it for the node at the wizard path.
    /// </summary>
    public class ApwnPfsPlotWizardHost : ApwnDocumentControl
    {
        public AxPFSPlotLib.AxPfsplot _plot;
        public bool _bIsLoading;
        public string _tagID;
        public string _plotID;
        public string _plotWizardPath;
        public string _ribbonPlotMgrID;
        private string _PersistXML;
        private bool _bLivePlot;
        private bool _bLivePlotSupported = true;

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
            var subject3D = screenSubject as Apwn3DPlotScreenSubject;
            if (subject3D != null)
            {
                // A wizard's 3D plot tag comes in the 3D plot subject: its plot id is the tag.
                subject = new ApwnPfsPlotWizardScreenSubject
                {
                    Title = subject3D.Title,
                    PlotID = subject3D.PlotID,
                    TagID = subject3D.PlotID,
                    PersistXML = subject3D.PersistXML,
                    PlotData = subject3D.PlotData,
                    LivePlot = subject3D.LivePlot,
                    LivePlotSupport = subject3D.LivePlotSupport
                };
            }
            if (subject != null)
            {
                Header = subject.Title;
                _tagID = subject.TagID;
                LoadFromSubject(container, subject);
            }
            base.InitializeScreen(container, screenSubject, screenState);
        }

        /// <summary>
        /// Takes the wizard's plot from the subject as the plot host does: fixed data turns live
        /// plotting off, saved XML gives the settings and points, and without it the wizard
        /// manager makes the plot of the plot type for the wizard path's node.
        /// </summary>
        private void LoadFromSubject(IUnityContainer container, ApwnPfsPlotWizardScreenSubject subject)
        {
            _bIsLoading = true;
            // The plot's window must exist before data is given to it, as in the plot host.
            _plot.CreateControl();
            _plotID = subject.PlotID;
            _plotWizardPath = subject.PlotWizardPath;
            _ribbonPlotMgrID = subject.RibbonPlotMgrID;
            _PersistXML = subject.PersistXML;
            _bLivePlot = (subject.PlotData == null);
            if (subject.LivePlot != null)
            {
                _bLivePlot = (bool)subject.LivePlot;
            }
            if (subject.PlotData != null)
            {
                _bLivePlotSupported = false;
            }
            if (subject.LivePlotSupport != null)
            {
                _bLivePlotSupported = (bool)subject.LivePlotSupport;
            }

            if (!string.IsNullOrEmpty(_PersistXML))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(_PersistXML);
                ApwnPfsPlotHost.LoadPlotSetting(xmlDoc, ref _plot);
                ApwnPfsPlotHost.LoadPlotData(xmlDoc, ref _plot);
            }
            else if (!string.IsNullOrEmpty(_ribbonPlotMgrID) && !string.IsNullOrEmpty(_plotWizardPath))
            {
                IRibbonPlotWizardMgr mgr = PlotWizardsManager.ResolvePlotWizardMgr(container, _ribbonPlotMgrID);
                IApwnDocument document = container.Resolve<IApwnDocument>();
                object node = document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", _plotWizardPath);
                if (mgr != null && node != null)
                {
                    object wizardPlot = new CHWizardPlot();
                    mgr.SetContext(node, ref wizardPlot);
                    IRibbonPlotWizardType plotType = null;
                    mgr.GetPlotType(_plotID, ref plotType);
                    if (plotType != null)
                    {
                        int contextOut = 0;
                        plotType.Context(node, ref wizardPlot, ref contextOut);
                        MergePlotValObject(((CHWizardPlot)wizardPlot).PlotVal);
                    }
                }
            }

            _plot.CanLivePlot = _bLivePlotSupported;
            if (!_bLivePlotSupported)
            {
                _bLivePlot = false;
            }
            _plot.SetPlotIsLive(_bLivePlot);
            _bIsLoading = false;
            _plot.Refresh();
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
