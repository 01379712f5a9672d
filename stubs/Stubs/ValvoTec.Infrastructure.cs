// Stand-in for ValvoTec.Infrastructure, the maker's shared keys of the program's screens.
namespace ValvoTec.Infrastructure
{
    /// <summary>The keys under which the program's screen factories are registered.</summary>
    public static partial class ScreenFactoryKeys
    {
        public const string ApwnFormContentFactory = "ApwnFormContentFactory";
        public const string AnalysisScreenFactory = "AnalysisScreenFactory";
        public const string ControlPanelScreenFactory = "ControlPanelScreenFactory";
        public const string FlowsheetScreenFactory = "FlowsheetScreenFactory";
        public const string SpecChemPlotScreenFactory = "SpecChemPlotScreenFactory";
        public const string BrowserScreenFactory = "BrowserScreenFactory";
        public const string AspenMarketPlaceScreenFactory = "AspenMarketPlaceScreenFactory";
        public const string MessageViewFactory = "MessageViewFactory";
        public const string PromptViewFactory = "PromptViewFactory";
        public const string ViewModelDumpFactory = "ViewModelDumpFactory";

        public const string TDEDialogScreenFactory = "TDEDialogScreenFactory";
        public const string TdeEvaluateResultScreenFactory = "TdeEvaluateResultScreenFactory";

        public const string NewFlowsheetScreenFactory = "NewFlowsheetScreenFactory";

        public const string ApwnPlotScreenFactory = "ApwnPlotScreenFactory";
        public const string ApwnPlotWizardScreenFactory = "ApwnPlotWizardScreenFactory";
        public const string Apwn3DPlotScreenFactory = "Apwn3DPlotScreenFactory";
        public const string ApwnTimePlotScreenFactory = "ApwnTimePlotScreenFactory";
    }
}
