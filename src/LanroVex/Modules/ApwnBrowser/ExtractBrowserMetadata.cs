/*
 * Registers the browser tree for the EXTRACT block: the block node itself, its input and result
 * form nodes, and an EO Modeling subtree. That subtree holds forms, a Ports node and a per-child
 * port node. The block is built first because every child reads its NodeId as parent and ID
 * prefix, and each form's ID is that parent plus a dot plus its local name. Several children are
 * handed the block's own collection instances rather than copies, so those collections are shared
 * state.
 */
using System.Collections.ObjectModel;

using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class ExtractBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The constructor places the block under RootNode.Blocks with ChildKey EXTRACT and
            // sets IgnoreChildPaths.
            var meta = new BrowserBlockNodeMetadata("EXTRACT");
            meta.DefaultFormProgId = "MMEXTRACT.MMEXTRACT_SETUP";
            meta.FormFilter = BrowserFormType.Mixed;
            // Kept on the block so the Results form further down can copy it as its
            // DefaultFormProgId.
            meta.DefaultResultsFormProgId = "MMEXTRACT.MMEXTRACT_RESULT";
            // Replaces the constructor's empty list; this same Collection instance is later handed
            // to the Setup form, so adding to either changes both.
            meta.CCPaths = new Collection<string>
               {
                    "MAIN1", "SPEC", "QORHSTRM", "NO2TEMPS",
                    "KCOMP", "STRM", "PSPEC", "HSTRM", "QORHSTRM"
                };
            // A single pane entry: the localized stage label, a newline, then the path
            // Input.NSTAGE.
            meta.StatusPanes = new Collection<string>
                        {
                            MetadataStringResources.Extract_Stages + "\nInput.NSTAGE"
                        };

            // Registered before its children; a later registration with ID EXTRACT would replace
            // this entry in the catalog.
            catalog.RegisterMetadata(meta);

            // ID becomes EXTRACT.Setup. The initializer runs after the constructor, so its
            // DisplayText overwrites the value the constructor set from the same resource;
            // DefaultFormProgId and CCPaths come from the block.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(meta.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                DisplayText = ApwnResources.BrowserSetup,
                FormFilter = BrowserFormType.Input,
                Ordinal = 0,
                DefaultFormProgId = meta.DefaultFormProgId,
                CCPaths = meta.CCPaths,
            });

            // Input forms take Ordinals 0 to 5 in registration order, then jump to 30 and 31 for
            // Dynamic and Block Options.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(meta.NodeId, "Efficiencies", ApwnResources.BrowserEfficiencies)
            {
                DisplayText = ApwnResources.BrowserEfficiencies,
                FormFilter = BrowserFormType.Input,
                Ordinal = 1,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_EFFICI",
                CCPaths = new Collection<string>
                    {
                        "SEFF", "CEFF"
                    }
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(meta.NodeId, "Properties", ApwnResources.BrowserProperties)
            {
                DisplayText = ApwnResources.BrowserProperties,
                FormFilter = BrowserFormType.Input,
                Ordinal = 2,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_KLL",
                CCPaths = new Collection<string>
                    {
                        "KLL", "KLT", "KLL1", "SUBR"
                    }
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(meta.NodeId, "Estimates", ApwnResources.BrowserEstimates)
            {
                DisplayText = ApwnResources.BrowserEstimates,
                FormFilter = BrowserFormType.Input,
                Ordinal = 3,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_ESTIMA",
                CCPaths = new Collection<string>
                    {
                        "TEST", "NO2TEMPS", "NEED1TEMP", "XEST",
                    }
            });
            // No CCPaths in the initializer, so this form keeps the empty collection from the base
            // constructor.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(meta.NodeId, "Convergence", ApwnResources.BrowserConvergence)
            {
                DisplayText = ApwnResources.BrowserConvergence,
                FormFilter = BrowserFormType.Input,
                Ordinal = 4,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_CONVER",
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(meta.NodeId, "Report", ApwnResources.BrowserReport)
            {
                DisplayText = ApwnResources.BrowserReport,
                FormFilter = BrowserFormType.Input,
                Ordinal = 5,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_REPORT",
                CCPaths = new Collection<string>
                    {
                        "TRAY", "PS1"
                    }
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(meta.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                DisplayText = ApwnResources.BrowserDynamic,
                FormFilter = BrowserFormType.Input,
                Ordinal = 30,
                DefaultFormProgId = "MMExtract.MMExtract_Dynam",

            });

            // No DisplayText in the initializer, so the value the constructor took from
            // displayName stays.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(meta.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 31,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_BLOCKO",
                CCPaths = new Collection<string>
                    {
                        "BKOP", "GENBLKOP", "SMSPEC", "EODEF",
                    }
            });

            // A plain BrowserNodeMetadata rather than a form node, so IsLeaf stays null
            // (IsLeafResolved false) and no ImageSet is set; its ID is EXTRACT.EO Modeling, and
            // its StatusPanes is the block's own collection instance.
            var eo = new BrowserNodeMetadata(meta.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 39,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule()
                            {
                                // Built by hand with the same Always rule a form node would get,
                                // since this node is not a BrowserFormNodeMetadata.
                                ParentNodeId = meta.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.Always
                            }
                    },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" },
                StatusPanes = meta.StatusPanes

            };
            catalog.RegisterMetadata(eo);

            // ID EXTRACT.EO Modeling.EO Variables; IsEOForm sends it down the EO-specific opening
            // path described on that property.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eo.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true,
            });


            // Children of the EO node use Ordinals 1, 3, 5 and 7, counted separately from the
            // block's own children.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eo.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                CCPaths = new Collection<string>
                {
                    "IVSPEC"
                }
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eo.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                CCPaths = new Collection<string>
                {
                    "SGSPEC", "SGVAR1", "SGVAR2"
                }
            });

            // Ports node with ID EXTRACT.EO Modeling.Ports; RelativeDataPath gives
            // Subobjects.Ports as the path from the parent object to this node.
            var portsNodeMeta = new BrowserNodeMetadata(eo.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                FormFilter = BrowserFormType.Input,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = eo.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.Always
                            }
                    },
                RelativeDataPath = "Subobjects.Ports"
            };
            catalog.RegisterMetadata(portsNodeMeta);

            // Entry for each port under Ports, with ID EXTRACT.EO Modeling.Ports.Child; its rule
            // uses PerCxsChild and sets no ChildKey, unlike the block rules that key on their own
            // ID.
            var portChildMeta = new BrowserNodeMetadata(portsNodeMeta.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = portsNodeMeta.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild,
                            }
                    },
            };
            // Registered after the Ports node, whose NodeId it reads for both its ID and its rule.
            catalog.RegisterMetadata(portChildMeta);

            // Ordinal 63 is registered before Results (41), Profiles (42) and Stream Results (61),
            // so registration order does not follow Ordinal. ExtraFormParameters replaces the
            // empty dictionary with four entries whose values mix strings and an int.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(meta.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>
                {
                    {"SGType","Block"},
                    {"XMLObjFilter","UnitOpt"},
                    {"MMHelpCode",287},
                    {"MMHelpFile","userguide3.chm"},
                },
            }); ;

            //Results
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(meta.NodeId, "Results", ApwnResources.BrowserResults)
                {
                    DisplayText = ApwnResources.BrowserResults,
                    Ordinal = 41,
                    DefaultFormProgId = meta.DefaultResultsFormProgId,
                    FormFilter = BrowserFormType.Results,

                });

            //Profiles
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(meta.NodeId, "Profiles", ApwnResources.BrowserProfiles)
            {
                DisplayText = ApwnResources.BrowserProfiles,
                Ordinal = 42,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_PROFIL",
                FormFilter = BrowserFormType.Results,

            });


            //Stream Results
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(meta.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results,
            });
        }

    }
}
