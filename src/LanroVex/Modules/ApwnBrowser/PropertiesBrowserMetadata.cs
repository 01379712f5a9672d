/*
 * Builds the browser tree metadata for the properties area by registering node and form
 * descriptors with the catalog passed to Register. Each descriptor gets a NodeId made by appending
 * a segment to its parent's id. It is tied into the tree either by a form constructor that takes
 * the parent id or by MatchingRules that name a ParentNodeId. The isAspenProperties flag read at
 * the start picks some form ProgIds and decides whether one or two GENERIC, MIXTURE and PTENVELOPE
 * descriptors are registered under Analysis. Each parent is registered before its children, and
 * the reused analysisNode variable means each child must be built before that variable is
 * reassigned.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using Microsoft.Practices.Unity;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Holds no state, and its one static method is the whole registration pass. Calling Register
    /// twice on the same catalog calls RegisterMetadata again for every descriptor.
    /// </summary>
    public static class PropertiesBrowserMetadata
    {
        /// <summary>
        /// Works top to bottom in one pass. Each descriptor is built with an object initializer and
        /// registered before anything that refers to its NodeId is built. A null catalog throws at
        /// the first statement, where its Container is read. Nothing is returned; the outcome is
        /// the set of descriptors the catalog has been given.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            var application = catalog.Container.Resolve<IApwnApplication>();
            // Reads the flag once so that the branches below agree on it. The Customize section
            // further down reads SystemEnvironment.IsAspenProperties directly instead of this
            // local.
            var isAspenProperties = SystemEnvironment.IsAspenProperties;

            BrowserNodeMetadata node;
            // Both branches build a descriptor with the same NodeId, matching rule, display text,
            // filter, relative path and status paths. They differ only in DefaultFormProgId
            // (MMAPR_PR_SPEC when the flag is true, MMPROP_SPEC otherwise) and Ordinal (3 versus
            // 4), so an edit to any shared property has to be made in both branches.
            if (isAspenProperties)
            {
                // This NodeId is the prefix for most ids built later. Appending ".Property
                // Methods" gives "PropertiesRootNode.Properties.Property Methods". Appending
                // ".Parameters" and then ".Pure Components" gives
                // "PropertiesRootNode.Properties.Parameters.Pure Components".
                node = new BrowserNodeMetadata("PropertiesRootNode.Properties");
                node.IgnoreChildPaths = true;
                node.DisplayText = ApwnResources.BrowserCalculationMethods;
                node.DefaultFormProgId = "MMAPR_PR_SPEC.MMAPR_PR_SPEC_INPUT";
                node.DefaultFormRelativePath = "Specifications";
                node.FormFilter = BrowserFormType.Mixed;
                node.Ordinal = 3;
                // Attaches the node under the descriptor whose id is "PropertiesRootNode", using
                // PerCxsChildByName with ChildKey "Properties". Unlike the Always rules used by
                // most nodes below, this rule carries a key to match against.
                node.MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = "PropertiesRootNode",
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                        ChildKey = "Properties"
                    }
                };
                // Each of the six entries equals the RelativeDataPath of a descriptor registered
                // further down under this node: Specifications, Property Methods, Parameters,
                // Advanced.Route, Advanced.NC-Props and Advanced.Tabpoly. Renaming one of those
                // data paths without editing this list leaves the two out of step.
                node.StatusRelativePath = new Collection<string>
                {
                    "Specifications",
                    "Property Methods",
                    "Parameters",
                    "Advanced.Route",
                    "Advanced.NC-Props",
                    "Advanced.Tabpoly"
                };
            }
            else
            {
                node = new BrowserNodeMetadata("PropertiesRootNode.Properties");
                node.IgnoreChildPaths = true;
                node.DisplayText = ApwnResources.BrowserCalculationMethods;
                node.DefaultFormProgId = "MMPROP_SPEC.MMPROP_SPEC_INPUT";
                node.DefaultFormRelativePath = "Specifications";
                node.FormFilter = BrowserFormType.Mixed;
                node.Ordinal = 4;
                node.MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = "PropertiesRootNode",
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                        ChildKey = "Properties"
                    }
                };
                node.StatusRelativePath = new Collection<string>
                {
                    "Specifications",
                    "Property Methods",
                    "Parameters",
                    "Advanced.Route",
                    "Advanced.NC-Props",
                    "Advanced.Tabpoly"
                };
            }
            // Both branches assign node, so the C# definite-assignment check passes and node can
            // be used here and in every later NodeId concatenation. It is registered before any
            // child that names node.NodeId as its parent.
            catalog.RegisterMetadata(node);

            // A second check of the flag picks the ProgId of the Specifications form. In each
            // branch it is the same string as the parent's DefaultFormProgId chosen above, so the
            // form and the node's default name the same input form.
            if (isAspenProperties)
            {
                // The constructor takes the parent id, the key "Specifications" and a resource
                // string for its label. Its RelativeDataPath "Specifications" is also the first
                // entry of the parent's StatusRelativePath list.
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Specifications", ApwnResources.BrowserSpecifications)
                {
                    Ordinal = 0,
                    DefaultFormProgId = "MMAPR_PR_SPEC.MMAPR_PR_SPEC_INPUT",
                    FormFilter = BrowserFormType.Input,
                    RelativeDataPath = "Specifications"
                });
            }
            else
            {
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Specifications", ApwnResources.BrowserSpecifications)
                {
                    Ordinal = 0,
                    DefaultFormProgId = "MMPROP_SPEC.MMPROP_SPEC_INPUT",
                    FormFilter = BrowserFormType.Input,
                    RelativeDataPath = "Specifications"
                });
            }

            // Property Methods
            var propertyMethodsNode = new BrowserNodeMetadata(node.NodeId + ".Property Methods")
            {
                Ordinal = 1,
                DisplayText = ApwnResources.BrowserPropertyMethods,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // An Always rule ties this node under the Properties node without a
                        // ChildKey, in contrast to the per-child rules used for its own children.
                        ParentNodeId = node.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                RelativeDataPath = "Property Methods"
            };
            // Registered before its Child form, because both that form's constructor and its
            // matching rule read propertyMethodsNode.NodeId, here
            // "PropertiesRootNode.Properties.Property Methods".
            catalog.RegisterMetadata(propertyMethodsNode);
            // One descriptor keyed "Child" covers the children of Property Methods. Its rule uses
            // PerCxsChild and sets no ChildKey, unlike the PerCxsChildByType rules elsewhere,
            // which each name a type. DisplayText is the literal template "{id}" rather than a
            // resource string, and the form is the MMROUTEMODEL input.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(propertyMethodsNode.NodeId, "Child", ApwnResources.BrowserChild)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = propertyMethodsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                DisplayText = "{id}",
                DefaultFormProgId = "MMROUTEMODEL.MMROUTEMODEL_IN",
                FormFilter = BrowserFormType.Input
            });

            // Estimation
            var estimationNode = new BrowserNodeMetadata("PropertiesRootNode.Estimation")
            {
                Ordinal = 7,
                DisplayText = ApwnResources.BrowserPropertyEstimation,
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMPROPESTI.MMPROPESTI_INP",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMPROPESTI.MMPROPESTI_OUT",
                RelativeDataPath = "Estimation",
                ExtraFormParameters = new Dictionary<string, object>
                {
                    { "extra_message_path", "Estimation" }
                }
            };
            // The Estimation id starts at "PropertiesRootNode" rather than at node.NodeId, and the
            // node has no MatchingRules, so unlike Property Methods it is not tied to the
            // Properties node by a rule. It carries two ProgIds: MMPROPESTI_INP as its default and
            // MMPROPESTI_OUT for results. Its Input and Results forms read these back below.
            catalog.RegisterMetadata(estimationNode);
            // DefaultFormProgId is read from estimationNode, so changing the parent's default also
            // changes this form. The five CCPaths share the prefix "Estimate.CC Nodes." and end in
            // MAIN, UN, UT, BI and GR. A new dictionary with the same extra_message_path entry is
            // built here instead of reading the parent's ExtraFormParameters.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(estimationNode.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = estimationNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                {
                    "Estimate.CC Nodes.MAIN",
                    "Estimate.CC Nodes.UN",
                    "Estimate.CC Nodes.UT",
                    "Estimate.CC Nodes.BI",
                    "Estimate.CC Nodes.GR"
                },
                ExtraFormParameters = new Dictionary<string, object>
                {
                    { "extra_message_path", "Estimation" }
                }
            });
            // Built as a BrowserRunclassFormNodeMetadata so that it can carry Runclasses, here the
            // single entry "PCES". Its one CCPath, "Compare.CC Nodes.COMP", follows the Input
            // form's pattern but sits under Compare.
            catalog.RegisterMetadata(new BrowserRunclassFormNodeMetadata(estimationNode.NodeId, "Compare", ApwnResources.BrowserCompare)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMPROPESTI.MMPROPESTI_CMP",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                {
                    "Compare.CC Nodes.COMP"
                },
                Runclasses = new[] { "PCES" }
            });
            // The only estimation child that reads DefaultResultsFormProgId, which yields
            // MMPROPESTI.MMPROPESTI_OUT. Its FormFilter is Results, while Input and Compare use
            // Input.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(estimationNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 2,
                DefaultFormProgId = estimationNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });
            // Pairs with Compare: it is the same runclass form type with the same Runclasses
            // {"PCES"}. It has a Results filter and the MMPROPESTI_CMPRES ProgId, and it sets no
            // CCPaths.
            catalog.RegisterMetadata(new BrowserRunclassFormNodeMetadata(estimationNode.NodeId, "Compare Results", ApwnResources.BrowserCompareResults)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMPROPESTI.MMPROPESTI_CMPRES",
                FormFilter = BrowserFormType.Results,
                Runclasses = new[] { "PCES" }
            });

            // Parameters
            var parametersNode = new BrowserNodeMetadata(node.NodeId + ".Parameters")
            {
                Ordinal = 4,
                DisplayText = ApwnResources.BrowserParameters,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                DefaultFormRelativePath = "Pure Components",
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Parameters hangs under the Properties node by an Always rule. Its id,
                        // "PropertiesRootNode.Properties.Parameters", is the prefix of the seven
                        // groups registered next. DefaultFormRelativePath "Pure Components" equals
                        // the RelativeDataPath of the first of those groups.
                        ParentNodeId = node.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Parameters"
            };
            // Must be registered before the groups below, because each of their ids and Always
            // rules reads parametersNode.NodeId.
            catalog.RegisterMetadata(parametersNode);

            // Pure Components
            var pureComponentsNode = new BrowserNodeMetadata(parametersNode.NodeId + ".Pure Components")
            {
                Ordinal = 1,
                DisplayText = ApwnResources.BrowserPureComponents,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Like the other parameter groups, Pure Components attaches to Parameters
                        // with an Always rule and opens the generic MMGENERIC_LIST2D form. Its
                        // typed children are described by the three form descriptors that follow.
                        ParentNodeId = parametersNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Pure Components"
            };
            catalog.RegisterMetadata(pureComponentsNode);
            // There is one descriptor per child type. This PerCxsChildByType rule names ChildKey
            // "SCALAR" under Pure Components and maps those children to the MMPARAM_PURESCA input
            // form. Binary Interaction and UNIFAC Groups Binary register their own SCALAR
            // descriptors with the same key but a different parent id and ProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pureComponentsNode.NodeId, "SCALAR", ApwnResources.BrowserSCALAR)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = pureComponentsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "SCALAR"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMPARAM_PURESCA.MMPARAM_PURESCA_IN"
            });
            // The descriptor key is "DEPENDENT", but the rule matches ChildKey "T-DEPENDENT". The
            // key passed to the constructor and the type being matched are separate values, so
            // editing one leaves the other unchanged.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pureComponentsNode.NodeId, "DEPENDENT", ApwnResources.BrowserDEPENDENT)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = pureComponentsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "T-DEPENDENT"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMPARAM_PURECOR.MMPARAM_PURECOR_IN"
            });
            // The third child type of Pure Components. NC-PARAMS children open the MMNCPARAM input
            // form rather than an MMPARAM_ form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pureComponentsNode.NodeId, "NC-PARAMS", ApwnResources.BrowserNCPARAMS)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = pureComponentsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "NC-PARAMS"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMNCPARAM.MMNCPARAM_INPUT"
            });

            // Binary Interaction
            var binaryInteractionNode = new BrowserNodeMetadata(parametersNode.NodeId + ".Binary Interaction")
            {
                Ordinal = 2,
                DisplayText = ApwnResources.BrowserBinaryInteraction,
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Binary Interaction follows the Pure Components pattern under Parameters,
                        // with id "PropertiesRootNode.Properties.Parameters.Binary Interaction"
                        // and data path "Binary Interaction".
                        ParentNodeId = parametersNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                RelativeDataPath = "Binary Interaction"
            };
            catalog.RegisterMetadata(binaryInteractionNode);
            // Uses the same ChildKey "SCALAR" as the Pure Components descriptor and is told apart
            // from it by ParentNodeId. Binary scalar children open MMPARAM_BI_SCA.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(binaryInteractionNode.NodeId, "SCALAR", ApwnResources.BrowserSCALAR)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = binaryInteractionNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "SCALAR"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMPARAM_BI_SCA.MMPARAM_BI_SCA_INP"
            });
            // As under Pure Components, the key "DEPENDENT" matches children of type
            // "T-DEPENDENT"; here they open the MMPARAM_BI_COR form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(binaryInteractionNode.NodeId, "DEPENDENT", ApwnResources.BrowserDEPENDENT)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = binaryInteractionNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "T-DEPENDENT"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMPARAM_BI_COR.MMPARAM_BI_COR_INP"
            });

            // Electrolyte Pair
            var electrolytePairNode = new BrowserNodeMetadata(parametersNode.NodeId + ".Electrolyte Pair")
            {
                Ordinal = 2,
                DisplayText = ApwnResources.BrowserElectrolytePair,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Electrolyte Pair has a single typed child, PAIR, rather than the SCALAR
                        // and DEPENDENT pair used by Pure Components and Binary Interaction.
                        ParentNodeId = parametersNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Electrolyte Pair"
            };
            catalog.RegisterMetadata(electrolytePairNode);
            // Children of type PAIR under Electrolyte Pair open MMPARAM_PAIR.MMPARAM_PAIR_INPUT
            // and are labelled by the "{id}" template.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(electrolytePairNode.NodeId, "PAIR", ApwnResources.BrowserPAIR)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = electrolytePairNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "PAIR"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMPARAM_PAIR.MMPARAM_PAIR_INPUT"
            });

            // Electrolyte Ternary
            var electrolyteTernaryNode = new BrowserNodeMetadata(parametersNode.NodeId + ".Electrolyte Ternary")
            {
                Ordinal = 3,
                DisplayText = ApwnResources.BrowserElectrolyteTernary,
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Electrolyte Ternary repeats the single-type pattern, with TERNARY
                        // children under the Parameters id.
                        ParentNodeId = parametersNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                RelativeDataPath = "Electrolyte Ternary"
            };
            catalog.RegisterMetadata(electrolyteTernaryNode);
            // TERNARY children open MMELECTER.MMELECTER_INPUT rather than an MMPARAM_ form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(electrolyteTernaryNode.NodeId, "TERNARY", ApwnResources.BrowserTERNARY)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = electrolyteTernaryNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "TERNARY"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMELECTER.MMELECTER_INPUT"
            });

            // UNIFAC Groups
            var unifacGroupsNode = new BrowserNodeMetadata(parametersNode.NodeId + ".UNIFAC Groups")
            {
                Ordinal = 4,
                DisplayText = ApwnResources.BrowserUNIFACGroups,
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // UNIFAC Groups has one typed child kind, UNIFAC-GROUP, whose descriptor
                        // key and ChildKey are the same string.
                        ParentNodeId = parametersNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                RelativeDataPath = "UNIFAC Groups"
            };
            catalog.RegisterMetadata(unifacGroupsNode);
            // UNIFAC-GROUP children open the MMPARAM_PUREUNI input form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(unifacGroupsNode.NodeId, "UNIFAC-GROUP", ApwnResources.BrowserUNIFACGROUP)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = unifacGroupsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "UNIFAC-GROUP"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMPARAM_PUREUNI.MMPARAM_PUREUNI_INPUT"
            });

            // UNIFAC Groups Binary
            var unifacGroupsBinaryNode = new BrowserNodeMetadata(parametersNode.NodeId + ".UNIFAC Groups Binary")
            {
                Ordinal = 5,
                DisplayText = ApwnResources.BrowserUNIFACGroupsBinary,
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // UNIFAC Groups Binary uses the SCALAR and T-DEPENDENT pair like Binary
                        // Interaction, but with its own ProgIds.
                        ParentNodeId = parametersNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                RelativeDataPath = "UNIFAC Groups Binary"
            };
            catalog.RegisterMetadata(unifacGroupsBinaryNode);
            // This is the third SCALAR descriptor in the method. Its parent id, ending in ".UNIFAC
            // Groups Binary", is what separates it from the other two.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(unifacGroupsBinaryNode.NodeId, "SCALAR", ApwnResources.BrowserSCALAR)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = unifacGroupsBinaryNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "SCALAR"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMBiUni_Sca.MMBiUni_Sca_Inp"
            });
            // Here the descriptor key is "T-DEPENDENT", the same as its ChildKey. Pure Components
            // and Binary Interaction use the key "DEPENDENT" for this child type.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(unifacGroupsBinaryNode.NodeId, "T-DEPENDENT", ApwnResources.BrowserTDEPENDENT)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = unifacGroupsBinaryNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "T-DEPENDENT"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMBIUNI_COR.MMBIUNI_COR_INP"
            });

            // Results
            var resultsNode = new BrowserNodeMetadata(parametersNode.NodeId + ".Results")
            {
                Ordinal = 6,
                DisplayText = ApwnResources.BrowserResults,
                DefaultFormProgId = "MMRESULTSPURE.MMRESULTS_PURE",
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Results,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Results under Parameters sets IgnoreChildPaths and a Results filter. Its
                        // default ProgId, MMRESULTSPURE.MMRESULTS_PURE, is also the ProgId of its
                        // first form, Pure Component.
                        ParentNodeId = parametersNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Results"
            };
            // Registered before five fixed form children. Those children have no MatchingRules and
            // are placed only by the parent id given to their constructors.
            catalog.RegisterMetadata(resultsNode);
            // The five result forms take Ordinal 0 to 4 in the order Pure Component, Binary
            // Interaction, Electrolyte Pair, UNIFAC Group and UNIFAC Group Binary, and each names
            // its own MMRESULTS ProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(resultsNode.NodeId, "Pure Component", ApwnResources.BrowserPureComponent)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMRESULTSPURE.MMRESULTS_PURE",
                FormFilter = BrowserFormType.Results
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(resultsNode.NodeId, "Binary Interaction", ApwnResources.BrowserBinaryInteraction)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMRESULTSBINARY.MMRESULTS_BINARY",
                FormFilter = BrowserFormType.Results
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(resultsNode.NodeId, "Electrolyte Pair", ApwnResources.BrowserElectrolytePair)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMRESULTSPAIR.MMRESULTS_PAIR",
                FormFilter = BrowserFormType.Results
            });
            // Labelled with the BrowserUNIFACGROUP resource, which is also the label of the
            // UNIFAC-GROUP parameter descriptor above.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(resultsNode.NodeId, "UNIFAC Group", ApwnResources.BrowserUNIFACGROUP)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMRESULTSPUREUNI.MMRESULTS_PUREUNI",
                FormFilter = BrowserFormType.Results
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(resultsNode.NodeId, "UNIFAC Group Binary", ApwnResources.BrowserUNIFACGroupBinary)
            {
                Ordinal = 4,
                DefaultFormProgId = "MMRESULTSBINUNI.MMRESULTS_BINUNI",
                FormFilter = BrowserFormType.Results
            });

            // Data
            var dataNode = new BrowserNodeMetadata("PropertiesRootNode.Data")
            {
                Ordinal = 6,
                DisplayText = ApwnResources.BrowserData,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Data"
            };
            // The Data id starts from "PropertiesRootNode" and the node has no MatchingRules. Its
            // two typed children below are each built inside their own brace block.
            catalog.RegisterMetadata(dataNode);
            {
                // The braces give mixtureNode a local scope, which lets the Analysis MIXTURE
                // section further down declare another variable with that name. ProgId = { ... }
                // is a collection initializer: it calls Add on the collection that the new
                // ApwnPlotwizardRule already holds, so that property must be non-null once the
                // rule is constructed.
                var mixtureNode = new BrowserFormNodeMetadata(dataNode.NodeId, "MIXTURE", ApwnResources.BrowserMIXTURE2)
                {
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            ParentNodeId = dataNode.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                            ChildKey = "MIXTURE"
                        }
                    },
                    DisplayText = "{id}",
                    FormFilter = BrowserFormType.Input,
                    DefaultFormProgId = "MMDATAMIXT.MMDATAMIXT_INP",
                    PlotwizardRules = new ApwnPlotwizardRule
                    {
                        ContextPath = string.Empty,
                        ProgId = { "WpfPLDATA.RibbonPlotWizardMgr" },
                        IsHierarchy = false
                    }
                };
                catalog.RegisterMetadata(mixtureNode);
            }
            {
                // PURE-COMP data children get the same plot wizard settings as MIXTURE but open
                // MMDATA_PURE. The rule object is built anew here rather than read from the
                // MIXTURE descriptor.
                var pureCompNode = new BrowserFormNodeMetadata(dataNode.NodeId, "PURE-COMP", ApwnResources.BrowserPURECOMP)
                {
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            ParentNodeId = dataNode.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                            ChildKey = "PURE-COMP"
                        }
                    },
                    DisplayText = "{id}",
                    FormFilter = BrowserFormType.Input,
                    DefaultFormProgId = "MMDATA_PURE.MMDATA_PURE_INPUT",
                    PlotwizardRules = new ApwnPlotwizardRule
                    {
                        ContextPath = string.Empty,
                        ProgId = { "WpfPLDATA.RibbonPlotWizardMgr" },
                        IsHierarchy = false
                    }
                };
                catalog.RegisterMetadata(pureCompNode);
            }

            // Analysis
            var analysisNode = new BrowserRunclassNodeMetadata("PropertiesRootNode.Analysis")
            {
                Ordinal = 9,
                DisplayText = ApwnResources.BrowserAnalysis,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                RelativeDataPath = "Analysis",
                PropertyNodeOwner = PropertyNodeOwnerOption.Both,
                Runclasses = new[] { "PROP", "DRS", "TGS", "ADA", "FLOWSHEET" }
            };
            // analysisNode is a BrowserRunclassNodeMetadata with five runclasses and
            // PropertyNodeOwner Both. The variable is reassigned four times further down
            // (Prop-Sets, User Properties, CAPE-OPEN Packages, Regression). Every Analysis child
            // must read analysisNode.NodeId before the first reassignment; if moved below it, a
            // child would attach to "PropertiesRootNode.Prop-Sets" instead.
            catalog.RegisterMetadata(analysisNode);

            {
                // GENERIC
                if (isAspenProperties)
                {
                    // When isAspenProperties is true, one GENERIC descriptor is registered with
                    // the MMAPR_ANAL_GEN form. Its CCPaths are STRM, COMPVARY, TABU and BKOP.
                    var genericNode = new BrowserNodeMetadata(analysisNode.NodeId + ".GENERIC")
                        {
                            IgnoreChildPaths = true,
                            MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                            {
                                new BrowserChildNodeMatchingRule
                                {
                                    ParentNodeId = analysisNode.NodeId,
                                    MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                    ChildKey = "GENERIC"
                                }
                            },
                            DefaultFormProgId = "MMAPR_ANAL_GEN.MMAPR_ANAL_GEN_IN",
                            FormFilter = BrowserFormType.Mixed,
                            CCPaths = new Collection<string>
                            {
                                "STRM", "COMPVARY", "TABU", "BKOP"
                            }
                        };
                    catalog.RegisterMetadata(genericNode);
                    // Each Analysis Input form from here on is built from its parent's
                    // DefaultFormProgId and CCPaths, and in some sections also its
                    // PlotwizardRules. Changing a parent's initializer therefore also changes its
                    // Input form.
                    catalog.RegisterMetadata(new BrowserFormNodeMetadata(genericNode.NodeId, "Input", ApwnResources.BrowserInput)
                    {
                        Ordinal = 0,
                        DefaultFormProgId = genericNode.DefaultFormProgId,
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = genericNode.CCPaths
                    });
                }
                else
                {
                    // When the flag is false, the GENERIC id is registered twice. This descriptor
                    // opens MMANALYSIS_GEN. The one built next has the same rule and CCPaths but
                    // opens MMAPR_ANAL_GEN, the form used when the flag is true.
                    var genericNode = new BrowserNodeMetadata(analysisNode.NodeId + ".GENERIC")
                        {
                            IgnoreChildPaths = true,
                            MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                            {
                                new BrowserChildNodeMatchingRule
                                {
                                    ParentNodeId = analysisNode.NodeId,
                                    MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                    ChildKey = "GENERIC"
                                }
                            },
                            DefaultFormProgId = "MMANALYSIS_GEN.MMANALYSIS_GEN_IN",
                            FormFilter = BrowserFormType.Mixed,
                            CCPaths = new Collection<string>
                            {
                                "STRM", "COMPVARY", "TABU", "BKOP"
                            }
                        };
                    catalog.RegisterMetadata(genericNode);
                    // Shares the NodeId "PropertiesRootNode.Analysis.GENERIC" with genericNode.
                    // The two initializers differ only in DefaultFormProgId.
                    var genericActivationDashNode = new BrowserNodeMetadata(analysisNode.NodeId + ".GENERIC")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "GENERIC"
                            }
                        },
                        DefaultFormProgId = "MMAPR_ANAL_GEN.MMAPR_ANAL_GEN_IN",
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = new Collection<string>
                        {
                            "STRM", "COMPVARY", "TABU", "BKOP"
                        }
                    };
                    catalog.RegisterMetadata(genericActivationDashNode);
                    // Each of the two GENERIC descriptors gets its own Input form keyed "Input"
                    // under that shared id, one for each ProgId.
                    catalog.RegisterMetadata(new BrowserFormNodeMetadata(genericNode.NodeId, "Input", ApwnResources.BrowserInput)
                    {
                        Ordinal = 0,
                        DefaultFormProgId = genericNode.DefaultFormProgId,
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = genericNode.CCPaths
                    });
                    catalog.RegisterMetadata(new BrowserFormNodeMetadata(genericActivationDashNode.NodeId, "Input", ApwnResources.BrowserInput)
                    {
                        Ordinal = 0,
                        DefaultFormProgId = genericActivationDashNode.DefaultFormProgId,
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = genericActivationDashNode.CCPaths
                    });
                }
            }

            {
                // MIXTURE
                if (isAspenProperties)
                {
                    // When the flag is true, MIXTURE uses the MMAPR_ANAL_MIX form and CCPaths
                    // STRM, COMPVARY and BKOP (no TABU, unlike GENERIC). Its plot wizard rules
                    // name WpfPLANALYSIS.RibbonPlotWizardMgr.
                    var mixtureNode = new BrowserNodeMetadata(analysisNode.NodeId + ".MIXTURE")
                        {
                            IgnoreChildPaths = true,
                            MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                            {
                                new BrowserChildNodeMatchingRule
                                {
                                    ParentNodeId = analysisNode.NodeId,
                                    MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                    ChildKey = "MIXTURE"
                                }
                            },
                            DefaultFormProgId = "MMAPR_ANAL_MIX.MMAPR_ANAL_MIX_IN",
                            FormFilter = BrowserFormType.Mixed,
                            CCPaths = new Collection<string>
                            {
                                "STRM", "COMPVARY", "BKOP"
                            },
                            PlotwizardRules = new ApwnPlotwizardRule
                            {
                                ContextPath = string.Empty,
                                ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                                IsHierarchy = false
                            }
                        };
                    catalog.RegisterMetadata(mixtureNode);
                    // Besides ProgId and CCPaths, this Input form also reads PlotwizardRules from
                    // mixtureNode, which the GENERIC Input forms do not.
                    catalog.RegisterMetadata(new BrowserFormNodeMetadata(mixtureNode.NodeId, "Input", ApwnResources.BrowserInput)
                    {
                        Ordinal = 0,
                        DefaultFormProgId = mixtureNode.DefaultFormProgId,
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = mixtureNode.CCPaths,
                        PlotwizardRules = mixtureNode.PlotwizardRules
                    });
                }
                else
                {
                    // The same split as GENERIC: this descriptor uses MMANALYSIS_MIX, and a second
                    // descriptor with the same id follows.
                    var mixtureNode = new BrowserNodeMetadata(analysisNode.NodeId + ".MIXTURE")
                        {
                            IgnoreChildPaths = true,
                            MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                            {
                                new BrowserChildNodeMatchingRule
                                {
                                    ParentNodeId = analysisNode.NodeId,
                                    MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                    ChildKey = "MIXTURE"
                                }
                            },
                            DefaultFormProgId = "MMANALYSIS_MIX.MMANALYSIS_MIX_IN",
                            FormFilter = BrowserFormType.Mixed,
                            CCPaths = new Collection<string>
                            {
                                "STRM", "COMPVARY", "BKOP"
                            },
                            PlotwizardRules = new ApwnPlotwizardRule
                            {
                                ContextPath = string.Empty,
                                ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                                IsHierarchy = false
                            }
                        };
                    catalog.RegisterMetadata(mixtureNode);

                    // Besides using MMAPR_ANAL_MIX, this second MIXTURE descriptor sets
                    // DefaultResultsFormProgId to "MMAPR_ANAL_MIX.MMAPR_ANAL_MIX_Out". No other
                    // Analysis descriptor sets that property.
                    var mixtureActivationDashNode = new BrowserNodeMetadata(analysisNode.NodeId + ".MIXTURE")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "MIXTURE"
                            }
                        },
                        DefaultFormProgId = "MMAPR_ANAL_MIX.MMAPR_ANAL_MIX_IN",
                        FormFilter = BrowserFormType.Mixed,
                        DefaultResultsFormProgId = "MMAPR_ANAL_MIX.MMAPR_ANAL_MIX_Out",
                        CCPaths = new Collection<string>
                        {
                            "STRM", "COMPVARY", "BKOP"
                        },
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                    catalog.RegisterMetadata(mixtureActivationDashNode);

                    catalog.RegisterMetadata(new BrowserFormNodeMetadata(mixtureNode.NodeId, "Input", ApwnResources.BrowserInput)
                    {
                        Ordinal = 0,
                        DefaultFormProgId = mixtureNode.DefaultFormProgId,
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = mixtureNode.CCPaths,
                        PlotwizardRules = mixtureNode.PlotwizardRules
                    });
                    // This Input form takes MMAPR_ANAL_MIX_IN from the second descriptor.
                    // DefaultResultsFormProgId is not passed on to it.
                    catalog.RegisterMetadata(new BrowserFormNodeMetadata(mixtureActivationDashNode.NodeId, "Input", ApwnResources.BrowserInput)
                    {
                        Ordinal = 0,
                        DefaultFormProgId = mixtureActivationDashNode.DefaultFormProgId,
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = mixtureActivationDashNode.CCPaths,
                        PlotwizardRules = mixtureActivationDashNode.PlotwizardRules
                    });
                }
            }

            {
                // PTENVELOPE
                if (isAspenProperties)
                {
                    // PTENVELOPE follows the MIXTURE pattern with CCPaths STRM, ENVE and BKOP.
                    // When the flag is true it uses the mixed-case ProgId
                    // MMAPr_Anal_PTEn.MMAPr_Anal_PTEn_In, passed exactly as written.
                    var pteNode = new BrowserNodeMetadata(analysisNode.NodeId + ".PTENVELOPE")
                        {
                            IgnoreChildPaths = true,
                            MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                            {
                                new BrowserChildNodeMatchingRule
                                {
                                    ParentNodeId = analysisNode.NodeId,
                                    MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                    ChildKey = "PTENVELOPE"
                                }
                            },
                            DefaultFormProgId = "MMAPr_Anal_PTEn.MMAPr_Anal_PTEn_In",
                            FormFilter = BrowserFormType.Mixed,
                            CCPaths = new Collection<string>
                            {
                                "STRM","ENVE","BKOP"
                            },
                            PlotwizardRules = new ApwnPlotwizardRule
                            {
                                ContextPath = string.Empty,
                                ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                                IsHierarchy = false
                            }
                        };
                    catalog.RegisterMetadata(pteNode);
                    catalog.RegisterMetadata(new BrowserFormNodeMetadata(pteNode.NodeId, "Input", ApwnResources.BrowserInput)
                    {
                        Ordinal = 0,
                        DefaultFormProgId = pteNode.DefaultFormProgId,
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = pteNode.CCPaths,
                        PlotwizardRules = pteNode.PlotwizardRules
                    });
                }
                else
                {
                    // When the flag is false, this descriptor uses MMANALYSIS_PTEN. It is followed
                    // by a descriptor with the same id that uses the MMAPr_Anal_PTEn form.
                    var pteNode = new BrowserNodeMetadata(analysisNode.NodeId + ".PTENVELOPE")
                        {
                            IgnoreChildPaths = true,
                            MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                            {
                                new BrowserChildNodeMatchingRule
                                {
                                    ParentNodeId = analysisNode.NodeId,
                                    MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                    ChildKey = "PTENVELOPE"
                                }
                            },
                            DefaultFormProgId = "MMANALYSIS_PTEN.MMANALYSIS_PTEN_IN",
                            FormFilter = BrowserFormType.Mixed,
                            CCPaths = new Collection<string>
                            {
                                "STRM","ENVE","BKOP"
                            },
                            PlotwizardRules = new ApwnPlotwizardRule
                            {
                                ContextPath = string.Empty,
                                ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                                IsHierarchy = false
                            }
                        };
                    catalog.RegisterMetadata(pteNode);
                    var pteActivationDashNode = new BrowserNodeMetadata(analysisNode.NodeId + ".PTENVELOPE")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "PTENVELOPE"
                            }
                        },
                        DefaultFormProgId = "MMAPr_Anal_PTEn.MMAPr_Anal_PTEn_In",
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = new Collection<string>
                        {
                            "STRM","ENVE","BKOP"
                        },
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                    catalog.RegisterMetadata(pteActivationDashNode);

                    catalog.RegisterMetadata(new BrowserFormNodeMetadata(pteNode.NodeId, "Input", ApwnResources.BrowserInput)
                    {
                        Ordinal = 0,
                        DefaultFormProgId = pteNode.DefaultFormProgId,
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = pteNode.CCPaths,
                        PlotwizardRules = pteNode.PlotwizardRules
                    });
                    // As with MIXTURE, there are two Input forms, one for each PTENVELOPE
                    // descriptor. Each carries its own parent's ProgId, CCPaths and plot rules.
                    catalog.RegisterMetadata(new BrowserFormNodeMetadata(pteActivationDashNode.NodeId, "Input", ApwnResources.BrowserInput)
                    {
                        Ordinal = 0,
                        DefaultFormProgId = pteActivationDashNode.DefaultFormProgId,
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = pteActivationDashNode.CCPaths,
                        PlotwizardRules = pteActivationDashNode.PlotwizardRules
                    });
                }
            }

            {
                // BINARY
                var binaryNode = new BrowserNodeMetadata(analysisNode.NodeId + ".BINARY")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // From BINARY on, the flag plays no part: each analysis type gets
                                // one descriptor and one Input form. BINARY uses CCPaths SYS, TABU
                                // and BKOP.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "BINARY"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_BI.MMANALYSIS_BI_INP",
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = new Collection<string>
                        {
                            "SYS","TABU","BKOP"
                        },
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                catalog.RegisterMetadata(binaryNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(binaryNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = binaryNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Mixed,
                    CCPaths = binaryNode.CCPaths,
                    PlotwizardRules = binaryNode.PlotwizardRules
                });
            }

            {
                // SOLUBILITY
                var solubilityNode = new BrowserNodeMetadata(analysisNode.NodeId + ".SOLUBILITY")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // SOLUBILITY has the same CCPaths as BINARY but its own form,
                                // MMANALYSIS_SOLUBILITY.MMANALYSIS_SOLUBILITY.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "SOLUBILITY"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_SOLUBILITY.MMANALYSIS_SOLUBILITY",
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = new Collection<string>
                        {
                            "SYS","TABU","BKOP"
                        },
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                catalog.RegisterMetadata(solubilityNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(solubilityNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = solubilityNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Mixed,
                    CCPaths = solubilityNode.CCPaths,
                    PlotwizardRules = solubilityNode.PlotwizardRules
                });
            }

            {
                // PURE
                var pureNode = new BrowserNodeMetadata(analysisNode.NodeId + ".PURE")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // PURE uses four CCPaths: COMP, TEMPPRES, TABU and BKOP.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "PURE"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_PURE.MMANALYSIS_PURE_IN",
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = new Collection<string>
                        {
                            "COMP","TEMPPRES","TABU","BKOP"
                        },
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                catalog.RegisterMetadata(pureNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(pureNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = pureNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Mixed,
                    CCPaths = pureNode.CCPaths,
                    PlotwizardRules = pureNode.PlotwizardRules
                });
            }

            {
                // RESIDUE
                var residueNode = new BrowserNodeMetadata(analysisNode.NodeId + ".RESIDUE")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // RESIDUE has two CCPaths, RESD and BKOP.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "RESIDUE"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_RES.MMANALYSIS_RES_IN",
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = new Collection<string>
                        {
                            "RESD","BKOP"
                        },
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                catalog.RegisterMetadata(residueNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(residueNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = residueNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Mixed,
                    CCPaths = residueNode.CCPaths,
                    PlotwizardRules = residueNode.PlotwizardRules
                });
            }

            {
                // TERDIAGRAM
                var terdiagramNode = new BrowserNodeMetadata(analysisNode.NodeId + ".TERDIAGRAM")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // TERDIAGRAM's CCPaths are TERN and BKOP.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "TERDIAGRAM"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_TER.MMANALYSIS_TER_IN",
                        FormFilter = BrowserFormType.Mixed,
                        CCPaths = new Collection<string>
                        {
                            "TERN","BKOP"
                        },
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                catalog.RegisterMetadata(terdiagramNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(terdiagramNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = terdiagramNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Mixed,
                    CCPaths = terdiagramNode.CCPaths,
                    PlotwizardRules = terdiagramNode.PlotwizardRules
                });
            }

            {
                // TXY
                var txyNode = new BrowserNodeMetadata(analysisNode.NodeId + ".TXY")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // TXY reuses the BINARY ProgId MMANALYSIS_BI.MMANALYSIS_BI_INP but
                                // sets FormFilter Input instead of Mixed and sets no CCPaths. Its
                                // Input form therefore reads an unset CCPaths from txyNode.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "TXY"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_BI.MMANALYSIS_BI_INP",
                        FormFilter = BrowserFormType.Input,
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                catalog.RegisterMetadata(txyNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(txyNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = txyNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Input,
                    CCPaths = txyNode.CCPaths,
                    PlotwizardRules = txyNode.PlotwizardRules
                });
            }

            {
                // PXY
                var pxyNode = new BrowserNodeMetadata(analysisNode.NodeId + ".PXY")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // PXY matches TXY apart from its id and ChildKey.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "PXY"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_BI.MMANALYSIS_BI_INP",
                        FormFilter = BrowserFormType.Input,
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                catalog.RegisterMetadata(pxyNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(pxyNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = pxyNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Input,
                    CCPaths = pxyNode.CCPaths,
                    PlotwizardRules = pxyNode.PlotwizardRules
                });
            }

            {
                // GIBBS
                var gibbsNode = new BrowserNodeMetadata(analysisNode.NodeId + ".GIBBS")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // GIBBS sets neither CCPaths nor PlotwizardRules. Its Input form
                                // still reads both from gibbsNode and gets whatever those
                                // properties hold without an initializer value.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "GIBBS"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_BI.MMANALYSIS_BI_INP",
                        FormFilter = BrowserFormType.Input
                    };
                catalog.RegisterMetadata(gibbsNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(gibbsNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = gibbsNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Input,
                    CCPaths = gibbsNode.CCPaths,
                    PlotwizardRules = gibbsNode.PlotwizardRules
                });
            }

            {
                // STREAM
                var streamNode = new BrowserNodeMetadata(analysisNode.NodeId + ".STREAM")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // STREAM, BUBBLE, PVCUR, TVCUR and DISCUR share the ProgId
                                // MMANALYSIS_STM.MMANALYSIS_STM and the Input filter. Their Input
                                // forms pass no PlotwizardRules.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "STREAM"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                        FormFilter = BrowserFormType.Input
                    };
                catalog.RegisterMetadata(streamNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(streamNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = streamNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Input,
                    CCPaths = streamNode.CCPaths
                });
            }

            {
                // BUBBLE
                var bubbleNode = new BrowserNodeMetadata(analysisNode.NodeId + ".BUBBLE")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // BUBBLE sets PlotwizardRules on the node, but its Input form
                                // below does not carry them over.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "BUBBLE"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                        FormFilter = BrowserFormType.Input,
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                catalog.RegisterMetadata(bubbleNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(bubbleNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = bubbleNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Input,
                    CCPaths = bubbleNode.CCPaths
                });
            }

            {
                // PVCUR
                var pvcurNode = new BrowserNodeMetadata(analysisNode.NodeId + ".PVCUR")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // PVCUR differs from BUBBLE only in id and ChildKey.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "PVCUR"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                        FormFilter = BrowserFormType.Input,
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                catalog.RegisterMetadata(pvcurNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(pvcurNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = pvcurNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Input,
                    CCPaths = pvcurNode.CCPaths
                });
            }

            {
                // TVCUR
                var tvcurNode = new BrowserNodeMetadata(analysisNode.NodeId + ".TVCUR")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // TVCUR differs from BUBBLE only in id and ChildKey.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "TVCUR"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                        FormFilter = BrowserFormType.Input,
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                catalog.RegisterMetadata(tvcurNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(tvcurNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = tvcurNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Input,
                    CCPaths = tvcurNode.CCPaths
                });
            }

            {
                // DISCUR
                var discurNode = new BrowserNodeMetadata(analysisNode.NodeId + ".DISCUR")
                    {
                        IgnoreChildPaths = true,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                // The last child that reads the Analysis value of analysisNode.
                                // After the registration below, the variable is reassigned to
                                // Prop-Sets.
                                ParentNodeId = analysisNode.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                                ChildKey = "DISCUR"
                            }
                        },
                        DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                        FormFilter = BrowserFormType.Input,
                        PlotwizardRules = new ApwnPlotwizardRule
                        {
                            ContextPath = string.Empty,
                            ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                            IsHierarchy = false
                        }
                    };
                catalog.RegisterMetadata(discurNode);
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(discurNode.NodeId, "Input", ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = discurNode.DefaultFormProgId,
                    FormFilter = BrowserFormType.Input,
                    CCPaths = discurNode.CCPaths
                });
            }

            // Prop-Sets
            analysisNode =new BrowserRunclassNodeMetadata("PropertiesRootNode.Prop-Sets")
                {
                    Ordinal = 5,
                    DisplayText = ApwnResources.BrowserPropSets,
                    DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                    FormFilter = BrowserFormType.Input,
                    RelativeDataPath = "Prop-Sets",
                    PropertyNodeOwner = PropertyNodeOwnerOption.Both,
                    Runclasses = new[] { "PROP", "DRS", "TGS", "ADA", "FLOWSHEET" }
                };
            // analysisNode now refers to the Prop-Sets node, id "PropertiesRootNode.Prop-Sets". It
            // has the same five runclasses and PropertyNodeOwner Both as Analysis. The MAIN form
            // below reads this new id.
            catalog.RegisterMetadata(analysisNode);
            // A second Prop-Sets node is registered under a different prefix,
            // "RootNode.Prop-Sets", with data path "Properties.Prop-Sets". It is a plain node
            // without runclasses or matching rules.
            var propSetsNode = new BrowserNodeMetadata("RootNode.Prop-Sets")
            {
                Ordinal = 2,
                DisplayText = ApwnResources.BrowserPropSets,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                RelativeDataPath = $"Properties.Prop-Sets",
                FormFilter = BrowserFormType.Input
            };
            catalog.RegisterMetadata(propSetsNode);
            // One MAIN descriptor serves both Prop-Sets nodes. It is constructed with the
            // PropertiesRootNode id but carries two PerCxsChildByType rules, one for each parent,
            // both with ChildKey "MAIN", and opens MMPROPSETS for either.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(analysisNode.NodeId, "MAIN", ApwnResources.BrowserMAIN2)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = analysisNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "MAIN"
                    },
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = propSetsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "MAIN"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMPROPSETS.MMPROPSETS_INPUT"
            });

            // Advanced
            // Advanced.Routes
            var advancedRoutesNode = new BrowserNodeMetadata(node.NodeId + "Routes")
            {
                Ordinal = 4,
                DisplayText = ApwnResources.BrowserRoutes,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Routes hangs under the Properties node by an Always rule. Its data path
                        // "Advanced.Route" is one of the Properties node's status paths.
                        ParentNodeId = node.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Advanced.Route"
            };
            catalog.RegisterMetadata(advancedRoutesNode);
            // ROUTE children of the Routes node open MMROUTES.MMROUTES_INPUT. The NC Props form
            // that follows has no node of its own: it is a form placed straight under the
            // Properties node with data path Advanced.NC-Props.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(advancedRoutesNode.NodeId, "ROUTE", ApwnResources.BrowserROUTE)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = advancedRoutesNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "ROUTE"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMROUTES.MMROUTES_INPUT"
            });

            // Advanced.NC Props
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(node.NodeId, "Advanced.NC Props", ApwnResources.BrowserAdvancedNCProps)
            {
                DisplayText = ApwnResources.BrowserNCProps,
                Ordinal = 5,
                DefaultFormProgId = "MMNCPROPS.MMNCPROPS_INPUT",
                RelativeDataPath = "Advanced.NC-Props",
                FormFilter = BrowserFormType.Input
            });

            // Advanced.Tabpoly
            var advancedtabpolyNode = new BrowserNodeMetadata(node.NodeId + ".Tabpoly")
            {
                Ordinal = 6,
                DisplayText = ApwnResources.BrowserTabpoly,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // The Tabpoly id is "PropertiesRootNode.Properties.Tabpoly", attached by
                        // an Always rule. Its data path Advanced.Tabpoly matches the last status
                        // path of the Properties node.
                        ParentNodeId = node.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Advanced.Tabpoly"
            };
            catalog.RegisterMetadata(advancedtabpolyNode);
            // TABPOLY children open MMADV_TABP.MMADV_TABP_INPUT, labelled by the BrowserTABPOLY2
            // resource.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(advancedtabpolyNode.NodeId, "TABPOLY", ApwnResources.BrowserTABPOLY2)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = advancedtabpolyNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "TABPOLY"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMADV_TABP.MMADV_TABP_INPUT"
            });

            // Customize
            var customizeNode = new BrowserNodeMetadata("PropertiesRootNode.Customize")
            {
                Ordinal = 10,
                DisplayText = ApwnResources.BrowserCustomize,
                DefaultFormProgId = "MMUSERPARAMETER.MMUSERPARAMETER_IN",
                DefaultFormRelativePath = "Properties.Advanced.User-Parameters",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Customize hangs under "PropertiesRootNode" through an Always rule. Two
                        // of its status paths are prefixed with "Properties.". The middle one is
                        // chosen inline: with SystemEnvironment.IsAspenProperties false it is
                        // "Flowsheeting Options.Add-Input", and with it true it is "Miscellaneous
                        // Options.Add-Input".
                        ParentNodeId = "PropertiesRootNode",
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                StatusRelativePath = new Collection<string>
                {
                    $"Properties.Advanced",
                    $"{(!SystemEnvironment.IsAspenProperties?"Flowsheeting Options.Add-Input":"Miscellaneous Options.Add-Input")}",
                    $"Properties.CO-Package",
                }
            };
            catalog.RegisterMetadata(customizeNode);
            // This form's DefaultFormProgId and data path Properties.Advanced.User-Parameters are
            // the same strings as the Customize node's DefaultFormProgId and
            // DefaultFormRelativePath.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(customizeNode.NodeId, ".User Parameters", ApwnResources.BrowserUserParameters2)
            {
                Ordinal = 0,
                DisplayText = ApwnResources.BrowserUserParameters,
                DefaultFormProgId = "MMUSERPARAMETER.MMUSERPARAMETER_IN",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = customizeNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = $"Properties.Advanced.User-Parameters"
            });
            // analysisNode is reassigned again, now to the User Properties runclass node under
            // Customize. The USER-PROPERT descriptor below takes its parent id from this value.
            analysisNode = new BrowserRunclassNodeMetadata(customizeNode.NodeId + ".User Properties")
                {
                    Ordinal = 1,
                    DisplayText = ApwnResources.BrowserUserProperties,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            ParentNodeId = customizeNode.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.Always
                        }
                    },
                    DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                    RelativeDataPath = $"Properties.Advanced.User-Property",
                    PropertyNodeOwner = PropertyNodeOwnerOption.Both,
                    Runclasses = new[] { "PROP", "DRS", "TGS", "ADA", "FLOWSHEET" }
                };
            catalog.RegisterMetadata(analysisNode);
            // USER-PROPERT children of User Properties open MMUSERPROPERTY.MMUSERPROPERTY_IN.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(analysisNode.NodeId, "USER-PROPERT", ApwnResources.BrowserUSERPROPERT)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = analysisNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "USER-PROPERT"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMUSERPROPERTY.MMUSERPROPERTY_IN"
            });

            // Add-Input is a fixed form under Customize. Its data path repeats the inline flag
            // choice from Customize's status list, so the two expressions must change together.
            // The ProgId MMFlowsh.MMFlowsh_AddInp is the same whichever way the flag is set.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(customizeNode.NodeId, "Add-Input", ApwnResources.BrowserAddhInput)
            {
                Ordinal = 2,
                DisplayText = ApwnResources.BrowserAddInput,
                DefaultFormProgId = "MMFlowsh.MMFlowsh_AddInp",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = customizeNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = $"{(!SystemEnvironment.IsAspenProperties?"Flowsheeting Options.Add-Input":"Miscellaneous Options.Add-Input")}"
            });
            // The third reassignment: the CAPE-OPEN Packages runclass node under Customize. Its
            // data path Properties.CO-Package matches the last Customize status path.
            analysisNode = new BrowserRunclassNodeMetadata(customizeNode.NodeId + ".CAPE-OPEN Packages")
                {
                    Ordinal = 4,
                    DisplayText = ApwnResources.BrowserCAPEOPENPackages,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            ParentNodeId = customizeNode.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.Always
                        }
                    },
                    DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                    FormFilter = BrowserFormType.Input,
                    RelativeDataPath = $"Properties.CO-Package",
                    PropertyNodeOwner = PropertyNodeOwnerOption.Both,
                    Runclasses = new[] { "PROP", "DRS", "TGS", "ADA", "FLOWSHEET" }
                };
            catalog.RegisterMetadata(analysisNode);
            // CO-PACKAGE children of the CAPE-OPEN Packages node open
            // MMCOPACKAGE.MMCOPACKAGE_INPUT.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(analysisNode.NodeId, "CO-PACKAGE", ApwnResources.BrowserCOPACKAGE)
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = analysisNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "CO-PACKAGE"
                    }
                },
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMCOPACKAGE.MMCOPACKAGE_INPUT"
            });

            // Regression
            analysisNode = new BrowserRunclassNodeMetadata("PropertiesRootNode.Regression")
            {
                Ordinal = 8,
                DisplayText = ApwnResources.BrowserRegression,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Mixed,
                RelativeDataPath = "Regression",
                PropertyNodeOwner = PropertyNodeOwnerOption.AspenPropertiesOnly,
                Runclasses = new[] { "DRS" }
            };
            // The last reassignment. The Regression node has only the DRS runclass and
            // PropertyNodeOwner AspenPropertiesOnly, where the other runclass nodes use Both.
            catalog.RegisterMetadata(analysisNode);

            // Like the Property Methods Child form, this uses PerCxsChild with no ChildKey. Unlike
            // that one it is a full node, so it can hold its own Input and Results forms.
            var regressionNode = new BrowserNodeMetadata(analysisNode.NodeId + ".Child")
            {
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            ParentNodeId = analysisNode.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                        }
                    },
                DisplayText = "{id}",
                DefaultFormProgId = "MMRegress.MMRegress_Inp",
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = true
            };
            catalog.RegisterMetadata(regressionNode);
            // Input repeats MMRegress_Inp as a literal rather than reading
            // regressionNode.DefaultFormProgId. It adds CCPaths SETUPTAB1, BKOP and PARAMSTAB1.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(regressionNode.NodeId, "Input", ApwnResources.BrowserInput)
            {
                DisplayText = ApwnResources.BrowserInput,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMRegress.MMRegress_Inp",
                CCPaths = new Collection<string>
                {
                    "SETUPTAB1","BKOP","PARAMSTAB1"}
            });
            // Results opens MMRegress_Out. The regression node sets no DefaultResultsFormProgId,
            // so this is the only place that ProgId appears.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(regressionNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                DisplayText = ApwnResources.BrowserResults,
                DefaultFormProgId = "MMRegress.MMRegress_Out",
                FormFilter = BrowserFormType.Results,
            });
        }
    }
}
