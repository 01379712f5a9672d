/*
 * Registers the RPLUG block type's browser tree with a metadata catalog in a single Register call.
 * The tree follows the same shape as the RGIBBS and RSTOIC registrations: a block node, form nodes
 * under the block, and an EO Modeling branch with a Ports folder and a per-child port node. RPLUG
 * adds Convergence, Report, User Subroutine and Profiles forms. Every node except the port child
 * gets its own new ApwnPlotwizardRule that lists two plot wizard ProgIds. As in the other
 * registrations, each parent is built and registered before the nodes that read its NodeId.
 */
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Holds no state; each Register call creates new metadata objects and hands them to the
    /// catalog passed in.
    /// </summary>
    public static class RPlugBrowserMetadata
    {
        /// <summary>
        /// If catalog is null, the call fails at the first RegisterMetadata, after the block node
        /// object is built.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The block lists 18 CCPaths, from MAIN down to SUBLOCC, and the Setup form takes this
            // list from the block. The two plot wizard ProgIds, WpfPLSOLID and WpfPLRPLUG, are
            // written out again in each of the 16 rule objects in this method. Changing the plot
            // wizards therefore means editing every initializer here.
            var blockNode = new BrowserBlockNodeMetadata("RPLUG")
            {
                DefaultFormProgId = "MMRPLUG.MMRPLUG_SETUP",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMRPLUG.MMRPLUG_RESULT",
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "MAIN",  // Setup
                    "CONFG",  // Tube Geometry
                    "REAC",  // Catalyst Bin Arrangement
                    "PRES",  // Pressure
                    "CATSPEC",  // Catalyst Specifications
                    "CATERGUN",  // Ergun Parameters
                    "STRM1",  // Catalyst Coated/gas Outer Wall Temperature Profile
                    "STRM2",  // Catalyst Coated/gas Outer Wall Heat Flux Profile
                    "SPEC",  // Catalyst Coated/gas Tube Specifications
                    "CCDIAPROF",  // Catalyst Coated-outer Diameters
                    "CCHLDSPEC",  // Catalyst Holding Tube Specifications
                    "CCHLDSPEC1",  // Catalyst Holding-inner Diameter Profile
                    "CCHLDCALC",  // Catalyst Holding Tube Calculations
                    "CCHLDCAT",  // Catalyst Holding Tube Catalyst Voids
                    "PSD1",  // PSD Distr
                    "PSDCOMA",  // PSD Comminution
                    "OVDISTC",  // Overall Size Distribution
                    "SUBLOCC"  // Substream Composition
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            // Every form node below passes blockNode.NodeId as its parent id, so the block is
            // registered before them.
            catalog.RegisterMetadata(blockNode);

            // Browser Form Nodes

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                DisplayText = ApwnResources.BrowserSetup,
                FormFilter = BrowserFormType.Input,
                Ordinal = 0,
                DefaultFormProgId = blockNode.DefaultFormProgId,
                CCPaths = blockNode.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Setup, Convergence, Report, User Subroutine, Results and Profiles set DisplayText to
            // the same resource they already pass to the constructor. The other nodes rely on the
            // constructor argument alone. Convergence has no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Convergence", ApwnResources.BrowserConvergence)
            {
                DisplayText = ApwnResources.BrowserConvergence,
                FormFilter = BrowserFormType.Input,
                Ordinal = 1,
                DefaultFormProgId = "MMRPLUG.MMRPLUG_CONVER",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Report has its own five CCPaths, none of which appear in the block's list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Report", ApwnResources.BrowserReport)
            {
                DisplayText = ApwnResources.BrowserReport,
                Ordinal = 2,
                DefaultFormProgId = "MMRPLUG.MMRPLUG_REPORT",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "TOTNINTVL",  // Total
                    "COMPSECT",  // Printout
                    "SECTXTOTAL",  // Additional Outputs
                    "XOVERLAPP",  // Reaction Plots
                    "SECTPRESENT"  // Selected Sections
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // User Subroutine has its own four CCPaths. The RGIBBS and RSTOIC registrations have
            // no form at Ordinal 3 under the block.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "User Subroutine", ApwnResources.BrowserUserSubroutine)
            {
                DisplayText = ApwnResources.BrowserUserSubroutine,
                Ordinal = 3,
                DefaultFormProgId = "MMRPLUG.MMRPLUG_USER",

                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "UPDRP",  // Reactor Ports
                    "SUBR",  // Subroutine
                    "UPROF",  // Thermal Profile
                    "UHLD"  // Catalyst Holding Tube
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Block Options is Ordinal 34 but is registered before Dynamic at 30, so call order
            // does not match Ordinal order. Its four paths have no inline labels.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMRplug.MMRPlug_Blocko",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP",
                    "BKOP2",
                    "SMSEPC",
                    "EODEF"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // This Dynamic form has three CCPaths, while RGIBBS lists only DYNCSH0.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                Ordinal = 30,
                DefaultFormProgId = "MMRPLUG.MMRPLUG_DYNAM",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "DYNCSH0",  // Control Panel
                    "DYNSH0",  // Surface Model
                    "CCCOMPEQP"  // Equipment Components
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // EO Modeling

            var eoModelingNode = new BrowserNodeMetadata(blockNode.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // The EO Modeling id is the block's NodeId followed by ".EO Modeling", so
                        // block "B" gives "B.EO Modeling". MatchMethod Always ties the node to the
                        // block.
                        ParentNodeId = blockNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC",  // EO Input
                    "SGSPEC",  // Spec Groups
                    "SGVAR1",  // Spec Group 1
                    "SGVAR2",  // Spec Group 2
                },
                StatusPanes = blockNode.StatusPanes,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            // Its CCPaths are exactly the union of the EO Input list (IVSPEC) and the Spec Groups
            // list (SGSPEC, SGVAR1, SGVAR2). StatusPanes is taken from the block node.
            catalog.RegisterMetadata(eoModelingNode);

            // EO Variables is the only form in this method with IsEOForm set. It has no CCPaths
            // and shares the EO Modeling node's ProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // The EO Modeling branch uses Ordinals 1, 3, 5, 7 for EO Variables, EO Input, Spec
            // Groups and Ports.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC",  // Input
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Ports

            var portsNode = new BrowserNodeMetadata(eoModelingNode.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // The Ports id extends the EO Modeling id, as in "B.EO Modeling.Ports". It
                        // is the only node here that sets RelativeDataPath.
                        ParentNodeId = eoModelingNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Ports",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            catalog.RegisterMetadata(portsNode);

            // The child id extends the Ports id, as in "B.EO Modeling.Ports.Child". It is the one
            // node in this method with no DisplayText, no Ordinal and no PlotwizardRules.
            var portsChildNode = new BrowserNodeMetadata(portsNode.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // This is the only rule here that uses PerCxsChild. The Ports and EO
                        // Modeling rules use Always.
                        ParentNodeId = portsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };

            // Registered after portsNode, whose NodeId its rule names.
            catalog.RegisterMetadata(portsChildNode);

            // The ProgId here is a literal equal to blockNode.DefaultResultsFormProgId, not read
            // from it as the RGIBBS and RSTOIC Results nodes do. Changing the block's value
            // therefore leaves this form unchanged.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                DisplayText = ApwnResources.BrowserResults,
                Ordinal = 41,
                DefaultFormProgId = "MMRPLUG.MMRPLUG_RESULT",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Profiles is Ordinal 42, between Results (41) and Stream Results (61), and uses the
            // same Results filter. Neither RGIBBS nor RSTOIC registers a Profiles form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Profiles", ApwnResources.BrowserProfiles)
            {
                DisplayText = ApwnResources.BrowserProfiles,
                Ordinal = 42,
                DefaultFormProgId = "MMRPlug.MMRPlug_Profil",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Stream Results uses the same ProgId and Ordinal as in the other two block
            // registrations.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // The dictionary holds object values because MMHelpCode is an int while the other
            // three entries are strings. The four entries match those in the RGIBBS and RSTOIC
            // Model Summary nodes.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>
                {
                    ["SGType"] = "Block",
                    ["XMLObjFilter"] = "UnitOpt",
                    ["MMHelpCode"] = 287,
                    ["MMHelpFile"] = "userguide3.chm"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLRPLUG.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });
        }
    }
}
