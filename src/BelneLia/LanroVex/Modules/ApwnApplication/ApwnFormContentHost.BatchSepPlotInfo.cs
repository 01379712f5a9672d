/*
 * Gives the partial BatchSepPlotInfo struct a constructor that stores an id, an optional title and
 * a description, with a default resource text when none is given, and declares a private enum
 * numbering four plot kinds.
 */
using System.ComponentModel;
using LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.Visualisation.CommonShell;
using BelneLia.WpfControls.Engineering;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public partial class ApwnFormContentHost : ApwnDocumentControl, IRibbonEmbeddable, IFormedScreenInfo, IAdbTopProvider, ITabPageScreen, IUnityContainerHost, ISimulatorStatusReceiver
    {
        private partial struct BatchSepPlotInfo
        {
            public BatchSepPlotInfo(string id, string title = null, string description = null)
            {
                ID = id;
                Title = title;
                // Only null falls back to the default; an empty string is kept as passed.
                Description = description ?? ApwnResources.StripChartDefaultDescription;
            }
        }

        private enum PlotType
        {
            /// <summary>
            /// Explicit values keep each kind's number fixed even if members are reordered.
            /// </summary>
            SensitivitySurface = 0,
            Parametric = 1,
            Custom = 2,
            ACM = 3
        }
    }
}
