/*
 * Registers with a browser metadata catalog the node tree for the RADFRAC block: one block node,
 * fixed section nodes beneath it, container nodes tied to a subobject path, per-child nodes under
 * those containers, and form nodes that each name a form ProgId, a FormFilter and usually a
 * CCPaths list. Every subnode id passed to a constructor is built by appending "." and a local
 * name to a parent's NodeId, and each matching rule names that same parent through its NodeId
 * property. Because of this, the code creates each parent object before its children, and changing
 * one local name moves every id built from it. The Column Internals subtree is registered only
 * when the catalog's container can resolve IColumnAnalysisPresenter. Its Hydraulic Plots node uses
 * the nested HydraulicsPlotsMetadata subclass, which opens its screen through that presenter and
 * not through a form ProgId.
 */
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Windows;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Provides metadata for the RADFRAC node.
    /// </summary>
    public static class RadfracBrowserMetadata
    {
        /// <summary>
        /// Registers metadata to the supplied browser metadata catalog.
        /// </summary>
        /// <param name="catalog">The metadata catalog to register to.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Define block node.
            BrowserBlockNodeMetadata blockNode;

            // Every other id in this method is built from this node's NodeId. If NodeId returns
            // the constructor argument at each level, the Specifications node is built from
            // "RADFRAC.Specifications" and its Design Specs container from
            // "RADFRAC.Specifications.Design Specs". The per-child node under that container is
            // then built from "RADFRAC.Specifications.Design Specs.Child". The matching rules read
            // NodeId rather than repeating these literals, so a renamed segment keeps parent and
            // child rules consistent.
            blockNode = new BrowserBlockNodeMetadata("RADFRAC");
            // This setup ProgId is written as a separate literal here, on the Specifications node
            // and on its Setup form. Changing the block's default form therefore leaves the other
            // two unchanged unless they are edited as well.
            blockNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_SETUP";
            blockNode.FormFilter = BrowserFormType.Mixed;
            // The block-level Results form node at the end of Register reads this property back as
            // its own DefaultFormProgId. This assignment therefore has to stay ahead of that
            // form's construction, and changing the value here changes what that Results form
            // opens.
            blockNode.DefaultResultsFormProgId = "MMRADFRAC.MMRADFRAC_RESULT";
            // Each status pane string joins a localized label and a dotted path with a newline,
            // for example the stages label, then "\n", then Input.NSTAGE. Several nodes assign
            // this node's StatusPanes value instead of building their own: the Specifications,
            // Configuration, Sizing-Rating, Rate-Based-Modeling, Analysis, Convergence, Dynamics
            // and EO Modeling nodes, and the Setup and Specification Summary forms. They all read
            // whatever this property returns once it has been set here.
            blockNode.StatusPanes = new System.Collections.ObjectModel.Collection<string>
            {
                MetadataStringResources.Radfrac_Stages + "\nInput.NSTAGE",
                MetadataStringResources.Radfrac_Pumparounds + "\nInput.NIC_STREAM"
            };
            // The block node is registered first. Every node below is constructed from its NodeId
            // or from the NodeId of a node built from it, so the block has to be created before
            // any other node.
            catalog.RegisterMetadata(blockNode);

            // Define Specifications node.
            BrowserNodeMetadata specificationsNode;

            // Specifications is the first fixed section under the block. The block-level ordinals
            // are 0 for Specifications, 1 for Configuration, 2 for both Column Internals and
            // Sizing-Rating, 3 for Rate-Based-Modeling, 4 for Analysis, 5 for Convergence, 7 for
            // Dynamics and 8 for EO Modeling. The block's own form nodes use 41, 42, 61 and 63.
            specificationsNode = new BrowserNodeMetadata(blockNode.NodeId + ".Specifications");
            specificationsNode.DisplayText = ApwnResources.BrowserSpecifications;
            specificationsNode.Ordinal = 0;
            // Every node built with an explicit id in this method uses one matching rule. Nodes
            // whose id ends in ".Child" use PerCxsChild with their container's NodeId as parent.
            // All other such nodes, as here, use Always with the NodeId of the node they hang
            // from. Form nodes receive their parent id through the constructor and set no
            // MatchingRules.
            specificationsNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    // Naming the block as parent places Specifications directly beneath the block,
                    // alongside the other fixed sections that name blockNode.NodeId.
                    ParentNodeId = blockNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            // IgnoreChildPaths is set here, and the section's CCPaths list gathers the entries of
            // the forms and containers directly beneath it. The Configuration,
            // Rate-Based-Modeling, Analysis, Convergence, Dynamics and EO Modeling sections follow
            // the same pattern.
            specificationsNode.IgnoreChildPaths = true;
            // This list contains every entry of the Setup, Specification Summary, Design Specs,
            // Vary, Efficiencies, Properties, Reactions, Block Options and User Subroutines lists
            // below. A path added to one of those lists also goes here to keep that relation. Some
            // entries, such as TPH5A, TPH7, CHCV2 and RHCV2, also appear under the Configuration
            // section, so one path can sit on nodes in two sections.
            specificationsNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "BKOP",
                "BKOP1",
                "CHCV2",
                "DECSTAGE",
                "FEED1",
                "FEED11",
                "FEED12",
                "FEED13",
                "FEED14",
                "FEED15",
                "FEED2",
                "FEED3",
                "FEED4",
                "FH2O",
                "FL1W",
                "FPL",
                "FREE1",
                "L3R",
                "MAIN1",
                "MAIN2",
                "MAIN3",
                "MAIN4",
                "PDRP",
                "PDRP1",
                "PDRP6",
                "PRES",
                "PRES1",
                "PRES11",
                "RHCV2",
                "SPC3PHASE",
                "SPCDECOPT",
                "THRB1",
                "THRB4",
                "TPH1",
                "TPH1B",
                "TPH2",
                "TPH4",
                "TPH5A",
                "TPH6",
                "TPH7",
                "RATESPEC",
                "REBWIZD1",
                "PSTRM",
                "SPC1",
                "SPC2",
                "NDSPCSPECS",
                "NDSPCCOMPS",
                "NDSPCSTRM",
                "VARY3",
                "VRY2",
                "VRY4",
                "VRY5",
                "CEFF",
                "SEFF",
                "SGEF",
                "SGEF1",
                "L1CE",
                "L1SE",
                "L2SE",
                "L2CE",
                "TMEFFLCK",
                "KLL",
                "KLOK",
                "KLOVER",
                "KLOVER2",
                "KLT",
                "PROP",
                "SKLL4",
                "CNVREC",
                "CONV",
                "REAC1",
                "REAC11",
                "REAC2",
                "REAC12",
                "REAC13",
                "REAC23",
                "BKOP",
                "SMSPEC",
                "EODEF",
                "KLL1",
                "KLOVER2",
                "KLOVER3",
                "CPPSRUSERR",
                "CPTSRUSERR",
                "CUTLRED",
                "RUTLRED"
            };
            // This is the same setup ProgId as on the block node and on the Setup form below. It
            // is written again as a separate literal.
            specificationsNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_SETUP";
            // Most section nodes use the Mixed filter. Column Internals and Ports use Input, and
            // the form nodes beneath a section take Input or Results.
            specificationsNode.FormFilter = BrowserFormType.Mixed;
            // The section takes the block node's StatusPanes value, so its panes carry the same
            // labels and Input.NSTAGE / Input.NIC_STREAM paths as the block.
            specificationsNode.StatusPanes = blockNode.StatusPanes;

            // Specifications is registered before the forms and containers that name
            // specificationsNode.NodeId as their parent.
            catalog.RegisterMetadata(specificationsNode);

            // Define Specifications form nodes
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(specificationsNode.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_SETUP",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP",
                    "BKOP1",
                    "CHCV2",
                    "DECSTAGE",
                    "FEED1",
                    "FEED11",
                    "FEED12",
                    "FEED13",
                    "FEED14",
                    "FEED15",
                    "FEED2",
                    "FEED3",
                    "FEED4",
                    "FH2O",
                    "FL1W",
                    "FPL",
                    "FREE1",
                    "L3R",
                    "MAIN1",
                    "MAIN2",
                    "MAIN3",
                    "MAIN4",
                    "PDRP",
                    "PDRP1",
                    "PDRP6",
                    "PRES",
                    "PRES1",
                    "PRES11",
                    "RHCV2",
                    "SPC3PHASE",
                    "SPCDECOPT",
                    "THRB1",
                    "THRB4",
                    "TPH1",
                    "TPH1B",
                    "TPH2",
                    "TPH4",
                    "TPH5A",
                    "TPH6",
                    "TPH7",
                    "RATESPEC",
                    "REBWIZD1",
                    "PSTRM",
                    "CUTLRED",
                    "RUTLRED"
                },
                StatusPanes = blockNode.StatusPanes
            });

            // Specification Summary lists three paths. MAIN3 also appears on the Setup form, and
            // SPC1 and SPC2 also appear on Design Specs. Ordinals under Specifications run Setup
            // 1, Specification Summary 2, Design Specs 3, Vary 4, Efficiencies 5, Properties 6,
            // Reactions 8, Block Options 10 and User Subroutines 12. A new item fits between these
            // numbers without renumbering the others.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(specificationsNode.NodeId, "Specification Summary", ApwnResources.BrowserSpecificationSummary)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_SPECSUMMARY",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "MAIN3",
                    "SPC1",
                    "SPC2",
                },
                StatusPanes = blockNode.StatusPanes
            });



            // Define "Design Specs" node.
            BrowserNodeMetadata designSpecsNode;

            // The local name "Design Specs" equals the last segment of this node's
            // RelativeDataPath, "Subobjects.Design Specs". Vary, Pumparounds, Hcurves, Decanters,
            // both Hcurves containers, Column Internals, Sections, the four sizing and rating
            // containers, NQ Curves and Ports all keep the same pairing. Renaming one side without
            // the other breaks that match.
            designSpecsNode = new BrowserNodeMetadata(specificationsNode.NodeId + ".Design Specs");
            designSpecsNode.DisplayText = ApwnResources.BrowserDesignSpecs;
            designSpecsNode.Ordinal = 3;
            // The parent here is the Specifications node, not the block. The container therefore
            // sits one level below the section, and its ".Child" node sits two levels below it.
            designSpecsNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    // Reading specificationsNode.NodeId keeps this rule in step with the id used
                    // to construct this node.
                    ParentNodeId = specificationsNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            // Every plot wizard rule in this method uses the same ProgId, and this one also sets
            // IsHierarchy false. The ContextPath is a chain of "@parent" steps. This container
            // uses two steps and its ".Child" node uses three, and most container/child pairs
            // below repeat that two/three pattern.
            designSpecsNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent"
            };
            // The container and its per-child node open different forms: MMRadfrac_Design_ObjMan
            // here and MMRADFRAC_DESIGN on the child. Both use the Mixed filter.
            designSpecsNode.DefaultFormProgId = "MMRadfrac.MMRadfrac_Design_ObjMan";
            designSpecsNode.FormFilter = BrowserFormType.Mixed;
            // AddChildSilently is set on exactly four nodes: Design Specs, Vary, Column Internals
            // and Sections. The other containers, such as Pumparounds and Decanters, leave it
            // unset.
            designSpecsNode.AddChildSilently = true;
            // These five entries also appear in the Specifications list, so the section keeps
            // covering this container's paths.
            designSpecsNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "NDSPCSPECS",
                "NDSPCCOMPS",
                "NDSPCSTRM",
                "SPC1",
                "SPC2"
            };
            // Everything beneath this container resolves relative to this subobject path, which
            // matches the container's local name.
            designSpecsNode.RelativeDataPath = "Subobjects.Design Specs";
            // The container is registered before the child definition that names
            // designSpecsNode.NodeId as parent.
            catalog.RegisterMetadata(designSpecsNode);

            // Define "Design Specs" child nodes.
            catalog.RegisterMetadata(new BrowserNodeMetadata(designSpecsNode.NodeId + ".Child")
            {
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // PerCxsChild with the container as parent marks this as a ".Child" node.
                        // The node is a leaf with the MMRADFRAC_DESIGN form and a three-step
                        // ContextPath. No node in this method names it as a parent.
                        ParentNodeId = designSpecsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                },
                IsLeaf = true,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_DESIGN"
            });

            // Define "Vary" node.

            BrowserNodeMetadata varyNode;

            // Vary follows the Design Specs pattern at ordinal 4. It uses two ContextPath steps,
            // sets AddChildSilently, and pairs a container ProgId (MMRADFRAC_ADJUST_OBJMAN) with a
            // child ProgId (MMRADFRAC_ADJUST).
            varyNode = new BrowserNodeMetadata(specificationsNode.NodeId + ".Vary");
            varyNode.DisplayText = ApwnResources.BrowserVary;
            varyNode.Ordinal = 4;
            varyNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = specificationsNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            varyNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent"
            };
            varyNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_ADJUST_OBJMAN";
            varyNode.FormFilter = BrowserFormType.Mixed;
            varyNode.AddChildSilently = true;
            // VARY3, VRY2, VRY4 and VRY5 are spelled as shown; all four also appear in the
            // Specifications list.
            varyNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "VARY3",
                "VRY2",
                "VRY4",
                "VRY5"
            };
            // The subobject path "Subobjects.Vary" matches the local name used to build this
            // node's id.
            varyNode.RelativeDataPath = "Subobjects.Vary";
            catalog.RegisterMetadata(varyNode);

            // Define "Vary" child nodes.

            BrowserNodeMetadata varyChildNode;

            // The per-child id is the Vary id plus ".Child", following the same suffix as every
            // other PerCxsChild node in this method.
            varyChildNode = new BrowserNodeMetadata(varyNode.NodeId + ".Child");
            varyChildNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = varyNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                }
            };
            varyChildNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent.@parent"
            };
            // IsLeaf is true, and no node in this method names varyChildNode.NodeId as a parent.
            // Adding nodes beneath it would need this flag revisited.
            varyChildNode.IsLeaf = true;
            varyChildNode.FormFilter = BrowserFormType.Mixed;
            varyChildNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_ADJUST";
            // After Vary, the remaining Specifications items are form nodes (Efficiencies 5,
            // Properties 6, Reactions 8, Block Options 10, User Subroutines 12) that pass
            // specificationsNode.NodeId to their constructor. Each has its own CCPaths list, and
            // all of those entries also appear in the section list.
            catalog.RegisterMetadata(varyChildNode);

            // Define "Efficiencies" form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(specificationsNode.NodeId, "Efficiencies", ApwnResources.BrowserEfficiencies)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_EFFICI",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "CEFF",
                    "SEFF",
                    "SGEF",
                    "SGEF1",
                    "L1CE",
                    "L1SE",
                    "L2SE",
                    "L2CE",
                    "TMEFFLCK"
                }
            });

            // Define "Properties" form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(specificationsNode.NodeId, "Properties", ApwnResources.BrowserProperties)
            {
                Ordinal = 6,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_PROPER",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "KLL",
                    "KLOK",
                    "KLOVER",
                    "KLOVER2",
                    "KLT",
                    "PROP",
                    "SKLL4"
                }
            });

            // Define "Reactions" form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(specificationsNode.NodeId, "Reactions", ApwnResources.BrowserReactions)
            {
                Ordinal = 8,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_REACTI",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "CNVREC",
                    "CONV",
                    "REAC1",
                    "REAC11",
                    "REAC2",
                    "REAC12",
                    "REAC13",
                    "REAC23"
                }
            });

            // Define "Block Options" form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(specificationsNode.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 10,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP",
                    "SMSPEC",
                    "EODEF"
                }
            });

            // Define "User Subroutines" form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(specificationsNode.NodeId, "User Subroutines", ApwnResources.BrowserUserSubroutines)
            {
                Ordinal = 12,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_SUBROU",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "KLL1",
                    "KLOVER2",
                    "KLOVER3",
                    "CPPSRUSERR",
                    "CPTSRUSERR"
                }
            });


            // Define "Configuration" node.

            BrowserNodeMetadata configurationNode;

            // Configuration is the second fixed section, at ordinal 1. It holds the Heaters
            // Coolers form and the Pumparounds, Decanters, Condenser Hcurves and Reboiler Hcurves
            // containers.
            configurationNode = new BrowserNodeMetadata(blockNode.NodeId + ".Configuration");
            configurationNode.DisplayText = ApwnResources.BrowserConfiguration;
            configurationNode.Ordinal = 1;
            configurationNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = blockNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            configurationNode.IgnoreChildPaths = true;
            // The section's default form uses the same ProgId as its Heaters Coolers form, written
            // as a separate literal.
            configurationNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_HEATER";
            configurationNode.FormFilter = BrowserFormType.Mixed;
            // This list includes every entry from the Heaters Coolers, Pumparounds, Decanters,
            // Condenser Hcurves and Reboiler Hcurves lists. It adds TPH6A, L1R and L2R, which none
            // of those lists carry.
            configurationNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "COOL1",
                "FEED9",
                "FEED10",
                "HTCL",
                "HTLS",
                "HTLS1",
                "HTR1",
                "HTRMAIN",
                "HTRMAIN1",
                "PAFD1",
                "PAFD2",
                "PAFD3",
                "PAFD4",
                "CSTR",
                "CST1",
                "CST2",
                "PAFD1",
                "PAFD2",
                "PAFD3",
                "PAFD4",
                "NDFDDEC",
                "NDPADEC",
                "NDSPCDEC",
                "TPH5A",
                "TPH7",
                "HCV",
                "CHCV2",
                "RHCV",
                "RHCV2",
                "STGUTLRED",
                "PAUTLRED",
                "TPH6A",
                "L1R",
                "L2R"
            };
            // The section reuses the block node's StatusPanes value, like the other fixed
            // sections.
            configurationNode.StatusPanes = blockNode.StatusPanes;
            // Configuration is registered before its Heaters Coolers form (ordinal 4) and its
            // containers Pumparounds (5), Decanters (6), Condenser Hcurves (9) and Reboiler
            // Hcurves (10). All of these name configurationNode.NodeId as parent.
            catalog.RegisterMetadata(configurationNode);

            // Define Configuration form node(s).

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(configurationNode.NodeId, "Heaters Coolers", ApwnResources.BrowserHeatersCoolers)
            {
                Ordinal = 4,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_HEATER",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "COOL1",
                    "FEED9",
                    "FEED10",
                    "HTCL",
                    "HTLS",
                    "HTLS1",
                    "HTR1",
                    "HTRMAIN",
                    "HTRMAIN1",
                    "PAFD1",
                    "PAFD2",
                    "PAFD3",
                    "PAFD4",
                    "STGUTLRED"
                }
            });

            // Define Pumparounds node.

            BrowserNodeMetadata pumparoundsNode;

            // The Pumparounds container sits under Configuration. It is the only container here
            // whose per-child node is not a leaf, because an Hcurves container is built beneath
            // each such child.
            pumparoundsNode = new BrowserNodeMetadata(configurationNode.NodeId + ".Pumparounds");
            pumparoundsNode.DisplayText = ApwnResources.BrowserPumparounds;
            pumparoundsNode.Ordinal = 5;
            pumparoundsNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = configurationNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            // As with other first-level containers, the ContextPath has two "@parent" steps.
            pumparoundsNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent"
            };
            pumparoundsNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_PUMINP_OBJMAN";
            pumparoundsNode.FormFilter = BrowserFormType.Mixed;
            // These paths also appear in the Configuration list. PAFD1 to PAFD4 are shared with
            // the Heaters Coolers form.
            pumparoundsNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "CSTR",
                "CST1",
                "CST2",
                "PAFD1",
                "PAFD2",
                "PAFD3",
                "PAFD4",
                "PAUTLRED"
            };
            // These two keys, masktype and numchar, travel with this node's form. No other node in
            // this method sets them, and their numeric values are passed through as given.
            pumparoundsNode.ExtraFormParameters = new Dictionary<string, object>
            {
                { "masktype", 1 },
                { "numchar", 8 },
            };
            // The subobject path matches the local name Pumparounds.
            pumparoundsNode.RelativeDataPath = "Subobjects.Pumparounds";
            catalog.RegisterMetadata(pumparoundsNode);

            // Define Pumparounds child node(s).

            BrowserNodeMetadata pumparoundsChild0Node;

            // The per-child id is the Pumparounds id plus ".Child", and HcurvesNode below is built
            // from it.
            pumparoundsChild0Node = new BrowserNodeMetadata(pumparoundsNode.NodeId + ".Child");
            pumparoundsChild0Node.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = pumparoundsNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                }
            };
            pumparoundsChild0Node.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent.@parent"
            };
            // IsLeaf is set false here, unlike the other per-child nodes that set it. Without
            // that, the Hcurves container that names this node as parent would hang under a node
            // marked as a leaf.
            pumparoundsChild0Node.IsLeaf = false;
            // IgnoreChildPaths is set and no CCPaths list is given on this per-child node.
            pumparoundsChild0Node.IgnoreChildPaths = true;
            pumparoundsChild0Node.FormFilter = BrowserFormType.Mixed;
            pumparoundsChild0Node.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_PUMINP";
            catalog.RegisterMetadata(pumparoundsChild0Node);

            // Define Hcurves node.

            BrowserNodeMetadata HcurvesNode;

            // Hcurves is built from the per-child node's id, not the Pumparounds container's. It
            // therefore sits beneath a pumparound child, for example
            // "...Pumparounds.Child.Hcurves", at ordinal 0.
            HcurvesNode = new BrowserNodeMetadata(pumparoundsChild0Node.NodeId + ".Hcurves");
            HcurvesNode.DisplayText = ApwnResources.BrowserHCurves;
            HcurvesNode.Ordinal = 0;
            HcurvesNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    // The parent is the per-child pumparound node, matched with Always, so this
                    // container follows each node that matches that child's id.
                    ParentNodeId = pumparoundsChild0Node.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            // Five "@parent" steps are used here, two more than the pumparound child's three. The
            // Hcurves child uses six. Unlike the other branches, the step count does not grow by
            // exactly one per node level at this point.
            HcurvesNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent.@parent.@parent.@parent"
            };
            // The MMGENERIC_LIST2D ProgId is shared by the Hcurves, Condenser Hcurves, Reboiler
            // Hcurves, Sizing-Rating, Tray Sizing, Pack Sizing, Pack Rating and NQ Curves nodes.
            HcurvesNode.DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D";
            HcurvesNode.FormFilter = BrowserFormType.Mixed;
            // Hcurves sets a RelativeDataPath but no CCPaths. Its child node is a leaf with the
            // MMRADFRAC_ICSHCU form.
            HcurvesNode.RelativeDataPath = "Subobjects.Hcurves";
            catalog.RegisterMetadata(HcurvesNode);

            // Define Hcurves child node(s).

            catalog.RegisterMetadata(new BrowserNodeMetadata(HcurvesNode.NodeId + ".Child")
            {
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The Hcurves container is the parent, matched with PerCxsChild like every
                        // ".Child" node.
                        ParentNodeId = HcurvesNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent.@parent.@parent.@parent"
                },
                IsLeaf = true,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_ICSHCU"
            });

            // Define Decanters node.

            BrowserNodeMetadata decantersNode;

            // Decanters is a Configuration container at ordinal 6. It uses a two-step ContextPath
            // and pairs MMRADFRAC_DECINP_OBJMAN on the container with MMRADFRAC_DECINP on its leaf
            // child.
            decantersNode = new BrowserNodeMetadata(configurationNode.NodeId + ".Decanters");
            decantersNode.DisplayText = ApwnResources.BrowserDecanters;
            decantersNode.Ordinal = 6;
            decantersNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = configurationNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            decantersNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent"
            };
            decantersNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_DECINP_OBJMAN";
            decantersNode.FormFilter = BrowserFormType.Mixed;
            // TPH5A and TPH7 appear both here and in the Specifications list, so the same path
            // sits on nodes in two sections.
            decantersNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "NDFDDEC",
                "NDPADEC",
                "NDSPCDEC",
                "TPH5A",
                "TPH7"
            };
            // The subobject path matches the local name Decanters.
            decantersNode.RelativeDataPath = "Subobjects.Decanters";
            catalog.RegisterMetadata(decantersNode);

            // Define Decanters child node(s).

            catalog.RegisterMetadata(new BrowserNodeMetadata(decantersNode.NodeId + ".Child")
            {
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = decantersNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                },
                IsLeaf = true,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_DECINP"
            });

            // Define Condenser Hcurves node.

            BrowserNodeMetadata condenserHCurvesNode;

            // The local name contains a space, "Condenser Hcurves", and RelativeDataPath repeats
            // it exactly. Ordinal 9 leaves room after Decanters (6).
            condenserHCurvesNode = new BrowserNodeMetadata(configurationNode.NodeId + ".Condenser Hcurves");
            condenserHCurvesNode.DisplayText = ApwnResources.BrowserCondenserHcurves;
            condenserHCurvesNode.Ordinal = 9;
            condenserHCurvesNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = configurationNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            condenserHCurvesNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent"
            };
            condenserHCurvesNode.DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D";
            condenserHCurvesNode.FormFilter = BrowserFormType.Mixed;
            // HCV and CHCV2 mirror RHCV and RHCV2 on the Reboiler Hcurves container.
            condenserHCurvesNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "HCV",
                "CHCV2"
            };
            condenserHCurvesNode.RelativeDataPath = "Subobjects.Condenser Hcurves";
            catalog.RegisterMetadata(condenserHCurvesNode);

            // Define Condenser Hcurves child node(s).

            catalog.RegisterMetadata(new BrowserNodeMetadata(condenserHCurvesNode.NodeId + ".Child")
            {
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The leaf child opens MMRADFRAC_HCURVE, while the reboiler counterpart
                        // opens MMRADFRAC_REBHCU.
                        ParentNodeId = condenserHCurvesNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                },
                IsLeaf = true,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_HCURVE"
            });

            // Define Reboiler Hcurves node.

            BrowserNodeMetadata reboilerHCurvesNode;

            // Reboiler Hcurves repeats the Condenser Hcurves shape at ordinal 10, with its own
            // subobject path and leaf child ProgId.
            reboilerHCurvesNode = new BrowserNodeMetadata(configurationNode.NodeId + ".Reboiler Hcurves");
            reboilerHCurvesNode.DisplayText = ApwnResources.BrowserReboilerHcurves;
            reboilerHCurvesNode.Ordinal = 10;
            reboilerHCurvesNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = configurationNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            reboilerHCurvesNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent"
            };
            reboilerHCurvesNode.DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D";
            reboilerHCurvesNode.FormFilter = BrowserFormType.Mixed;
            reboilerHCurvesNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "RHCV",
                "RHCV2"
            };
            reboilerHCurvesNode.RelativeDataPath = "Subobjects.Reboiler Hcurves";
            catalog.RegisterMetadata(reboilerHCurvesNode);

            // Define Reboiler Hcurves child node(s).

            catalog.RegisterMetadata(new BrowserNodeMetadata(reboilerHCurvesNode.NodeId + ".Child")
            {
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = reboilerHCurvesNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                },
                IsLeaf = true,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_REBHCU"
            });

            // Define "Column Internals" nodes.

            BrowserCANodeMetadata columnInternalsNode;

            // This node uses BrowserCANodeMetadata rather than BrowserNodeMetadata. It is fully
            // configured here but registered only inside the presenter check below. When that
            // check fails, the object is built and then never handed to the catalog.
            columnInternalsNode = new BrowserCANodeMetadata(blockNode.NodeId + ".Column Internals");
            columnInternalsNode.DisplayText = ApwnResources.BrowserColumnInternals;
            // Ordinal 2 is also the value of the Sizing-Rating node, a BrowserNotCANodeMetadata,
            // registered further down.
            columnInternalsNode.Ordinal = 2;
            // This ProgId is a Radfrac.ColumnInternals_* name, the naming family used by every
            // form in this subtree except the Results form under the per-section node.
            columnInternalsNode.DefaultFormProgId = "Radfrac.ColumnInternals_OptionsManager";
            columnInternalsNode.RelativeDataPath = "Subobjects.Column Internals";
            // Each MMHelpCode / MMHelpFile pair in this method is given as literal values. The
            // number is passed through as is and not computed here.
            columnInternalsNode.ExtraFormParameters = new Dictionary<string, object>
            {
                { "MMHelpCode", 17 },
                { "MMHelpFile", "Radfrac.hlp" },
            };
            // Column Internals uses the Input filter, while most other sections use Mixed.
            columnInternalsNode.FormFilter = BrowserFormType.Input;
            columnInternalsNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = blockNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            columnInternalsNode.AddChildSilently = true;
            // The single CARATECHK entry reappears on the Sections node and the per-section node
            // as "CARATECHK.@parent.@parent", with two "@parent" steps appended.
            columnInternalsNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "CARATECHK",
            };
            columnInternalsNode.StatusPanes = new System.Collections.ObjectModel.Collection<string>
            {
                MetadataStringResources.Radfrac_Stages + "\n@parent.@parent.Input.NSTAGE",
                MetadataStringResources.Radfrac_Pumparounds + "\n@parent.@parent.Input.NIC_STREAM",
            };

            // Everything in this branch depends on catalog.Container yielding an
            // IColumnAnalysisPresenter. If TryResolve gives null, nothing in the subtree is
            // registered: Column Internals, its per-child node, Sections, Hydraulic Plots, Column
            // Hydraulic Results, the per-section node, and the Geometry and Results forms. The
            // Sizing-Rating section after the branch is registered either way.
            if (catalog.Container.TryResolve<IColumnAnalysisPresenter>() != null)
            {
                // Column Internals is registered first inside the branch, since every node below
                // names it or one of its descendants as parent.
                catalog.RegisterMetadata(columnInternalsNode);

                BrowserNodeMetadata sectionsParentNode;

                // The per-child id is the Column Internals id plus ".Child". If NodeId echoes
                // constructor ids, that gives "RADFRAC.Column Internals.Child".
                sectionsParentNode = new BrowserNodeMetadata(columnInternalsNode.NodeId + ".Child");
                // This node opens the same sections-manager ProgId as the Sections node below.
                // DefaultFormRelativePath "Subobjects.Sections" equals the string the Sections
                // node uses as its RelativeDataPath.
                sectionsParentNode.DefaultFormProgId = "Radfrac.ColumnInternals_SectionsManager";
                sectionsParentNode.DefaultFormRelativePath = "Subobjects.Sections";
                sectionsParentNode.IgnoreChildPaths = true;
                sectionsParentNode.FormFilter = BrowserFormType.Input;
                sectionsParentNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = columnInternalsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                };
                // The per-child node is registered before the Sections node, Hydraulic Plots and
                // Column Hydraulic Results, which all use sectionsParentNode.NodeId.
                catalog.RegisterMetadata(sectionsParentNode);

                // Define Sections child node.

                var sectionsNode = new BrowserNodeMetadata(sectionsParentNode.NodeId + ".Sections");
                // Sections sets no Ordinal, unlike the two form nodes registered beside it under
                // the same parent.
                sectionsNode.DisplayText = ApwnResources.BrowserSections;
                sectionsNode.DefaultFormProgId = "Radfrac.ColumnInternals_SectionsManager";
                sectionsNode.FormFilter = BrowserFormType.Input;
                sectionsNode.AddChildSilently = true;
                // This list holds five entries. The per-section node below repeats all five and
                // adds CAGEOM1, CAGEOM2, CAPARAM and CARADCOMP.
                sectionsNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "CASPEC",
                    "CASPEC1",
                    "CASPEC4",
                    "CARATECHK.@parent.@parent",
                    "CASTICHLM"
                };
                // Sections is a single node under each per-child node, matched with Always.
                sectionsNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = sectionsParentNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                };
                // This RelativeDataPath is the same string the per-child node uses as
                // DefaultFormRelativePath.
                sectionsNode.RelativeDataPath = "Subobjects.Sections";
                // Sections is registered before geometryChildNode, whose id and matching rule are
                // built from sectionsNode.NodeId.
                catalog.RegisterMetadata(sectionsNode);

                // Define "Hydraulic Plots" child node.

                var hydraulicPlotsNode = new HydraulicsPlotsMetadata(sectionsParentNode.NodeId, "Hydraulic Plots", ApwnResources.BrowserHydraulicPlots);
                // Hydraulic Plots uses the nested subclass, constructed with the per-child id, a
                // form local id and a display name. Unlike Column Hydraulic Results, it sets no
                // DefaultFormProgId. The subclass instead returns true from HasSpecialScreenToShow
                // and supplies ExecuteShowScreenOverride.
                hydraulicPlotsNode.IgnoreChildPaths = true;
                hydraulicPlotsNode.ExtraFormParameters = new Dictionary<string, object>
                {
                    { "MMHelpCode", 194 },
                    { "MMHelpFile", "Radfrac.hlp" }
                };
                // Hydraulic Plots and Column Hydraulic Results both use the Results filter and set
                // no CCPaths.
                hydraulicPlotsNode.FormFilter = BrowserFormType.Results;
                // "@parent3" is used on both hydraulic forms, and the per-section Results form
                // uses "@parent4". These strings are passed as given.
                hydraulicPlotsNode.StatusRelativePath = new System.Collections.ObjectModel.Collection<string> { "@parent3" };
                catalog.RegisterMetadata(hydraulicPlotsNode);

                // Define "Hydraulic Results" child node.

                var hydraulicResultsNode = new BrowserFormNodeMetadata(sectionsParentNode.NodeId, "Column Hydraulic Results", ApwnResources.MMRadfrac_ColumnInternals_HydraulicResults);
                hydraulicResultsNode.DefaultFormProgId = "Radfrac.ColumnInternals_HydraulicResults";
                // NeverDisableTabs appears only on Column Hydraulic Results and on the per-section
                // Results form, and both also use help code 194.
                hydraulicResultsNode.ExtraFormParameters = new Dictionary<string, object>
                {
                    { "MMHelpCode", 194 },
                    { "MMHelpFile", "Radfrac.hlp" },
                    { "NeverDisableTabs", 1 }
                };
                hydraulicResultsNode.IgnoreChildPaths = true;
                hydraulicResultsNode.FormFilter = BrowserFormType.Results;
                hydraulicResultsNode.StatusRelativePath = new System.Collections.ObjectModel.Collection<string> { "@parent3" };
                catalog.RegisterMetadata(hydraulicResultsNode);

                BrowserNodeMetadata geometryChildNode;

                // The per-section id is the Sections id plus ".Child". If NodeId echoes
                // constructor ids, that gives "RADFRAC.Column Internals.Child.Sections.Child",
                // four segments below the block.
                geometryChildNode = new BrowserNodeMetadata(sectionsNode.NodeId + ".Child");
                geometryChildNode.DefaultFormProgId = "Radfrac.ColumnInternals";
                geometryChildNode.FormFilter = BrowserFormType.Input;
                geometryChildNode.IgnoreChildPaths = true;
                // This list is the Sections list plus CAGEOM1, CAGEOM2, CAPARAM and CARADCOMP. The
                // Geometry form below takes this node's CCPaths value instead of its own list.
                geometryChildNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "CASPEC",
                    "CASPEC1",
                    "CASPEC4",
                    "CAGEOM1",
                    "CAGEOM2",
                    "CARATECHK.@parent.@parent",
                    "CAPARAM",
                    "CARADCOMP",
                    "CASTICHLM"
                };
                geometryChildNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The per-section node is matched with PerCxsChild under the Sections
                        // node.
                        ParentNodeId = sectionsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                };
                // After this registration come the Geometry form (ordinal 2, Input, help code 21)
                // and the Results form (ordinal 5, Results filter, "@parent4"). Both pass
                // geometryChildNode.NodeId as parent, so this node has to exist first.
                catalog.RegisterMetadata(geometryChildNode);

                // Define "Geometry" child node.

                catalog.RegisterMetadata(new BrowserFormNodeMetadata(geometryChildNode.NodeId, "Geometry", ApwnResources.MMRadfrac_ColumnInternals_Geometry)
                {
                    DefaultFormProgId = "Radfrac.ColumnInternals",
                    ExtraFormParameters = new Dictionary<string, object>
                    {
                        { "MMHelpCode", 21 },
                        { "MMHelpFile", "Radfrac.hlp" },
                    },
                    CCPaths = geometryChildNode.CCPaths,
                    Ordinal = 2,
                    FormFilter = BrowserFormType.Input
                });

                // Define "Results" child node.

                catalog.RegisterMetadata(new BrowserFormNodeMetadata(geometryChildNode.NodeId, "Results", ApwnResources.BrowserResults)
                {
                    DefaultFormProgId = "MMRadfrac.MMRadfrac_ColumnInternals_Results",
                    ExtraFormParameters = new Dictionary<string, object>
                    {
                        { "MMHelpCode", 194 },
                        { "MMHelpFile", "Radfrac.hlp" },
                        { "NeverDisableTabs", 1 }
                    },
                    Ordinal = 5,
                    FormFilter = BrowserFormType.Results,
                    StatusRelativePath = new System.Collections.ObjectModel.Collection<string> { "@parent4" }
                });
            }

            // Define Sizing-Rating node.

            BrowserNotCANodeMetadata sizingAndRatingNode;

            // Sizing-Rating is built from BrowserNotCANodeMetadata and registered outside the
            // presenter check, so it is added whether or not the Column Internals branch ran. It
            // shares ordinal 2 with Column Internals.
            sizingAndRatingNode = new BrowserNotCANodeMetadata(blockNode.NodeId + ".Sizing-Rating");
            sizingAndRatingNode.DisplayText = ApwnResources.BrowserSizingAndRating;
            sizingAndRatingNode.Ordinal = 2;
            // The default ProgId and DefaultFormRelativePath "Subobjects.Tray Sizing" equal the
            // Tray Sizing container's own ProgId and RelativeDataPath.
            sizingAndRatingNode.DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D";
            sizingAndRatingNode.DefaultFormRelativePath = "Subobjects.Tray Sizing";
            sizingAndRatingNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = blockNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            // This is the only plot wizard rule in the method with an empty ContextPath. Every
            // other rule uses a chain of "@parent" steps.
            sizingAndRatingNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = String.Empty
            };
            sizingAndRatingNode.IgnoreChildPaths = true;
            sizingAndRatingNode.FormFilter = BrowserFormType.Mixed;
            // This list covers every entry of the Tray Sizing, Tray Rating and Pack Sizing
            // container lists, and most entries of the Pack Rating container list.
            sizingAndRatingNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "TSOK",
                "TROVER",
                "TRPSOVER",
                "TRPROVER",
                "TRRTM1",
                "TRRTM2",
                "TRDCMN",
                "TRVLMN",
                "TRAYSP",
                "EXTRATIN",
                "TRRBOVER",
                "TPRBOVER",
                "PSTROVEM",
                "PSPROVER",
                "PSOVER",
                "PSOK1",
                "PSOK4",
                "PSOK5",
                "PSOK6",
                "PSOK3",
                "STICHLM",
                "PRTROVEM",
                "PRPSOVEM",
                "PROVER",
                "PROK1",
                "PROK2",
                "PROK3",
                "CPPRAB",
                "PACKSP",
                "BRFSPC1",
                "BRFSPC2",
                "PACKDATA2",
                "PRRBOVER",
                "PTRBOVER",
                "STICHLMR"
            };
            // The section reuses the block node's StatusPanes value, like the other fixed
            // sections.
            sizingAndRatingNode.StatusPanes = blockNode.StatusPanes;

            catalog.RegisterMetadata(sizingAndRatingNode);

            // Define "Tray Sizing" nodes.

            BrowserNodeMetadata traySizingNode;

            // The four sizing and rating containers use ordinals 12 (Tray Sizing), 13 (Tray
            // Rating), 14 (Pack Sizing) and 15 (Pack Rating). All of them name
            // sizingAndRatingNode.NodeId with Always.
            traySizingNode = new BrowserNodeMetadata(sizingAndRatingNode.NodeId + ".Tray Sizing");
            traySizingNode.DisplayText = ApwnResources.BrowserTraySizing;
            traySizingNode.Ordinal = 12;
            traySizingNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = sizingAndRatingNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            traySizingNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent"
            };
            traySizingNode.DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D";
            traySizingNode.FormFilter = BrowserFormType.Mixed;
            // TSOK is the only path on this container, and its leaf child lists none.
            traySizingNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "TSOK"
            };
            traySizingNode.RelativeDataPath = "Subobjects.Tray Sizing";
            catalog.RegisterMetadata(traySizingNode);

            // Define "Tray Sizing" child node(s).

            catalog.RegisterMetadata(new BrowserNodeMetadata(traySizingNode.NodeId + ".Child")
            {
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The leaf child has four status panes: stages from Input.NSTAGE, section
                        // from "id", and the stage range from Input.TS_STAGE1.@id through
                        // Input.TS_STAGE2.@id. The Tray Rating, Pack Sizing and Pack Rating
                        // children repeat this pattern with TR_, PS_ and PR_ prefixes.
                        ParentNodeId = traySizingNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                },
                StatusPanes = new System.Collections.ObjectModel.Collection<string>
                {
                    MetadataStringResources.Radfrac_Stages + "\nInput.NSTAGE",
                    MetadataStringResources.Radfrac_Section + "\nid",
                    MetadataStringResources.Radfrac_Stages_Colon + "\nInput.TS_STAGE1.@id",
                    MetadataStringResources.Radfrac_through + "\nInput.TS_STAGE2.@id"
                },
                IsLeaf = true,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_TRASIZ"
            });

            // Define "Tray Rating" nodes.

            BrowserNodeMetadata trayRatingNode;

            // Tray Rating's container opens MMRadfrac_PTrRate, while the other three sizing and
            // rating containers open MMGENERIC_LIST2D.
            trayRatingNode = new BrowserNodeMetadata(sizingAndRatingNode.NodeId + ".Tray Rating");
            trayRatingNode.DisplayText = ApwnResources.BrowserTrayRating;
            trayRatingNode.Ordinal = 13;
            trayRatingNode.DefaultFormProgId = "MMRadfrac.MMRadfrac_PTrRate";
            trayRatingNode.FormFilter = BrowserFormType.Mixed;
            trayRatingNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = sizingAndRatingNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            trayRatingNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent"
            };
            // Every entry here except TRAYSP also appears on the Tray Rating child. TRAYSP appears
            // on the child's Rate-based form instead.
            trayRatingNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "TROVER",
                "TRPSOVER",
                "TRPROVER",
                "TRRTM1",
                "TRRTM2",
                "TRDCMN",
                "TRVLMN",
                "TRAYSP",
                "TRRBOVER",
                "TPRBOVER"
            };
            // The subobject path matches the local name Tray Rating.
            trayRatingNode.RelativeDataPath = "Subobjects.Tray Rating";
            catalog.RegisterMetadata(trayRatingNode);

            // Define "Tray Rating" child nodes.

            BrowserNodeMetadata trayRatingChildNode;

            // The child sets both DefaultFormProgId and DefaultResultsFormProgId. Its Setup and
            // Results forms read these two properties, so the assignments must come before those
            // forms are built.
            trayRatingChildNode = new BrowserNodeMetadata(trayRatingNode.NodeId + ".Child");
            trayRatingChildNode.IgnoreChildPaths = true;
            trayRatingChildNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_TRARAT_SETUP";
            trayRatingChildNode.DefaultResultsFormProgId = "MMRADFRAC.MMRADFRAC_TRARAT_RESULT";
            trayRatingChildNode.FormFilter = BrowserFormType.Mixed;
            // This is the container list without TRAYSP. TRRBOVER and TPRBOVER appear both here
            // and on the Rate-based form, which adds TRAYSP.
            trayRatingChildNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "TROVER",
                "TRPSOVER",
                "TRPROVER",
                "TRRTM1",
                "TRRTM2",
                "TRDCMN",
                "TRVLMN",
                "TRRBOVER",
                "TPRBOVER"
            };
            // CCById is set on this child and on its Setup form. The Rate-based and Results forms
            // leave it unset.
            trayRatingChildNode.CCById = true;
            // PerCxsChild under the Tray Rating container. Unlike the leaf children, IsLeaf is not
            // set, because three form nodes hang below this node.
            trayRatingChildNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = trayRatingNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                }
            };
            trayRatingChildNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent.@parent"
            };
            trayRatingChildNode.StatusPanes = new System.Collections.ObjectModel.Collection<string>
            {
                MetadataStringResources.Radfrac_Stages + "\nInput.NSTAGE",
                MetadataStringResources.Radfrac_Section + "\nid",
                MetadataStringResources.Radfrac_Stages_Colon + "\nInput.TR_STAGE1.@id",
                MetadataStringResources.Radfrac_through + "\nInput.TR_STAGE2.@id"
            };
            // After this registration, Setup (ordinal 0), Rate-based (1) and Results (2) attach to
            // the child. Each repeats the three-step ContextPath. Setup also takes the child's
            // CCPaths value, and Results takes its DefaultResultsFormProgId.
            catalog.RegisterMetadata(trayRatingChildNode);

            // Define "Setup" form node.

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(trayRatingChildNode.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                Ordinal = 0,
                DefaultFormProgId = trayRatingChildNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = trayRatingChildNode.CCPaths,
                CCById = true,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                }
            });

            // Define "Rate-based" form node.

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(trayRatingChildNode.NodeId, "Rate-based", ApwnResources.BrowserRatebased)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_TRARAT_RATSEP",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "TRAYSP",
                    "TRRBOVER",
                    "TPRBOVER"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                }
            });

            // Define "Results" form node.

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(trayRatingChildNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 2,
                DefaultFormProgId = trayRatingChildNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                }
            });


            //Define "Pack Sizing" nodes

            BrowserNodeMetadata packSizingNode;

            // Pack Sizing mirrors Tray Sizing at ordinal 14: a LIST2D container with a leaf child
            // that opens MMRADFRAC_PAKSIZ.
            packSizingNode = new BrowserNodeMetadata(sizingAndRatingNode.NodeId + ".Pack Sizing");
            packSizingNode.DisplayText = ApwnResources.BrowserPackSizing;
            packSizingNode.Ordinal = 14;
            packSizingNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = sizingAndRatingNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            packSizingNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent"
            };
            packSizingNode.DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D";
            packSizingNode.FormFilter = BrowserFormType.Mixed;
            // These nine entries also appear in the Sizing-Rating list.
            packSizingNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "PSTROVEM",
                "PSPROVER",
                "PSOVER",
                "PSOK1",
                "PSOK4",
                "PSOK5",
                "PSOK6",
                "PSOK3",
                "STICHLM"
            };
            packSizingNode.RelativeDataPath = "Subobjects.Pack Sizing";
            catalog.RegisterMetadata(packSizingNode);

            // Define "Pack Sizing" child node(s).

            catalog.RegisterMetadata(new BrowserNodeMetadata(packSizingNode.NodeId + ".Child")
            {
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = packSizingNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                },
                IsLeaf = true,
                StatusPanes = new System.Collections.ObjectModel.Collection<string>
                {
                    MetadataStringResources.Radfrac_Stages + "\nInput.NSTAGE",
                    MetadataStringResources.Radfrac_Section + "\nid",
                    MetadataStringResources.Radfrac_Stages_Colon + "\nInput.PS_STAGE1.@id",
                    MetadataStringResources.Radfrac_through + "\nInput.PS_STAGE2.@id"
                },
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_PAKSIZ"
            });

            // Define "Pack Rating" nodes.

            BrowserNodeMetadata packRatingNode;

            // Pack Rating, at ordinal 15, is the last of the four sizing and rating containers.
            packRatingNode = new BrowserNodeMetadata(sizingAndRatingNode.NodeId + ".Pack Rating");
            packRatingNode.DisplayText = ApwnResources.BrowserPackRating;
            packRatingNode.Ordinal = 15;
            packRatingNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = sizingAndRatingNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            packRatingNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent"
            };
            packRatingNode.DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D";
            packRatingNode.FormFilter = BrowserFormType.Mixed;
            // PACKHDL appears here and on the Pack Rating child's Rate-based form, but not in the
            // Sizing-Rating list.
            packRatingNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "PRTROVEM",
                "PRPSOVEM",
                "PROVER",
                "PROK1",
                "PROK2",
                "PROK3",
                "CPPRAB",
                "PACKSP",
                "BRFSPC1",
                "BRFSPC2",
                "PACKDATA2",
                "PRRBOVER",
                "PTRBOVER",
                "STICHLMR",
                "PACKHDL"
            };
            packRatingNode.RelativeDataPath = "Subobjects.Pack Rating";
            catalog.RegisterMetadata(packRatingNode);

            // Define "Pack Rating" child node(s).

            BrowserNodeMetadata packRatingChildNode;

            // The Pack Rating child mirrors the Tray Rating child. It has separate setup and
            // results ProgIds read back by its Setup and Results forms, CCById, and a four-pane
            // status layout with PR_ paths.
            packRatingChildNode = new BrowserNodeMetadata(packRatingNode.NodeId + ".Child");
            packRatingChildNode.IgnoreChildPaths = true;
            packRatingChildNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_PAKRAT_SETUP";
            packRatingChildNode.DefaultResultsFormProgId = "MMRADFRAC.MMRADFRAC_PAKRAT_RESULT";
            packRatingChildNode.FormFilter = BrowserFormType.Mixed;
            // Compared with the container, this list adds PACKDATA and leaves out PACKSP, BRFSPC1,
            // BRFSPC2, PACKDATA2 and PACKHDL. Those five appear on the Rate-based form below
            // together with RSPKHLDCORR.
            packRatingChildNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "PRTROVEM",
                "PRPSOVEM",
                "PROVER",
                "PROK1",
                "PROK2",
                "PROK3",
                "CPPRAB",
                "PRRBOVER",
                "PTRBOVER",
                "PACKDATA",
                "STICHLMR"
            };
            // CCById is set here and on the Setup form, matching the Tray Rating branch.
            packRatingChildNode.CCById = true;
            packRatingChildNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = packRatingNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                }
            };
            packRatingChildNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent.@parent"
            };
            packRatingChildNode.StatusPanes = new System.Collections.ObjectModel.Collection<string>
            {
                MetadataStringResources.Radfrac_Stages + "\nInput.NSTAGE",
                MetadataStringResources.Radfrac_Section + "\nid",
                MetadataStringResources.Radfrac_Stages_Colon + "\nInput.PR_STAGE1.@id",
                MetadataStringResources.Radfrac_through + "\nInput.PR_STAGE2.@id"
            };
            // The child is registered before its Setup (0), Rate-based (1) and Results (2) forms,
            // which pass packRatingChildNode.NodeId.
            catalog.RegisterMetadata(packRatingChildNode);

            // Define "Setup" child node.

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(packRatingChildNode.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                Ordinal = 0,
                DefaultFormProgId = packRatingChildNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = packRatingChildNode.CCPaths,
                CCById = true,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                }
            });

            // Define "Rate-based" form node.

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(packRatingChildNode.NodeId, "Rate-based", ApwnResources.BrowserRatebased)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_PAKRAT_RATSEP",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "PACKSP",
                    "BRFSPC1",
                    "RSPKHLDCORR",
                    "BRFSPC2",
                    "PACKDATA2",
                    "PRRBOVER",
                    "PTRBOVER",
                    "PACKHDL"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                }
            });

            // Define "Results" form node.

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(packRatingChildNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 2,
                DefaultFormProgId = packRatingChildNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                }
            });

            // Define "Rate-Based-Modeling" node.

            BrowserNodeMetadata rateBasedModelingNode;

            // Rate-Based-Modeling is a fixed section at ordinal 3, with form nodes only and no
            // containers.
            rateBasedModelingNode = new BrowserNodeMetadata(blockNode.NodeId + ".Rate-Based-Modeling");
            rateBasedModelingNode.DisplayText = ApwnResources.BrowserRateBasedModeling;
            rateBasedModelingNode.Ordinal = 3;
            rateBasedModelingNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = blockNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            rateBasedModelingNode.IgnoreChildPaths = true;
            // This is the same ProgId as the Rate-based Setup form, written as a separate literal.
            rateBasedModelingNode.DefaultFormProgId = "MMRadfrac.MMRadfrac_ColumnInternals_RateBased";
            rateBasedModelingNode.FormFilter = BrowserFormType.Mixed;
            // This is exactly the combination of the three Input forms with lists: Rate-based
            // Setup, Generalized Transport Correlations and User Transport Subroutines. The
            // results forms and the report list no paths.
            rateBasedModelingNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "TSPECGC",
                "PSPECGC",
                "SUBMTRC",
                "SUBHTRC",
                "SUBIFAC",
                "SUBHLDC",
                "RSPARAM",
                "CARATECK2",
                "CARATETC",
                "CARATEPC",
                "CARATE2",
                "CARATE3",
                "CARATEOP",
                "CARATEBRF"
            };
            // The section reuses the block node's StatusPanes value.
            rateBasedModelingNode.StatusPanes = blockNode.StatusPanes;
            catalog.RegisterMetadata(rateBasedModelingNode);

            // Define "Rate-based Modeling" form node(s).

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(rateBasedModelingNode.NodeId, "Rate-based Setup", ApwnResources.BrowserRatebasedDistillationSetup)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMRadfrac.MMRadfrac_ColumnInternals_RateBased",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "RSPARAM",
                    "CARATECK2",
                    "CARATETC",
                    "CARATEPC",
                    "CARATE2",
                    "CARATE3",
                    "CARATEOP",
                    "CARATEBRF"
                }
            });

            // Forms under this section use odd ordinals from 1 to 15: Setup 1, Correlations 3,
            // Subroutines 5, Interface Profiles 7, Transfer Coefficients 9, Dimensionless Numbers
            // 11, Efficiencies and HETP 13, Report 15.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(rateBasedModelingNode.NodeId, "Generalized Transport Correlations", ApwnResources.BrowserGeneralizedTransportCorrelations)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_RATCOR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "TSPECGC",
                    "PSPECGC"
                }
            });

            // These four entries are the SUB* entries in the section list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(rateBasedModelingNode.NodeId, "User Transport Subroutines", ApwnResources.BrowserUserTransportSubroutines)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_RATSUB",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "SUBMTRC",
                    "SUBHTRC",
                    "SUBIFAC",
                    "SUBHLDC"
                }
            });

            // Interface Profiles, Transfer Coefficients, Dimensionless Numbers and Efficiencies
            // and HETP use the Results filter and set no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(rateBasedModelingNode.NodeId, "Interface Profiles", ApwnResources.BrowserInterfaceProfiles)
            {
                Ordinal = 7,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_INTPRF",
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(rateBasedModelingNode.NodeId, "Transfer Coefficients", ApwnResources.BrowserTransferCoefficients)
            {
                Ordinal = 9,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_TRANSC",
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(rateBasedModelingNode.NodeId, "Dimensionless Numbers", ApwnResources.BrowserDimensionlessNumbers)
            {
                Ordinal = 11,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_DIMLES",
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(rateBasedModelingNode.NodeId, "Efficiencies and HETP", ApwnResources.BrowserEfficienciesandHETP)
            {
            Ordinal = 13,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_DREFFI",
                FormFilter = BrowserFormType.Results
            });

            // The Rate-based Report form uses the Input filter, unlike the four forms before it,
            // and it lists no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(rateBasedModelingNode.NodeId, "Rate-based Report", ApwnResources.BrowserRatebasedReport)
            {
                Ordinal = 15,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_RATREP",
                FormFilter = BrowserFormType.Input
            });

            // Define "Analysis" node.

            BrowserNodeMetadata analysisNode;

            // Analysis is a fixed section at ordinal 4. It holds the Analysis form (1), the NQ
            // Curves container (3) and the Report form (5).
            analysisNode = new BrowserNodeMetadata(blockNode.NodeId + ".Analysis");
            analysisNode.DisplayText = ApwnResources.BrowserAnalysis;
            analysisNode.Ordinal = 4;
            analysisNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = blockNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            analysisNode.IgnoreChildPaths = true;
            analysisNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_ANALYS";
            analysisNode.FormFilter = BrowserFormType.Mixed;
            // This list combines KEYOK from the Analysis form, the five NQ Curves container
            // entries and TRAY from the Report form.
            analysisNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "KEYOK",
                "NQCV",
                "NQCVFD",
                "NQCVPD",
                "NQCVDT",
                "NQCVPA",
                "TRAY"
            };
            analysisNode.StatusPanes = blockNode.StatusPanes;
            catalog.RegisterMetadata(analysisNode);

            // Define "Analysis" form node(s).

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(analysisNode.NodeId, "Analysis", ApwnResources.BrowserAnalysis)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_ANALYS",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "KEYOK"
                }
            });

            // Define "NQ Curves" node.

            BrowserNodeMetadata nqCurvesNode;

            // NQ Curves hangs under the Analysis section, not under the block, so its id is the
            // Analysis id plus ".NQ Curves".
            nqCurvesNode = new BrowserNodeMetadata(analysisNode.NodeId + ".NQ Curves");
            nqCurvesNode.DisplayText = ApwnResources.BrowserNQCurves;
            nqCurvesNode.Ordinal = 3;
            nqCurvesNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = analysisNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            nqCurvesNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent"
            };
            nqCurvesNode.DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D";
            nqCurvesNode.FormFilter = BrowserFormType.Mixed;
            nqCurvesNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "NQCV",
                "NQCVFD",
                "NQCVPD",
                "NQCVDT",
                "NQCVPA"
            };
            // This help pair applies to the container; its per-child node sets no
            // ExtraFormParameters.
            nqCurvesNode.ExtraFormParameters = new Dictionary<string, object>
            {
                { "MMHelpCode", 53 },
                { "MMHelpFile", "RADFRAC.HLP" }
            };
            nqCurvesNode.RelativeDataPath = "Subobjects.NQ Curves";
            catalog.RegisterMetadata(nqCurvesNode);

            // Define "NQ Curves" child node(s).

            BrowserNodeMetadata nqCurvesChildNode;

            // The child carries separate setup and results ProgIds. They are read back by the
            // Setup and Results forms registered after it, so they are assigned first.
            nqCurvesChildNode = new BrowserNodeMetadata(nqCurvesNode.NodeId + ".Child");
            nqCurvesChildNode.IgnoreChildPaths = true;
            nqCurvesChildNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_NQCURVE";
            nqCurvesChildNode.DefaultResultsFormProgId = "MMRADFRAC.MMRADFRAC_NQRESU";
            nqCurvesChildNode.FormFilter = BrowserFormType.Mixed;
            // This list is the container's five entries plus NQCVFEED, NQCVPROD and NQCVDECT.
            nqCurvesChildNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "NQCV",
                "NQCVFEED",
                "NQCVPROD",
                "NQCVFD",
                "NQCVPD",
                "NQCVDT",
                "NQCVPA",
                "NQCVDECT"
            };
            // CCById is set on this child and on its Setup form, as in the two rating branches.
            nqCurvesChildNode.CCById = true;
            nqCurvesChildNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = nqCurvesNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                }
            };
            nqCurvesChildNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent.@parent"
            };
            // Unlike the tray and pack rating children, this child sets no StatusPanes. Its Setup
            // (0) and Results (1) forms carry no PlotwizardRules.
            catalog.RegisterMetadata(nqCurvesChildNode);

            // Define "NQ" child node.

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(nqCurvesChildNode.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                Ordinal = 0,
                DefaultFormProgId = nqCurvesChildNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = nqCurvesChildNode.CCPaths,
                CCById = true
            });

            // The Results form takes the child's DefaultResultsFormProgId and lists no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(nqCurvesChildNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = nqCurvesChildNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });

            // Define "Report" child node.

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(analysisNode.NodeId, "Report", ApwnResources.BrowserReport)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_REPORT",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "TRAY"
                }
            });

            // Define "Convergence" node.

            BrowserNodeMetadata convergenceNode;

            // Convergence is a fixed section at ordinal 5, with the Estimates form (1) and the
            // Convergence form (2).
            convergenceNode = new BrowserNodeMetadata(blockNode.NodeId + ".Convergence");
            convergenceNode.DisplayText = ApwnResources.BrowserConvergence;
            convergenceNode.Ordinal = 5;
            convergenceNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = blockNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            convergenceNode.IgnoreChildPaths = true;
            convergenceNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_ESTIMA";
            convergenceNode.FormFilter = BrowserFormType.Mixed;
            // The first eight entries are the Estimates list and the last two are the Convergence
            // form list.
            convergenceNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "LEST",
                "TEST",
                "VEST",
                "VLEST",
                "VLES1",
                "XYEST",
                "XEST",
                "YEST",
                "CONV1",
                "MAXSALT1"
            };
            convergenceNode.StatusPanes = blockNode.StatusPanes;
            catalog.RegisterMetadata(convergenceNode);

            // Define "Convergence" child node(s).

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(convergenceNode.NodeId, "Estimates", ApwnResources.BrowserEstimates)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_ESTIMA",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "LEST",
                    "TEST",
                    "VEST",
                    "VLEST",
                    "VLES1",
                    "XYEST",
                    "XEST",
                    "YEST"
                }
            });

            // CONV1 and MAXSALT1 are the paths of this form. They are separate from CONV in the
            // Specifications Reactions form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(convergenceNode.NodeId, "Convergence", ApwnResources.BrowserConvergence)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_CONVER",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "CONV1",
                    "MAXSALT1"
                }
            });

            // Define "Dynamics" node.
            BrowserNodeMetadata dynamicsNode;

            // Dynamics is a fixed section at ordinal 7. Its two forms use ordinals 32 and 33.
            dynamicsNode = new BrowserNodeMetadata(blockNode.NodeId + ".Dynamics");
            dynamicsNode.DisplayText = ApwnResources.BrowserDynamics;
            dynamicsNode.Ordinal = 7;
            dynamicsNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = blockNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            dynamicsNode.IgnoreChildPaths = true;
            dynamicsNode.DefaultFormProgId = "MMRADFRAC.MMRADFRAC_DYNAM";
            dynamicsNode.FormFilter = BrowserFormType.Mixed;
            // This list's 18 entries are the Dynamics form's 14 plus the Heat Transfer form's
            // four.
            dynamicsNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "DYNCSH0",
                "DYNCSH1",
                "DYNCSH2",
                "DYNCSH3",
                "DYNCSH4",
                "DYNCS5P",
                "DYNCS5R",
                "DYNCS5T",
                "PACKCHK",
                "TRAYCHK",
                "DYNSH4",
                "DYNSH5",
                "TRPKCHK",
                "DYNCSTP",
                "DYNCSH2H",
                "DYNCSH3H",
                "DYNCSH5H",
                "STGCHK"
            };
            dynamicsNode.StatusPanes = blockNode.StatusPanes;
            catalog.RegisterMetadata(dynamicsNode);

            // Define "Dynamics" form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dynamicsNode.NodeId, "Dynamics", ApwnResources.BrowserDynamics)
            {
                Ordinal = 32,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_DYNAM",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "DYNCSH0",
                    "DYNCSH1",
                    "DYNCSH2",
                    "DYNCSH3",
                    "DYNCSH4",
                    "DYNCS5P",
                    "DYNCS5R",
                    "DYNCS5T",
                    "PACKCHK",
                    "TRAYCHK",
                    "DYNSH4",
                    "DYNSH5",
                    "TRPKCHK",
                    "DYNCSTP",
                }
            });

            // Heat Transfer takes the four entries ending in H plus STGCHK. None of them appears
            // on the Dynamics form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dynamicsNode.NodeId, "Heat Transfer", ApwnResources.BrowserDynamicEquipmentHT)
            {
                Ordinal = 33,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_DYNAMHT",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "DYNCSH2H",
                    "DYNCSH3H",
                    "DYNCSH5H",
                    "STGCHK"
                }
            });

            // Define "EO Model" node.
            BrowserNodeMetadata eoModelNode;

            // The id segment is "EO Modeling", even though the variable is named eoModelNode. The
            // section sits at ordinal 8.
            eoModelNode = new BrowserNodeMetadata(blockNode.NodeId + ".EO Modeling");
            eoModelNode.DisplayText = ApwnResources.BrowserEOModeling;
            eoModelNode.Ordinal = 8;
            eoModelNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = blockNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            eoModelNode.IgnoreChildPaths = true;
            // This is the same ProgId as the EO Variables form. That form sets IsEOForm, uses the
            // Mixed filter and lists no CCPaths.
            eoModelNode.DefaultFormProgId = "MMFORMSVCLIB.EOTAB";
            eoModelNode.FormFilter = BrowserFormType.Mixed;
            // This list combines the EO Input form's IVSPEC with the Spec Groups form's three
            // entries.
            eoModelNode.CCPaths = new System.Collections.ObjectModel.Collection<string>
            {
                "IVSPEC",
                "SGSPEC",
                "SGVAR1",
                "SGVAR2"
            };
            eoModelNode.StatusPanes = blockNode.StatusPanes;
            catalog.RegisterMetadata(eoModelNode);

            // Define "EO Model" form node(s).
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                FormFilter = BrowserFormType.Mixed,
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                IsEOForm = true
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC"
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2"
                }
            });

            // Define "Ports" node.
            BrowserNodeMetadata portsNode;

            // Ports hangs under the EO Modeling section at ordinal 7, after its forms at 1, 3 and
            // 5. It uses the Input filter and MMMixer ProgIds.
            portsNode = new BrowserNodeMetadata(eoModelNode.NodeId + ".Ports");
            portsNode.DisplayText = ApwnResources.BrowserPorts;
            portsNode.Ordinal = 7;
            portsNode.DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan";
            portsNode.FormFilter = BrowserFormType.Input;
            portsNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = eoModelNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.Always
                }
            };
            portsNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent"
            };
            portsNode.RelativeDataPath = "Subobjects.Ports";
            catalog.RegisterMetadata(portsNode);

            // Define "Ports" child node(s).
            BrowserNodeMetadata portsChildNode;

            // The per-child node sets IgnoreChildPaths and no CCPaths, and leaves IsLeaf unset.
            portsChildNode = new BrowserNodeMetadata(portsNode.NodeId + ".Child");
            portsChildNode.IgnoreChildPaths = true;
            portsChildNode.DefaultFormProgId = "MMMixer.MMMixer_EOPort";
            portsChildNode.FormFilter = BrowserFormType.Input;
            portsChildNode.PlotwizardRules = new ApwnPlotwizardRule()
            {
                IsHierarchy = false,
                ProgId = { "WpfPLRADFRAC.RibbonPlotWizardMgr" },
                ContextPath = "@parent.@parent.@parent"
            };
            portsChildNode.MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
            {
                new BrowserChildNodeMatchingRule()
                {
                    ParentNodeId = portsNode.NodeId,
                    MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                }
            };
            // Ports' child is the last node with an explicit id. The four form nodes that follow
            // attach directly to the block: Results (41), Profiles (42), Stream Results (61) and
            // Model Summary (63).
            catalog.RegisterMetadata(portsChildNode);

            // Define "Results" node.

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = blockNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });

            // Define "Profiles" node.

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Profiles", ApwnResources.BrowserProfiles)
            {
                Ordinal = 42,
                DefaultFormProgId = "MMRADFRAC.MMRADFRAC_PROFIL",
                FormFilter = BrowserFormType.Results
            });

            // Define "Stream Results" node.

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results
            });

            // Define "Model Summary" node.

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" }
                }
            });
        }

        //***********************************************************
        // Metadata Class for Hydraulic Plots
        //***********************************************************
        private class HydraulicsPlotsMetadata : BrowserFormNodeMetadata
        {
            /// <summary>
            /// This property returns true for every instance, so each Hydraulic Plots node reports
            /// a special screen regardless of its data.
            /// </summary>
            public override bool HasSpecialScreenToShow
            {
                get { return true; }
            }

            /// <summary>
            /// The browser node type is fixed to CAHydraulicPlotsBrowerNode, spelled as shown.
            /// </summary>
            public override Type NodeType
            {
                get
                {
                    return typeof(CAHydraulicPlotsBrowerNode);
                }
            }

            /// <summary>
            /// The constructor forwards all three arguments to BrowserFormNodeMetadata unchanged.
            /// displayName defaults to null, and the single call in Register passes a localized
            /// name.
            /// </summary>
            public HydraulicsPlotsMetadata(string parentNodeId, string formLocalId, string displayName = null)
                : base(parentNodeId, formLocalId, displayName)
            {

            }

            /// <summary>
            /// The screen opens through IColumnAnalysisPresenter, not a form ProgId. The presenter
            /// receives the owner node's container, its resolved data path, a header from
            /// GenerateFormHeader and the options.
            /// </summary>
            public override void ExecuteShowScreenOverride(ApwnBrowserNode ownerNode, ShowScreenOptions options)
            {
                // A null options argument becomes a new ShowScreenOptions with ReuseExisting set
                // to SameParametes, as spelled. Non-null options are passed on without change.
                if (options == null)
                {
                    options = new ShowScreenOptions() { ReuseExisting = ShowScreenReuseOptions.SameParametes };
                }

                // Resolve is used here rather than TryResolve. Register only builds this node
                // after catalog.Container yielded the presenter, while this call resolves from
                // ownerNode.UnityContainer.
                ownerNode.UnityContainer.Resolve<IColumnAnalysisPresenter>().ShowHydraulicPlotsScreen(
                                                        ownerNode.UnityContainer,
                                                        ownerNode.DataPathResolved,
                                                        ownerNode.GenerateFormHeader(), options);
            }
        }
    }
}
