/*
 * Registers the Results Summary browser entries: one node matched under RootNode and a second
 * node, with no matching rules, keyed under PropertiesRootNode. Form nodes are then hung under
 * these two nodes by reading each node's NodeId. Both nodes and both Run Status forms share the
 * run-status prog id and the "Run-Status" extra_message_path parameter. The other forms all hang
 * off the RootNode entry, each with its own prog id, filter and ordinal, plus status paths or
 * extra parameters for some.
 */
using System.Diagnostics.CodeAnalysis;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class ResultsSummaryBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // A Mixed filter is used here, while its Run Status child form is Results-only.
            // Ordinal 15 and the matching rule place this node as the "Results Summary" child of
            // RootNode.
            BrowserNodeMetadata rootResultsMetadata = new BrowserNodeMetadata("RootNode.Results Summary")
            {
                DisplayText = ApwnResources.BrowserResultsSummary,
                Ordinal = 15,
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = "RootNode",
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                        ChildKey = "Results Summary"
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMRun_Stat.MMRun_Status",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters =
                {
                    { "extra_message_path", "Run-Status" }
                }
            };
            catalog.RegisterMetadata(rootResultsMetadata);

            // This node has the same form and parameters as the root entry, but uses the Results
            // filter, Ordinal 12 and no matching rules.
            BrowserNodeMetadata propertiesResultsMetadata = new BrowserNodeMetadata("PropertiesRootNode.Results Summary")
            {
                 DisplayText = ApwnResources.BrowserResults,
                Ordinal = 12,
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMRun_Stat.MMRun_Status",
                FormFilter = BrowserFormType.Results,
                ExtraFormParameters =
                {
                    { "extra_message_path", "Run-Status" }
                }
            };
            catalog.RegisterMetadata(propertiesResultsMetadata);

            // Run Status form under the RootNode entry; both its key and its display text are the
            // localized BrowserRunStatus string, unlike the literal keys of the later forms.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                rootResultsMetadata.NodeId,

                ApwnResources.BrowserRunStatus,
                ApwnResources.BrowserRunStatus)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMRun_Stat.MMRun_Status",
                FormFilter = BrowserFormType.Results,
                ExtraFormParameters =
                {
                    { "extra_message_path", "Run-Status" }
                }
            });

            // Identical Run Status form, attached to the PropertiesRootNode entry instead.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
               propertiesResultsMetadata.NodeId,

                ApwnResources.BrowserRunStatus,
                ApwnResources.BrowserRunStatus)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMRun_Stat.MMRun_Status",
                FormFilter = BrowserFormType.Results,
                ExtraFormParameters =
                {
                    { "extra_message_path", "Run-Status" }
                }
            });

            // Streams lists three status paths, one per summary kind, and a plot-wizard rule with
            // IsHierarchy false that names a single wizard prog id.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                rootResultsMetadata.NodeId,

                "Streams",
                ApwnResources.BrowserStreams)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMStreamSum.MMStreamSum_Summar",
                FormFilter = BrowserFormType.Results,
                StatusRelativePath =
                {
                    @"Stream-Sum",
                    @"Work-Sum",
                    @"Heat-Sum"
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLDISCURVES.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Ordinal 2, with only the Conv-Sum status path.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                rootResultsMetadata.NodeId,

                "Convergence",
                ApwnResources.BrowserConvergence)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMConv_Sum.MMConv_Summary",
                StatusRelativePath =
                {
                    @"Conv-Sum"
                },
                FormFilter = BrowserFormType.Results,
            });

            // Shares the Utility-Sum status path with Operating Cost Summary below; the two differ
            // in prog id, ordinal and EOType, which is 10 here and 11 there.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                rootResultsMetadata.NodeId,

                "CO2 Emission Summary",
                ApwnResources.BrowserCO2EmissionSummary)
            {
                Ordinal = 4,
                DefaultFormProgId = "MMCO2Emis_Sum.MMCO2Emis_Summary",
                FormFilter = BrowserFormType.Results,
                ExtraFormParameters =
                {
                    { "EOType", 10 }
                },
                StatusRelativePath =
                {
                    @"Utility-Sum"
                }
            });

            // Model Summary and Equipment Summary use the same summary-grid prog id and differ
            // only in parameters: Block/UnitOpt with help code 287 here, and Equipment/Equipment
            // with 254 below.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                rootResultsMetadata.NodeId,

                "Model Summary",
                ApwnResources.BrowserResultModelSummary)
            {
                Ordinal = 6,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                ExtraFormParameters =
                {
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" },
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" }
                },
                FormFilter = BrowserFormType.Mixed
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                rootResultsMetadata.NodeId,

                "Equipment Summary",
                ApwnResources.BrowserEquipmentSummary)
            {
                Ordinal = 7,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                ExtraFormParameters =
                {
                    { "MMHelpCode", 254 },
                    { "MMHelpFile", "userguide3.chm" },
                    { "SGType", "Equipment" },
                    { "XMLObjFilter", "Equipment" }
                },
                FormFilter = BrowserFormType.Mixed
            });

            // Registered last but numbered Ordinal 3, between Convergence (2) and CO2 Emission
            // Summary (4); the root entry's forms use ordinals 0 to 4, 6 and 7, with no 5.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                rootResultsMetadata.NodeId,

                "Operating Cost Summary",
                ApwnResources.BrowserOperatingCostSummary)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMUtil_Sum.MMUtil_Summary",
                FormFilter = BrowserFormType.Results,
                ExtraFormParameters =
                {
                    { "EOType", 11 }
                },
                StatusRelativePath =
                {
                    @"Utility-Sum"
                }
            });
        }

    }
}
