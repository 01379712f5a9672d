/*
 * Registers a fixed tree of browser node metadata with the catalog passed in, rooted at the node
 * built from BrowserBlockNodeMetadata("HIERARCHY"). The tree holds folders, per-item child nodes
 * and the form tabs under them. Each entry is built with an object initializer and passed to
 * catalog.RegisterMetadata straight away. Every folder and child id is its parent's NodeId plus a
 * dot and a segment. Folders and child nodes reach their parent through a single MatchingRules
 * entry naming ParentNodeId, while form entries receive the parent's NodeId as their first
 * constructor argument. Several tabs read CCPaths, DefaultFormProgId, StatusPanes or
 * PlotwizardRules back from an already built node, so the method keeps no state of its own and
 * everything it builds ends up in the catalog.
 */
using BelneLia.LanroVex.Localization;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// The class has no fields, so each call to Register builds a fresh set of metadata objects.
    /// Calling it twice on one catalog hands RegisterMetadata the same node ids a second time, and
    /// what happens then depends entirely on RegisterMetadata.
    /// </summary>
    static public class HierarchyBrowserMetadata
    {
        /// <summary>
        /// The first use of catalog is the RegisterMetadata call just after the root is built, so a
        /// null catalog throws NullReferenceException before anything is registered. The metadata
        /// objects are held only in locals and are not kept by this class, so later code that needs
        /// them must get them through the catalog.
        /// </summary>
        static public void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // This is the root of the whole tree. Every top-level folder below builds its id from
            // hierNodeMetadata.NodeId and names that id as its ParentNodeId, so changing the
            // constructor argument moves the entire subtree at once. Its DefaultFormProgId is the
            // same literal as the one on the Input tab registered under it a few statements down.
            // The two are separate strings and have to be edited together.
            var hierNodeMetadata = new BrowserBlockNodeMetadata("HIERARCHY")
            {
                DefaultFormProgId = "MMHier.MMHier_Input",
                FormFilter = BrowserFormType.Mixed,
            };

            // The root is registered before any entry that refers to its NodeId. Every later block
            // in this method follows the same create-then-register order, with each parent
            // registered ahead of its children and tabs. New nodes inserted into the tree should
            // keep that order so the method stays consistent.
            catalog.RegisterMetadata(hierNodeMetadata);

            // This folder sits directly under the root through its Always rule, yet its
            // RelativeDataPath reaches into Data.Flowsheet. The other top-level folders all use
            // Data.<segment>, for example Data.Setup and Data.Streams. The folder's place in the
            // browser and its data location are therefore set independently. Its Ordinal of -1 is
            // the lowest value any root child gets here, one below the Input tab's 0.
            var customFormsMetadata = new BrowserNodeMetadata(hierNodeMetadata.NodeId + ".Custom Forms")
            {
                DisplayText = ApwnResources.BrowserCustomForms,
                Ordinal = -1,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // This is the plain Always rule: it names only the parent, carries no
                        // ChildKey, and is the shape most fixed folders in this method use to hang
                        // off their parent. With the root id written as R, this folder's id is R +
                        // ".Custom Forms", and the per-form node below gets R + ".Custom
                        // Forms.Child".
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },                
                FormFilter = BrowserFormType.Mixed,
                RelativeDataPath = @"Data.Flowsheet.Custom Forms"
            };

            // The folder is registered before the per-form node built next, because that node
            // reads customFormsMetadata.NodeId both for its own id and for its ParentNodeId.
            catalog.RegisterMetadata(customFormsMetadata);

            // This is the per-item node for entries under Custom Forms, built as
            // CustomFormBrowserNodeMetadata instead of the plain type. Its id ends in ".Child",
            // the suffix every PerCxsChild node in this method uses. IsLeaf and IgnoreChildPaths
            // are both set, and no form entries are registered beneath it here.
            var customFormMetadata = new CustomFormBrowserNodeMetadata(customFormsMetadata.NodeId + ".Child")
            {
                DefaultFormProgId = "MMCustomForms.CustomForm",
                IgnoreChildPaths = true,
                IsLeaf = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // This is a PerCxsChild rule with no ChildKey, the rule shape every
                        // ".Child" node in this method uses. PerCxsChildByType rules, by contrast,
                        // always carry a ChildKey, and that key equals the segment appended to the
                        // node's own id.
                        ParentNodeId = customFormsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };
            // No later statement reads customFormMetadata, so registering it is the only use of
            // the local.
            catalog.RegisterMetadata(customFormMetadata);

            // This is a form entry for the root. Its parent is given as the first constructor
            // argument rather than through MatchingRules. The same resource string is passed to
            // the constructor and also assigned to DisplayText. Its DefaultFormProgId repeats the
            // root's own default literal, so the root and this tab name the same form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(hierNodeMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                DisplayText = ApwnResources.BrowserInput,
                FormFilter = BrowserFormType.Input,
                Ordinal = 0,
                DefaultFormProgId = "MMHier.MMHier_Input",
            });

            // This is the Setup folder. Its DefaultFormProgId equals the prog id of the Stream
            // Class tab registered under it. That literal is written twice rather than read back
            // from one place, so renaming the form means editing both this initializer and the
            // Stream Class tab.
            var setupMetadata = new BrowserNodeMetadata(hierNodeMetadata.NodeId + ".Setup")
            {
                Ordinal = 10,
                IgnoreChildPaths = true,
                DisplayText = ApwnResources.BrowserSetup,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = "MMHier.MMHier_Strcla",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // This Always rule ties Setup to the root. Together with the id built from
                        // hierNodeMetadata.NodeId + ".Setup", it makes Setup a sibling of Custom
                        // Forms, Properties, Flowsheet and the other top-level folders.
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                }, 
                RelativeDataPath = @"Data.Setup"
            };

            // Setup is registered before its two tabs, Stream Class and Report Options, both of
            // which take setupMetadata.NodeId as their parent argument.
            catalog.RegisterMetadata(setupMetadata);

            // Unlike the bare codes used in CCPaths elsewhere, both entries here are dotted paths.
            // The first starts with one @parent prefix and the second with two. They are stored
            // unchanged as strings in the order written. Ordinal 0 puts this tab ahead of Report
            // Options at 1 under the same parent.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(setupMetadata.NodeId, "Stream Class", ApwnResources.BrowserStreamClass)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMHier.MMHier_Strcla",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                            "@parent.Stream-Class.Stream-Class.CC Nodes.MN3",
                            "@parent.@parent.Flowsheet.Def-Streams.CC Nodes.DEFS"
                        }
            });
            // No CCPaths are given, so this tab leaves the property at whatever value it holds
            // after construction. Its prog id is distinct from Setup's default, so this tab is not
            // what the folder's DefaultFormProgId points at.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(setupMetadata.NodeId, "Report Options", ApwnResources.BrowserReportOptions)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMHier.MMHier_Report",
                FormFilter = BrowserFormType.Input
            });

            // DefaultFormRelativePath "Specifications" is the same text as the RelativeDataPath of
            // the Specifications tab below, and DefaultFormProgId is the same prog id that tab
            // uses. These are separate literals, so renaming the tab's path or form means editing
            // both places. The folder's own RelativeDataPath is Data.Properties, the usual form
            // for a top-level folder.
            var propertiesMetadata = new BrowserNodeMetadata(hierNodeMetadata.NodeId + ".Properties")
            {
                DisplayText = ApwnResources.BrowserCalculationMethods,
                IgnoreChildPaths = true,
                DefaultFormProgId = @"MMPROP_SPEC.MMPROP_SPEC_INPUT",
                DefaultFormRelativePath = "Specifications",
                FormFilter = BrowserFormType.Mixed,
                Ordinal = 20,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // This is the standard Always rule to the root. Properties takes Ordinal
                        // 20, which sits between Setup at 10 and Flowsheet at 40 in the sequence
                        // of root children.
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                }, 
                RelativeDataPath = @"Data.Properties"
            };

            // Properties must exist before the Specifications tab and the Analysis folder, both of
            // which build on propertiesMetadata.NodeId.
            catalog.RegisterMetadata(propertiesMetadata);

            // Ordinal 0 under Properties puts this tab ahead of the Analysis folder at 9. Its
            // RelativeDataPath is relative to the folder's Data.Properties path, unlike the
            // Data.<segment> paths of the root's children.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(propertiesMetadata.NodeId, "Specifications", ApwnResources.BrowserSpecifications)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMPROP_SPEC.MMPROP_SPEC_INPUT",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Specifications"
            });
            // This folder holds the typed analysis nodes below. Its RelativeDataPath is
            // "Analysis", relative to its parent rather than starting with "Data.", which is the
            // pattern for folders nested under another folder. Its id is the Properties id +
            // ".Analysis", and each typed child then appends its own segment, so GENERIC ends up
            // at Properties id + ".Analysis.GENERIC".
            var analysisMetadata = new BrowserNodeMetadata(propertiesMetadata.NodeId + ".Analysis")
            {
                Ordinal = 9,
                DisplayText = ApwnResources.BrowserAnalysis,
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = propertiesMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultFormProgId = @"MMGENERIC.MMGENERIC_LIST2D",
                RelativeDataPath = @"Analysis"
            };

            // Analysis is registered before its five typed children, all of which read
            // analysisMetadata.NodeId for their id and their ParentNodeId.
            catalog.RegisterMetadata(analysisMetadata);


            // GENERIC is the first of five typed children of Analysis: GENERIC, MIXTURE,
            // PTENVELOPE, RESIDUE and TERDIAGRAM. Each writes its type name twice, once in the id
            // suffix and once as ChildKey, and this method keeps the two identical. Its four CC
            // codes are the longest list among the five analysis nodes.
            var genericMetadata = new BrowserNodeMetadata(analysisMetadata.NodeId + ".GENERIC")
            {
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // PerCxsChildByType with ChildKey "GENERIC" is how this node is picked out
                        // among the Analysis folder's children. The other four typed siblings
                        // differ from it only in the key and the matching id suffix.
                        ParentNodeId = analysisMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "GENERIC"
                    }
                },
                DefaultFormProgId = @"MMANALYSIS_GEN.MMANALYSIS_GEN_IN",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "STRM", "COMPVARY", "TABU", "BKOP" }
            };

            // The node has to be fully built before the next statement, which reads
            // DefaultFormProgId and CCPaths back from it.
            catalog.RegisterMetadata(genericMetadata);

            // This Input tab reads DefaultFormProgId and CCPaths back from genericMetadata.
            // Because that object initializer finished before the variable was assigned, the
            // values read are the ones set above. Editing GENERIC's prog id or code list therefore
            // changes this tab too, with no second literal to update.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(genericMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = genericMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = genericMetadata.CCPaths,
            });

            // MIXTURE uses the same layout as GENERIC with three CC codes, leaving out TABU. Its
            // Input tab below mirrors the node's prog id and CC list in the same way.
            var mixtureMetadata = new BrowserNodeMetadata(analysisMetadata.NodeId + ".MIXTURE")
            {
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // This rule uses ChildKey "MIXTURE", which equals the id suffix. Renaming
                        // the type means changing both strings in this block.
                        ParentNodeId = analysisMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "MIXTURE"
                    }
                },
                DefaultFormProgId = @"MMANALYSIS_MIX.MMANALYSIS_MIX_IN",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "STRM", "COMPVARY", "BKOP" }
            };

            catalog.RegisterMetadata(mixtureMetadata);

            // Since this tab reads from mixtureMetadata, editing the MIXTURE initializer is enough
            // to change both the node and its tab.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(mixtureMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = mixtureMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = mixtureMetadata.CCPaths,
            });

            // PTENVELOPE adds PlotwizardRules, which this node and the next two analysis nodes
            // carry while GENERIC and MIXTURE do not. ProgId = { ... } is a collection initializer
            // without new: it calls Add on the collection returned by the ProgId getter instead of
            // assigning one. ApwnPlotwizardRule must therefore already hold a non-null collection
            // there, or a NullReferenceException is thrown while this object is built.
            var petEnvMetadata = new BrowserNodeMetadata(analysisMetadata.NodeId + ".PTENVELOPE")
            {
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = analysisMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "PTENVELOPE"
                    }
                },
                DefaultFormProgId = @"MMANALYSIS_PTEN.MMANALYSIS_PTEN_IN",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "STRM", "ENVE", "BKOP" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    ContextPath = "",
                    ProgId =
                    {
                        @"WpfPLANALYSIS.RibbonPlotWizardMgr"
                    },
                    IsHierarchy = false
                }
            };

            // PTENVELOPE is registered before its Input tab, which reads four values from it,
            // PlotwizardRules among them.
            catalog.RegisterMetadata(petEnvMetadata);

            // This tab passes petEnvMetadata.PlotwizardRules on together with the prog id and CC
            // list. The rule is read from the node, so it is not built a second time for the tab.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(petEnvMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = petEnvMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = petEnvMetadata.CCPaths,
                PlotwizardRules = petEnvMetadata.PlotwizardRules
            });

            // RESIDUE repeats the PTENVELOPE shape with two CC codes. Its plot wizard rule is a
            // separate ApwnPlotwizardRule object built from the same literal values, so changing
            // the rule in one node leaves the others as written.
            var resMetadata = new BrowserNodeMetadata(analysisMetadata.NodeId + ".RESIDUE")
            {
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // This is the ByType rule for RESIDUE, again keyed by the same text as the
                        // id suffix.
                        ParentNodeId = analysisMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "RESIDUE"
                    }
                },
                DefaultFormProgId = @"MMANALYSIS_RES.MMANALYSIS_RES_IN",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "RESD", "BKOP" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    ContextPath = "",
                    ProgId =
                    {
                        @"WpfPLANALYSIS.RibbonPlotWizardMgr"
                    },
                    IsHierarchy = false
                }
            };

            // The node is registered before its tab reads prog id, CC list and plot rule back from
            // resMetadata.
            catalog.RegisterMetadata(resMetadata);

            // Like the other analysis Input tabs, this one takes all of its settings from the node
            // above rather than from its own literals.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(resMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = resMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = resMetadata.CCPaths,
                PlotwizardRules = resMetadata.PlotwizardRules
            });

            // TERDIAGRAM is the last typed child of Analysis. It uses two CC codes and its own
            // ApwnPlotwizardRule instance, which holds the same ProgId entry, ContextPath and
            // IsHierarchy value as the PTENVELOPE and RESIDUE rules.
            var terMetadata = new BrowserNodeMetadata(analysisMetadata.NodeId + ".TERDIAGRAM")
            {
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = analysisMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "TERDIAGRAM"
                    }
                },
                DefaultFormProgId = @"MMANALYSIS_TER.MMANALYSIS_TER_IN",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "TERN", "BKOP" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    ContextPath = "",
                    ProgId =
                    {
                        @"WpfPLANALYSIS.RibbonPlotWizardMgr"
                    },
                    IsHierarchy = false
                }
            };

            catalog.RegisterMetadata(terMetadata);

            // This tab carries over TERDIAGRAM's plot rule and CC list, closing the Analysis
            // subtree before the Flowsheet folder starts.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(terMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = terMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = terMetadata.CCPaths,
                PlotwizardRules = terMetadata.PlotwizardRules
            });

            // The Flowsheet folder's FormFilter is Input rather than Mixed. Its default form and
            // DefaultFormRelativePath point at the Section node below: the prog id is the same,
            // and "Section" equals that node's RelativeDataPath. Two subfolders hang off it,
            // Section at Ordinal 0 and Batch Process Plots at 1.
            var flowshMetadata = new BrowserNodeMetadata(hierNodeMetadata.NodeId + ".Flowsheet")
            {
                Ordinal = 40,
                IgnoreChildPaths = true,
                DisplayText = ApwnResources.BrowserFlowsheet,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = @"MMFlowshForm.MMFlowsh_ObjMan",
                DefaultFormRelativePath = "Section",
                RelativeDataPath = @"Data.Flowsheet",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // This is the Always rule to the root. Flowsheet's Ordinal 40 sits between
                        // Properties at 20 and Streams at 100.
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                }
            };

            // Flowsheet is registered before Section and Batch Process Plots, which both build
            // from flowshMetadata.NodeId.
            catalog.RegisterMetadata(flowshMetadata);

            // Section uses the same object-manager prog id as its parent Flowsheet and sets no
            // FormFilter, leaving that property at its value after construction. Its
            // RelativeDataPath "Section" is relative to Flowsheet's Data.Flowsheet.
            var sectionMetadata = new BrowserNodeMetadata(flowshMetadata.NodeId + ".Section")
            {
                DisplayText = ApwnResources.BrowserSection,
                Ordinal = 0,
                DefaultFormProgId = @"MMFlowshForm.MMFlowsh_ObjMan",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowshMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Section"
            };

            catalog.RegisterMetadata(sectionMetadata);

            // This is the per-section leaf. It uses a different prog id, ending _Input, from the
            // folder's object-manager form. It is registered inline without a variable because
            // nothing later refers to its NodeId.
            catalog.RegisterMetadata(new BrowserNodeMetadata(sectionMetadata.NodeId + ".Child")
            {
                DefaultFormProgId = @"MMFlowshForm.MMFlowsh_Input",
                IgnoreChildPaths = true,
                IsLeaf = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = sectionMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            });

            // Batch Process Plots is built as BatchProcessMetadata rather than plain
            // BrowserNodeMetadata. The same type is used for Unit Procedures and Batch-Options.
            // The other three Convergence children and several Flowsheeting Options folders use
            // NonBatchProcessMetadata instead.
            var batchProcessMetadata = new BatchProcessMetadata(flowshMetadata.NodeId + ".Batch Process Plots")
            {
                DisplayText = ApwnResources.BrowserBatchProcessPlots,
                Ordinal = 1,
                DefaultFormProgId = "MMGeneric.BatchProcessPlots_ObjManager",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowshMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                FormFilter = BrowserFormType.Mixed,
                RelativeDataPath = "Batch Process Plots"
            };

            // This folder is registered before its leaf child, which reads
            // batchProcessMetadata.NodeId.
            catalog.RegisterMetadata(batchProcessMetadata);

            // This is the leaf child built as BatchProcessPlotMetadata. Like the other leaves in
            // this method, it has no form entries registered under it.
            var batchProcessPlotMetadata = new BatchProcessPlotMetadata(batchProcessMetadata.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                IsLeaf = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = batchProcessMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };

            catalog.RegisterMetadata(batchProcessPlotMetadata);

            // Streams sets IgnoreChildPaths explicitly to false, as do Blocks, Sensors and
            // Controllers, whereas most other folders here set it true. No child metadata is
            // registered under Streams, Blocks, Sensors or Controllers in this method.
            var streamsMetadata = new BrowserNodeMetadata(hierNodeMetadata.NodeId + ".Streams")
            {
                Ordinal = 100,
                DisplayText = ApwnResources.BrowserStreams,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = false,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Data.Streams"
            };

            catalog.RegisterMetadata(streamsMetadata);

            // Blocks follows the Streams settings exactly apart from id, resource, Ordinal and
            // data path. Its Ordinal of 120 puts it between Streams at 100 and Sensors at 125 in
            // the root's numeric sequence.
            var blocksMetadata = new BrowserNodeMetadata(hierNodeMetadata.NodeId + ".Blocks")
            {
                Ordinal = 120,
                DisplayText = ApwnResources.BrowserBlocks,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = false,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Data.Blocks"
            };

            catalog.RegisterMetadata(blocksMetadata);

            // Sensors is built as BrowserSensorNodeMetadata. Its initializer otherwise matches
            // Streams and Blocks, including the shared generic list prog id and Mixed filter.
            var sensorsMetadata = new BrowserSensorNodeMetadata(hierNodeMetadata.NodeId + ".Sensors")
            {
                Ordinal = 125,
                DisplayText = ApwnResources.BrowserSensors,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = false,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Data.Sensors"
            };

            catalog.RegisterMetadata(sensorsMetadata);

            // Controllers is built as BrowserControllerNodeMetadata, whose constructor takes a
            // second argument, true, beside the id. The initializer matches the Sensors folder
            // apart from names, Ordinal and data path.
            var controllersMetadata = new BrowserControllerNodeMetadata(hierNodeMetadata.NodeId + ".Controllers", true)
            {
                Ordinal = 130,
                DisplayText = ApwnResources.BrowserControllers,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = false,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Data.Controllers"
            };

            catalog.RegisterMetadata(controllersMetadata);

            // Unit Procedures is a BatchProcessMetadata folder with AddChildSilently set. Its
            // child, the Operations folder and the Operations child set the same flag. Its Always
            // rule is the only Always rule in this method that also gives a ChildKey, and that key
            // is the same text as the id segment.
            var unitProcsMetadata = new BatchProcessMetadata(hierNodeMetadata.NodeId + ".Unit Procedures")
            {
                Ordinal = 135,
                DefaultFormProgId = @"OperatingSteps.MMOperatingSteps_ObjMan",
                DisplayText = ApwnResources.BrowserUnitProcedures,
                FormFilter = BrowserFormType.Input,
                AddChildSilently = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                        ChildKey = "Unit Procedures",
                    }
                },
                RelativeDataPath = @"Data.Unit Procedures"
            };

            // Unit Procedures is registered before the per-procedure node, which reads
            // unitProcsMetadata.NodeId.
            catalog.RegisterMetadata(unitProcsMetadata);

            // This is the per-procedure node. Its DefaultFormRelativePath "Subobjects.Operations"
            // equals the RelativeDataPath of the Operations folder registered next, and its prog
            // id is the steps manager that Operations also uses. Renaming the Operations path
            // means editing both literals.
            var unitProcsChildMetadata = new BrowserNodeMetadata(unitProcsMetadata.NodeId + ".Child")
            {
                Ordinal = 1,
                DefaultFormProgId = @"OperatingSteps.MMOperatingSteps_StepsManager",
                DefaultFormRelativePath = @"Subobjects.Operations",
                IgnoreChildPaths = true,
                AddChildSilently = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = unitProcsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };
            // The per-procedure node has to be registered first because the Operations folder's
            // rule names unitProcsChildMetadata.NodeId.
            catalog.RegisterMetadata(unitProcsChildMetadata);

            // Operations is reached through an Always rule naming the per-procedure node, so one
            // Operations folder sits under each procedure. It carries five STEPSPC codes. The step
            // child after it repeats the same five in a separate collection literal.
            var operationsMetadata = new BrowserNodeMetadata(unitProcsChildMetadata.NodeId + ".Operations")
            {
                DisplayText = ApwnResources.BrowserSteps,
                DefaultFormProgId = "OperatingSteps.MMOperatingSteps_StepsManager",
                RelativeDataPath = "Subobjects.Operations",
                AddChildSilently = true,
                CCPaths = new Collection<string>
                            {
                                "STEPSPC1", "STEPSPC2", "STEPSPC3", "STEPSPC4", "STEPSPC5"
                            },
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = unitProcsChildMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                }
            };
            // Operations is registered before its step child, whose PerCxsChild rule points at
            // operationsMetadata.NodeId.
            catalog.RegisterMetadata(operationsMetadata);

            // This is the step leaf beneath Operations. Its CCPaths is a new collection with the
            // same five codes rather than a read of operationsMetadata.CCPaths, so the two lists
            // are edited separately and can drift apart.
            catalog.RegisterMetadata(new BrowserNodeMetadata(operationsMetadata.NodeId + ".Child")
            {
                Ordinal = 1,
                DefaultFormProgId = "OperatingSteps.MMOperatingSteps_Steps",
                IgnoreChildPaths = true,
                AddChildSilently = true,
                IsLeaf = true,
                CCPaths = new Collection<string>
                            {
                                "STEPSPC1", "STEPSPC2", "STEPSPC3", "STEPSPC4", "STEPSPC5"
                            },
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = operationsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            });

            // The Convergence folder's DefaultFormRelativePath names the EO-Conv-Options child,
            // and its prog id and three CC codes match that child's. The SOLVE, HOMPAR and HOMOPT
            // list is written three times, here, on EO-Conv-Options and on Batch-Options. Four
            // subfolders follow, EO-Conv-Options, Batch-Options, Convergence and Sequence, at
            // Ordinals 1, 10, 40 and 45.
            var convergenceMetadata = new BrowserNodeMetadata(hierNodeMetadata.NodeId + ".Convergence")
            {
                Ordinal = 150,
                DisplayText = ApwnResources.BrowserConvergence,
                IgnoreChildPaths = true,
                DefaultFormProgId = @"MMEOConv.MMEOConv_SimIni",
                DefaultFormRelativePath = @"EO-Conv-Options",
                CCPaths = new Collection<string>
                {
                    "SOLVE","HOMPAR","HOMOPT"
                },
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                RelativeDataPath = @"Data.Convergence"
            };
            // Convergence is registered before any of its four subfolders, all of which take
            // convergenceMetadata.NodeId as their parent.
            catalog.RegisterMetadata(convergenceMetadata);

            // EO-Conv-Options is a NonBatchProcessMetadata child with nine form tabs registered
            // right after it, at Ordinals 0 to 8. The first tab reads its prog id and CCPaths from
            // this node. The other eight each name their own form and give no CCPaths.
            var eoconvMetadata = new NonBatchProcessMetadata(convergenceMetadata.NodeId + @".EO-Conv-Options")
            {
                IgnoreChildPaths = true,
                DisplayText = ApwnResources.BrowserEOConvOptions,
                Ordinal = 1,
                DefaultFormProgId = @"MMEOConv.MMEOConv_SimIni",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                {
                    "SOLVE","HOMPAR","HOMOPT"
                },
                RelativeDataPath = @"EO-Conv-Options",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = convergenceMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                }
            };
            catalog.RegisterMetadata(eoconvMetadata);

            // The Setup tab reads DefaultFormProgId and CCPaths from eoconvMetadata, so it stays
            // in step with the folder's defaults. DisplayText repeats the resource that is also
            // passed to the constructor.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoconvMetadata.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                DisplayText = ApwnResources.BrowserSetup,
                Ordinal = 0,
                DefaultFormProgId = eoconvMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = eoconvMetadata.CCPaths,
            });

            // The solver tabs come in Basic and Adv pairs for DMO, LSSQP, NSOLVE and XSLP. Each
            // pair sits on consecutive Ordinals, 1–2, 3–4, 5–6 and 7–8, and each tab names its own
            // prog id.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoconvMetadata.NodeId, "DMO Basic", ApwnResources.BrowserDMOBasic)
            {
                DisplayText = ApwnResources.BrowserDMOBasic,
                FormFilter = BrowserFormType.Input,
                Ordinal = 1,
                DefaultFormProgId = @"MMEOConv.MMEOConv_DMOBas"
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoconvMetadata.NodeId, "DMO Adv", ApwnResources.BrowserDMOAdv)
            {
                DisplayText = ApwnResources.BrowserDMOAdv,
                Ordinal = 2,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = @"MMEOConv.MMEOConv_DMOAdv"
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoconvMetadata.NodeId, "LSSQP Basic", ApwnResources.BrowserLSSQPBasic)
            {
                DisplayText = ApwnResources.BrowserLSSQPBasic,
                FormFilter = BrowserFormType.Input,
                Ordinal = 3,
                DefaultFormProgId = @"MMEOConv.MMEOConv_LSSBas"
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoconvMetadata.NodeId, "LSSQP Adv", ApwnResources.BrowserLSSQPAdv)
            {
                DisplayText = ApwnResources.BrowserLSSQPAdv,
                FormFilter = BrowserFormType.Input,
                Ordinal = 4,
                DefaultFormProgId = @"MMEOConv.MMEOConv_LSSAdv"
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoconvMetadata.NodeId, "NSOLVE Basic", ApwnResources.BrowserNSOLVEBasic)
            {
                DisplayText = ApwnResources.BrowserNSOLVEBasic,
                FormFilter = BrowserFormType.Input,
                Ordinal = 5,
                DefaultFormProgId = @"MMEOConv.MMEOConv_NSLBas"
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoconvMetadata.NodeId, "NSOLVE Adv", ApwnResources.BrowserNSOLVEAdv)
            {
                DisplayText = ApwnResources.BrowserNSOLVEAdv,
                FormFilter = BrowserFormType.Input,
                Ordinal = 6,
                DefaultFormProgId = @"MMEOConv.MMEOConv_NSLAdv"
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoconvMetadata.NodeId, "XSLP Basic", ApwnResources.BrowserXSLPBasic)
            {
                DisplayText = ApwnResources.BrowserXSLPBasic,
                FormFilter = BrowserFormType.Input,
                Ordinal = 7,
                DefaultFormProgId = @"MMEOConv.MMEOConv_XSLBas"
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoconvMetadata.NodeId, "XSLP Adv", ApwnResources.BrowserXSLPAdv)
            {
                DisplayText = ApwnResources.BrowserXSLPAdv,
                FormFilter = BrowserFormType.Input,
                Ordinal = 8,
                DefaultFormProgId = @"MMEOConv.MMEOConv_XSLAdv"
            });

            // Batch-Options is a BatchProcessMetadata folder. It is the only node here whose
            // Results tab reads DefaultResultsFormProgId back from the node. Its three tabs use
            // Ordinals 3, 6 and 8, leaving gaps between them.
            var batchOptionsMetadata = new BatchProcessMetadata(convergenceMetadata.NodeId + ".Batch-Options")
            {
                IgnoreChildPaths = true,
                DisplayText = ApwnResources.Browser_BatchOptions,
                Ordinal = 10,
                RelativeDataPath = "Batch-Options",
                DefaultFormProgId = "MMBatchOptions.MMBatchOptions_Setup",
                DefaultResultsFormProgId = "MMBatchOptions.MMBatchOptions_Results",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                {
                    "SOLVE","HOMPAR","HOMOPT"
                },
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // This Always rule hangs Batch-Options off Convergence. Its Ordinal of 10
                        // puts it after EO-Conv-Options at 1 and before the Convergence subfolder
                        // at 40.
                        ParentNodeId = convergenceMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                }
            };
            // Batch-Options has to be registered first because its Results tab reads
            // batchOptionsMetadata.DefaultResultsFormProgId.
            catalog.RegisterMetadata(batchOptionsMetadata);

            // The Setup tab repeats the folder's DefaultFormProgId as a literal instead of reading
            // it back, so the two strings have to be kept equal by hand.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(batchOptionsMetadata.NodeId, "Setup", ApwnResources.Browser_BatchOptions_Setup)
            {
                Ordinal = 3,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMBatchOptions.MMBatchOptions_Setup"
            });

            // The Sequential Modular tab uses Ordinal 6 and a prog id of its own. No CCPaths are
            // set on any of the Batch-Options tabs.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(batchOptionsMetadata.NodeId, "Sequential Modular", ApwnResources.Browser_BatchOptions_SequentialModular)
            {
                Ordinal = 6,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMBatchOptions.MMBatchOptions_SequentialModular"
            });

            // FormFilter is Results, and the prog id is taken from
            // batchOptionsMetadata.DefaultResultsFormProgId as set in the initializer above, so
            // changing that one literal updates both places.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(batchOptionsMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 8,
                FormFilter = BrowserFormType.Results,
                DefaultFormProgId = batchOptionsMetadata.DefaultResultsFormProgId
            });


            // This folder holds the typed convergence-method nodes. Eight PerCxsChildByType
            // children follow: BROYDEN, SQP, BOBYQA, COMPLEX, DIRECT, NEWTON, SECANT and WEGSTEIN.
            // Each has an Input tab at Ordinal 0 and a Results tab at 1. Its id appends
            // ".Convergence" to an id that was itself built by appending ".Convergence" to the
            // root.
            var convergenceFormMetadata = new NonBatchProcessMetadata(convergenceMetadata.NodeId + ".Convergence")
            {
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                Ordinal = 40,
                DisplayText = ApwnResources.BrowserConvergence,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = convergenceMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                DefaultResultsFormProgId = "",
                RelativeDataPath = @"Convergence"
            };

            // The folder is registered before the eight method nodes, which all read
            // convergenceFormMetadata.NodeId.
            catalog.RegisterMetadata(convergenceFormMetadata);

            // Each method node sets DefaultFormProgId and DefaultResultsFormProgId. Its two tabs
            // below repeat those prog ids as literals instead of reading them back, so each prog
            // id is written twice per method and both copies must change together.
            var broydenMetadata = new BrowserNodeMetadata(convergenceFormMetadata.NodeId + ".BROYDEN")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = convergenceFormMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "BROYDEN"
                            }
                        },
                        DefaultFormProgId = "MMBroyden.MMBroyden_Input",
                        FormFilter = BrowserFormType.Mixed,
                        DefaultResultsFormProgId = "MMBroyden.MMBroyden_Result"
                    };
            catalog.RegisterMetadata(broydenMetadata);

            // CC lists differ per method. BROYDEN uses MAIN, SPEC, TEAR1 and PAR1, while NEWTON
            // further down uses TEAR2 where BROYDEN has TEAR1.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(broydenMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMBroyden.MMBroyden_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "MAIN","SPEC","TEAR1","PAR1" }
            });

            // The Results tab uses the same literal as broydenMetadata.DefaultResultsFormProgId
            // and sets no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(broydenMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMBroyden.MMBroyden_Result",
                FormFilter = BrowserFormType.Results
            });

            // SQP follows the same node-plus-two-tabs layout. Its Input tab carries the longest CC
            // list among the convergence methods, with six codes.
            var sqpMetadata = new BrowserNodeMetadata(convergenceFormMetadata.NodeId + ".SQP")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = convergenceFormMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "SQP"
                            }
                        },
                        DefaultFormProgId = "MMSqp.MMSqp_Input",
                        FormFilter = BrowserFormType.Mixed,
                        DefaultResultsFormProgId = "MMSqp.MMSqp_Result"
                    };
            catalog.RegisterMetadata(sqpMetadata);

            // MAIN opens the CC list here as it does for BROYDEN, DIRECT, NEWTON, SECANT and
            // WEGSTEIN. BOBYQA and COMPLEX use ROOT instead.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sqpMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMSqp.MMSqp_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "MAIN","STEP","STPM","BIEG","TEAR","PARM" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sqpMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMSqp.MMSqp_Result",
                FormFilter = BrowserFormType.Results
            });

            // BOBYQA and COMPLEX both give their Input tab the single code ROOT, the same code the
            // Sequence folder carries.
            var bobyqaMetadata = new BrowserNodeMetadata(convergenceFormMetadata.NodeId + ".BOBYQA")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = convergenceFormMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "BOBYQA"
                            }
                        },
                        DefaultFormProgId = "MMBobyqa.MMBobyqa_Input",
                        FormFilter = BrowserFormType.Mixed,
                        DefaultResultsFormProgId = "MMBobyqa.MMBobyqa_Result"
                    };
            catalog.RegisterMetadata(bobyqaMetadata);


            catalog.RegisterMetadata(new BrowserFormNodeMetadata(bobyqaMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMBobyqa.MMBobyqa_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "ROOT" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(bobyqaMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMBobyqa.MMBobyqa_Result",
                FormFilter = BrowserFormType.Results
            });

            // COMPLEX is laid out the same as BOBYQA: one ROOT code on the Input tab and a result
            // form of its own.
            var complexMetadata = new BrowserNodeMetadata(convergenceFormMetadata.NodeId + ".COMPLEX")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = convergenceFormMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "COMPLEX"
                            }
                        },
                        DefaultFormProgId = "MMComplex.MMComplex_Input",
                        FormFilter = BrowserFormType.Mixed,
                        DefaultResultsFormProgId = "MMComplex.MMComplex_Result"
                    };
            catalog.RegisterMetadata(complexMetadata);


            catalog.RegisterMetadata(new BrowserFormNodeMetadata(complexMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMComplex.MMComplex_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "ROOT" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(complexMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMComplex.MMComplex_Result",
                FormFilter = BrowserFormType.Results
            });

            // DIRECT's Input tab lists MAIN, TEAR and TVAR. WEGSTEIN below uses those three plus
            // PARA.
            var directMetadata = new BrowserNodeMetadata(convergenceFormMetadata.NodeId + ".DIRECT")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = convergenceFormMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "DIRECT"
                            }
                        },
                        DefaultFormProgId = "MMDirect.MMDirect_Input",
                        FormFilter = BrowserFormType.Mixed,
                        DefaultResultsFormProgId = "MMDirect.MMDirect_Result"
                    };
            catalog.RegisterMetadata(directMetadata);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(directMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMDirect.MMDirect_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "MAIN","TEAR","TVAR" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(directMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMDirect.MMDirect_Result",
                FormFilter = BrowserFormType.Results
            });

            //newton
            var newtonMetadata = new BrowserNodeMetadata(convergenceFormMetadata.NodeId + ".NEWTON")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = convergenceFormMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "NEWTON"
                            }
                        },
                        DefaultFormProgId = "MMNewton.MMNewton_Input",
                        FormFilter = BrowserFormType.Mixed,
                        DefaultResultsFormProgId = "MMNewton.MMNewton_Result"
                    };
            // NEWTON is registered before its two tabs, keeping the parent-first order used by
            // every method node.
            catalog.RegisterMetadata(newtonMetadata);

            // NEWTON's list differs from BROYDEN's only in TEAR2 replacing TEAR1.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(newtonMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMNewton.MMNewton_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "MAIN","SPEC","TEAR2","PAR1" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(newtonMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMNewton.MMNewton_Result",
                FormFilter = BrowserFormType.Results
            });


            // SECANT's Input tab gives only MAIN, the shortest list apart from the single-ROOT
            // lists of BOBYQA and COMPLEX.
            var secantMetadata = new BrowserNodeMetadata(convergenceFormMetadata.NodeId + ".SECANT")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = convergenceFormMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "SECANT"
                            }
                        },
                        DefaultFormProgId = "MMSecant.MMSecant_Input",
                        FormFilter = BrowserFormType.Mixed,
                        DefaultResultsFormProgId = "MMSecant.MMSecant_Result"
                    };
            catalog.RegisterMetadata(secantMetadata);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(secantMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMSecant.MMSecant_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "MAIN" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(secantMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMSecant.MMSecant_Result",
                FormFilter = BrowserFormType.Results
            });

            //WEGSTEIN
            var wegsteinMetadata = new BrowserNodeMetadata(convergenceFormMetadata.NodeId + ".WEGSTEIN")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = convergenceFormMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "WEGSTEIN"
                            }
                        },
                        DefaultFormProgId = "MMWegstein.MMWegstein_Input",
                        FormFilter = BrowserFormType.Mixed,
                        DefaultResultsFormProgId = "MMWegstein.MMWegstein_Result"
                    };
            // WEGSTEIN is the last method node under the Convergence subfolder. Its tabs follow
            // the Input 0 and Results 1 pattern.
            catalog.RegisterMetadata(wegsteinMetadata);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wegsteinMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMWegstein.MMWegstein_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "MAIN","TEAR","TVAR","PARA" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wegsteinMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMWegstein.MMWegstein_Result",
                FormFilter = BrowserFormType.Results
            });

            // sequence
            var seqFormMetadata = new NonBatchProcessMetadata(convergenceMetadata.NodeId + ".Sequence")
            {
                Ordinal = 45,
                DisplayText = ApwnResources.BrowserSequence,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // This Always rule puts Sequence under the Convergence folder rather than
                        // under the Convergence subfolder, making it a sibling of EO-Conv-Options
                        // with Ordinal 45, the highest of the four.
                        ParentNodeId = convergenceMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                CCPaths = new Collection<string> { "ROOT" },
                RelativeDataPath = @"Sequence"
            };
            // Sequence is registered before its per-item child, which reaches it through
            // seqFormMetadata.NodeId.
            catalog.RegisterMetadata(seqFormMetadata);

            // This is the per-sequence child with its own input prog id. Unlike the Section or
            // Transfer children it is not marked IsLeaf, though no tabs are registered under it in
            // this method.
            catalog.RegisterMetadata(new BrowserNodeMetadata(seqFormMetadata.NodeId + @".Child")
                {
                    DefaultFormProgId = @"MMSequence.MMSequence_Input",
                    FormFilter = BrowserFormType.Input,
                    IgnoreChildPaths = true,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = seqFormMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
                });

            // The Flowsheeting Options folder's DefaultFormRelativePath "Design-Spec" equals the
            // Design-Spec folder's RelativeDataPath. It parents Design-Spec, Calculator, Transfer,
            // Stream-Lib, Balance, Measurement, Pres-Relief and Add-Input. Of these, Stream-Lib
            // and Add-Input are form entries rather than folders.
            var flowShOptionsId = new BrowserNodeMetadata(hierNodeMetadata.NodeId + ".Flowsheeting Options")
            {
                Ordinal = 180,
                DisplayText = ApwnResources.BrowserFlowsheetingOptions,
                IgnoreChildPaths = true,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                DefaultFormRelativePath = "Design-Spec",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                RelativeDataPath = @"Data.Flowsheeting Options"
            };

            // The folder is registered before its eight children, all of which take
            // flowShOptionsId.NodeId as their parent.
            catalog.RegisterMetadata(flowShOptionsId);

            // Design-Spec sets no Ordinal. Its seven CC codes are set on the folder and read by
            // the child's Input tab, not by the child node itself, which sets no CCPaths. Its
            // DefaultResultsFormProgId is the same literal the child's Results tab uses.
            var designSpecMetadata = new NonBatchProcessMetadata(flowShOptionsId.NodeId + ".Design-Spec")
            {
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                DisplayText = ApwnResources.BrowserDesignSpec,
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowShOptionsId.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                CCPaths = new Collection<string>
                {
                    "EXECUTE","DEF1","DEF2","SPEC","VARY1","DECL","LEGAL"
                },
                DefaultResultsFormProgId = @"MMDesignSpec.MMDesignSpe_Result",
                RelativeDataPath = @"Design-Spec"
            };

            catalog.RegisterMetadata(designSpecMetadata);

            // This is the per-spec node, with DisplayText set to the literal "{id}" rather than a
            // resource. Five tabs follow at Ordinals 0 to 4: Input, Results, EO Variables, EO
            // Input and Model Summary.
            var designSpecChildMetadata = new BrowserNodeMetadata(designSpecMetadata.NodeId + ".Child") 
            {
                DisplayText = "{id}",
                DefaultFormProgId = @"MMDesignSpec.MMDesignSpe_Input",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = designSpecMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = true
            };
            catalog.RegisterMetadata(designSpecChildMetadata);

            // CCPaths comes from the Design-Spec folder, the grandparent of this tab, not from
            // designSpecChildMetadata. Editing the folder's seven codes therefore changes what
            // this tab receives.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecChildMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMDesignSpec.MMDesignSpe_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = designSpecMetadata.CCPaths
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecChildMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMDesignSpec.MMDesignSpe_Result",
                FormFilter = BrowserFormType.Results
            });

            // IsEOForm is set on the EO Variables tabs of Design-Spec, Calculator, Measurement and
            // EO Configuration. All four name the EOTab form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecChildMetadata.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMFORMSVCLib.EOTab",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            // EO Input carries the single IVSPEC code. The Calculator and Measurement EO Input
            // tabs repeat it in collections of their own.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecChildMetadata.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                            {
                                "IVSPEC"
                            }
            });

            // The four extra parameters go into a Dictionary<string, object>. MMHelpCode is stored
            // as a boxed int while the other three values are strings, so a reader has to cast
            // each value to the right type. The dictionary uses the default string comparer, so
            // its keys are case-sensitive.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecChildMetadata.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 4,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>()
                {
                    {"SGType", "Block"},
                    {"XMLObjFilter", "UnitOpt"},
                    {"MMHelpCode", 287},
                    {"MMHelpFile", "userguide3.chm"}
                }
            });

            // The Calculator folder sets a results prog id but no CCPaths of its own. Its child
            // carries ten CC codes, from DECL through FLSP.
            var calcMetadata = new BrowserNodeMetadata(flowShOptionsId.NodeId + ".Calculator")
            {
                DisplayText = ApwnResources.BrowserCalculator,
                Ordinal = 1,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowShOptionsId.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                DefaultResultsFormProgId = @"MMCalcul.MMCalcul_Result",
                FormFilter = BrowserFormType.Mixed,
                RelativeDataPath = @"Calculator"
            };
            catalog.RegisterMetadata(calcMetadata);

            // This is the per-calculator node. The Input tab reads its CCPaths and StatusPanes,
            // and the Block Options tab reads its StatusPanes. StatusPanes is not assigned in this
            // initializer, so the tabs receive whatever value calcChildMetadata holds after
            // construction.
            var calcChildMetadata = new BrowserNodeMetadata(calcMetadata.NodeId + ".Child")
            {
                DefaultFormProgId = @"MMCalcul.MMCalcul_Input",
                CCPaths = new Collection<string>
                {
                    "DECL","DEF1","DEF2","FORT","SEQ1","SEQ2","SEQ3","SEQ4","TVAR","FLSP"
                },
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = calcMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };
            catalog.RegisterMetadata(calcChildMetadata);

            // The Input tab takes the ten codes from the child node, so that list lives in one
            // place.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calcChildMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = @"MMCalcul.MMCalcul_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = calcChildMetadata.CCPaths,
                StatusPanes = calcChildMetadata.StatusPanes
            });


            // The Block Options tab has its own three codes. BKOP and GENBLKOP also appear on the
            // Pres-Relief Block Options tab, which has BKOPNP where this tab has SMSPEC.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calcChildMetadata.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 1,
                DefaultFormProgId = @"MMCalcul.MMCalcul_Blocko",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                            {
                                "BKOP","GENBLKOP","SMSPEC"
                            },
                StatusPanes = calcChildMetadata.StatusPanes
            });

            // The Results prog id is the same literal as the Calculator folder's
            // DefaultResultsFormProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calcChildMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 2,
                DefaultFormProgId = @"MMCalcul.MMCalcul_Result",
                FormFilter = BrowserFormType.Results
            });

            // The EO tabs sit at Ordinals 3 and 4, after Input, Block Options and Results.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calcChildMetadata.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMFORMSVCLib.EOTab",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calcChildMetadata.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 4,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                            {
                                "IVSPEC"
                            }
            });

            // The Transfer folder has an Input filter and no results prog id. Its only child is a
            // leaf registered inline.
            var transferMetadata = new BrowserNodeMetadata(flowShOptionsId.NodeId + ".Transfer")
            {
                DisplayText = ApwnResources.BrowserTransfer,
                Ordinal = 2,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowShOptionsId.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = @"Transfer"
            };

            catalog.RegisterMetadata(transferMetadata);

            // This is the leaf per-transfer node. Like the Section child, it is registered without
            // a variable because nothing later refers to its NodeId.
            catalog.RegisterMetadata(
            new BrowserNodeMetadata(transferMetadata.NodeId + ".Child") 
            {
                DefaultFormProgId = @"MMTransfer.MMTransfer_Input",
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Input,
                IsLeaf = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = transferMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            });

            // Stream-Lib is a form entry of type NonBatchProcessFormNodeMetadata, attached by
            // passing flowShOptionsId.NodeId to the constructor. It also sets RelativeDataPath,
            // which most form entries in this method leave out.
            var streamLibMetadata = new NonBatchProcessFormNodeMetadata(flowShOptionsId.NodeId, "Stream-Lib", ApwnResources.BrowserStreamLibrary)
            {
                DisplayText = ApwnResources.BrowserStreamLibrary,
                Ordinal = 3,
                DefaultFormProgId = @"MMStreamLib.MMStreamLib_Input",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = @"Stream-Lib"
            };

            catalog.RegisterMetadata(streamLibMetadata);


            // Balance is a NonBatchProcessMetadata folder with a results prog id. Its child's six
            // CC codes feed the Setup tab.
            var balanceMetadata = new NonBatchProcessMetadata(flowShOptionsId.NodeId + ".Balance")
            {
                DisplayText = ApwnResources.BrowserBalance,
                Ordinal = 4,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowShOptionsId.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultResultsFormProgId = @"MMBalance.MMBalanc_Result",
                RelativeDataPath = @"Balance"
            };

            catalog.RegisterMetadata(balanceMetadata);

            // This is the per-balance node. Its CCPaths is read by the Setup tab, while Advanced
            // declares WHEN and FLSP separately.
            var balanceChildMetadata = new BrowserNodeMetadata(balanceMetadata.NodeId + ".Child")
                    {
                        DefaultFormProgId = @"MMBalance.MMBalanc_Input",
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = new Collection<string>()
                                    {
                                        "MBAL","EBAL","SPEC","EQUN","MN1","MUST"
                                    },
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = balanceMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                            }
                        }
                    };
            catalog.RegisterMetadata(balanceChildMetadata);

            // None of the three Balance tabs sets an Ordinal, unlike the tabs of the other
            // per-item nodes under Flowsheeting Options. Setup reads the child's CC list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(balanceChildMetadata.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                DefaultFormProgId = @"MMBalance.MMBalanc_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = balanceChildMetadata.CCPaths
            });

            // FLSP on the Advanced tab is also one of the Calculator child's codes.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(balanceChildMetadata.NodeId, "Advanced", ApwnResources.BrowserAdvanced)
            {
                DefaultFormProgId = @"MMBalance.MMBalanc_Advanc",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                            {
                                "WHEN", "FLSP"
                            }
            });

            // The Results prog id equals the Balance folder's DefaultResultsFormProgId literal.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(balanceChildMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                DefaultFormProgId = @"MMBalance.MMBalanc_Result",
                FormFilter = BrowserFormType.Results
            });

            // The Measurement folder carries NAME and OPTI on the folder itself. The child's Input
            // tab reads CCPaths and StatusPanes from this folder rather than from the child.
            var msrMetadata = new NonBatchProcessMetadata(flowShOptionsId.NodeId + ".Measurement")
            {
                DisplayText = ApwnResources.BrowserMeasurement,
                Ordinal = 5,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowShOptionsId.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths = new Collection<string>()
                {
                    "NAME","OPTI"
                },
                RelativeDataPath = @"Measurement"
            };

            catalog.RegisterMetadata(msrMetadata);

            // This is the per-measurement node. It sets no FormFilter and no CCPaths of its own,
            // and four tabs are registered under it.
            var msrChildMetadata = new BrowserNodeMetadata(msrMetadata.NodeId + ".Child")
                    {
                        DefaultFormProgId = @"MMMeasur.MMMeasur_Input",
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = msrMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                            }
                        }
                    };
            catalog.RegisterMetadata(msrChildMetadata);

            // This tab reads CCPaths and StatusPanes from msrMetadata, the grandparent folder.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(msrChildMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = @"MMMeasur.MMMeasur_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = msrMetadata.CCPaths,
                StatusPanes = msrMetadata.StatusPanes
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(msrChildMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = @"MMMeasur.MMMeasur_Result",
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(msrChildMetadata.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMFORMSVCLib.EOTab",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(msrChildMetadata.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 52,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                            {
                                "IVSPEC"
                            }
            });

            // The Pres-Relief child registers ten tabs, Setup through Dynamic Results, at Ordinals
            // 0 to 9. The last two use the Results filter.
            var pressReliefMetadata = new NonBatchProcessMetadata(flowShOptionsId.NodeId + ".Pres-Relief")
            {
                DisplayText = ApwnResources.BrowserPresRelief,
                Ordinal = 6,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowShOptionsId.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultResultsFormProgId = @"MMPresRelief.MMPresRelief_Result",
                FormFilter = BrowserFormType.Mixed,
                RelativeDataPath = @"Pres-Relief"
            };

            catalog.RegisterMetadata(pressReliefMetadata);

            // This is the per-item Pres-Relief node. Its fourteen-code CC list is read back by the
            // Setup tab. The other input tabs declare lists of their own, except Convergence,
            // which gives none.
            var pressReliefChildMetadata = new BrowserNodeMetadata(pressReliefMetadata.NodeId + ".Child")
                    {
                        DefaultFormProgId = @"MMPresRelief.MMPresRelief_Setup",
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = new Collection<string>() {"EXDISPR", "EXESTFL", "EXSCEN", "EXMAXPR", "EXSTRTPVF", "EXTPLOSS",
                                    "EXVESCOMP", "EXVESTPVF", "EXSTRCOMP", "CONRXN", "CONVFRA1", "CONVFRA2", "BKOPNP", "COND"},
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = pressReliefMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                            }
                        }
                    };
            catalog.RegisterMetadata(pressReliefChildMetadata);

            // Setup reads the child's fourteen codes instead of repeating them.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pressReliefChildMetadata.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                Ordinal = 0,
                DefaultFormProgId = @"MMPresRelief.MMPresRelief_Setup",
                FormFilter = BrowserFormType.Input,
                CCPaths = pressReliefChildMetadata.CCPaths
            });

            // Relief Device has its own fourteen codes, written out in full here.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pressReliefChildMetadata.NodeId, "Relief Device", ApwnResources.BrowserReliefDevice)
            {
                Ordinal = 1,
                DefaultFormProgId = @"MMPresRelief.MMPresRelief_Relief",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>() {"EXPSVSER", "EXERVSETP", "EXERVSPEC", "EXERVSTY", "EXPSDSETP", "EXPSDLD",
                                    "EXPSDSPEC", "EXPSDSTY", "EXPSVSPEC", "EXPSVSETP", "EXPSVSPEC2", "EXDEVPIPE", "CONVALVR",
                                    "EXVESNECK"}
            });

            // Inlet Pipes and Tail Pipes have parallel six-code lists. Each starts with an EXALL
            // code and ends with a numbered code, INLET1 or TAIL1.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pressReliefChildMetadata.NodeId, "Inlet Pipes", ApwnResources.BrowserInletPipes)
            {
                Ordinal = 2,
                DefaultFormProgId = @"MMPresRelief.MMPresRelief_InletP",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                            {
                                "EXALLINLET","EXINLPIPE","EXINLFIT","EXINLVALV","EXINLTHRM","INLET1"
                            }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pressReliefChildMetadata.NodeId, "Tail Pipes", ApwnResources.BrowserTailPipes)
            {
                Ordinal = 3,
                DefaultFormProgId = @"MMPresRelief.MMPresRelief_TailPi",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                            {
                                "EXALLTAIL","EXTAFIT","EXTAVALV","EXTATHRM","EXTAPIPE","TAIL1"
                            }
            });

            // Dynamic Input lists fourteen codes of its own.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pressReliefChildMetadata.NodeId, "Dynamic Input", ApwnResources.BrowserDynamicInput)
            {
                Ordinal = 4,
                DefaultFormProgId = @"MMPresRelief.MMPresRelief_Dynam1",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                            {
                                "EXDYNVES", "EXMAWP", "EXVFDISEN", "EXVESFIRE", "EXFIRECR", "HEAT", "CONVPHASE1",  "CONALLLIQ", "CONLIQONLY",
                                    "CONBUBTURB", "CONPORTCRED", "CONLIQLEVL", "CONLIQLEVD", "EXVESTYPE"
                            }
            });

            // Operations carries three codes, OPS, CONTPRINT and EXTIME.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pressReliefChildMetadata.NodeId, "Operations", ApwnResources.BrowserOperations)
            {
                Ordinal = 5,
                DefaultFormProgId = @"MMPresRelief.MMPresRelief_StopCr",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                            {
                                "OPS", "CONTPRINT", "EXTIME"
                            }
            });

            // This Convergence tab shares its display resource with the Convergence folder under
            // the root, but it is a separate form entry with no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pressReliefChildMetadata.NodeId, "Convergence", ApwnResources.BrowserConvergence)
            {
                Ordinal = 6,
                DefaultFormProgId = @"MMPresRelief.MMPresRelief_Conver",
                FormFilter = BrowserFormType.Input
            });

            // Block Options has BKOPNP in its three codes, the same code that appears in the child
            // node's list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pressReliefChildMetadata.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 7,
                DefaultFormProgId = @"MMPresRelief.MMPresRelief_BlockO",
                FormFilter = BrowserFormType.Input,
            CCPaths = new Collection<string>
                            {
                                "BKOP","GENBLKOP","BKOPNP"
                            }
            });

            // The two results tabs, Steady-State Results at 8 and Dynamic Results at 9, close the
            // Pres-Relief tab set.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pressReliefChildMetadata.NodeId, "Steady-State Results", ApwnResources.BrowserSteadyStateResults)
            {
                Ordinal = 8,
                DefaultFormProgId = @"MMPresRelief.MMPresRelief_Result",
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pressReliefChildMetadata.NodeId, "Dynamic Results", ApwnResources.BrowserDynamicResults)
            {
                Ordinal = 9,
                DefaultFormProgId = @"MMPresRelief.MMPresRelief_Dynam2",
                FormFilter = BrowserFormType.Results
            });

            // Ordinal 100 puts Add-Input well above the 1 to 6 used by the other Flowsheeting
            // Options children. It is a form entry with its own RelativeDataPath.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flowShOptionsId.NodeId, "Add-Input", ApwnResources.BrowserAddhInput)
            {
                Ordinal = 100,
                DisplayText = ApwnResources.BrowserAddInput,
                DefaultFormProgId = @"MMFlowsh.MMFlowsh_AddInp",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = @"Add-Input"
            });

            // The Model Analysis Tools folder's DefaultFormRelativePath "Sensitivity" matches the
            // Sensitivity folder's RelativeDataPath. Its children are Sensitivity, Optimization,
            // Constraint and Data-Fit, at Ordinals 0 to 3.
            var modelAnalysisMetadata = new BrowserNodeMetadata(hierNodeMetadata.NodeId + ".Model Analysis Tools")
            {
                Ordinal = 210,
                DisplayText = ApwnResources.BrowserModelAnalysisTools,
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                DefaultFormRelativePath = "Sensitivity",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Data.Model Analysis Tools"
            };

            catalog.RegisterMetadata(modelAnalysisMetadata);

            // Sensitivity is a plain BrowserNodeMetadata folder, while Optimization and Constraint
            // are built as NonBatchProcessMetadata.
            var sensMetadata = new BrowserNodeMetadata(modelAnalysisMetadata.NodeId + ".Sensitivity")
            {
                DisplayText = ApwnResources.BrowserSensitivity,
                Ordinal = 0,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = modelAnalysisMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Sensitivity"
            };

            catalog.RegisterMetadata(sensMetadata);

            // This is the per-sensitivity node. Its FormFilter is Input even though it sets a
            // results prog id. Its twelve CC codes are read by the Input tab.
            var sensChildMetadata = new BrowserNodeMetadata(sensMetadata.NodeId + ".Child")
                    {
                        DefaultFormProgId = @"MMSensitivity.MMSensitivi_Input",
                        DefaultResultsFormProgId = @"MMSensitivity.MMSensitivi_Result",
                        FormFilter = BrowserFormType.Input,
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = sensMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                            }
                        },
                        CCPaths = new Collection<string>()
                                    {
                                        "DECL","DEF1","DEF2","VARY1","VARY2","VARY3","TABU","EXECUT","OPT",
                                        "CASE1","CASE3","CASE4"
                                    }
                    };
            catalog.RegisterMetadata(sensChildMetadata);

            // The Input tab takes the twelve codes from sensChildMetadata.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sensChildMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = @"MMSensitivity.MMSensitivi_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = sensChildMetadata.CCPaths
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sensChildMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = @"MMSensitivity.MMSensitivi_Result",
                FormFilter = BrowserFormType.Results
            });

            // The Optimization folder sets no results prog id. Its Results tab names the form
            // directly.
            var optMetadata = new NonBatchProcessMetadata(modelAnalysisMetadata.NodeId + ".Optimization")
            {
                Ordinal = 1,
                DisplayText = ApwnResources.BrowserOptimization,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = modelAnalysisMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Optimization"
            };

            catalog.RegisterMetadata(optMetadata);

            // This is the per-optimization node, with seven CC codes that its Input tab reads.
            var optChildMetadata = new BrowserNodeMetadata(optMetadata.NodeId + ".Child")
                    {
                        DefaultFormProgId = @"MMOptimization.MMOptimizat_Input",
                        FormFilter = BrowserFormType.Mixed,
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = optMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                            }
                        },
                        CCPaths = new Collection<string>()
                                    {
                                        "DEF1","DEF2","VRY1","VRY2","OBJ","EXECUT","DECL"
                                    }
                    };
            catalog.RegisterMetadata(optChildMetadata);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(optChildMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = @"MMOptimization.MMOptimizat_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = optChildMetadata.CCPaths
            });

            // This prog id is the same literal used by the BOBYQA Results tab under Convergence.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(optChildMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = @"MMBobyqa.MMBobyqa_Result",
                FormFilter = BrowserFormType.Results
            });

            // The Constraint folder mirrors Optimization in layout.
            var constrMetadata = new NonBatchProcessMetadata(modelAnalysisMetadata.NodeId + ".Constraint")
            {
                DisplayText = ApwnResources.BrowserConstraint,
                Ordinal = 2,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = modelAnalysisMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Constraint"
            };

            catalog.RegisterMetadata(constrMetadata);

            // This is the per-constraint node, with five CC codes that its Input tab reads.
            var constrChildMetadata = new BrowserNodeMetadata(constrMetadata.NodeId + ".Child")
                    {
                        DefaultFormProgId = @"MMConstraint.MMConstrain_Input",
                        FormFilter = BrowserFormType.Mixed,
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = constrMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                            }
                        },
                        CCPaths = new Collection<string>()
                                    {
                                        "DEF1","DEF2","SPEC","DECL","EXECUT"
                                    }
                    };
            catalog.RegisterMetadata(constrChildMetadata);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(constrChildMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = @"MMConstraint.MMConstrain_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = constrChildMetadata.CCPaths
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(constrChildMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = @"MMDesignSpec.MMDesignSpe_Result",
                FormFilter = BrowserFormType.Results
            });

            // Data-Fit sets AliasForNodeSearch, and so does Data-Set. Both aliases are the id
            // segment with its hyphen replaced by a space. DefaultFormRelativePath "Data-Set"
            // matches Data-Set's RelativeDataPath.
            var dataFitMetadata = new BrowserNodeMetadata(modelAnalysisMetadata.NodeId + ".Data-Fit")
            {
                DisplayText = ApwnResources.BrowserDataFit,
                Ordinal = 3,
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                DefaultFormRelativePath = "Data-Set",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = modelAnalysisMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Data-Fit",
                AliasForNodeSearch = "Data Fit"
            };

            catalog.RegisterMetadata(dataFitMetadata);

            // Data-Set uses the Input filter and holds two typed children, POINT-DATA and
            // PROFILE-DATA.
            var dataSetMetadata = new BrowserNodeMetadata(dataFitMetadata.NodeId + ".Data-Set")
            {
                DisplayText = ApwnResources.BrowserDataSet,
                Ordinal = 0,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = dataFitMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Data-Set",
                AliasForNodeSearch = "Data Set"
            };

            catalog.RegisterMetadata(dataSetMetadata);

            // POINT-DATA and PROFILE-DATA are typed children of Data-Set registered inline. Their
            // ChildKey repeats the id segment and their DisplayText is the "{id}" literal.
            catalog.RegisterMetadata(
                new BrowserNodeMetadata(dataSetMetadata.NodeId + ".POINT-DATA")
                    {
                        IgnoreChildPaths = true,
                        DisplayText = "{id}",
                        FormFilter = BrowserFormType.Input,
                        DefaultFormProgId = @"MMDataSet.MMDataSet_PointData",
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = dataSetMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "POINT-DATA"
                            }
                        }
                    }
            );

            catalog.RegisterMetadata(
                new BrowserNodeMetadata(dataSetMetadata.NodeId + ".PROFILE-DATA")
                    {
                        IgnoreChildPaths = true,
                        DisplayText = "{id}",
                        FormFilter = BrowserFormType.Input,
                        DefaultFormProgId = @"MMDataSet.MMDataSet_ProfileData",
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = dataSetMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "PROFILE-DATA"
                            }
                        }
                    }
            );

            // The id segment is the upper-case REGRESSION while RelativeDataPath is "Regression".
            // The two are independent strings.
            var regressionMetadata = new BrowserNodeMetadata(dataFitMetadata.NodeId + ".REGRESSION")
            {
                DisplayText = ApwnResources.BrowserRegression,
                Ordinal = 1,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = @"MMGeneric.MMGeneric_List2D",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = dataFitMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Regression"
            };

            catalog.RegisterMetadata(regressionMetadata);

            // This is the per-regression node. Its tabs use Ordinals 10 and 20, the same spacing
            // the Objective types use, rather than 0 and 1.
            var regChild = new BrowserNodeMetadata(regressionMetadata.NodeId + ".Child")
            {
                DefaultFormProgId = @"MMDataFit.MMDataFit_Input",
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = regressionMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                DisplayText = "{id}"
            };

            catalog.RegisterMetadata(regChild);

            // The Input tab carries the HASPAR and DATA codes.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(regChild.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 10,
                DefaultFormProgId = @"MMDataFit.MMDataFit_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                            {
                                "HASPAR", "DATA"
                            }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(regChild.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 20,
                DefaultFormProgId = @"MMDataFit.MMDataFit_Result",
                FormFilter = BrowserFormType.Results
            });

            // EO Configuration is built as NonBatchProcessMetadata. Its DefaultFormRelativePath
            // and prog id match the Solve-Options tab registered first under it. Its children,
            // with Ordinals from 0 to 12, mix tabs for Solve-Options, EO Variables, EO Input,
            // Aliases, Spec Groups, Connection, EO Options and Script Methods with folders for
            // Objective, Ports, Local Scripts and EO Sensitivity.
            var eoConfMetadata = new NonBatchProcessMetadata(hierNodeMetadata.NodeId + ".EO Configuration")
            {
                Ordinal = 220,
                IgnoreChildPaths = true,
                DisplayText = ApwnResources.BrowserEOConfiguration,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = @"MMEOSolve.MMEOSolve_Solve",
                DefaultFormRelativePath = "Solve-Options",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Data.EO Configuration",
            };
            catalog.RegisterMetadata(eoConfMetadata);

            // The Solve-Options tab's RelativeDataPath equals the folder's
            // DefaultFormRelativePath.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoConfMetadata.NodeId, "Solve-Options", ApwnResources.BrowserSolveOptions)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMEOSolve.MMEOSolve_Solve",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Solve-Options"
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoConfMetadata.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            // This EO Input tab sets a RelativeDataPath and no CCPaths, unlike the IVSPEC-based EO
            // Input tabs elsewhere.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoConfMetadata.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMEOInput.MMEOInput_Config",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "EO Input"
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoConfMetadata.NodeId, "Aliases", ApwnResources.BrowserAliases)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOAlia.MMEOAlia_EOAlia",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Aliases"
            });

            // The Objective folder has three typed children, LINEAR, SUMOFSQUARES and CUSTOM, each
            // with an Input tab at 10 and a Results tab at 20. The folder's
            // DefaultResultsFormProgId equals LINEAR's.
            var objectiveMetadata = new BrowserNodeMetadata(eoConfMetadata.NodeId + ".Objective")
            {
                Ordinal = 4,
                DefaultFormProgId = "MMEOObj.MMEOObj_ObjFun",
                FormFilter = BrowserFormType.Mixed,
                DisplayText = ApwnResources.BrowserObjective,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = eoConfMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultResultsFormProgId = "MMEOObj.MMEOObj_LinRes",
                RelativeDataPath = "Objective"
            };

            catalog.RegisterMetadata(objectiveMetadata);

            // LINEAR sets both default prog ids, and its tabs repeat them as literals.
            var linearMetadata = new BrowserNodeMetadata(objectiveMetadata.NodeId + ".LINEAR")
            {
                IgnoreChildPaths = true,
                DisplayText = "{id}",
                DefaultFormProgId = "MMEOObj.MMEOObj_Linear",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = objectiveMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "LINEAR"
                    }
                },
                DefaultResultsFormProgId = "MMEOObj.MMEOObj_LinRes",
            };

            catalog.RegisterMetadata(linearMetadata);

            // TERM is the only code on this tab and on the SUMOFSQUARES Input tab.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(linearMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 10,
                DisplayText = ApwnResources.BrowserInput,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMEOObj.MMEOObj_Linear",
                CCPaths = new Collection<string> { "TERM" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(linearMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 20,
                DisplayText = ApwnResources.BrowserResults,
                DefaultFormProgId = "MMEOObj.MMEOObj_LinRes",
                FormFilter = BrowserFormType.Results
            });

            // SUMOFSQUARES follows the LINEAR layout with its own pair of forms.
            var sumSqrMetadata = new BrowserNodeMetadata(objectiveMetadata.NodeId + ".SUMOFSQUARES")
            {
                IgnoreChildPaths = true,
                DisplayText = "{id}",
                DefaultFormProgId = "MMEOObj.MMEOObj_SumSqu",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = objectiveMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "SUMOFSQUARES"
                    }
                },
                DefaultResultsFormProgId = "MMEOObj.MMEOObj_SumRes"
            };

            catalog.RegisterMetadata(sumSqrMetadata);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sumSqrMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 10,
                DisplayText = ApwnResources.BrowserInput,
                DefaultFormProgId = "MMEOObj.MMEOObj_SumSqu",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "TERM" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sumSqrMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 20,
                DisplayText = ApwnResources.BrowserResults,
                DefaultFormProgId = "MMEOObj.MMEOObj_SumRes",
                FormFilter = BrowserFormType.Results
            });

            // The CUSTOM node, held in symbolicMetadata, sets no DefaultFormProgId or
            // DefaultResultsFormProgId. Its tabs name their forms directly.
            var symbolicMetadata = new BrowserNodeMetadata(objectiveMetadata.NodeId + ".CUSTOM")
            {
                IgnoreChildPaths = true,
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = objectiveMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "CUSTOM"
                    }
                }
            };

            catalog.RegisterMetadata(symbolicMetadata);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(symbolicMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 10,
                DisplayText = ApwnResources.BrowserInput,
                DefaultFormProgId = "MMEOObj.MMEOObj_Symbol",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "SPEC" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(symbolicMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 20,
                DisplayText = ApwnResources.BrowserResults,
                DefaultFormProgId = "MMEOObj.MMEOObj_SymRes",
                FormFilter = BrowserFormType.Results
            });

            // Spec Groups is registered after the Objective subtree, although its Ordinal of 5
            // falls between Objective's 4 and Connection's 6. Registration order and Ordinal order
            // therefore differ here.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoConfMetadata.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSpec.MMEOSpec_Specgr",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Spec Groups"
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoConfMetadata.NodeId, "Connection", ApwnResources.BrowserConnection)
            {
                Ordinal = 6,
                DefaultFormProgId = "MMEOConnect.MMEOConnect_Connec",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Connection"
            });

            // The Ports folder carries EOPT1 and EOPT4 on the folder itself. Its per-port child is
            // registered inline.
            var portsMetadata = new BrowserNodeMetadata(eoConfMetadata.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = eoConfMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths = new Collection<string>() {"EOPT1","EOPT4" },
                RelativeDataPath = "Ports"
            };

            catalog.RegisterMetadata(portsMetadata);

            catalog.RegisterMetadata(
                new BrowserNodeMetadata(portsMetadata.NodeId + ".Child")
                    {
                        DefaultFormProgId = "MMEOPort.MMEOPort_EOPort",
                        FormFilter = BrowserFormType.Input,
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            new BrowserChildNodeMatchingRule()
                            {
                                ParentNodeId = portsMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                            }
                        }
                    }
            );

            // The tab's name "EO Options" differs from its RelativeDataPath "Model Options". The
            // two strings are set independently.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoConfMetadata.NodeId, "EO Options", ApwnResources.BrowserEOOptions)
            {
                Ordinal = 8,
                DefaultFormProgId = "MMEOOption.MMEOOption_Eoopti",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Model Options"
            });

            // Local Scripts carries SPEC on the folder and has one per-script child.
            var localScriptsMetadata = new BrowserNodeMetadata(eoConfMetadata.NodeId + ".Local Scripts")
            {
                DisplayText = ApwnResources.BrowserLocalScripts,
                Ordinal = 9,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = eoConfMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths = new Collection<string>() { "SPEC" },
                RelativeDataPath = "Local Scripts"
            };

            catalog.RegisterMetadata(localScriptsMetadata);

            var methodMetadata = new BrowserNodeMetadata(localScriptsMetadata.NodeId + ".Child")
            {
                DefaultFormProgId = "MMEOScript.MMEOScript_Setup",
                FormFilter = BrowserFormType.Input,
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = localScriptsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };

            catalog.RegisterMetadata(methodMetadata);

            // The name "Script Methods" differs from the RelativeDataPath "Script Method". Ordinal
            // 11 follows Local Scripts at 9.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoConfMetadata.NodeId, "Script Methods", ApwnResources.BrowserScriptMethods)
            {
                Ordinal = 11,
                DefaultFormProgId = "MMScMethod.MMScMethod_Setup",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>() {"SMSPEC"},
                RelativeDataPath = "Script Method"
            });

            // The id segment "EO Sensitivity" differs from the RelativeDataPath "EO-Sensitivity".
            // Its child is registered inline.
            var eoSensMetadata = new BrowserNodeMetadata(eoConfMetadata.NodeId + ".EO Sensitivity")
            {
                Ordinal = 12,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Input,
                DisplayText = ApwnResources.BrowserEOSensitivity,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = eoConfMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "EO-Sensitivity"
            };

            catalog.RegisterMetadata(eoSensMetadata);

            catalog.RegisterMetadata(new BrowserNodeMetadata(eoSensMetadata.NodeId + ".Child")
            {
                DefaultFormProgId = "MMEOSensit.MMEOSensit_Setup",
                FormFilter = BrowserFormType.Input,
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = eoSensMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            });

            // Results Summary has the highest root Ordinal at 240, and both the folder and its one
            // tab use the Results filter.
            var resSumMetadata = new BrowserNodeMetadata(hierNodeMetadata.NodeId + ".Results Summary")
            {
                Ordinal = 240,
                DisplayText = ApwnResources.BrowserResultsSummary,
                IgnoreChildPaths = true,
                DefaultFormProgId = @"MMStreamSum.MMStreamSum_Summar",
                FormFilter = BrowserFormType.Results,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = hierNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = @"Data.Results Summary"
            };

            catalog.RegisterMetadata(resSumMetadata);

            // This tab shares the BrowserStreams resource with the root's Streams folder but is a
            // separate form entry. It builds its own ApwnPlotwizardRule with a different plot
            // manager prog id, filled through the same Add-based ProgId initializer.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(resSumMetadata.NodeId, "Streams", ApwnResources.BrowserStreams)
            {
                Ordinal = 1,
                DefaultFormProgId = @"MMStreamSum.MMStreamSum_Summar",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = false,
                    ProgId =
                    {
                        @"WpfPLDISCURVES.RibbonPlotWizardMgr"
                    },
                    ContextPath = ""
                }
            });
        }
    }
}
