/*
 * Declares the MCOMPR block's browser tree by building metadata objects and passing each one to
 * the catalog's RegisterMetadata. The block node is built first. Each later node links to a parent
 * in one of two ways: as the first constructor argument of a form node, or through a matching
 * rule's ParentNodeId. Deeper ids are made by appending ".HCURVES", ".EO Modeling", ".Ports" or
 * ".Child" to an earlier node's NodeId. Each parent object therefore has to exist before its
 * children's ids and rules are built. Ordinal holds each node's position number among its
 * siblings.
 */
using System.Collections.Generic;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    // Browser node declarations for the MCompr unit-op.
    public static class MComprBrowserMetadata
    {
        /// <summary>
        /// Makes 17 RegisterMetadata calls in a fixed sequence: the block, the HCURVES folder and
        /// its entries, eight form nodes under the block, and the EO Modeling subtree with its
        /// three forms and the Ports folder and entries. Nothing is returned or checked.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The Setup and Results form nodes below read back DefaultFormProgId and
            // DefaultResultsFormProgId, so editing them here changes those nodes too. CCPaths is
            // the Setup list plus COLUTLRED. The status pane entry joins the localized stages
            // label and "Input.NSTAGE" with a newline; if the label were "Stages", the entry would
            // be "Stages\nInput.NSTAGE".
            var blockNode = new BrowserBlockNodeMetadata("MCOMPR")
            {
                DefaultFormProgId     = "MMMCOMPR.MMMCOMPR_SETUP",
                DefaultResultsFormProgId = "MMMCOMPR.MMMCOMPR_RESULT",
                FormFilter            = BrowserFormType.Mixed,
                CCPaths               = new System.Collections.ObjectModel.Collection<string>
                {
                    "SPEC", "MFP", "QFP", "WFP", "SPEC1", "CSP4", "CSPC", "COLUTLRED"
                },
                StatusPanes           = new System.Collections.ObjectModel.Collection<string>
                {
                    MetadataStringResources.MCompr_Stages + "\nInput.NSTAGE"
                }
            };

            // The block is registered before any child object is created. Every child id and
            // ParentNodeId in this method starts from blockNode.NodeId.
            catalog.RegisterMetadata(blockNode);
            // The folder id is the block id plus ".HCURVES", and the folder's data comes from
            // Subobjects.Hcurves. ProgId = { ... } is a collection initializer without new, so it
            // calls Add on the collection the new ApwnPlotwizardRule already holds. It therefore
            // needs ProgId to be non-null after construction. Ordinal 3 is also used by the User
            // Subroutine form node.
            var hcurvesNode = new BrowserNodeMetadata(blockNode.NodeId + ".HCURVES")
            {
                DisplayText           = ApwnResources.BrowserHCurves,
                Ordinal               = 3,
                DefaultFormProgId     = "MMGeneric.MMGeneric_List2D",
                MatchingRules         = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = blockNode.NodeId,
                        MatchMethod  = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths               = new System.Collections.ObjectModel.Collection<string>
                {
                    "COMPOBJ"
                },
                StatusPanes           = new System.Collections.ObjectModel.Collection<string>
                {
                    MetadataStringResources.MCompr_Stages + "\nInput.NSTAGE"
                },
                PlotwizardRules       = new ApwnPlotwizardRule
                {
                    IsHierarchy = false,
                    ProgId      = { "WpfPLMCOMPR.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent"
                },
                RelativeDataPath      = "Subobjects.Hcurves",
                FormFilter            = BrowserFormType.Mixed
            };

            catalog.RegisterMetadata(hcurvesNode);
            // Entries under HCURVES use PerCxsChild where the folder uses Always, and IsLeaf is
            // set. ContextPath has one more "@parent" than the folder's, matching the extra
            // ".Child" level in the id.
            catalog.RegisterMetadata(new BrowserNodeMetadata(hcurvesNode.NodeId + ".Child")
            {
                IsLeaf             = true,
                DefaultFormProgId  = "MMMCOMPR.MMMCOMPR_HCURVE",
                MatchingRules      = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // The rule points at the HCURVES folder id, not the block id, so these
                        // entries sit one level below the folder.
                        ParentNodeId = hcurvesNode.NodeId,
                        MatchMethod  = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules    = new ApwnPlotwizardRule
                {
                    IsHierarchy = false,
                    ProgId      = { "WpfPLMCOMPR.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                },
                FormFilter         = BrowserFormType.Mixed
            });
            // The display resource is passed both to the constructor and to DisplayText. With
            // sixteen CCPaths entries, this is the longest list in the file. Ordinal 2 places it
            // between Setup (0) and the two nodes at 3.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                blockNode.NodeId,
                "Performance Curves",
                ApwnResources.BrowserPerformanceCurves)
            {
                DisplayText       = ApwnResources.BrowserPerformanceCurves,
                Ordinal           = 2,
                DefaultFormProgId = "MMMCOMPR.MMMCOMPR_PERFCU",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string>
                {
                    "CURV", "CDCM", "CDCM2", "HTCM", "HCTM",
                    "PWTM", "PCTM", "DPCM", "PRCM", "SHSCM",
                    "MACHCM", "EFCM", "EFCM2", "ORDERST1", "SYES4", "WHCM"
                }
            });

            // The only CCPaths entry is DYNCSH0. Ordinal 32 leaves a gap after the low-numbered
            // forms.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                Ordinal           = 32,
                DefaultFormProgId = "MMMCOMPR.MMMCOMPR_DYNAM",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string> { "DYNCSH0" }
            });

            // The form id comes from the MMEXTRACT set rather than MMMCOMPR. The CCPaths entries
            // BKOP, SMSPEC and EODEF also appear in the other unit-op Block Options nodes in this
            // document.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal           = 34,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_BLOCKO",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP", "GENBLOP", "SMSPEC", "EODEF"
                }
            });

            // EO Modeling subtree — children at Ordinal 1..7.
            var eoNode = new BrowserNodeMetadata(blockNode.NodeId + ".EO Modeling")
            {
                DisplayText      = ApwnResources.BrowserEOModeling,
                Ordinal          = 39,
                MatchingRules    = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = blockNode.NodeId,
                        MatchMethod  = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter        = BrowserFormType.Mixed,
                CCPaths           = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2"
                },
                StatusPanes = blockNode.StatusPanes
            };
            // The EO folder's CCPaths is the union of its children's lists: IVSPEC from EO Input
            // and SGSPEC, SGVAR1 and SGVAR2 from Spec Groups. StatusPanes is given the block
            // node's StatusPanes value instead of a new collection.
            catalog.RegisterMetadata(eoNode);

            // Uses the same EOTAB form id as the EO folder. It is the only node in this file with
            // IsEOForm set, and it has no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal           = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter        = BrowserFormType.Mixed,
                IsEOForm          = true
            });

            // Its single CCPaths entry, IVSPEC, is also the first entry of the EO folder's list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal           = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string> { "IVSPEC" }
            });

            // Spec Groups' three CCPaths entries are the remaining entries of the EO folder's
            // list.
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

            // The Ports id is built from eoNode.NodeId, so it sits two levels below the block. Its
            // ContextPath "@parent.@parent" is the same as the HCURVES folder's, even though
            // HCURVES hangs directly off the block. Its forms come from the MMMixer set, and its
            // data from Subobjects.Ports.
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
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = false,
                    ProgId      = { "WpfPLMCOMPR.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent"
                },
                RelativeDataPath  = "Subobjects.Ports"
            };
            catalog.RegisterMetadata(portsNode);

            // Port entries match per CXS child under the Ports folder and set IgnoreChildPaths,
            // but they do not set IsLeaf, unlike the HCURVES entries. ContextPath again adds one
            // "@parent" for the ".Child" level.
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
                    IsHierarchy = false,
                    ProgId      = { "WpfPLMCOMPR.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                }
            });

            // Setup has Ordinal 0 but is registered after the EO subtree, so call order here does
            // not follow Ordinal. It reads the block's form id. Its CCPaths omits COLUTLRED.
            // StatusPanes builds a new collection holding the same joined string as the block's.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                Ordinal           = 0,
                DefaultFormProgId = blockNode.DefaultFormProgId,
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string>
                {
                    "SPEC", "MFP", "QFP", "WFP", "SPEC1", "CSP4", "CSPC"
                },
                StatusPanes = new System.Collections.ObjectModel.Collection<string>
                {
                    MetadataStringResources.MCompr_Stages + "\nInput.NSTAGE"
                }
            });

            // Reads the results form id set on the block node. FormFilter Results is shared only
            // with Stream Results in this file.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal           = 41,
                DefaultFormProgId = blockNode.DefaultResultsFormProgId,
                FormFilter        = BrowserFormType.Results
            });

            // Ordinal 3 equals the HCURVES folder's. Its single CCPaths entry is SUCM.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "User Subroutine", ApwnResources.BrowserUserSubroutine)
            {
                Ordinal           = 3,
                DefaultFormProgId = "MMMCOMPR.MMMCOMPR_SUBROU",
                FormFilter        = BrowserFormType.Input,
                CCPaths           = new System.Collections.ObjectModel.Collection<string> { "SUCM" }
            });

            // Ordinal 61 and the Results filter. Its form id differs from the Stream Results form
            // ids used for MHEATX and MIXER.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal           = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMHW",
                FormFilter        = BrowserFormType.Results
            });

            // The dictionary's values are typed object, so MMHelpCode is stored as a boxed int
            // while the other three values are strings. MHEATX and MIXER register the same four
            // entries.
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
