/*
 * Registers the Components subtree under the properties root: a root node, forms and subnodes
 * beneath it, and deeper branches for Molecular Structure, PetroCharacterization, Henry-Comps and
 * Polymers. Each node is created and registered first, and its NodeId then becomes the
 * ParentNodeId or id prefix of the nodes below it, so the tree is built top-down. Runclass nodes
 * and forms carry the same five run classes and the Both owner option. After the Assay/Blend node
 * is registered, the catalog is handed to AssayBrowserMetadata and BlendBrowserMetadata to add
 * their own entries. RelativeDataPath, DefaultFormRelativePath and CCPaths values tie nodes to
 * named data, and some of them begin with "@parent.".
 */
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class ComponentsBrowserMetadata
    {
        /// <summary>
        /// Most ordinals under the root run from 0 to 7, then 9 and 12, so 8, 10 and 11 are not
        /// used in this method.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Root node: Components
            const string specsFormType = "MMCOMP_SPEC.MMCOMP_SPEC_INPUT";
            // DefaultFormRelativePath and DefaultFormProgId are the same "Specifications" path and
            // specsFormType ProgId used by the Specifications form. Selecting the root therefore
            // opens the same form on the same data.
            var node = new BrowserNodeMetadata("PropertiesRootNode.Components")
            {
                IgnoreChildPaths = true, Ordinal = 1, FormFilter = BrowserFormType.Mixed, DefaultFormProgId = specsFormType,
                DisplayText = ApwnResources.BrowserComponents, DefaultFormRelativePath = "Specifications",  
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Matches by name: only a child named "Components" of the node whose id is
                        // "PropertiesRootNode" is bound here.
                        ParentNodeId = "PropertiesRootNode", MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName, ChildKey = "Components"
                    }
                }
            };
            // Registered before every node and form below that names node.NodeId.
            catalog.RegisterMetadata(node);

            // - Specifications
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Specifications", ApwnResources.BrowserSpecifications)
            {Ordinal=0,
                DisplayText=ApwnResources.BrowserSpecifications, 
                FormFilter=BrowserFormType.Input, DefaultFormProgId = specsFormType,
                RelativeDataPath = "Specifications"});
            
            // - Molecular Structure
            var node_ms = new BrowserNodeMetadata(node.NodeId + ".Molecular Structure")
            {
                DisplayText = ApwnResources.BrowserMolecularStructure, FormFilter = BrowserFormType.Input, Ordinal = 1,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Attaches exactly one Molecular Structure node under the root. Its
                        // RelativeDataPath starts with "@parent." and goes through Properties,
                        // unlike the plain paths on sibling nodes.
                        ParentNodeId = node.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                    
                },
                DefaultFormProgId = "MMGeneric.MMGeneric_LIST2D",
                RelativeDataPath = "@parent.Properties.Molecular Structure"
            };
            // Registered before the Child form whose rule names node_ms.NodeId.
            catalog.RegisterMetadata(node_ms);
            // Sets no Ordinal. DisplayText is the literal "{id}" rather than a resource string.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node_ms.NodeId, "Child", ApwnResources.BrowserChild)
            {
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // PerCxsChild yields one form entry per data child of the Molecular
                        // Structure node.
                        ParentNodeId = node_ms.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                                        
                },DisplayText="{id}",
                FormFilter=BrowserFormType.Input, DefaultFormProgId = "MMPROP_MOST.MMPROP_MOST_INPUT"});

            //- Assay/Blend
            var assayBlendNode = new BrowserRunclassNodeMetadata(nodeId: node.NodeId + ".Assay/Blend")
            {
                Ordinal = 2, DisplayText = ApwnResources.BrowserAssayBlend,
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>
                {
                    {"HelpCode", 179}, {"HelpFile", "Cmpnts.hlp"}
                },
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Its help parameters use the keys HelpCode and HelpFile, not the
                        // MMHelpCode and MMHelpFile keys seen on model-summary forms.
                        ParentNodeId = node.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always
                    }

                }, DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D", FormFilter = BrowserFormType.Mixed,
                RelativeDataPath = "Assay/Blend", PropertyNodeOwner = PropertyNodeOwnerOption.Both,
                Runclasses = new [] { "PROP", "DRS", "TGS", "ADA", "FLOWSHEET"},
            };
            catalog.RegisterMetadata(assayBlendNode);
            // Runs after assayBlendNode is registered, followed by the Blend registration.
            AssayBrowserMetadata.Register(catalog);
            BlendBrowserMetadata.Register(catalog);
            // The constructor's displayName and the DisplayText property use two different
            // resources. Its run classes match those on Assay/Blend, and it disables New in the
            // context menu.
            catalog.RegisterMetadata(new BrowserRunclassFormNodeMetadata(parentNodeId: node.NodeId, formLocalId: "LightEndProperties",
                displayName: ApwnResources.BrowserLEProperties1)
            {
                Ordinal=3, DisplayText = ApwnResources.BrowserLEProperties, FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMASSAY.MMLEPROP_SPECIF", CCPaths = new System.Collections.ObjectModel.Collection<string>{"CPLEPROP"},
                RelativeDataPath = "LightEndProperties", Runclasses = new [] { "PROP", "DRS", "TGS", "ADA", "FLOWSHEET"},
                PropertyNodeOwner = PropertyNodeOwnerOption.Both, DisableNewInContextMenu = true
            });
            // - PetroCharacterization
            var nodePC = new BrowserRunclassNodeMetadata(nodeId: node.NodeId + ".PetroCharacterization")
            {
                Ordinal = 4, DisplayText = ApwnResources.BrowserPetroChar, DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                DefaultFormRelativePath = "Generation", FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = true,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // The node's DefaultFormRelativePath, "Generation", is the
                        // RelativeDataPath of the Generation node below it. IgnoreChildPaths is
                        // set.
                        ParentNodeId = node.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always
                    }

                },
                RelativeDataPath = "PetroCharacterization",
                Runclasses = new string[]{"PROP", "DRS", "TGS", "ADA", "FLOWSHEET"},//Same behavior as LightEnd properties in Assay
                PropertyNodeOwner = PropertyNodeOwnerOption.Both
            };
            // Registered before Analysis Options, Generation, the Properties node and Results, all
            // of which hang off nodePC.NodeId.
            catalog.RegisterMetadata(nodePC);
            // Both CC paths start with "@parent." and point into Assay Procedures and Blend
            // Options.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(nodePC.NodeId, "Analysis Options", ApwnResources.BrowserAnalOp)
            {
                Ordinal = 2, DisplayText = ApwnResources.BrowserAnalOp, CCPaths =new System.Collections.ObjectModel.Collection<string>{ "@parent.Assay Procedures.CC Nodes.ADA","@parent.Blend Options.CC Nodes.PPROP"},
                DefaultFormProgId = "MMADASET.MMADASET_ANALYS", FormFilter = BrowserFormType.Input, RelativeDataPath="Analysis Options"
            });
            // For a parent id Q the id becomes "Q.Generation". Ordinal 1 puts it before Analysis
            // Options at 2.
            var node_pc = new BrowserNodeMetadata(nodePC.NodeId + ".Generation")
            {
                Ordinal = 1, DisplayText = ApwnResources.BrowserGeneration, MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = nodePC.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always
                    }

                },
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D", FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Generation"
            };
            catalog.RegisterMetadata(node_pc);
            // DisplayText "{id}" and no Ordinal, as on the Molecular Structure child.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node_pc.NodeId, "PC-CALC", ApwnResources.BrowserPCCALC)
            {
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // PerCxsChildByType keeps only children whose type is "PC-CALC".
                        ParentNodeId = node_pc.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType, ChildKey = "PC-CALC"
                    }

                },
                DisplayText="{id}",
                FormFilter=BrowserFormType.Input, DefaultFormProgId = "MMADASET.MMPCCALC_GEN"});
            // "Properties" is appended with no dot, so for parent id Q the id is "QProperties".
            // The PC-PROP-OPT rule below finds it only through node_pc1.NodeId.
            var node_pc1 = new BrowserNodeMetadata(nodePC.NodeId + "Properties")
            {
                Ordinal = 3, DisplayText = ApwnResources.BrowserPropertyMethods, FormFilter = BrowserFormType.Input, MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = nodePC.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always
                    }

                },
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D", RelativeDataPath="Properties"
            };
            catalog.RegisterMetadata(node_pc1);
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node_pc1.NodeId, "PC-PROP-OPT", ApwnResources.BrowserPCPROPOPT)
            {
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Type-based matching again, with ChildKey "PC-PROP-OPT".
                        ParentNodeId = node_pc1.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType, ChildKey = "PC-PROP-OPT"
                    }

                },
                DisplayText="{id}",
                FormFilter=BrowserFormType.Input, DefaultFormProgId = "MMADASET.MMPCPROP_SPEC"});
            // Named arguments let formLocalId come first. This is the only PlotwizardRule in this
            // method: not hierarchical, with a different ProgId and a context path of
            // ".PetroCharacterization".
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(formLocalId: "Results", parentNodeId: nodePC.NodeId, displayName: ApwnResources.BrowserResults)
            {
                Ordinal=4, DisplayText=ApwnResources.BrowserResults, FormFilter=BrowserFormType.Results, DefaultFormProgId = "MMADASET.MMPCCALC_RESULT",
                PlotwizardRules = new ApwnPlotwizardRule{IsHierarchy = false, ProgId = { "WpfPLRESULTS.RibbonPlotWizardMgr" }, ContextPath = ".PetroCharacterization"}
            });  
            // Its five CC paths all start with "@parent." and reach into the Specifications and
            // Properties data.
            catalog.RegisterMetadata(new BrowserRunclassFormNodeMetadata(parentNodeId: node.NodeId, formLocalId: "Pseudocomponents",
                displayName: ApwnResources.BrowserPseudocomponents)
            {
                Ordinal=5,
                DefaultFormProgId="MMPSEUDO.MMPSEUDO_INPUT", FormFilter = BrowserFormType.Input,
                CCPaths=new System.Collections.ObjectModel.Collection<string>{ "@parent.Specifications.CC Nodes.MAIN","@parent.Properties.CC Nodes.VAPOR", "@parent.Properties.CC Nodes.VISC",
                    "@parent.Properties.CC Nodes.SOLU","@parent.Properties.CC Nodes.CPPROP"}, RelativeDataPath = "Pseudocomponents",
                Runclasses = new [] { "PROP", "DRS", "TGS", "ADA", "FLOWSHEET"},
                PropertyNodeOwner = PropertyNodeOwnerOption.Both, DisableNewInContextMenu = true
            });
            // Shares the run classes, owner option and New suppression of the other runclass
            // forms, and sets no CCPaths.
            catalog.RegisterMetadata(new BrowserRunclassFormNodeMetadata(parentNodeId: node.NodeId, formLocalId: "Attr-Comps",displayName: ApwnResources.BrowserAttrComps)
            {
                FormFilter = BrowserFormType.Input, Ordinal=6, DisplayText=ApwnResources.BrowserAttrComps,
                DefaultFormProgId="MMCOMPATTR.MMCOMPATTR_INPUT", RelativeDataPath = "Attr-Comps",
                Runclasses = new[] { "PROP", "DRS", "TGS", "ADA", "FLOWSHEET"},
                PropertyNodeOwner = PropertyNodeOwnerOption.Both, DisableNewInContextMenu = true
            });
            // - Henry Comps
            const string henryFormType = "MMHENRYCOMPS.MMHENRYCOMPS_INPUT";
            // The Henry-Comps node opens the generic list form. henryFormType is used only by its
            // child node.
            var henryNode = new BrowserNodeMetadata(node.NodeId + ".Henry-Comps")
            {
                DisplayText = ApwnResources.BrowserHenryComps, Ordinal = 7,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D", FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = node.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always
                    }

                },
                RelativeDataPath = "Henry-Comps"
            };
            catalog.RegisterMetadata(henryNode);

            // IsLeaf marks each per-child Henry entry as a leaf, and each one opens henryFormType.
            catalog.RegisterMetadata(new BrowserNodeMetadata(henryNode.NodeId + ".Child")
            {
                IsLeaf = true, DefaultFormProgId = henryFormType, FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = henryNode.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }

                }
            });

            // A plain form, not runclass. Its displayName and DisplayText come from two different
            // resources, and New is disabled.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(formLocalId: "UNIFAC-Groups", parentNodeId: node.NodeId, displayName: ApwnResources.BrowserUNIFACGroups1)
            {
                Ordinal=9, DisplayText=ApwnResources.BrowserUNIFACGroups, FormFilter=BrowserFormType.Input,
                DefaultFormProgId = "MMCOMPUNI.MMCOMPUNI_INPUT", RelativeDataPath="UNIFAC-Groups",
                DisableNewInContextMenu = true
            }); 
            // - Polymers
            var polymerNode = new BrowserNodeMetadata(node.NodeId + ".Polymers")
            {
                DisplayText = ApwnResources.BrowserPolymers, Ordinal = 12, IgnoreChildPaths = true,
                DefaultFormProgId = "MMPOLYMERS.MMPOLYMERS_CHARACT", FormFilter=BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Attaches one Polymers node under the root. IgnoreChildPaths and
                        // DisableNewInContextMenu are set on the node itself.
                        ParentNodeId = node.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always
                    }

                }, RelativeDataPath = "Polymers", DisableNewInContextMenu = true
            };
            catalog.RegisterMetadata(polymerNode);
            // Reads the Polymers node's ProgId, so it opens the same characterization form as the
            // node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(polymerNode.NodeId,
                "Characterization", ApwnResources.BrowserCharacterization)
            {
                Ordinal=0, DefaultFormProgId=polymerNode.DefaultFormProgId, FormFilter = BrowserFormType.Input
            }); 
            // Ordinal 1 places it after Characterization at 0, with its own ProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(polymerNode.NodeId,
                "Distributions", ApwnResources.BrowserDistributions)
            {
                Ordinal=1,DefaultFormProgId="MMPOLYMERS.MMPOLYMERS_DISTRIB", FormFilter = BrowserFormType.Input
            });
        }
    }
}
