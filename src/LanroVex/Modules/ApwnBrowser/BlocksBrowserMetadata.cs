/*
 * Registers browser tree metadata for two block types, CRYSTALLIZER and HXFLUX, by building node
 * and form descriptions and passing each one to the catalog it is given. Each Register call first
 * registers a block node, then form nodes that name that block node's NodeId as their parent. It
 * then adds an EO Modeling subnode with its own forms, a Ports node under that, and a per-child
 * node under Ports, and finishes with results and summary forms. Child ids are built by appending
 * a suffix to the parent's NodeId, so each parent object is created before its children. Neither
 * class keeps state, and each call registers a fresh set of objects.
 */
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class CrystallizerBrowserMetadata
    {
        /// <summary>
        /// Produces no return value; all of its output is the 13 RegisterMetadata calls below. Each
        /// of those objects gets its own new ApwnPlotwizardRule, all with the same hierarchy flag,
        /// ProgId and empty context path.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Feeds only the block node's DefaultFormProgId, which the Setup form then reads back.
            const string formType = "MMCRYST.MMCRYST_SETUP";
            // Used only as the block node's DefaultResultsFormProgId; the Results form further
            // down repeats the same text as its own literal.
            const string resultsPath = "MMCRYST.MMCRYST_RESULT";
            // Carries eight CC paths. The Setup form reuses them, while the Advanced and Block
            // Options forms list their own.
            var node = new BrowserBlockNodeMetadata("CRYSTALLIZER")
            {
                DefaultFormProgId=formType, FormFilter=BrowserFormType.Mixed, DefaultResultsFormProgId=resultsPath,
                CCPaths = new System.Collections.ObjectModel.Collection<string>{ "SPEC", "REAC", "SOLUB", "PSDCOM", "PSDCOMA", "GROWCM", "OVDISTC", "SUBLOCC" },
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
            };
            catalog.RegisterMetadata(node);
            // Reads DefaultFormProgId and CCPaths back from the block node, so Setup opens the
            // same form and paths as the node itself. FormFilter is narrowed from Mixed to Input.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                Ordinal=0, DefaultFormProgId=node.DefaultFormProgId, FormFilter = BrowserFormType.Input,
                CCPaths = node.CCPaths, PlotwizardRules = new ApwnPlotwizardRule{ IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // Ordinal 2 under the block node. No form registered here takes ordinal 1, so Setup at
            // 0 is the nearest lower one.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Advanced", ApwnResources.BrowserAdvanced)
            {
                Ordinal=2, DefaultFormProgId="MMCRYST.MMCRYST_ADVANC", FormFilter=BrowserFormType.Input, CCPaths = new System.Collections.ObjectModel.Collection<string>{ "CATTR", "SUBR" },
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = ""}
            });

            // Serves as the local id of the results form registered next.
            const string resultsPenPath = "Results";
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, resultsPenPath, ApwnResources.BrowserResults)
            {
                Ordinal=41, DefaultFormProgId="MMCRYST.MMCRYST_RESULT", FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // Lists four CC paths of its own and uses a ProgId outside the MMCRYST prefix shared
            // by the other crystallizer forms.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal=34, DefaultFormProgId="MMEXTRACT.MMEXTRACT_BLOCKO", FormFilter=BrowserFormType.Input, CCPaths = new System.Collections.ObjectModel.Collection<string>{"BKOP", "GENBLKOP", "SMSPEC", "EODEF"},
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = ""}
            });
            // The id is the block node's NodeId followed by ".EO Modeling"; for a parent id P it
            // becomes "P.EO Modeling". StatusPanes is copied from the block node, which this
            // method never sets, so it carries whatever that node already holds.
            var eoNode = new BrowserNodeMetadata(node.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling, Ordinal = 36, MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // The Always method ties this node to the block node by id rather than to
                        // a matched data child.
                        ParentNodeId = node.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                }, IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB", FormFilter = BrowserFormType.Mixed, CCPaths = new System.Collections.ObjectModel.Collection<string>{"IVSPEC","SGSPEC","SGVAR1","SGVAR2"},
                StatusPanes = node.StatusPanes,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
            };
            // Registered before the three forms and the Ports node that use eoNode.NodeId as their
            // parent.
            catalog.RegisterMetadata(eoNode);
            // Opens the same ProgId as the EO Modeling node but is the one form here flagged
            // IsEOForm, and it sets no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal=1, DefaultFormProgId="MMFORMSVCLIB.EOTAB", FormFilter=BrowserFormType.Mixed, IsEOForm = true,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // Its single CC path is also the first of the four on the EO Modeling node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal=3, FormFilter=BrowserFormType.Input, DefaultFormProgId="MMEOINPUT.MMEOINPUT_CONFIG", CCPaths=new System.Collections.ObjectModel.Collection<string> { "IVSPEC" },
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // Its three CC paths match the last three on the EO Modeling node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal=5, DefaultFormProgId="MMEOSPEC.MMEOSPEC_SPECGR", FormFilter=BrowserFormType.Input, CCPaths = new System.Collections.ObjectModel.Collection<string>{"SGSPEC","SGVAR1","SGVAR2"},
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // The id chains again: for block id P it is "P.EO Modeling.Ports". RelativeDataPath
            // points this node at the "Subobjects.Ports" data.
            var portsNode = new BrowserNodeMetadata(eoNode.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts, MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = eoNode.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                Ordinal=7, DefaultFormProgId="MMMixer.MMMixer_EOPort_ObjMan", FormFilter=BrowserFormType.Input, RelativeDataPath="Subobjects.Ports",
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
            };
            catalog.RegisterMetadata(portsNode);
            // Has no Ordinal or DisplayText. Its one rule matches per data child of the Ports
            // node, so the number of entries depends on the data rather than on this code.
            var formChildPortsNode = new BrowserNodeMetadata(portsNode.NodeId + ".Child")
            {
                IgnoreChildPaths = true, DefaultFormProgId = "MMMixer.MMMixer_EOPort", FormFilter = BrowserFormType.Input, MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // PerCxsChild here, in contrast to the Always rules above that attach
                        // exactly one node.
                        ParentNodeId = portsNode.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
            };
            catalog.RegisterMetadata(formChildPortsNode);
            // Ordinal 61 places this after Results at 41. Its ProgId differs from the HXFLUX
            // stream results form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal=61, DefaultFormProgId="MMBlkStrSum.MMBlkStrSum_SummMH", FormFilter=BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
            // ExtraFormParameters holds four entries. It is typed Dictionary<string, object>
            // because the values mix strings and an integer.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal=63, DefaultFormProgId="MMSummaryGrid.MMSummaryGrid_Main", FormFilter=BrowserFormType.Mixed,
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>{{ "SGType", "Block" }, { "XMLObjFilter", "UnitOpt" }, { "MMHelpCode", 287 }, { "MMHelpFile", "userguide3.chm" }},
                PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
            });
        }
    }

    public static class HXFLUXBrowserMetadata
    {
        /// <summary>
        /// Builds the same shape as the crystallizer method but with an Input form instead of Setup
        /// and Advanced. It sets no PlotwizardRules on any object and gives the EO Modeling node
        /// ordinal 20 instead of 36.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            const string formType = "MMHXFlux.MMHXFlux_Input";
            const string resultsPath = "MMHXFlux.MMHXFlux_Result";
            // Six CC paths. The Input form reuses them by reading node.CCPaths.
            var node = new BrowserBlockNodeMetadata("HXFLUX")
            {
                DefaultFormProgId=formType, FormFilter=BrowserFormType.Mixed, CCPaths=new System.Collections.ObjectModel.Collection<string>{"SPEC","HITIN","CITIN","HOTIN","COTIN","DUTIN"},
                DefaultResultsFormProgId=resultsPath
            };
            catalog.RegisterMetadata(node);
            // Reuses the block node's ProgId and CCPaths, with the filter narrowed to Input.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal=0, DefaultFormProgId=node.DefaultFormProgId, FormFilter=BrowserFormType.Input, CCPaths=node.CCPaths
            });
            // Sets no CCPaths, unlike the crystallizer's Block Options form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal=3, DefaultFormProgId="MMHXFlux.MMHXFlux_Blocko", FormFilter=BrowserFormType.Input
            });
            // The id is the block node's NodeId plus ".EO Modeling". It takes StatusPanes from the
            // block node, which this method never sets.
            var eoNode = new BrowserNodeMetadata(node.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling, Ordinal = 20, MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = node.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true, DefaultFormProgId = "MMFORMSVCLIB.EOTAB", FormFilter=BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string> { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" }, StatusPanes = node.StatusPanes,
            };
            catalog.RegisterMetadata(eoNode);
            // Shares the EO Modeling node's ProgId and is marked IsEOForm.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal=1, DefaultFormProgId="MMFORMSVCLIB.EOTAB", FormFilter=BrowserFormType.Mixed,
                    IsEOForm=true
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal=3, DefaultFormProgId="MMEOINPUT.MMEOINPUT_CONFIG", FormFilter=BrowserFormType.Input,
                    CCPaths = new System.Collections.ObjectModel.Collection<string>{"IVSPEC"}
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {Ordinal=5,DefaultFormProgId="MMEOSPEC.MMEOSPEC_SPECGR", FormFilter=BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>{"SGSPEC","SGVAR1","SGVAR2"}});
            // The id becomes "P.EO Modeling.Ports" for block id P, and it is bound to the
            // "Subobjects.Ports" data path.
            var portsNode = new BrowserNodeMetadata(eoNode.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts, MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = eoNode.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                Ordinal=7, DefaultFormProgId="MMMixer.MMMixer_EOPort_ObjMan", FormFilter=BrowserFormType.Input, RelativeDataPath="Subobjects.Ports"
            };
            catalog.RegisterMetadata(portsNode);
            // Creates one entry per data child of the Ports node through the PerCxsChild rule,
            // with no Ordinal set.
            var formChildPortsNode = new BrowserNodeMetadata(portsNode.NodeId + ".Child")
            {
                IgnoreChildPaths = true, DefaultFormProgId = "MMMixer.MMMixer_EOPort", FormFilter = BrowserFormType.Input, 
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = portsNode.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };
            catalog.RegisterMetadata(formChildPortsNode);
            // Sets its own ProgId literal here instead of reading resultsPath.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal=41, DefaultFormProgId="MMHXFLUX.MMHXFLUX_RESULT", FormFilter=BrowserFormType.Results
            });
            // Uses a different stream-summary ProgId from the crystallizer's form at the same
            // ordinal.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal=61, DefaultFormProgId="MMBlkStrSum.MMBlkStrSum_SummH", FormFilter=BrowserFormType.Results
            });
            // Carries the same four extra parameters as the crystallizer's Model Summary form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal=63, DefaultFormProgId="MMSummaryGrid.MMSummaryGrid_Main", FormFilter=BrowserFormType.Mixed,
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>{{ "SGType", "Block" }, { "XMLObjFilter", "UnitOpt" }, { "MMHelpCode", 287 }, { "MMHelpFile", "userguide3.chm" }}
            });
        }
    }
}
