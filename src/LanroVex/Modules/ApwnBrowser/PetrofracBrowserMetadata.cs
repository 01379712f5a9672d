/*
 * Describes the browser tree for the PETROFRAC block by building metadata objects one at a time
 * and passing each to the catalog given to Register. A block-level node is built first. Every
 * folder, per-item ".Child" template and form entry below it takes its id, its matching rule's
 * ParentNodeId and often its plot-wizard rule from objects built earlier in the same method, so
 * each parent object exists before anything reads its NodeId. Some collection objects are handed
 * to more than one node rather than rebuilt, notably the block's CCPaths and StatusPanes and the
 * stripper template's CCPaths. The method keeps no state beyond its local variables.
 */
using System.Collections.Generic;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Static holder with no fields. All of its work happens inside Register, so callers never
    /// create an instance.
    /// </summary>
    public static class PetrofracBrowserMetadata
    {
        /// <summary>
        /// Registers entries in this sequence: the block node, its Setup form, the Pumparounds
        /// subtree, the Condenser and Reboiler Hcurves folders, the block Profiles form, Design
        /// Specs, the Strippers subtree, the main-column packing and tray folders, the remaining
        /// block form entries, the EO Modeling subtree and finally Model Summary. Each object is
        /// fully initialized before it is passed to RegisterMetadata. Nothing checks catalog for
        /// null; a null argument fails at the first RegisterMetadata call with a
        /// NullReferenceException.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Root metadata for the block. Its NodeId is the base of every id in this method:
            // folder ids append segments such as ".Pumparounds" or ".Design Specs" to it, and form
            // entries pass it to the BrowserFormNodeMetadata constructor.
            var wiz = new BrowserBlockNodeMetadata("PETROFRAC");
            // The block node uses Mixed, as do most folders and child templates below. The plain
            // form entries narrow this to Input for setup-style forms, or to Results for Profiles,
            // Results and Stream Results.
            wiz.FormFilter = BrowserFormType.Mixed;
            // The Setup form entry registered next repeats this literal rather than reading the
            // property, so editing one leaves the other unchanged.
            wiz.DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Setup";
            // Same prog id as the block-level Results form entry further down, which is also
            // written as a separate literal.
            wiz.DefaultResultsFormProgId = "MMPetrofrac.MMPetrofrac_Result";
            // This collection object is later assigned to the Setup form entry's CCPaths, so both
            // entries are given the same instance rather than two equal lists.
            wiz.CCPaths = new System.Collections.ObjectModel.Collection<string>()
            {
                "PETCCMAIN",
                "PRS1",
                "SETUPCOND",
                "FEED1",
                "FEED5",
                "FURN",
                "CPMSTEAM",
                "THEMEFF1",
                "THEMEFF5",
                "RUTLRED"
            };
            // Each pane string is a localized label, a newline, then a data path. The three paths
            // here (Input.NSTAGE, Input.NPA, Input.NSTRIP) carry no @ tokens, unlike the per-item
            // templates further down. This same collection object is also assigned to the Setup
            // form entry and to the EO Modeling folder.
            wiz.StatusPanes = new System.Collections.ObjectModel.Collection<string>()
            {
                BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Main_column_stages + "\nInput.NSTAGE",
                BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Pumparounds + "\nInput.NPA",
                BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Side_strippers + "\nInput.NSTRIP"
            };
            // ContextPath is set to the empty string. Every rule below that is built as
            // wiz.PlotwizardRules.ContextPath plus a suffix therefore ends up with just the
            // suffix. For the Pumparounds folder, the empty path plus ".Subobjects.Pumparounds"
            // gives ".Subobjects.Pumparounds", leading dot included.
            wiz.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ContextPath = ""
            };
            // ProgId already exists after the parameterless constructor, so the id is added to
            // that collection rather than assigned. The later `ProgId = { ... }` initializers
            // depend on the same thing: a nested collection initializer calls Add on the existing
            // instance and would throw if it were null. Rules built with `new
            // ApwnPlotwizardRule(wiz.PlotwizardRules.ProgId)` receive this collection as their
            // constructor argument.
            wiz.PlotwizardRules.ProgId.Add("WpfPLPETROFRAC.RibbonPlotWizardMgr");
            // After this call, wiz is only read, never changed. Later nodes use its NodeId,
            // PlotwizardRules, CCPaths and StatusPanes as they stand here.
            catalog.RegisterMetadata(wiz);

            //setup folder 
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Setup", BelneLia.LanroVex.Localization.ApwnResources.BrowserSetup)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Setup",
                FormFilter = BrowserFormType.Input,
                CCPaths = wiz.CCPaths,
                StatusPanes = wiz.StatusPanes
            });

            //pumparounds folder
            var node = new BrowserNodeMetadata(wiz.NodeId + ".Pumparounds")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserPumparounds,
                Ordinal = 2,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_PUMINP_OBJMAN",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The folder's single rule names the block node as parent with Always.
                        // Most folders in this method pair a rule like this with a ".Child"
                        // template whose rule uses PerCxsChild against the folder's own id.
                        ParentNodeId = wiz.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths = new System.Collections.ObjectModel.Collection<string>(){
                    "PA1", 
                    "PA2", 
                    "PA3", 
                    "PA4", 
                    "PA5", 
                    "PA6"
                },
                ExtraFormParameters = new Dictionary<string, object>()
                {   
                    {"masktype", 1},
                     {"numchar", 8}
                },
                RelativeDataPath = "Subobjects.Pumparounds",

                PlotwizardRules = new ApwnPlotwizardRule(wiz.PlotwizardRules.ProgId)
                {
                    ContextPath = wiz.PlotwizardRules.ContextPath + ".Subobjects.Pumparounds",
                    IsHierarchy = wiz.PlotwizardRules.IsHierarchy
                }

            };
            // node is still read after registration. node2 takes its NodeId and copies its
            // plot-wizard rule, so the template gets ContextPath ".Subobjects.Pumparounds" and the
            // same ProgId collection argument the block rule has.
            catalog.RegisterMetadata(node);
            // The per-item template's id is the folder id plus ".Child". IsLeaf is false here, and
            // the Hcurves folder registered next uses this template's NodeId as its parent.
            // IgnoreChildPaths is true, and the template sets no CCPaths or RelativeDataPath of
            // its own.
            var node2 = new BrowserNodeMetadata(node.NodeId + ".Child")
            {
                IsLeaf = false,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_PUMINP",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // This is the rule the Hcurves folder below targets indirectly, through
                        // node2.NodeId rather than node.NodeId.
                        ParentNodeId = node.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule(node.PlotwizardRules.ProgId)
                {
                    ContextPath = node.PlotwizardRules.ContextPath,
                    IsHierarchy = node.PlotwizardRules.IsHierarchy
                },
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Mixed
            };
            // node2 is read once more after registration: only its NodeId is used, as the prefix
            // and the parent of the Hcurves folder.
            catalog.RegisterMetadata(node2);

            //Pumparounds Child Nodes
            var hCurves = new BrowserNodeMetadata(node2.NodeId + ".Hcurves")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserHCurves,
                FormFilter = BrowserFormType.Mixed,
                Ordinal = 0,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Hcurves hangs off the per-item template, not the Pumparounds folder. Its
                        // id is the block id followed by ".Pumparounds.Child.Hcurves". Its
                        // plot-wizard rule is built fresh with ContextPath "@parent.@parent"
                        // instead of being copied from node2's rule.
                        ParentNodeId = node2.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Hcurves",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent",
                    IsHierarchy = false
                }

            };
            // The template below copies this folder's ProgId, ContextPath "@parent.@parent" and
            // IsHierarchy. Any change to the folder's rule made before the next constructor call
            // would therefore carry over.
            catalog.RegisterMetadata(hCurves);

            // Leaf template for each H-curve item under a pumparound, opened with the
            // MMPETROFRAC_ICSHCU form. It lists no CCPaths or StatusPanes.
            catalog.RegisterMetadata(new BrowserNodeMetadata(hCurves.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_ICSHCU",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // PerCxsChild against the Hcurves folder id, which is four segments below
                        // the block as traced above.
                        ParentNodeId = hCurves.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule(hCurves.PlotwizardRules.ProgId)
                {
                    ContextPath = hCurves.PlotwizardRules.ContextPath,
                    IsHierarchy = hCurves.PlotwizardRules.IsHierarchy
                },
                FormFilter = BrowserFormType.Mixed
            });

            //"Condenser Hcurves" & "Reboiler Hcurves"
            var condenserHCurves = new BrowserNodeMetadata(wiz.NodeId + ".Condenser Hcurves")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserCondenserHcurves,
                Ordinal = 9,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The Condenser and Reboiler Hcurves folders hang directly off the block,
                        // unlike the pumparound Hcurves. "Condenser Hcurves" contains a space. The
                        // same spelling appears in the NodeId suffix, in RelativeDataPath and in
                        // the ContextPath suffix; these are three independent literals.
                        ParentNodeId = wiz.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "HCV", 
                    "CHCV2"
                },
                RelativeDataPath = "Subobjects.Condenser Hcurves",
                PlotwizardRules = new ApwnPlotwizardRule(wiz.PlotwizardRules.ProgId)
                {
                    ContextPath = wiz.PlotwizardRules.ContextPath + ".Subobjects.Condenser Hcurves",
                    IsHierarchy = wiz.PlotwizardRules.IsHierarchy
                },
                FormFilter = BrowserFormType.Mixed
                
            };
            // The template below copies this folder's rule, so its ContextPath is
            // ".Subobjects.Condenser Hcurves", the empty block path plus the suffix.
            catalog.RegisterMetadata(condenserHCurves);
            // Leaf template for each condenser H-curve item, opened with MMPETROFRAC_HCURVE. It
            // sets no CCPaths, so it has none of the folder's HCV/CHCV2 list.
            catalog.RegisterMetadata(new BrowserNodeMetadata(condenserHCurves.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_HCURVE",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Parent is the condenser folder's id, read from the local variable, so
                        // the template follows the folder if its suffix changes.
                        ParentNodeId = condenserHCurves.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule(condenserHCurves.PlotwizardRules.ProgId)
                {
                    ContextPath = condenserHCurves.PlotwizardRules.ContextPath,
                    IsHierarchy = condenserHCurves.PlotwizardRules.IsHierarchy
                },
                FormFilter = BrowserFormType.Mixed
            });

            // Reboiler counterpart of the condenser folder, with its own CCPaths (STRHCV, STRCV2).
            // The stripper subtree later registers a folder with the same CCPaths and the same
            // "Reboiler Hcurves" segment. That segment is appended to the stripper template's id,
            // so the two NodeIds differ.
            var reboilerHCurves = new BrowserNodeMetadata(wiz.NodeId + ".Reboiler Hcurves")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserReboilerHcurves,
                Ordinal = 9,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Attached to the block with Always, like the condenser folder.
                        ParentNodeId = wiz.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "STRHCV", 
                    "STRCV2"
                },
                RelativeDataPath = "Subobjects.Reboiler Hcurves",
                PlotwizardRules = new ApwnPlotwizardRule(wiz.PlotwizardRules.ProgId)
                {
                    ContextPath = wiz.PlotwizardRules.ContextPath + ".Subobjects.Reboiler Hcurves",
                    IsHierarchy = wiz.PlotwizardRules.IsHierarchy
                }
                
            };
            // The template below copies this folder's rule and so gets ContextPath
            // ".Subobjects.Reboiler Hcurves".
            catalog.RegisterMetadata(reboilerHCurves);
            // Leaf template for block-level reboiler H-curve items, opened with
            // MMPETROFRAC_REBHCU. The stripper-level version further down uses MMPETROFRAC_SREBHC
            // instead.
            catalog.RegisterMetadata(new BrowserNodeMetadata(reboilerHCurves.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_REBHCU",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = reboilerHCurves.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(reboilerHCurves.PlotwizardRules.ProgId)
                {
                    ContextPath = reboilerHCurves.PlotwizardRules.ContextPath,
                    IsHierarchy = reboilerHCurves.PlotwizardRules.IsHierarchy
                }
            });
         
            // Results-only form entry on the block, with no CCPaths. It is registered here among
            // the folders while its Ordinal is 42. In this method, the order of RegisterMetadata
            // calls and the Ordinal values do not follow each other.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Profiles", BelneLia.LanroVex.Localization.ApwnResources.BrowserProfiles)
            {
                Ordinal = 42,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Profil",
                FormFilter = BrowserFormType.Results
            });
            //Design Specs folder
            var node3 = new BrowserNodeMetadata(wiz.NodeId + ".Design Specs")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserDesignSpecs,
                Ordinal = 6,
                DefaultFormProgId = "MMGeneric.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Attached to the block with Always. The folder's CCPaths below hold
                        // thirteen entries: SPEC1 to SPEC3 and VARY0 to VARY9.
                        ParentNodeId = wiz.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths = new System.Collections.ObjectModel.Collection<string>() {
                    "SPEC1", 
                    "SPEC2", 
                    "SPEC3", 
                    "VARY0", 
                    "VARY1", 
                    "VARY2", 
                    "VARY3", 
                    "VARY4", 
                    "VARY5", 
                    "VARY6", 
                    "VARY7", 
                    "VARY8", "VARY9"           
                },
                RelativeDataPath = "Subobjects.Design Specs",
                PlotwizardRules = new ApwnPlotwizardRule(wiz.PlotwizardRules.ProgId)
                {
                    ContextPath = wiz.PlotwizardRules.ContextPath + ".Subobjects.Design Specs",
                    IsHierarchy = wiz.PlotwizardRules.IsHierarchy
                }
            };
            // The child template copies node3's rule, giving it ContextPath ".Subobjects.Design
            // Specs".
            catalog.RegisterMetadata(node3);

            //Design Specs Child Nodes
            catalog.RegisterMetadata(new BrowserNodeMetadata(node3.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPETROFRAC.MMPetrofrac_SpcVry",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Leaf template for each spec/vary item, opened with MMPetrofrac_SpcVry.
                        // It matches PerCxsChild against the Design Specs folder id.
                        ParentNodeId = node3.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule(node3.PlotwizardRules.ProgId)
                {
                    ContextPath = node3.PlotwizardRules.ContextPath,
                    IsHierarchy = node3.PlotwizardRules.IsHierarchy
                },
                FormFilter = BrowserFormType.Mixed
            });
        
            //Strippers folder
            var node2ok = new BrowserNodeMetadata(wiz.NodeId + ".Strippers")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserStrippers,
                Ordinal = 3,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {"STR1",
"STR3",
"STR4",
"STR5",
"STRA",
"STRB",
"STR2A",
"STR2B",
"STR6",
"STR7",
"STR8",
"STR9",
"STRC",
"STRD",
"PRS2A",
"PRS2B",
"PRS2D"},
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Strippers folder under the block. Every other block-level folder that
                        // sets a plot-wizard rule derives it from wiz. This one builds its rule
                        // fresh with ContextPath "@parent.@parent", the value the pumparound
                        // Hcurves folder also uses. It carries the same masktype/numchar pair of
                        // ExtraFormParameters as the Pumparounds folder, each in its own
                        // Dictionary.
                        ParentNodeId = wiz.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                ExtraFormParameters = new Dictionary<string, object>()
                {   
                    {"masktype", 1},
                     {"numchar", 8}
                },
                RelativeDataPath = "Subobjects.Strippers",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent",
                    IsHierarchy = false
                }

            };
            // node2ok is read once more: the per-stripper template takes its NodeId for both its
            // own id and its matching rule's parent.
            catalog.RegisterMetadata(node2ok);
            // Per-stripper template. IsLeaf is false, and the Setup, Efficiencies, sizing, rating
            // and other entries below are all attached to its NodeId. Its CCPaths contain every
            // entry of the folder's list plus CPP3A to CPP3F. This collection object is handed on
            // to the Setup, Tray Sizing, Tray Rating, Pack Sizing and Pack Rating entries. CCById
            // is true here and on the Setup form.
            var node2ok2 = new BrowserNodeMetadata(node2ok.NodeId + ".Child")
            {
                IsLeaf = false,
                IgnoreChildPaths = true,
                Ordinal = 0,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_SSETUP",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {"STR1",
"STR3",
"STR4",
"STR5",
"STRA",
"STRB",
"STR2A",
"STR2B",
"STR3",
"STR6",
"STR7",
"STR8",
"STR9",
"STRC",
"STRD",
"PRS2A",
"PRS2B",
"PRS2D",
"CPP3A",
"CPP3B",
"CPP3C",
"CPP3D",
"CPP3E",
"CPP3F"},
                CCById = true,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Every entry in the stripper subtree, this template included, builds a
                        // fresh rule with ContextPath "@parent.@parent.@parent". None copies
                        // node2ok's rule, so its "@parent.@parent" does not reach them.
                        ParentNodeId = node2ok.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }

            };
            // From here on, node2ok2 anchors the stripper entries. Form entries pass its NodeId to
            // the BrowserFormNodeMetadata constructor, and folders append segments such as ".Tray
            // Sizing" to it. The Setup entry that follows also reads its DefaultFormProgId and
            // CCPaths, so it opens the same MMPETROFRAC_SSETUP form with the same collection
            // object.
            catalog.RegisterMetadata(node2ok2);

            //Strippers Child Nodes
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node2ok2.NodeId, "Setup", BelneLia.LanroVex.Localization.ApwnResources.BrowserSetup)
            {
                Ordinal = 0,
                DefaultFormProgId = node2ok2.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = node2ok2.CCPaths,
                CCById = true,
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserSetup,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });
            // Stripper-level Efficiencies form with its own list of fourteen CPS entries, not the
            // template's collection. DisplayText is set to the same resource string already passed
            // to the constructor.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node2ok2.NodeId, "Efficiencies", BelneLia.LanroVex.Localization.ApwnResources.BrowserEfficiencies)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_SEFFIC",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "CPSEFFSTG",
                    "CPSEFFSTG2",
                    "CPSEFFCMP",
                    "CPSEFFCMP2",
                    "CPSEFFSEC",
                    "CPSEFFSEC2",
                    "CPSEFFSEC3",
                    "CPSEFFSEC4",
                    "CPSTEFFSTG",
                    "CPSTEFFSTG2",
                    "CPSTEFFSEC",
                    "CPSTEFFSEC2",
                    "CPSTEFFSEC3",
                    "CPSTEFFSEC4"
                },
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserEfficiencies,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });
            // The stripper's Reboiler Hcurves folder has the same CCPaths and RelativeDataPath
            // values as the block-level one but no local variable. Its id is rebuilt as
            // node2ok2.NodeId + ".Reboiler Hcurves" wherever it is needed.
            catalog.RegisterMetadata(new BrowserNodeMetadata(node2ok2.NodeId + ".Reboiler Hcurves")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserReboilerHcurves,
                Ordinal = 2,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Always against the stripper template, so this folder sits one level
                        // below the per-stripper template rather than under the block.
                        ParentNodeId = node2ok2.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "STRHCV", 
                    "STRCV2"
                },
                RelativeDataPath = "Subobjects.Reboiler Hcurves",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });
            // Id is the folder id plus ".Child", written as a chain of concatenations instead of
            // reading a variable.
            catalog.RegisterMetadata(new BrowserNodeMetadata(node2ok2.NodeId + ".Reboiler Hcurves" + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_SREBHC",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // ParentNodeId is rebuilt with the same concatenation as the folder's
                        // NodeId. The rule names that folder only as long as both "Reboiler
                        // Hcurves" literals stay identical, including the space and casing.
                        ParentNodeId = node2ok2.NodeId + ".Reboiler Hcurves",
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });
            // Tray Sizing folder under each stripper. It is handed node2ok2's CCPaths object
            // instead of a list of its own. The Tray Rating, Pack Sizing and Pack Rating folders
            // that follow repeat this layout with different segment names and leaf forms.
            catalog.RegisterMetadata(new BrowserNodeMetadata(node2ok2.NodeId + ".Tray Sizing")
            {
                Ordinal = 3,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = node2ok2.CCPaths,
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserTraySizing,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Always against the stripper template, like the other stripper-level
                        // folders.
                        ParentNodeId = node2ok2.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Tray Sizing",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }

            });
            // Leaf template for stripper tray-sizing items, opened with MMPETROFRAC_STRSIZ. Its
            // five status panes alternate labels and values: "id" and "id2" appear bare, while the
            // Input paths end in ".@id" or ".@id.@id2". The tray-rating and packing templates
            // follow the same five-pane pattern with STRSTAGE and SPRSTAGE names.
            catalog.RegisterMetadata(new BrowserNodeMetadata(node2ok2.NodeId + ".Tray Sizing" + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_STRSIZ",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Parent id rebuilt as node2ok2.NodeId + ".Tray Sizing", matching the
                        // folder's concatenation character for character.
                        ParentNodeId = node2ok2.NodeId + ".Tray Sizing",
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                StatusPanes = new System.Collections.ObjectModel.Collection<string>()
                {
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stripper + "\nid",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages + "\nInput.ST_NSTAGE.@id",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Section + "\nid2",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages_Colon + "\nInput.STSSTAGE1.@id.@id2",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_through + "\nInput.STSSTAGE2.@id.@id2"
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });
            // Tray Rating folder under each stripper. It also receives node2ok2's CCPaths object
            // and uses the list form as its default.
            catalog.RegisterMetadata(new BrowserNodeMetadata(node2ok2.NodeId + ".Tray Rating")
            {
                Ordinal = 4,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = node2ok2.CCPaths,
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserTrayRating,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Always against the stripper template.
                        ParentNodeId = node2ok2.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Tray Rating",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }

            });
            // Leaf template for stripper tray-rating items, opened with MMPETROFRAC_STRRAT. Its
            // stage panes read STRSTAGE1 and STRSTAGE2 with both @id and @id2 segments.
            catalog.RegisterMetadata(new BrowserNodeMetadata(node2ok2.NodeId + ".Tray Rating" + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_STRRAT",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Parent id rebuilt from the same two literals as the Tray Rating folder's
                        // NodeId.
                        ParentNodeId = node2ok2.NodeId + ".Tray Rating",
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                StatusPanes = new System.Collections.ObjectModel.Collection<string>()
                {
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stripper + "\nid",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages + "\nInput.ST_NSTAGE.@id",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Section + "\nid2",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages_Colon + "\nInput.STRSTAGE1.@id.@id2",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_through + "\nInput.STRSTAGE2.@id.@id2"
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });
            // Pack Sizing folder under each stripper. It is handed the template's CCPaths object
            // like the tray folders.
            catalog.RegisterMetadata(new BrowserNodeMetadata(node2ok2.NodeId + ".Pack Sizing")
            {
                Ordinal = 5,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = node2ok2.CCPaths,
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserPackSizing,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Always against the stripper template.
                        ParentNodeId = node2ok2.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Pack Sizing",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }

            });
            // Leaf template for stripper pack-sizing items, opened with MMPETROFRAC_SPKSIZ. Its
            // stage panes use SPRSTAGE1 and SPRSTAGE2.
            catalog.RegisterMetadata(new BrowserNodeMetadata(node2ok2.NodeId + ".Pack Sizing" + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_SPKSIZ",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Parent id rebuilt as node2ok2.NodeId + ".Pack Sizing".
                        ParentNodeId = node2ok2.NodeId + ".Pack Sizing",
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                StatusPanes = new System.Collections.ObjectModel.Collection<string>()
                {
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stripper + "\nid",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages + "\nInput.ST_NSTAGE.@id",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Section + "\nid2",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages_Colon + "\nInput.SPRSTAGE1.@id.@id2",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_through + "\nInput.SPRSTAGE2.@id.@id2"
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });
            // Pack Rating folder under each stripper, with the same CCPaths object and list form
            // as its siblings.
            catalog.RegisterMetadata(new BrowserNodeMetadata(node2ok2.NodeId + ".Pack Rating")
            {
                Ordinal = 5,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = node2ok2.CCPaths,
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserPackRating,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Always against the stripper template.
                        ParentNodeId = node2ok2.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Pack Rating",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }

            });
            // Leaf template for stripper pack-rating items, opened with MMPETROFRAC_SPKRAT. Its
            // stage panes read the same SPRSTAGE1/SPRSTAGE2 paths as the pack-sizing template.
            catalog.RegisterMetadata(new BrowserNodeMetadata(node2ok2.NodeId + ".Pack Rating" + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_SPKRAT",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Parent id rebuilt as node2ok2.NodeId + ".Pack Rating". The main-column
                        // Pack Rating folder further down appends the same segment to wiz.NodeId,
                        // so the two ids differ.
                        ParentNodeId = node2ok2.NodeId + ".Pack Rating",
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                StatusPanes = new System.Collections.ObjectModel.Collection<string>()
                {
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stripper + "\nid",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages + "\nInput.NSTAGE.@id",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Section + "\nid2",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages_Colon + "\nInput.SPRSTAGE1.@id.@id2",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_through + "\nInput.SPRSTAGE2.@id.@id2"
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });
            //para properties
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node2ok2.NodeId, "Properties", BelneLia.LanroVex.Localization.ApwnResources.BrowserProperties)
            {
                Ordinal = 6,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_SPROPE",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "PSOKS1",
                    "PSOKS2",
                    "PSOKS3",
                    "SPROPSOLAP",
                    "L2OKS1",
                    "L2OKS2",
                    "L2OKS3",
                    "SL2SOLAP"
                },
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserProperties,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });
            // Stripper Estimates form with six CPS estimate entries. Like every stripper form
            // entry, it repeats the constructor's display resource in DisplayText.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node2ok2.NodeId, "Estimates", BelneLia.LanroVex.Localization.ApwnResources.BrowserEstimates)
            {
                Ordinal = 7,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_SESTIM",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "CPSTEST",
                    "CPSTEST2",
                    "CPSVEST",
                    "CPSLEST",
                    "CPSVEST2",
                    "CPSLEST2"
                },
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserEstimates,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });
            // Stripper Analysis form, limited to the KEYTEST and KEYTEST2 entries.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node2ok2.NodeId, "Analysis", BelneLia.LanroVex.Localization.ApwnResources.BrowserAnalysis)
            {
                Ordinal = 8,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_STRTAR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "KEYTEST",
                    "KEYTEST2"
                },
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserAnalysis,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
                
            });
            // Stripper Dynamics form with five SDYN entries. It uses the same display resource as
            // the block-level Dynamics entry but a stripper-specific prog id.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node2ok2.NodeId, "Dynamics", BelneLia.LanroVex.Localization.ApwnResources.BrowserDynamics)
            {
                Ordinal = 9,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_SDYNAM",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "SDYNCSH1",
                    "SDYNCSH3",
                    "SDYNCS5P",
                    "SDYNCS5T",
                    "SDYNCS5R"
                },
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserDynamics,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });
            // The trailing comma after the last CCPaths entry is legal in a C# collection
            // initializer and adds nothing, so this list holds two entries.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node2ok2.NodeId, "DynamicHT", BelneLia.LanroVex.Localization.ApwnResources.BrowserDynamicHT)
            {
                Ordinal = 10,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_SDYNAMHT",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "SDYNCSH3H",
                    "SDYNCSH5H",
                },
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserDynamicHT,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });

            // Results-only Profiles form for each stripper. It is registered before the stripper
            // Results entry even though its Ordinal, 12, is higher than that entry's 11.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node2ok2.NodeId, "Profiles", BelneLia.LanroVex.Localization.ApwnResources.BrowserProfiles)
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserProfiles,
                Ordinal = 12,
                DefaultFormProgId = "MMPETROFRAC.MMPETROFRAC_SPROFI",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });
            // Results-only form for each stripper, opened with MMPetrofrac_SResul. Like the
            // Profiles entry above, it sets no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node2ok2.NodeId, "Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserResults)
            {
                Ordinal = 11,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_SResul",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent",
                    IsHierarchy = false
                }
            });

            // Main column pack rating folder
            var mainColumnPackRatingFolder = new BrowserNodeMetadata(wiz.NodeId + ".Pack Rating")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserPackRating,
                Ordinal = 12,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D", 
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Main-column Pack Rating folder, attached to the block with Always. Its
                        // rule is derived from wiz, so its ContextPath is ".Subobjects.Pack
                        // Rating", while the stripper Pack Rating entries use the fixed
                        // "@parent.@parent.@parent".
                        ParentNodeId = wiz.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "PROM",
                    "PRPSOVEM",
                    "PSPROVEM",
                    "PROVERM",
                    "PRTROVEM",
                    "TRPROVEM",
                    "THEMEFF12"
                },
                RelativeDataPath = "Subobjects.Pack Rating",
                PlotwizardRules = new ApwnPlotwizardRule(wiz.PlotwizardRules.ProgId)
                {
                    ContextPath = wiz.PlotwizardRules.ContextPath + ".Subobjects.Pack Rating",
                    IsHierarchy = wiz.PlotwizardRules.IsHierarchy
                }
            };
            // The template below copies this folder's rule, so it inherits ContextPath
            // ".Subobjects.Pack Rating".
            catalog.RegisterMetadata(mainColumnPackRatingFolder);

            // Main column pack rating child node
            catalog.RegisterMetadata(new BrowserNodeMetadata(mainColumnPackRatingFolder.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_PacRat",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                },
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The template's CCPaths is explicitly set to an empty collection. Its
                        // status panes use single-level paths (PR_STAGE1.@id, PR_STAGE2.@id) and a
                        // bare "id", with no id2, unlike the stripper templates.
                        ParentNodeId = mainColumnPackRatingFolder.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                StatusPanes = new System.Collections.ObjectModel.Collection<string>()
                {
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages + "\nInput.NSTAGE",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Section + "\nid",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages_Colon + "\nInput.PR_STAGE1.@id",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_through + "\nInput.PR_STAGE2.@id"
                },
                PlotwizardRules = new ApwnPlotwizardRule(mainColumnPackRatingFolder.PlotwizardRules.ProgId)
                {
                    ContextPath = mainColumnPackRatingFolder.PlotwizardRules.ContextPath,
                    IsHierarchy = mainColumnPackRatingFolder.PlotwizardRules.IsHierarchy
                }
            });
            // Main column tray sizing folder
            var mainColumnTraySizeFolder = new BrowserNodeMetadata(wiz.NodeId + ".Tray Sizing")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserTraySizing,
                Ordinal = 9,
                DefaultFormProgId = "MMGeneric.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Main-column Tray Sizing folder with a single CCPaths entry, TSOM, and a
                        // rule derived from wiz.
                        ParentNodeId = wiz.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "TSOM"  
                },
                RelativeDataPath = "Subobjects.Tray Sizing",
                PlotwizardRules = new ApwnPlotwizardRule(wiz.PlotwizardRules.ProgId)
                {
                    ContextPath = wiz.PlotwizardRules.ContextPath + ".Subobjects.Tray Sizing",
                    IsHierarchy = wiz.PlotwizardRules.IsHierarchy
                }

            };
            // The template below copies this folder's rule and so gets ContextPath
            // ".Subobjects.Tray Sizing".
            catalog.RegisterMetadata(mainColumnTraySizeFolder);

            // Main column tray sizing Child Nodes
            catalog.RegisterMetadata(new BrowserNodeMetadata(mainColumnTraySizeFolder.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_TraSiz",
                DefaultResultsFormProgId = "",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // PerCxsChild against the main-column Tray Sizing folder. The template's
                        // panes read TS_STAGE1 and TS_STAGE2 with one @id segment.
                        ParentNodeId = mainColumnTraySizeFolder.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                StatusPanes = new System.Collections.ObjectModel.Collection<string>()
                {
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages + "\nInput.NSTAGE",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Section + "\nid",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages_Colon + "\nInput.TS_STAGE1.@id",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_through + "\nInput.TS_STAGE2.@id"
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(mainColumnTraySizeFolder.PlotwizardRules.ProgId)
                {
                    ContextPath = mainColumnTraySizeFolder.PlotwizardRules.ContextPath,
                    IsHierarchy = mainColumnTraySizeFolder.PlotwizardRules.IsHierarchy
                }
            });

            // Main column tray rating folder
            var mainColumnTrayRatingFolder = new BrowserNodeMetadata(wiz.NodeId + ".Tray Rating")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserTrayRating,
                Ordinal = 10,
                DefaultFormProgId = "MMGeneric.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Main-column Tray Rating folder, attached to the block with Always. Its
                        // CCPaths list holds eight entries.
                        ParentNodeId = wiz.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "TRRTMN", 
                    "TRSCMN", 
                    "TRVLMN", 
                    "TRDCMN", 
                    "TROVERM", 
                    "TRPSOVEM", 
                    "TRPROVEM", 
                    "THEMEFF10"
                },
                RelativeDataPath = "Subobjects.Tray Rating",
                PlotwizardRules = new ApwnPlotwizardRule(wiz.PlotwizardRules.ProgId)
                {
                    ContextPath = wiz.PlotwizardRules.ContextPath + ".Subobjects.Tray Rating",
                    IsHierarchy = wiz.PlotwizardRules.IsHierarchy
                }
            };
            // The template below copies this folder's rule, giving ContextPath ".Subobjects.Tray
            // Rating".
            catalog.RegisterMetadata(mainColumnTrayRatingFolder);

            // Main column tray rating child node
            catalog.RegisterMetadata(new BrowserNodeMetadata(mainColumnTrayRatingFolder.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_TraRat",
                DefaultResultsFormProgId = "",
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                },
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // PerCxsChild against the Tray Rating folder. This template also sets
                        // CCPaths to an empty collection, and its panes read TR_STAGE1 and
                        // TR_STAGE2.
                        ParentNodeId = mainColumnTrayRatingFolder.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                StatusPanes = new System.Collections.ObjectModel.Collection<string>()
                {
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages + "\nInput.NSTAGE",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Section + "\nid",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages_Colon + "\nInput.TR_STAGE1.@id",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_through + "\nInput.TR_STAGE2.@id"
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(mainColumnTrayRatingFolder.PlotwizardRules.ProgId)
                {
                    ContextPath = mainColumnTrayRatingFolder.PlotwizardRules.ContextPath,
                    IsHierarchy = mainColumnTrayRatingFolder.PlotwizardRules.IsHierarchy
                }
            });

            // Main column pack sizing folder
            var mainColumnPackSizeFolder = new BrowserNodeMetadata(wiz.NodeId + ".Pack Sizing")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserPackSizing,
                Ordinal = 11,
                DefaultFormProgId = "MMGeneric.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Main-column Pack Sizing folder. It is the one main-column sizing/rating
                        // folder here that sets no CCPaths.
                        ParentNodeId = wiz.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Pack Sizing",
                PlotwizardRules = new ApwnPlotwizardRule(wiz.PlotwizardRules.ProgId)
                {
                    ContextPath = wiz.PlotwizardRules.ContextPath + ".Subobjects.Pack Sizing",
                    IsHierarchy = wiz.PlotwizardRules.IsHierarchy
                }

            };
            // The template below copies this folder's rule, giving ContextPath ".Subobjects.Pack
            // Sizing".
            catalog.RegisterMetadata(mainColumnPackSizeFolder);

            // main column pack sizing Child Nodes
            catalog.RegisterMetadata(new BrowserNodeMetadata(mainColumnPackSizeFolder.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Pacsiz",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // PerCxsChild against the Pack Sizing folder. The template's panes read
                        // PS_STAGE1 and PS_STAGE2 with one @id segment.
                        ParentNodeId = mainColumnPackSizeFolder.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                StatusPanes = new System.Collections.ObjectModel.Collection<string>()
                {
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages + "\nInput.NSTAGE",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Section + "\nid",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_Stages_Colon + "\nInput.PS_STAGE1.@id",
                    BelneLia.LanroVex.Localization.MetadataStringResources.Petrofrac_through + "\nInput.PS_STAGE2.@id"
                },
                FormFilter = BrowserFormType.Mixed,
                PlotwizardRules = new ApwnPlotwizardRule(mainColumnPackSizeFolder.PlotwizardRules.ProgId)
                {
                    ContextPath = mainColumnPackSizeFolder.PlotwizardRules.ContextPath,
                    IsHierarchy = mainColumnPackSizeFolder.PlotwizardRules.IsHierarchy
                }
            });

            /* below is for other FORM*/
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Result",
                FormFilter = BrowserFormType.Results
            });
           
            // Block-level Input form for heaters and coolers with three CCPaths entries. None of
            // the block-level form entries sets a plot-wizard rule, unlike the stripper form
            // entries.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Heaters Coolers", BelneLia.LanroVex.Localization.ApwnResources.BrowserHeatersCoolers)
            {
                Ordinal = 4,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Heater",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "FEED3",
                    "FEED4",
                    "HTR"
                }
            });
            // Block-level Runback Specs form, tied to the single CPLSPEC entry.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Runback Specs", BelneLia.LanroVex.Localization.ApwnResources.BrowserRunbackSpecs)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Runbac",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                    {
                        "CPLSPEC"
                    }
            }
            );
            // Block-level Efficiencies form with seven CPM/CPT entries. It is separate from the
            // stripper Efficiencies list of CPS entries.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Efficiencies", BelneLia.LanroVex.Localization.ApwnResources.BrowserEfficiencies)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Effici",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "CPMEFFCMP",
                    "CPMEFFSTG",
                    "CPMEFFSEC",
                    "CPMEFFSEC2",
                    "CPTEFFSTG",
                    "CPTEFFSEC",
                    "CPTEFFSEC2"
                }
            });
            // Block-level Properties form with four entries. The stripper Properties form has its
            // own longer list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Properties", BelneLia.LanroVex.Localization.ApwnResources.BrowserProperties)
            {
                Ordinal = 13,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Proper",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "PSOKM",
                    "L2OKM",
                    "PROPSOLAP",
                    "L2SOLAP"
                }
            });
            // Block-level Estimates form with three CP estimate entries.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Estimates", BelneLia.LanroVex.Localization.ApwnResources.BrowserEstimates)
            {
                Ordinal = 14,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Estima",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "CPTEST",
                    "CPLEST",
                    "CPVEST"
                }
            });
            // Convergence form with no CCPaths, opened with the MMPetrofrac_Advanc prog id.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Convergence", BelneLia.LanroVex.Localization.ApwnResources.BrowserConvergence)
            {
                Ordinal = 15,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Advanc",
                FormFilter = BrowserFormType.Input
            });
            // Block-level Analysis form, limited to KEYOK.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Analysis", BelneLia.LanroVex.Localization.ApwnResources.BrowserAnalysis)
            {
                Ordinal = 16,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Analys",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "KEYOK"
                }
            }
            );
            // Report form with twelve entries: TRAYM, TRAYS1 to TRAYS5, CPDMPSEUDO to CPDMPSEUDO4,
            // THEMEFF13 and THEMEFF14.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Report", BelneLia.LanroVex.Localization.ApwnResources.BrowserReport)
            {
                Ordinal = 17,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Report",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "TRAYM",
                    "TRAYS1",
                    "TRAYS2",
                    "TRAYS3",
                    "TRAYS4",
                    "TRAYS5",
                    "CPDMPSEUDO",
                    "CPDMPSEUDO2",
                    "CPDMPSEUDO3",
                    "CPDMPSEUDO4",
                    "THEMEFF13",
                    "THEMEFF14"
                }
            });
            // Connectivity form with six entries covering stripper (STRCON) and pumparound (PACON)
            // connections.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Connectivity", BelneLia.LanroVex.Localization.ApwnResources.BrowserConnectivity)
            {
                Ordinal = 18,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Connec",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "STRCON2", 
                    "STRCON3", 
                    "STRCON4", 
                    "STRCON5", 
                    "PACON2", 
                    "PACON3"
                }
            
            }
            );
            // User Subroutines form with two entries.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "User Subroutines", BelneLia.LanroVex.Localization.ApwnResources.BrowserUserSubroutines)
            {
                Ordinal = 19,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Subrou",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "CPTSRUSERR",
                    "CPPSRUSERR"
                }
            }
            );
            // Block-level Dynamics form with twelve entries, PACKCHK and TRAYCHK among them.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Dynamics", BelneLia.LanroVex.Localization.ApwnResources.BrowserDynamics)
            {
                Ordinal = 20,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_Dynam",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "DYNCSH0",
                    "DYNSH0",
                    "DYNCSH1",
                    "DYNSH1",
                    "DYNSH5",
                    "DYNCSH2",
                    "DYNCSH3",
                    "DYNCS5P",
                    "DYNCS5R",
                    "DYNCS5T",
                    "PACKCHK",
                    "TRAYCHK"
                }
            }
            );
            // The form name here is "DynamicsHT" while the stripper entry uses "DynamicHT". Both
            // take the BrowserDynamicHT display resource.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "DynamicsHT", BelneLia.LanroVex.Localization.ApwnResources.BrowserDynamicHT)
            {
                Ordinal = 21,
                DefaultFormProgId = "MMPetrofrac.MMPetrofrac_DynamHT",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "DYNCSH2H",
                    "DYNCSH3H",
                    "DYNCSH5H",
                    "STGCHK"
                }
            }
            );
            // Results-only Stream Results form whose prog id comes from the MMBlkStrSum library
            // rather than MMPetrofrac.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Stream Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results
            }
            );
            // Block Options form opened with an MMEXTRACT prog id. It lists BKOP, SMSPEC and
            // EODEF.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Block Options", BelneLia.LanroVex.Localization.ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                    {
                        "BKOP", 
                        "SMSPEC", 
                        "EODEF"
                    }
            });
            // EO Modeling folder under the block. It sets no RelativeDataPath or plot-wizard rule,
            // and it is given the same StatusPanes object as wiz. Its CCPaths are exactly the
            // union of the EO Input list (IVSPEC) and the Spec Groups list (SGSPEC, SGVAR1,
            // SGVAR2).
            var eop = new BrowserNodeMetadata(wiz.NodeId + ".EO Modeling")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserEOModeling,
                Ordinal = 35,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Always against the block. This folder has no ".Child" template; its
                        // children are three form entries and the Ports folder.
                        ParentNodeId = wiz.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "IVSPEC", 
                    "SGSPEC", 
                    "SGVAR1", 
                    "SGVAR2"
                },
                StatusPanes = wiz.StatusPanes
            };
            // eop is read afterwards for its NodeId only: the three EO form entries pass it to
            // their constructors, and the Ports folder appends ".Ports" to it.
            catalog.RegisterMetadata(eop);
            // The one entry in this method that sets IsEOForm. It uses the same MMFORMSVCLIB.EOTAB
            // prog id as the EO Modeling folder's default form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eop.NodeId, "EO Variables", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });
            // EO Input form, tied to IVSPEC and opened with the MMEOINPUT configuration form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eop.NodeId, "EO Input", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                    {
                        "IVSPEC"
                    }
            });
            // Spec Groups form, tied to SGSPEC, SGVAR1 and SGVAR2.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eop.NodeId, "Spec Groups", BelneLia.LanroVex.Localization.ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2"
                }
            });

            //Ports folder
            var nodeports = new BrowserNodeMetadata(eop.NodeId + ".Ports")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The Ports folder hangs off EO Modeling rather than the block, and its
                        // prog ids come from the MMMixer library. Its rule is built fresh with
                        // ContextPath "@parent.@parent".
                        ParentNodeId = eop.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ProgId = { "WpfPLPETROFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent",
                    IsHierarchy = false
                },
                RelativeDataPath = "Subobjects.Ports"
            };
            // The template below copies nodeports' rule, so it keeps ContextPath
            // "@parent.@parent".
            catalog.RegisterMetadata(nodeports);

            //Ports Child Nodes
            catalog.RegisterMetadata(new BrowserNodeMetadata(nodeports.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // PerCxsChild against the Ports folder. The template leaves IsLeaf unset,
                        // sets IgnoreChildPaths, and filters its form to Input.
                        ParentNodeId = nodeports.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule(nodeports.PlotwizardRules.ProgId)
                {
                    ContextPath = nodeports.PlotwizardRules.ContextPath,
                    IsHierarchy = nodeports.PlotwizardRules.IsHierarchy
                }
            });

            // Model Summary entry, registered last with the highest Ordinal in this method, 63.
            // Its ExtraFormParameters mix string and integer values, so the dictionary's value
            // type is object.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wiz.NodeId, "Model Summary", BelneLia.LanroVex.Localization.ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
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
        }
    }
}
