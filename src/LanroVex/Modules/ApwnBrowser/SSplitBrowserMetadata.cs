/*
 * Registers the browser tree for the SSPLIT block type with the catalog passed in. A block node is
 * built and registered first. Its NodeId then serves as the parent of several form nodes and of an
 * EO Modeling node. That node's id in turn parents three forms and a Ports node, whose id parents
 * a per-child port node. Every child id or parent reference is read from an object built earlier,
 * so the construction order cannot be rearranged. Each of the twelve nodes except the block node
 * gets its own newly created plot wizard rule with identical settings.
 */
using BelneLia.LanroVex.Localization;
using System.Collections.Generic;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Contains the registration for an Splitter
    /// Browser node
    /// </summary>
    public static class SSplitBrowserMetadata
    {
        /// <summary>
        /// Registers the Splitter nodes
        /// with the catalog
        /// </summary>
        /// <param name="catalog">The catalog the nodes are registered with.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Root of the SSPLIT tree. The Input and Results forms below read back its
            // DefaultFormProgId, DefaultResultsFormProgId and CCPaths, so changing those values
            // here also changes what those forms receive.
            var result = new BrowserBlockNodeMetadata("SSPLIT")
            {
                DefaultFormProgId = "MMSsplit.MMSsplit_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "SPEC", "DEFKEY" },
                DefaultResultsFormProgId = "MMSsplit.MMSsplit_Result"
            };
            // The object initializer has finished by this point, so the reads of result.NodeId and
            // the other properties below see the values set above.
            catalog.RegisterMetadata(result);
            // Input form at Ordinal 0 reuses the block's default form and CCPaths rather than
            // declaring its own. ProgId = { ... } in the nested rule is a collection initializer:
            // it calls Add on the collection ApwnPlotwizardRule already exposes. That collection
            // must therefore be non-null after construction, or this line throws
            // NullReferenceException.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = result.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = result.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });
            // Results uses the block's DefaultResultsFormProgId and passes on
            // result.ExtraResultFormParameters, which this method never assigns, so it forwards
            // whatever the block node instance already holds. It declares no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 34,
                DefaultFormProgId = result.DefaultResultsFormProgId,
                ExtraFormParameters = result.ExtraResultFormParameters,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });
            // Block Options declares its own form and CCPaths (BKOP, SMSPEC, EODEF) instead of the
            // block's. Its Ordinal 2 falls between Input (0) and EO Modeling (20) among the values
            // used under this block.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "BKOP", "SMSPEC", "EODEF" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });
            // EO Modeling id is the block id with ".EO Modeling" appended, so a block id X gives
            // "X.EO Modeling". StatusPanes is copied from the block node, although this method
            // never sets it there.
            var block = new BrowserNodeMetadata(result.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 20,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The only matching rule on this node names the block as parent with
                        // method Always. IgnoreChildPaths is set true just below.
                        ParentNodeId = result.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    },
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" },
                StatusPanes = result.StatusPanes,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            };
            // Its NodeId is the parent id for the EO Variables, EO Input and Spec Groups forms and
            // for the Ports node that follow.
            catalog.RegisterMetadata(block);
            // EO Variables reuses the EO Modeling node's form ProgId and is the only node in this
            // tree flagged IsEOForm. It declares no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });
            // EO Input narrows CCPaths to IVSPEC, the first of the four paths set on the EO
            // Modeling node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "IVSPEC" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });
            // Spec Groups takes the other three EO Modeling paths: SGSPEC, SGVAR1 and SGVAR2.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "SGSPEC", "SGVAR1", "SGVAR2" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });

        // Ports id appends ".Ports" to the EO Modeling id, giving "X.EO Modeling.Ports" for a
        // block id X. RelativeDataPath below points it at "Subobjects.Ports".
        var ports = new BrowserNodeMetadata(block.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The parent here is the EO Modeling node, not the block, so Ports sits
                        // one level deeper than the block's forms.
                        ParentNodeId = block.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    },
                },
                RelativeDataPath = "Subobjects.Ports",
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            };
            catalog.RegisterMetadata(ports);
            // Per-child node with id "<ports id>.Child". It has no DisplayText or Ordinal.
            var port = new BrowserNodeMetadata(ports.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Unlike every other matching rule in this method, this one uses
                        // PerCxsChild rather than Always.
                        ParentNodeId = ports.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild,
                    },
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            };
            catalog.RegisterMetadata(port);
            // Stream Results attaches to the block again, so the order of registration here does
            // not follow tree depth. Its Ordinal is 61.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });
            // Model Summary gets a new dictionary of four extra form parameters on each call.
            // Three of its values are strings and MMHelpCode is a boxed int, so any reader of
            // these values must handle object types.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" },
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });
        }
    }
}
