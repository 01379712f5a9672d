/*
 * Declares the MIXER block's browser tree through 13 RegisterMetadata calls: a block node, four
 * form nodes under it, an EO Modeling subtree with three forms and a Ports folder with per-child
 * entries, and two results-side forms. Every one of the 13 nodes gets its own new
 * ApwnPlotwizardRule with IsHierarchy true, the WpfPLSOLID prog id and an empty ContextPath, so
 * none shares a rule object. There is no HCURVES folder. Ids and ParentNodeIds derive from
 * blockNode.NodeId and eoNode.NodeId, so those objects are built first.
 */
using System.Collections.Generic;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    // Browser node declarations for the Mixer unit-op.
    public static class MixerBrowserMetadata
    {
        /// <summary>
        /// Registers the nodes in a fixed sequence and returns nothing. Changing the plot wizard
        /// settings means editing all 13 rule initializers.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // ProgId = { ... } adds to the collection that the new ApwnPlotwizardRule already
            // holds, so it needs ProgId to be non-null. The block sets no StatusPanes in its
            // initializer. The EO folder later copies this property.
            var blockNode = new BrowserBlockNodeMetadata("MIXER")
            {
                DefaultFormProgId     = "MMMIXER.MMMIXER_INPUT",
                FormFilter            = BrowserFormType.Mixed,
                CCPaths               = new System.Collections.ObjectModel.Collection<string>
                {
                    "MN2", "FREE2", "MVISITED"
                },
                DefaultResultsFormProgId = "MMMIXER.MMMIXER_RESULT",
                PlotwizardRules       = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            // Input, registered next, reads this node's DefaultFormProgId and is handed the same
            // CCPaths object.
            catalog.RegisterMetadata(blockNode);

            // Ordinal 0 puts Input first among the block's children.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal           = 0,
                DefaultFormProgId = blockNode.DefaultFormProgId,
                FormFilter        = BrowserFormType.Input,
                CCPaths           = blockNode.CCPaths,
                PlotwizardRules   = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // The CCPaths list adds L2CP2 to the BKOP, SMSPEC and EODEF entries used by the other
            // blocks. Ordinal 34 places it just before the EO folder (36).
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal           = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP", "SMSPEC", "EODEF", "L2CP2"
                },
                PlotwizardRules   = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Reads the block's results form id. It is registered before Dynamic, whose Ordinal is
            // lower, so call order does not follow Ordinal.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal           = 41,
                DefaultFormProgId = blockNode.DefaultResultsFormProgId,
                FormFilter        = BrowserFormType.Results,
                PlotwizardRules   = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Three DYNCSH entries here, where the other two blocks list only DYNCSH0. Ordinal 10
            // puts Dynamic between Input and Block Options.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                Ordinal           = 10,
                DefaultFormProgId = "MMMixer.MMMixer_Dynam",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string>
                {
                    "DYNCSH0", "DYNCSH1", "DYNCSH2"
                },
                PlotwizardRules   = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // StatusPanes takes whatever the block's property holds, since none is set there.
            // CCPaths is the union of the EO Input and Spec Groups lists.
            var eoNode = new BrowserNodeMetadata(blockNode.NodeId + ".EO Modeling")
            {
                DisplayText      = ApwnResources.BrowserEOModeling,
                Ordinal          = 36,
                MatchingRules    = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = blockNode.NodeId,
                        MatchMethod  = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths  = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter        = BrowserFormType.Mixed,
                CCPaths           = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2"
                },
                StatusPanes       = blockNode.StatusPanes,
                PlotwizardRules   = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };
            catalog.RegisterMetadata(eoNode);

            // This is the only node in this file with IsEOForm set. It shares the EOTAB form id
            // with the EO folder.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal           = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter        = BrowserFormType.Mixed,
                IsEOForm          = true,
                PlotwizardRules   = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // EO Input's single CCPaths entry, IVSPEC, is also the first entry of the EO folder's
            // list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal           = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string> { "IVSPEC" },
                PlotwizardRules   = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Spec Groups holds the three SG entries that complete the EO folder's list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal           = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string>
                {
                    "SGSPEC", "SGVAR1", "SGVAR2"
                },
                PlotwizardRules   = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // The Ports id is built from eoNode.NodeId, and its data comes from Subobjects.Ports.
            // Its ContextPath is empty, unlike the "@parent.@parent" used for the MCOMPR Ports
            // folder.
            var portsNode = new BrowserNodeMetadata(eoNode.NodeId + ".Ports")
            {
                DisplayText      = ApwnResources.BrowserPorts,
                Ordinal          = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter        = BrowserFormType.Input,
                MatchingRules     = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = eoNode.NodeId,
                        MatchMethod  = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath  = "Subobjects.Ports",
                PlotwizardRules   = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };
            catalog.RegisterMetadata(portsNode);

            // Port entries match per CXS child of the Ports folder and set IgnoreChildPaths. The
            // empty ContextPath is kept, whereas the MCOMPR port entries use three "@parent"
            // steps.
            catalog.RegisterMetadata(new BrowserNodeMetadata(portsNode.NodeId + ".Child")
            {
                IgnoreChildPaths   = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter          = BrowserFormType.Input,
                MatchingRules       = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = portsNode.NodeId,
                        MatchMethod  = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules   = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // The form id ends in SummMHLW, which differs from the Stream Results ids of the other
            // two blocks.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal           = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMHLW",
                FormFilter        = BrowserFormType.Results,
                PlotwizardRules   = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // The dictionary's values are typed object, so MMHelpCode is a boxed int next to three
            // strings. The same entries are used for MCOMPR and MHEATX.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal           = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter        = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" }
                },
                PlotwizardRules   = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId      = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });
        }
    }
}
