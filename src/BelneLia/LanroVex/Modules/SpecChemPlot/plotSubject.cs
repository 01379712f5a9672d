using BelneLia.LanroVex.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    /// <summary>
    /// ScreenSubject class for subject of SpecChemPlot node. This class is serializable
    /// because CxsAppMgr would pack/unpack the screen subject between UI and application,
    /// because they are in separate AppDomains.
    ///
    /// SpecChemPlotT1 (SpecChemProfile plot) allows parameter change for the fields below:
    ///     PlotMode not changable
    ///     SpecChemProfilePlotContent:
    ///         enum SpecChemProfilePlotContent content to display: FeedAndProducts, Spec, Rate, Variables
    ///     (Unused, because CxsScreenManager does not support user variables) InitialVariables
    ///     TabTitle
    ///     PlotTitle not changable, not displayed
    ///     UniqueId
    /// SpecChemPlotT2 (SpecChemReactionStrip plot) allows parameter change for the fields below:
    ///     PlotMode not changable
    ///     SpecChemProfilePlotContent content not used
    ///     (Unused, because CxsScreenManager does not support user variables) InitialVariables
    ///     TabTitle
    ///     PlotTitle
    ///     UniqueId
    ///
    /// CxsAppMgr can creates, collects and caches SpecChemPlotT1 and SpecChemPlotT2 screen subject instances.
    /// </summary>
    public class SpecChemPlotScreenSubject : ScreenSubject, IPathNavigatorScreenSubject
    {
        /// <summary>
        /// Backing list for InitialVariables; it stays null until the getter first runs, so a
        /// freshly created subject holds no list at all.
        /// </summary>
        private List<SpecChemPlotVariable> _initialVariables;

        [DefaultValue(SpecChemPlotMode.StripChart)]
        public SpecChemPlotMode PlotMode { get; set; }

        /// <summary>
        /// Gets the initial variables of the plot.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IList<SpecChemPlotVariable> InitialVariables
        {
            // There is no setter, so a serializer has to fill the list in place through this
            // getter; the Content visibility attribute marks it for that treatment.
            get
            {
                // The list is created on first read, so callers never see null and can add items
                // right away.
                if (_initialVariables == null)
                {
                    _initialVariables = new List<SpecChemPlotVariable>();
                }
                return _initialVariables;
            }
        }

        /// <summary>
        /// Gets or sets the plot content for profile plot.
        /// This property is ignored if PlotMode is not Profile.
        /// </summary>
        [DefaultValue(null)]
        public SpecChemProfilePlotContent ProfilePlotContent { get; set; }

        /// <summary>
        /// Gets or sets the tab title.
        /// Tab title is the text that is displayed in the tab list.
        /// 
        /// If TabTitle is not set, the name of the subclauses would be used for tab title.
        /// For built-in plots, TabTitle should not be set (they are transient anyway). If
        /// TabTitle is set to null for cached screen subject, then it will use the UniqueId.
        /// </summary>
        [DefaultValue(null)]
        public string TabTitle { get; set; }

        /// <summary>
        /// Gets or sets the plot title that is displayed on top of plot.
        ///
        /// Currently his is not displayed in any of the screen.
        /// </summary>
        [DefaultValue(null)]
        public string PlotTitle { get; set; }

        /// <summary>
        /// Gets or sets the unique ID for this screen.
        /// 
        /// This is required for caching the user settings for the screen subject.
        /// Typically, the node path would be the unique ID for the screen subject.
        /// </summary>
        [DefaultValue(null)]
        public String UniqueId { get; set; }

        /// <summary>
        /// Gets or sets the hierarchy segment for the plot.
        /// A hierarchy segment specifies the path to create hierarchy items.
        /// If the first two segments correspond to built-in plots (Controllers or Batch Process Plots).
        /// 
        /// Segments are delimited by period '.'
        /// </summary>
        [DefaultValue(null)]
        public string NodePath { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating that this is a batch plot definition.
        /// </summary>
        [DefaultValue(false)]
        public bool IsBatchSepDefPlots { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating that this is a Controller sp variable plot definition.
        /// </summary>
        [DefaultValue(false)]
        public bool IsControllerspDefPlots { get; set; }

        /// <summary>
        /// Gets or sets the hierarchy context path that is used to initialize
        /// the Hierarchy, StreamVariables and CxsProfileListPlusData dataSources.
        /// </summary>
        [DefaultValue(null)]
        public string HierarchyContext { get; set; }

        /// <summary>
        /// Compare a source screen subject with this one.
        /// </summary>
        /// <param name="screenSubject">Node path of screen subject.</param>
        /// <returns></returns>
        public override bool SatisfiesScreenRequirements(ScreenSubject screenSubject)
        {
            var plotScreenSubject = screenSubject as SpecChemPlotScreenSubject;
            // Once either side has a non-empty UniqueId, the ids alone decide the match, and a
            // null on one side against an id on the other gives false. Only when both ids are null
            // or empty does the base comparison apply.
            if (plotScreenSubject != null && (!string.IsNullOrEmpty(UniqueId) || !string.IsNullOrEmpty(plotScreenSubject.UniqueId)))
            {
                // Ids are compared without regard to case, so "Top.appModel.B1" matches
                // "top.appmodel.b1".
                return string.Equals(UniqueId, plotScreenSubject.UniqueId, StringComparison.InvariantCultureIgnoreCase);
            }

            // this call takes care of enforcing checks based on the ExactNavigatorPath property.
            return base.SatisfiesScreenRequirements(screenSubject);
        }
        /// <summary>
        /// Returns null when UniqueId is null, empty or whitespace; otherwise UniqueId is treated
        /// as a node path and shortened into a navigator path.
        /// </summary>
        string IPathNavigatorScreenSubject.NavigatorPath
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(UniqueId))
                {
                    return CxsPathHelper.GetPlotNodeNavigatorPath(UniqueId);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating if this is a Batch Sep plot.  
        /// False is a Distillation column or some other type of plot.
        /// This flag impacts some of the initial behavior when opening the plot,
        /// such as auto generating profiles on plot opening in Batch Sep cases.
        /// </summary>
        [DefaultValue(false)]
        public bool IsBatchSep { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating if this is a built-in batch sep plot.
        /// The built-in plots include: BatchCondensor, BatchProduct, BatchReflux,
        /// BatchVapor, BoilupRatio, HT_prod, InternalReflux, LT_prod, RefluxRatio,
        /// Selectivity, Submerged_Height,WVF, EO_Plot
        /// </summary>
        [DefaultValue(false)]
        public bool IsBuiltInBatchSepPlot { get; set; }
    }

    /// <summary>
    /// Saved state for a plot screen; PlotSettings holds the plot settings as a single string.
    /// </summary>
    public class SpecChemPlotScreenState : ScreenState
    {
        [DefaultValue(null)]
        public string PlotSettings { get; set; }
    }
}
