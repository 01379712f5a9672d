/*
 * Registers browser metadata for seven controller kinds (PID, RATIO, COMPARATOR, MULTIPLY,
 * SPLITRANGE, DEADTIME and LAG), each with the same three steps. First a
 * BrowserControllerNodeMetadata is created with a Mixed filter, a default input ProgId, CCPaths
 * and a plot-wizard rule, and it is registered before its children because they take its NodeId.
 * Next an Input form at Ordinal 0 reuses the node's DefaultFormProgId and CCPaths. Last a Results
 * form at Ordinal 1 names its own result ProgId and has no CCPaths. Every plot-wizard rule is a
 * fresh instance with the single WpfPLControllers ProgId and IsHierarchy true.
 */
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Static class to register metadata for controller nodes.
    /// </summary>
    public static class ControllerBrowserMetadata
    {
        /// <summary>
        /// Registers the specified catalog.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // PID's CCPaths are "SPEC" and "PARA", one more than RATIO, COMPARATOR, MULTIPLY,
            // DEADTIME and LAG have. The boolean true is passed to every controller constructor in
            // this method.
            var pidNodeMetadata = new BrowserControllerNodeMetadata("PID", true)
            {
                DefaultFormProgId = "MMPID.MMPID_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "SPEC", "PARA" },
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            };
            // The node goes into the catalog before its children, and both child forms use its
            // NodeId as their parent id.
            catalog.RegisterMetadata(pidNodeMetadata);
            // The Input child takes its ProgId and CCPaths from pidNodeMetadata when this line
            // runs, giving "MMPID.MMPID_Input" and the SPEC and PARA paths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pidNodeMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = pidNodeMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = pidNodeMetadata.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // The Results child sorts after Input through Ordinal 1, uses the Results filter, and
            // names "MMPID.MMPID_Result", the counterpart of the node's input ProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pidNodeMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMPID.MMPID_Result",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // RATIO repeats the PID layout, with ProgIds under the "MMRatio" prefix and a single
            // "SPEC" CCPath.
            var ratioNodeMetadata = new BrowserControllerNodeMetadata("RATIO", true)
            {
                DefaultFormProgId = "MMRatio.MMRatio_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "SPEC" },
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            };
            // Registering RATIO adds a second, independent parent, and its children attach to it
            // only through ratioNodeMetadata.NodeId below.
            catalog.RegisterMetadata(ratioNodeMetadata);
            // Referring to ratioNodeMetadata here, not pidNodeMetadata, is what puts this Input
            // form under RATIO. Using another controller's variable would attach the form to that
            // controller instead.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ratioNodeMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = ratioNodeMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = ratioNodeMetadata.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // Results forms leave CCPaths unset, so for RATIO only the node and its Input form
            // list "SPEC".
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ratioNodeMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMRatio.MMRatio_Result",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // COMPARATOR follows the same layout with "MMComparator" ProgIds. Its Mixed filter
            // reflects that its children are one Input form and one Results form.
            var comparatorNodeMetadata = new BrowserControllerNodeMetadata("COMPARATOR", true)
            {
                DefaultFormProgId = "MMComparator.MMComparator_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "SPEC" },
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            };
            catalog.RegisterMetadata(comparatorNodeMetadata);
            // As for the other controllers, Ordinal 0 keeps the Input form ahead of Results, and
            // the node's "MMComparator.MMComparator_Input" becomes this form's ProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(comparatorNodeMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = comparatorNodeMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = comparatorNodeMetadata.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // "MMComparator.MMComparator_Result" is the only COMPARATOR value that is not taken
            // from the node metadata.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(comparatorNodeMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMComparator.MMComparator_Result",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // MULTIPLY again lists only SPEC and uses "MMMultiply" ProgIds. Each plot-wizard rule,
            // here and for the other controllers, is a new object rather than one shared instance.
            var multiplyNodeMetadata = new BrowserControllerNodeMetadata("MULTIPLY", true)
            {
                DefaultFormProgId = "MMMultiply.MMMultiply_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "SPEC" },
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            };
            catalog.RegisterMetadata(multiplyNodeMetadata);
            // The Input form takes "MMMultiply.MMMultiply_Input" and the SPEC path from the node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(multiplyNodeMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = multiplyNodeMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = multiplyNodeMetadata.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // The Results form for MULTIPLY uses Ordinal 1, the Results filter and its own
            // "_Result" ProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(multiplyNodeMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMMultiply.MMMultiply_Result",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // SPLITRANGE is the other controller with two CCPaths, "SPEC" and "PARM"; the second
            // string differs from PID's "PARA".
            var splitRangeNodeMetadata = new BrowserControllerNodeMetadata("SPLITRANGE", true)
            {
                DefaultFormProgId = "MMSplitRange.MMSplitRange_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "SPEC", "PARM" },
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            };
            catalog.RegisterMetadata(splitRangeNodeMetadata);
            // Through splitRangeNodeMetadata.CCPaths, the Input form carries both SPEC and PARM,
            // matching its node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(splitRangeNodeMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = splitRangeNodeMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = splitRangeNodeMetadata.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // The SPLITRANGE Results form is the last child added under that node, and like the
            // other result forms it has no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(splitRangeNodeMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMSplitRange.MMSplitRange_Result",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // DEADTIME uses "MMDeadTime" ProgIds and only "SPEC". Adding another controller means
            // repeating this node-plus-two-forms block with its own variable.
            var deadTimeNodeMetadata = new BrowserControllerNodeMetadata("DEADTIME", true)
            {
                DefaultFormProgId = "MMDeadTime.MMDeadTime_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "SPEC" },
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            };
            catalog.RegisterMetadata(deadTimeNodeMetadata);
            // Input form for DEADTIME; its filter is Input, while the node's filter is Mixed.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(deadTimeNodeMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = deadTimeNodeMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = deadTimeNodeMetadata.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // "MMDeadTime.MMDeadTime_Result" is given here because the controller node metadata
            // holds no results ProgId, unlike the block nodes that set DefaultResultsFormProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(deadTimeNodeMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMDeadTime.MMDeadTime_Result",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // LAG, the last controller registered, again uses "SPEC" alone, with "MMLag" ProgIds.
            var lagNodeMetadata = new BrowserControllerNodeMetadata("LAG", true)
            {
                DefaultFormProgId = "MMLag.MMLag_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "SPEC" },
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            };
            catalog.RegisterMetadata(lagNodeMetadata);
            // LAG's Input form, at Ordinal 0, takes "MMLag.MMLag_Input" from lagNodeMetadata.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(lagNodeMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = lagNodeMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = lagNodeMetadata.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // LAG's Results form closes the method, at Ordinal 1 with "MMLag.MMLag_Result".
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(lagNodeMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMLag.MMLag_Result",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLControllers.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
        }
    }
}
