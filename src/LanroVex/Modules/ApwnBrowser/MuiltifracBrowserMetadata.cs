/*
 * Builds the browser tree for the MULTIFRAC block and hands every node to the catalog in one pass.
 * The block node is the root. Fixed folders hang off it through Always matching rules. Each folder
 * gets a ".Child" template that matches per child, and form nodes attach to the block, to the
 * Columns item template and to the EO Modeling node. Node ids are the parent's NodeId with a
 * suffix appended, and each plot-wizard rule reuses its parent's ProgId and either extends or
 * copies the parent's ContextPath. Every child reads NodeId and PlotwizardRules straight from its
 * parent object, so each parent is built before its children, and the registrations keep that
 * parent-first order.
 */
using System;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Registration for ApwnBrowser
    /// </summary>
    public static class MuiltifracBrowserMetadata
    {
        /// <summary>
        /// Registers the configuration with the metadata catalog.
        /// </summary>
        /// <param name="catalog">The metadata catalog.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Root block node. ProgId = { ... } is a nested collection initializer, so it calls
            // Add on the collection the new rule already exposes rather than assigning a new one.
            // That needs ProgId to be non-null once the rule's constructor returns. ContextPath is
            // empty, so each folder path below starts with a dot: "" + ".Subobjects.Columns" gives
            // ".Subobjects.Columns". DefaultFormRelativePath holds the same string as the Columns
            // folder's RelativeDataPath. The EditPath value is stored as object in the dictionary.
            var columnBlock = new BrowserBlockNodeMetadata("MULTIFRAC")
            {
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLMULTIFRAC.RibbonPlotWizardMgr" },
                    ContextPath = ""
                },
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_COLUMNS",
                DefaultFormRelativePath = @"Subobjects.Columns",
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "EditPath", @"Columns" },
                }
            };

            // This is the first use of catalog, so a null catalog throws NullReferenceException
            // here, after the block node is built but before anything is registered. Every call to
            // Register builds and registers all entries again. How a repeated registration is
            // treated is decided inside the catalog.
            catalog.RegisterMetadata(columnBlock);

            // Columns folder. Its id is the block's NodeId with ".Columns" appended, so for a
            // block id B it is "B.Columns" and the item template below is "B.Columns.Child". Here
            // the ProgId goes through the rule's constructor instead of a collection initializer.
            // ContextPath extends the block's path so plot rules point at Subobjects.Columns. Of
            // its six CCPaths entries, MAIN3, MAIN5, CUTLRED and RUTLRED also appear on the item
            // template.
            var columnsEquipNode = new BrowserNodeMetadata(columnBlock.NodeId + @".Columns")
            {
                DisplayText = ApwnResources.BrowserColumns,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_COLUMNS",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>()
                {
                    "CPNCOL",
                    "MAIN3",
                    "NDCOLUMN",
                    "MAIN5",
                    "CUTLRED",
                    "RUTLRED",
                },
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Folders directly under the block match with Always against the block's
                        // id. The ".Child" templates instead match with PerCxsChild against their
                        // own folder's id.
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                RelativeDataPath = @"Subobjects.Columns",
                Ordinal = 1,
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Columns",
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy,
                },
            };

            // The folder is registered before columnsEquipChild is built. The child takes NodeId
            // and PlotwizardRules from this object, not from the catalog, so reordering the
            // constructions would not compile, while reordering only the calls would change the
            // registration order.
            catalog.RegisterMetadata(columnsEquipNode);

            // Template for each item under the Columns folder. IsLeaf is false because the nine
            // form nodes registered after it use its NodeId as their parent. Its ten CCPaths
            // entries are reused by the Setup form, and CCById is set here as on most of its
            // forms. The plot rule copies the folder's ContextPath unchanged, so every column item
            // and all its forms share the ".Subobjects.Columns" context.
            var columnsEquipChild = new BrowserNodeMetadata(columnsEquipNode.NodeId + @".Child")
            {
                IsLeaf = false,
                Ordinal = 1,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_SETUP",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>()
                {
                    "MAIN3",
                    "PRES1",
                    "PRES1B",
                    "PRES2",
                    "PRES2B",
                    "CPCOND",
                    "CPCOLCONFIG",
                    "MAIN5",
                    "CUTLRED",
                    "RUTLRED",
                },
                CCById = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // PerCxsChild against the folder id, instead of Always. This single
                        // template node therefore stands for however many items the Columns folder
                        // holds, including none.
                        ParentNodeId = columnsEquipNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                IgnoreChildPaths = true,
                PlotwizardRules = new ApwnPlotwizardRule(columnsEquipNode.PlotwizardRules.ProgId)
                {
                    ContextPath = columnsEquipNode.PlotwizardRules.ContextPath,
                    IsHierarchy = columnsEquipNode.PlotwizardRules.IsHierarchy,
                },
            };

            // Every form that follows, up to FPStre, passes columnsEquipChild.NodeId as its parent
            // id. Their Ordinal values run from 0 for Setup to 8 for Profiles. The call order is
            // different: Setup, Profiles, Estimates, Results, Heaters Coolers, Flow Specs,
            // Efficiencies, Properties, Analysis.
            catalog.RegisterMetadata(columnsEquipChild);

            // Setup form with Ordinal 0. It reads DefaultFormProgId and CCPaths from the item
            // template instead of listing its own, so editing the template's initializer changes
            // Setup as well. FormFilter is Input while the template is Mixed. Its plot rule is
            // built from columnsEquipNode's rule, the same source the template copies, so both end
            // with the same ContextPath and IsHierarchy.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnsEquipChild.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                Ordinal = 0,
                DefaultFormProgId = columnsEquipChild.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = columnsEquipChild.CCPaths,
                CCById = true,
                DisplayText = ApwnResources.BrowserSetup,
                PlotwizardRules = new ApwnPlotwizardRule(columnsEquipNode.PlotwizardRules.ProgId)
                {
                    ContextPath = columnsEquipNode.PlotwizardRules.ContextPath,
                    IsHierarchy = columnsEquipNode.PlotwizardRules.IsHierarchy,
                },
            });

            // Profiles form with the Results filter. It sets no CCPaths and no CCById, unlike the
            // Input forms registered next to it. Ordinal 8 is the highest among the item
            // template's forms.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnsEquipChild.NodeId, "Profiles", ApwnResources.BrowserProfiles)
            {
                DisplayText = ApwnResources.BrowserProfiles,
                Ordinal = 8,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_PROFIL",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule(columnsEquipNode.PlotwizardRules.ProgId)
                {
                    ContextPath = columnsEquipNode.PlotwizardRules.ContextPath,
                    IsHierarchy = columnsEquipNode.PlotwizardRules.IsHierarchy,
                },
            });

            // Estimates form with Ordinal 5 and fifteen CCPaths entries: the X, Y and XY estimate
            // keys, then the CPTEST, CPLEST and CPVEST groups. Collection<String> and
            // Collection<string> are the same type, so the mixed spelling in this file has no
            // effect.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnsEquipChild.NodeId, "Estimates", ApwnResources.BrowserEstimates)
            {
                DisplayText = ApwnResources.BrowserEstimates,
                Ordinal = 5,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_ESTIMA",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<String>()
                {
                    "XEST",
                    "XEST2",
                    "XEST3",
                    "YEST",
                    "YEST2",
                    "YEST3",
                    "XYESTX",
                    "XYESTY",
                    "CPTEST",
                    "CPTEST2",
                    "CPTEST3",
                    "CPLEST",
                    "CPVEST",
                    "CPLEST2",
                    "CPVEST2"
                },
                CCById = true,
                PlotwizardRules = new ApwnPlotwizardRule(columnsEquipNode.PlotwizardRules.ProgId)
                {
                    ContextPath = columnsEquipNode.PlotwizardRules.ContextPath,
                    IsHierarchy = columnsEquipNode.PlotwizardRules.IsHierarchy,
                },
            });

            // Results form under the column item, with Ordinal 7 and the Results filter. A
            // block-level form also named "Results" is registered near the end. That one has the
            // block's id as parent, a different form id and Ordinal 41, so the two differ by
            // parent id, not by name.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnsEquipChild.NodeId, "Results", ApwnResources.BrowserResults)
            {
                DisplayText = ApwnResources.BrowserResults,
                Ordinal = 7,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_RESULT",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule(columnsEquipNode.PlotwizardRules.ProgId)
                {
                    ContextPath = columnsEquipNode.PlotwizardRules.ContextPath,
                    IsHierarchy = columnsEquipNode.PlotwizardRules.IsHierarchy,
                },
            });

            // Heaters Coolers form with Ordinal 1, directly after Setup by ordinal although it is
            // registered fifth. It carries three CCPaths entries, a base name and two numbered
            // variants.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnsEquipChild.NodeId, "Heaters Coolers", ApwnResources.BrowserHeatersCoolers)
            {
                DisplayText = ApwnResources.BrowserHeatersCoolers,
                Ordinal = 1,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_HEATER",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "CPHEATERS",
                    "CPHEATERS2",
                    "CPHEATERS3"
                },
                CCById = true,
                PlotwizardRules = new ApwnPlotwizardRule(columnsEquipNode.PlotwizardRules.ProgId)
                {
                    ContextPath = columnsEquipNode.PlotwizardRules.ContextPath,
                    IsHierarchy = columnsEquipNode.PlotwizardRules.IsHierarchy,
                },
            });
            
            // Flow Specs form with Ordinal 2 and twelve CCPaths entries: CPLSPEC and CPVSPEC, each
            // followed by its numbered variants 2 through 6.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnsEquipChild.NodeId, "Flow Specs", ApwnResources.BrowserFlowSpecs)
            {
                DisplayText = ApwnResources.BrowserFlowSpecs,
                Ordinal = 2,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_FLWSPE",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "CPLSPEC",
                    "CPLSPEC2",
                    "CPLSPEC3",
                    "CPLSPEC4",
                    "CPLSPEC5",
                    "CPLSPEC6",
                    "CPVSPEC",
                    "CPVSPEC2",
                    "CPVSPEC3",
                    "CPVSPEC4",
                    "CPVSPEC5",
                    "CPVSPEC6"
                },
                CCById = true,
                PlotwizardRules = new ApwnPlotwizardRule(columnsEquipNode.PlotwizardRules.ProgId)
                {
                    ContextPath = columnsEquipNode.PlotwizardRules.ContextPath,
                    IsHierarchy = columnsEquipNode.PlotwizardRules.IsHierarchy,
                },
            });

            // Efficiencies form with Ordinal 3. Its four CCPaths entries come in two pairs
            // numbered 1 and 2.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnsEquipChild.NodeId, "Efficiencies", ApwnResources.BrowserEfficiencies)
            {
                DisplayText = ApwnResources.BrowserEfficiencies,
                Ordinal = 3,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_EFFICI",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "SEFF1",
                    "SEFF2",
                    "CEFF1",
                    "CEFF2"
                },
                CCById = true,
                PlotwizardRules = new ApwnPlotwizardRule(columnsEquipNode.PlotwizardRules.ProgId)
                {
                    ContextPath = columnsEquipNode.PlotwizardRules.ContextPath,
                    IsHierarchy = columnsEquipNode.PlotwizardRules.IsHierarchy,
                },
            });

            // Properties form with Ordinal 4 and five CCPaths entries. Like the other Input forms
            // on the item, it sets CCById and copies the Columns folder's plot context.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnsEquipChild.NodeId, "Properties", ApwnResources.BrowserProperties)
            {
                DisplayText = ApwnResources.BrowserProperties,
                Ordinal = 4,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_PROPER",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "PSOK",
                    "L2OK",
                    "PSNSTAGE",
                    "PSOVER",
                    "L2NSTAG"
                },
                CCById = true,
                PlotwizardRules = new ApwnPlotwizardRule(columnsEquipNode.PlotwizardRules.ProgId)
                {
                    ContextPath = columnsEquipNode.PlotwizardRules.ContextPath,
                    IsHierarchy = columnsEquipNode.PlotwizardRules.IsHierarchy,
                },
            });
            
            // Analysis form with Ordinal 6. It is the last of the item's Input forms and carries
            // two CCPaths entries.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnsEquipChild.NodeId, "Analysis", ApwnResources.BrowserAnalysis)
            {
                DisplayText = ApwnResources.BrowserAnalysis,
                Ordinal = 6,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_COLTAR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "KEYTEST",
                    "KEYTEST2"
                },
                CCById = true,
                PlotwizardRules = new ApwnPlotwizardRule(columnsEquipNode.PlotwizardRules.ProgId)
                {
                    ContextPath = columnsEquipNode.PlotwizardRules.ContextPath,
                    IsHierarchy = columnsEquipNode.PlotwizardRules.IsHierarchy,
                },
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnsEquipChild.NodeId, "Profiles", ApwnResources.BrowserProfiles)
            {
                DisplayText = ApwnResources.BrowserProfiles,
                Ordinal = 8,
                DefaultFormProgId = "MMMultifrac.MMMultifrac_Profil",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule(columnsEquipNode.PlotwizardRules.ProgId)
                {
                    ContextPath = columnsEquipNode.PlotwizardRules.ContextPath,
                    IsHierarchy = columnsEquipNode.PlotwizardRules.IsHierarchy,
                },
            });

            // FPStre attaches to the block itself rather than to a folder, so it sits beside the
            // folder nodes. The constructor receives the FPStre resource, and DisplayText is then
            // assigned the inlets/outlets resource in the initializer, which runs after the
            // constructor. Its plot rule copies the block's empty ContextPath. Its four CCPaths
            // entries are set without CCById.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnBlock.NodeId, "FPStre", ApwnResources.BrowserFPStre)
            {
                DisplayText = ApwnResources.BrowserInletsOutlets,
                Ordinal = 2,
                DefaultFormProgId = "MMMultifrac.MMMultifrac_FPStre",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "FEED1",
                    "FEED2",
                    "PROD1",
                    "PROD2"
                },
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath,
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy,
                },
            });

            // Connect Streams folder. Node ids are plain concatenation, so the space carries
            // through: "B.Connect Streams" and then "B.Connect Streams.Child". CCPaths is set to
            // an explicitly empty collection. ContextPath becomes "" + ".Subobjects.Connect
            // Streams". The folder's Ordinal 2 is the same value FPStre uses under the same
            // parent.
            var connstreamsnode = new BrowserNodeMetadata(columnBlock.NodeId + @".Connect Streams")
            {
                DisplayText = ApwnResources.BrowserConnectStreams,
                DefaultFormProgId = "MMMultifrac.MMMultifrac_ConStr_ObjMan",
                CCPaths = new Collection<String>() { },
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Same Always rule against the block id that every top-level folder uses.
                        // Every folder in this method repeats it with only ParentNodeId taken from
                        // its actual parent.
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                RelativeDataPath = @"Subobjects.Connect Streams",
                Ordinal = 2,
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Connect Streams",
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy
                }
            };
            catalog.RegisterMetadata(connstreamsnode);
            // Item template for Connect Streams. IsLeaf is true and nothing is registered under
            // its id. It sets no CCPaths, unlike the folder's explicit empty list. Its plot rule
            // copies the folder's ContextPath, so items share ".Subobjects.Connect Streams".
            var connstreamschild = new BrowserNodeMetadata(connstreamsnode.NodeId + @".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMMultifrac.MMMultifrac_ConStr",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Each ".Child" template pairs PerCxsChild with its own folder's NodeId.
                        // If this id pointed at the block instead, the template would no longer
                        // sit under the Connect Streams folder.
                        ParentNodeId = connstreamsnode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule(connstreamsnode.PlotwizardRules.ProgId)
                {
                    ContextPath = connstreamsnode.PlotwizardRules.ContextPath, 
                    IsHierarchy = connstreamsnode.PlotwizardRules.IsHierarchy,
                }
            };
            catalog.RegisterMetadata(connstreamschild);

            // Flow Ratios folder with the Input filter, where most other folders use Mixed. Its
            // item template also uses Input. The folder uses the generic LIST2D form id, shared in
            // this exact spelling with the Condenser, Reboiler, tray and packing folders. Its
            // Ordinal is 3 and its CCPaths is explicitly empty.
            var flowratiosnode = new BrowserNodeMetadata(columnBlock.NodeId + @".Flow Ratios")
            {
                DisplayText = ApwnResources.BrowserFlowRatios,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<String>(){},
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                RelativeDataPath = @"Subobjects.Flow Ratios",
                Ordinal = 3,
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Flow Ratios", 
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy
                }
            };
            catalog.RegisterMetadata(flowratiosnode);
            // Flow Ratios item template. IsLeaf is true, the filter is Input to match its folder,
            // and no CCPaths are set. Its plot rule inherits the folder's ".Subobjects.Flow
            // Ratios" context unchanged.
            var flowratioschild = new BrowserNodeMetadata(flowratiosnode.NodeId + @".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMMultifrac.MMMultifrac_FRatio",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowratiosnode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule(flowratiosnode.PlotwizardRules.ProgId)
                {
                    ContextPath = flowratiosnode.PlotwizardRules.ContextPath,
                    IsHierarchy = flowratiosnode.PlotwizardRules.IsHierarchy,
                }
            };
            catalog.RegisterMetadata(flowratioschild);

            // Condenser Hcurves folder with Ordinal 9. Its two CCPaths entries sit on the folder
            // only, and its item template sets none. Folder and template both use the Mixed
            // filter.
            var condenserhcurvesnode = new BrowserNodeMetadata(columnBlock.NodeId + @".Condenser Hcurves")
            {
                DisplayText = ApwnResources.BrowserCondenserHcurves,
                Ordinal = 9,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                CCPaths = new Collection<String>()
                {
                    "CHCV",
                    "COND2"
                },
                RelativeDataPath = @"Subobjects.Condenser Hcurves",
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Condenser Hcurves", 
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy
                }
            };
            catalog.RegisterMetadata(condenserhcurvesnode);
            // Condenser Hcurves item template. IsLeaf is true and the form id is a
            // MULTIFRAC-specific one rather than the folder's generic list form.
            var condenserhcurveschild = new BrowserNodeMetadata(condenserhcurvesnode.NodeId + @".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_HCURVE",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = condenserhcurvesnode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(condenserhcurvesnode.PlotwizardRules.ProgId)
                {
                    ContextPath = condenserhcurvesnode.PlotwizardRules.ContextPath,
                    IsHierarchy = condenserhcurvesnode.PlotwizardRules.IsHierarchy,
                }
            };
            catalog.RegisterMetadata(condenserhcurveschild);

            // Reboiler Hcurves folder with Ordinal 10. It is built the same way as the condenser
            // folder: two CCPaths entries on the folder, a generic list form, and a context path
            // extended with its own subobject name.
            var reboilerhcurvesnode = new BrowserNodeMetadata(columnBlock.NodeId + @".Reboiler Hcurves")
            {
                DisplayText = ApwnResources.BrowserReboilerHcurves,
                Ordinal = 10,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                CCPaths = new Collection<String>()
                {
                    "RHCV",
                    "REB2"
                },
                RelativeDataPath = @"Subobjects.Reboiler Hcurves",
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Reboiler Hcurves", 
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy
                }
            };
            catalog.RegisterMetadata(reboilerhcurvesnode);
            // Reboiler item template. IsLeaf is true, it has no CCPaths, and it copies the
            // folder's plot context.
            var reboilerhcurveschild = new BrowserNodeMetadata(reboilerhcurvesnode.NodeId + @".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_REBHCU",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = reboilerhcurvesnode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(reboilerhcurvesnode.PlotwizardRules.ProgId)
                {
                    ContextPath = reboilerhcurvesnode.PlotwizardRules.ContextPath,
                    IsHierarchy = reboilerhcurvesnode.PlotwizardRules.IsHierarchy,
                }
            };
            catalog.RegisterMetadata(reboilerhcurveschild);

            // Connect Stream HCurves folder with Ordinal 11. The id suffix, RelativeDataPath and
            // ContextPath suffix are three separate literals with no shared constant. Renaming the
            // subobject means editing each of them, and also the child id, which is built from
            // this node's NodeId.
            var conshcurvesnode = new BrowserNodeMetadata(columnBlock.NodeId + @".Connect Stream HCurves")
            {
                DisplayText = ApwnResources.BrowserConnectStreamHCurves,
                Ordinal = 11,
                DefaultFormProgId = "MMGeneric.MMGENERIC_LIST2D",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                CCPaths = new Collection<String>()
                {
                    "ICHCV",
                    "ICH2"
                },
                RelativeDataPath = @"Subobjects.Connect Stream Hcurves",
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Connect Stream Hcurves", 
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy
                }
            };
            catalog.RegisterMetadata(conshcurvesnode);
            // Item template for connect-stream curves. IsLeaf is true and the filter is Mixed. It
            // inherits the folder's ".Subobjects.Connect Stream Hcurves" context.
            var conshcurveschild = new BrowserNodeMetadata(conshcurvesnode.NodeId + @".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_ICSHCU",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = conshcurvesnode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule(conshcurvesnode.PlotwizardRules.ProgId)
                {
                    ContextPath = conshcurvesnode.PlotwizardRules.ContextPath, 
                    IsHierarchy = conshcurvesnode.PlotwizardRules.IsHierarchy,
                }
            };
            catalog.RegisterMetadata(conshcurveschild);

            // Design Specs folder with Ordinal 6. Unlike the list-style folders, it has its own
            // MULTIFRAC form id, while its item template uses a second, per-item id. The three
            // SPEC CCPaths entries sit on the folder only.
            var designspecnode = new BrowserNodeMetadata(columnBlock.NodeId + @".Design Specs")
            {
                DisplayText = ApwnResources.BrowserDesignSpecs,
                Ordinal = 6,
                DefaultFormProgId = "MMMultifrac.MMMultifrac_Design_ObjMan",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                CCPaths = new Collection<String>()
                {
                    "SPEC1",
                    "SPEC2",
                    "SPEC3"
                },
                RelativeDataPath = @"Subobjects.Design Specs",
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Design Specs", 
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy
                }
            };
            catalog.RegisterMetadata(designspecnode);
            // Design Specs item template. IsLeaf is true and it has no CCPaths. Its plot rule
            // copies the folder's ContextPath, so every spec shares ".Subobjects.Design Specs".
            var designspecchild = new BrowserNodeMetadata(designspecnode.NodeId + @".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMMultifrac.MMMultifrac_Design",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = designspecnode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(designspecnode.PlotwizardRules.ProgId)
                {
                    ContextPath = designspecnode.PlotwizardRules.ContextPath,
                    IsHierarchy = designspecnode.PlotwizardRules.IsHierarchy,
                }
            };
            catalog.RegisterMetadata(designspecchild);

            // Vary folder with Ordinal 7 and eleven CCPaths entries. VARY2 comes first, then
            // VARY0, VARY1 and VARY3 through VARY9, then VARYA. The list order is as written and
            // is not sorted.
            var varynode = new BrowserNodeMetadata(columnBlock.NodeId + @".Vary")
            {
                DisplayText = ApwnResources.BrowserVary,
                Ordinal = 7,
                DefaultFormProgId = "MMMultifrac.MMMultifrac_Adjust_ObjMan",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                CCPaths = new Collection<String>()
                {
                    "VARY2",
                    "VARY0",
                    "VARY1",
                    "VARY3",
                    "VARY4",
                    "VARY5",
                    "VARY6",
                    "VARY7",
                    "VARY8",
                    "VARY9",
                    "VARYA"
                },
                RelativeDataPath = @"Subobjects.Vary",
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Vary", 
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy
                }
            };
            catalog.RegisterMetadata(varynode);
            // Vary item template. IsLeaf is true, the filter is Mixed, and it has no CCPaths. It
            // inherits the ".Subobjects.Vary" context from its folder.
            var varychild = new BrowserNodeMetadata(varynode.NodeId + @".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMMultifrac.MMMultifrac_Adjust",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = varynode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(varynode.PlotwizardRules.ProgId)
                {
                    ContextPath = varynode.PlotwizardRules.ContextPath,
                    IsHierarchy = varynode.PlotwizardRules.IsHierarchy,
                }
            };
            catalog.RegisterMetadata(varychild);

            // Tray Rating folder with Ordinal 12. It sets no CCPaths. Its item template is the
            // first node here to define StatusPanes.
            var trayratingnode = new BrowserNodeMetadata(columnBlock.NodeId + @".Tray Rating")
            {
                DisplayText = ApwnResources.BrowserTrayRating,
                Ordinal = 12,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                RelativeDataPath = @"Subobjects.Tray Rating", 
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Tray Rating",
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy
                }
            };
            catalog.RegisterMetadata(trayratingnode);
            // Each StatusPanes entry is a localized label, a newline, then a data path. For
            // example, the Column label + "\n" + "Input.TA_COL.@id" pairs that label with the
            // TA_COL path. The Section pane uses the bare path "id". The rating and sizing
            // templates differ mainly in their path prefixes: TA_ here, then TS_, PR_ and PS_
            // below.
            var trayratingchild = new BrowserNodeMetadata(trayratingnode.NodeId + @".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMMultifrac.MMMultifrac_TraRat",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = trayratingnode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                StatusPanes = new Collection<string>()
                {
                    MetadataStringResources.Multifrac_Stages + "\n" + @"Input.NSTAGE",
                    MetadataStringResources.Multifrac_Section + "\n" + @"id", 
                    MetadataStringResources.Multifrac_Column + "\n" + @"Input.TA_COL.@id",
                    MetadataStringResources.Multifrac_Stages_Colon + "\n" + @"Input.TA_STAGE1.@id",
                    MetadataStringResources.Multifrac_through + "\n" + @"Input.TA_STAGE2.@id",
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(trayratingnode.PlotwizardRules.ProgId)
                {
                    ContextPath = trayratingnode.PlotwizardRules.ContextPath,
                    IsHierarchy = trayratingnode.PlotwizardRules.IsHierarchy,
                }
            };
            catalog.RegisterMetadata(trayratingchild);

            // Tray Sizing folder with Ordinal 11, the same value as the Connect Stream HCurves
            // folder under the same block. It sets no CCPaths and uses the generic list form.
            var traysizingnode = new BrowserNodeMetadata(columnBlock.NodeId + @".Tray Sizing")
            {
                DisplayText = ApwnResources.BrowserTraySizing,
                Ordinal = 11,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                RelativeDataPath = @"Subobjects.Tray Sizing",
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Tray Sizing", 
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy
                }
            };
            catalog.RegisterMetadata(traysizingnode);
            // Tray Sizing item template with four status panes. It lacks the Input.NSTAGE stages
            // pane that the Tray Rating and both packing templates put first. Its column and stage
            // paths use the TS_ prefix.
            var traysizingchild = new BrowserNodeMetadata(traysizingnode.NodeId + @".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_TRASIZ",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = traysizingnode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                StatusPanes = new Collection<string>()
                {
                    MetadataStringResources.Multifrac_Section + "\n" + @"id",
                    MetadataStringResources.Multifrac_Column + "\n" + @"Input.TS_COL.@id",
                    MetadataStringResources.Multifrac_Stages_Colon + "\n" + @"Input.TS_STAGE1.@id",
                    MetadataStringResources.Multifrac_through + "\n" + @"Input.TS_STAGE2.@id",
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(traysizingnode.PlotwizardRules.ProgId)
                {
                    ContextPath = traysizingnode.PlotwizardRules.ContextPath, 
                    IsHierarchy = traysizingnode.PlotwizardRules.IsHierarchy,
                }
            };
            catalog.RegisterMetadata(traysizingchild);

            // Packing Rating folder with Ordinal 14, one above Packing Sizing although it is
            // registered first.
            var packingratingnode = new BrowserNodeMetadata(columnBlock.NodeId + @".Packing Rating")
            {
                DisplayText = ApwnResources.BrowserPackRating,
                Ordinal = 14,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                RelativeDataPath = @"Subobjects.Packing Rating",
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Packing Rating", 
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy
                }
            };
            catalog.RegisterMetadata(packingratingnode);
            // Packing Rating item template. Its five panes follow the same layout as Tray Rating:
            // stages count, section id, then column and stage range. The last three use the PR_
            // prefix.
            var packingratingchild = new BrowserNodeMetadata(packingratingnode.NodeId + @".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMMultifrac.MMMultifrac_PacRat",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = packingratingnode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                StatusPanes = new Collection<string>()
                {
                    MetadataStringResources.Multifrac_Stages + "\n" + @"Input.NSTAGE",
                    MetadataStringResources.Multifrac_Section + "\n" + @"id",
                    MetadataStringResources.Multifrac_Column + "\n" + @"Input.PR_COL.@id",
                    MetadataStringResources.Multifrac_Stages_Colon + "\n" + @"Input.PR_STAGE1.@id",
                    MetadataStringResources.Multifrac_through + "\n" + @"Input.PR_STAGE2.@id",
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(packingratingnode.PlotwizardRules.ProgId)
                {
                    ContextPath = packingratingnode.PlotwizardRules.ContextPath,
                    IsHierarchy = packingratingnode.PlotwizardRules.IsHierarchy,
                }
            };
            catalog.RegisterMetadata(packingratingchild);

            // Packing Sizing folder with Ordinal 13. It sets no CCPaths, uses the Mixed filter,
            // and extends the block context with ".Subobjects.Packing Sizing".
            var packingsizingnode = new BrowserNodeMetadata(columnBlock.NodeId + @".Packing Sizing")
            {
                DisplayText = ApwnResources.BrowserPackSizing,
                Ordinal = 13,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                RelativeDataPath = @"Subobjects.Packing Sizing",
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Packing Sizing", 
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy
                }
            };
            catalog.RegisterMetadata(packingsizingnode);
            // Packing Sizing item template. It has five panes like the rating templates, and its
            // column and stage paths use the PS_ prefix.
            var packingsizingchild = new BrowserNodeMetadata(packingsizingnode.NodeId + @".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMMultifrac.MMMultifrac_PacSiz",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = packingsizingnode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                StatusPanes = new Collection<string>()
                {
                    MetadataStringResources.Multifrac_Stages + "\n" + @"Input.NSTAGE", 
                    MetadataStringResources.Multifrac_Section + "\n" + @"id",
                    MetadataStringResources.Multifrac_Column + "\n" + @"Input.PS_COL.@id", 
                    MetadataStringResources.Multifrac_Stages_Colon + "\n" + @"Input.PS_STAGE1.@id",
                    MetadataStringResources.Multifrac_through + "\n" + @"Input.PS_STAGE2.@id",
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(packingsizingnode.PlotwizardRules.ProgId)
                {
                    ContextPath = packingsizingnode.PlotwizardRules.ContextPath,
                    IsHierarchy = packingsizingnode.PlotwizardRules.IsHierarchy,
                }
            };
            catalog.RegisterMetadata(packingsizingchild);

            // Convergence form attached directly to the block, with Ordinal 18. It has four
            // CCPaths entries and does not set CCById. Its plot rule copies the block's context
            // without a subobject suffix, like every block-level form here.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnBlock.NodeId, "Convergence", ApwnResources.BrowserConvergence)
            {
                DisplayText = ApwnResources.BrowserConvergence,
                Ordinal = 18,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_CONVER",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<String>()
                {
                    "CNVQMNIL",
                    "CNVQMXIL",
                    "CNVOMMETH",
                    "CNVIMMETH"
                },
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath,
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy,
                },
            });

            // Report form with Ordinal 19 and five CCPaths entries. It uses the Input filter and
            // copies the block's plot context.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnBlock.NodeId, "Report", ApwnResources.BrowserReport)
            {
                DisplayText = ApwnResources.BrowserReport,
                Ordinal = 19,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_REPORT",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<String>()
                {
                    "PSTRM",
                    "PSTRM2",
                    "TRAY",
                    "COLUTL",
                    "ICUTL"
                },
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath,
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy,
                },
            });
            
            // User Subroutines form with Ordinal 20 and two CCPaths entries.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnBlock.NodeId, "User Subroutines", ApwnResources.BrowserUserSubroutines)
            {
                DisplayText = ApwnResources.BrowserUserSubroutines,
                Ordinal = 20,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_SUBROU",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<String>()
                {
                    "CPTSRUSERR",
                    "CPPSRUSERR"
                },
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath,
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy,
                },
            });

            // Block-level Results form with Ordinal 41. It has no CCPaths, and its form id differs
            // from the column item's Results form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnBlock.NodeId, "Results", ApwnResources.BrowserResults)
            {
                DisplayText = ApwnResources.BrowserResults,
                Ordinal = 41,
                DefaultFormProgId = "MMMULTIFRAC.MMMULTIFRAC_RESSUM",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath,
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy,
                },
            });

            // Stream Results form with Ordinal 61. The initializer assigns no DisplayText, so only
            // the resource passed to the constructor is supplied for it. Its form id comes from a
            // different form library than the MULTIFRAC forms.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnBlock.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath,
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy,
                },
            });

            // Block Options form with Ordinal 34. Like Stream Results, it sets no DisplayText in
            // the initializer. It has three CCPaths entries and a form id from another module's
            // library.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnBlock.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<String>()
                {
                    "BKOP", 
                    "SMSPEC", 
                    "EODEF"
                },
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath,
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy,
                },
            });

            // EO Modeling node with Ordinal 35. No PlotwizardRules is assigned, so the forms and
            // Ports node below build their plot rules from columnBlock's rule instead. StatusPanes
            // reads columnBlock.StatusPanes, which this method never sets. Its four CCPaths
            // entries are IVSPEC, which the EO Input form lists, and the three entries the Spec
            // Groups form lists.
            var eoModelingNode = new BrowserNodeMetadata(columnBlock.NodeId + @".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 35,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = columnBlock.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<String>()
                {
                    "IVSPEC",
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2"
                },
                StatusPanes = columnBlock.StatusPanes, 
            };
            catalog.RegisterMetadata(eoModelingNode);
            // EO Variables form, the only one that sets IsEOForm. It uses the same form id as its
            // parent node. Its plot rule comes from the block because the EO node has none.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath,
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy,
                },
                IsEOForm = true
            });

            // EO Input form with Ordinal 3 and the single CCPaths entry IVSPEC from its parent's
            // list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<String>()
                {
                    "IVSPEC"
                },
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath,
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy,
                },
            });
            
            // Spec Groups form with Ordinal 5. Its three CCPaths entries are the rest of the EO
            // node's list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<String>()
                {
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2"
                },
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath,
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy,
                },
            });

            // Ports folder under the EO node, so its id is "B.EO Modeling.Ports". Its ContextPath
            // is built from the block's path, giving ".Subobjects.Ports" with no EO Modeling
            // segment, and RelativeDataPath is "Subobjects.Ports" too. So the nesting exists in
            // the id and not in the data paths.
            var eoModelingPortsNode = new BrowserNodeMetadata(eoModelingNode.NodeId + @".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = eoModelingNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                RelativeDataPath = @"Subobjects.Ports",
                PlotwizardRules = new ApwnPlotwizardRule(columnBlock.PlotwizardRules.ProgId)
                {
                    ContextPath = columnBlock.PlotwizardRules.ContextPath + @".Subobjects.Ports",
                    IsHierarchy = columnBlock.PlotwizardRules.IsHierarchy
                }
            };
            catalog.RegisterMetadata(eoModelingPortsNode);
            // Ports item template. It does not set IsLeaf, sets IgnoreChildPaths, and uses the
            // Input filter like its folder. Its plot rule copies the Ports folder's context.
            var eoModelingPortsChild = new BrowserNodeMetadata(eoModelingPortsNode.NodeId + @".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = eoModelingPortsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule(eoModelingPortsNode.PlotwizardRules.ProgId)
                {
                    ContextPath = eoModelingPortsNode.PlotwizardRules.ContextPath,
                    IsHierarchy = eoModelingPortsNode.PlotwizardRules.IsHierarchy,
                }
            };
            catalog.RegisterMetadata(eoModelingPortsChild);

            // Model Summary form with Ordinal 63, the highest in this method and the last
            // registration. Its four ExtraFormParameters are strings except MMHelpCode, which is
            // an int boxed to object. Code reading that entry must unbox it as int, not cast it to
            // string.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnBlock.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter"  , "UnitOpt" },
                    { "MMHelpCode"    , 287 },
                    { "MMHelpFile"    , "userguide3.chm" }
                },
            });
        }
    }
}
