/*
 * Declares the MHEATX block's browser tree through 15 RegisterMetadata calls. It builds a block
 * node, an Input form that reuses the block's form id and CCPaths object, an HCURVES folder with
 * per-child entries, Dynamic and Block Options forms, an EO Modeling subtree with three forms and
 * a Ports folder, and three results-side forms. Child ids are built by appending suffixes to an
 * earlier node's NodeId, so each parent object is created before its children. No node here sets
 * PlotwizardRules, and none sets StatusPanes in its own initializer.
 */
using System.Collections.Generic;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    // Browser node declarations for the MHeatx unit-op.
    public static class MHeatxBrowserMetadata
    {
        /// <summary>
        /// Registers the nodes in a fixed sequence and returns nothing. Unlike MCOMPR, there are no
        /// Setup, Performance Curves or User Subroutine nodes; Input takes the Ordinal 0 slot.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The block has no StatusPanes in its initializer, which affects the EO folder below,
            // since that folder copies this property. Both DefaultFormProgId and CCPaths are read
            // back by the Input node.
            var blockNode = new BrowserBlockNodeMetadata("MHEATX")
            {
                DefaultFormProgId = "MMMHEATX.MMMHEATX_INPUT",
                FormFilter        = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMMHEATX.MMMHEATX_RESULT",
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "OPTI", "SPEC", "TQTAB", "NPNT"
                }
            };

            // The Input node registered next is handed blockNode.CCPaths itself rather than a list
            // of its own. Its form id is the block's DefaultFormProgId, so both follow any edit to
            // the block initializer.
            catalog.RegisterMetadata(blockNode);

            // Input tree-level children
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal           = 0,
                DefaultFormProgId = blockNode.DefaultFormProgId,
                FormFilter        = BrowserFormType.Input,
                CCPaths           = blockNode.CCPaths
            });

            // Ordinal 1 places the folder right after Input. Compared with the MCOMPR HCURVES
            // folder, it has no StatusPanes or PlotwizardRules, but it keeps the COMPOBJ path and
            // the Subobjects.Hcurves data path.
            var hcurvesNode = new BrowserNodeMetadata(blockNode.NodeId + ".HCURVES")
            {
                DisplayText          = ApwnResources.BrowserHCurves,
                Ordinal              = 1,
                DefaultFormProgId    = "MMGeneric.MMGeneric_List2D",
                FormFilter           = BrowserFormType.Mixed,
                MatchingRules        = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = blockNode.NodeId,
                        MatchMethod  = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths              = new System.Collections.ObjectModel.Collection<string> { "COMPOBJ" },
                RelativeDataPath    = "Subobjects.Hcurves"
            };

            catalog.RegisterMetadata(hcurvesNode);
            // The entries are leaves matched per CXS child of the HCURVES folder, with their own
            // curve form id.
            catalog.RegisterMetadata(new BrowserNodeMetadata(hcurvesNode.NodeId + ".Child")
            {
                IsLeaf              = true,
                DefaultFormProgId  = "MMMHEATX.MMMHEATX_HCURVE",
                MatchingRules       = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = hcurvesNode.NodeId,
                        MatchMethod  = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                FormFilter          = BrowserFormType.Mixed
            });

            // Ordinal 2 and the single DYNCSH0 path. The form id's letter case differs from the
            // block's MMMHEATX ids.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                Ordinal           = 2,
                DefaultFormProgId = "MMMheatx.MMMHeatx_Dynam",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string> { "DYNCSH0" }
            });

            // There are five CCPaths entries here, adding PROP and BOPT to the BKOP, SMSPEC and
            // EODEF entries seen in the other files.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal           = 3,
                DefaultFormProgId = "MMMheatx.MMMHeatx_Blocko",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string>
                {
                    "PROP", "BKOP", "BOPT", "SMSPEC", "EODEF"
                }
            });

            // StatusPanes takes whatever the block node's StatusPanes property holds, since the
            // block initializer sets none. CCPaths joins the EO Input and Spec Groups lists.
            // Ordinal 20 puts the folder after Block Options (3) and before Results (41).
            var eoNode = new BrowserNodeMetadata(blockNode.NodeId + ".EO Modeling")
            {
                DisplayText        = ApwnResources.BrowserEOModeling,
                Ordinal            = 20,
                MatchingRules      = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = blockNode.NodeId,
                        MatchMethod  = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths   = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter          = BrowserFormType.Mixed,
                CCPaths             = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2"
                },
                StatusPanes = blockNode.StatusPanes
            };
            catalog.RegisterMetadata(eoNode);

            // EO Modeling children
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal           = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter        = BrowserFormType.Mixed,
                IsEOForm          = true
            });

            // EO Input's single CCPaths entry, IVSPEC, is also the first entry of the EO folder's
            // list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal           = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string> { "IVSPEC" }
            });

            // These three CCPaths entries make up the rest of the EO folder's list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal           = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string>
                {
                    "SGSPEC", "SGVAR1", "SGVAR2"
                }
            });

            // Ports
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
                RelativeDataPath  = "Subobjects.Ports"
            };
            // The Ports folder matches under the EO folder with the Always rule, and its data
            // comes from Subobjects.Ports.
            catalog.RegisterMetadata(portsNode);

            // Port entries match per CXS child of the Ports folder and set IgnoreChildPaths but
            // not IsLeaf.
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
                }
            });

            // Reads the results form id stored on the block node. Ordinal 41 matches the Results
            // nodes of the other two blocks.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal           = 41,
                DefaultFormProgId = blockNode.DefaultResultsFormProgId,
                FormFilter        = BrowserFormType.Results
            });

            // The form id ends in SummMH, unlike the ids used for MCOMPR and MIXER.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal           = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter        = BrowserFormType.Results
            });

            // The dictionary values are object-typed, so MMHelpCode is stored as a boxed int. The
            // entries are the same as in the other two files.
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
                }
            });
        }
    }
}
