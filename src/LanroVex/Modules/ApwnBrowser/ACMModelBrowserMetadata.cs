/*
 * Builds the browser tree for ACM model blocks and supplies the node type that adds custom form
 * children to them. Register adds the "ACMMODEL" block, whose NodeType creates
 * ApwnACMModelBrowserNode. It then adds fixed form children, an EO Modeling folder with a Ports
 * folder and one port node per child, and results forms, each linked to its parent by node id and
 * sorted by Ordinal. When an ACM model node refreshes its children, it keeps the base children. It
 * then fetches custom form XML from a provider action, caches it on the node, and turns each
 * FormGroup element into a form node resolved through the Unity container.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using BelneLia.LanroVex.Localization;
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections.ObjectModel;
    using System.Xml.Linq;

    /// <summary>
    /// ACM model browser node
    /// </summary>
    public class ApwnACMModelBrowserNode : ApwnBrowserNode
    {
        /// <summary>
        /// Parsed custom form XML for this node instance. Once it is non-null it is kept, so later
        /// refreshes reuse it and do not call the provider action again. If the action returns
        /// blank text, the field stays null and the action is called again on the next refresh.
        /// </summary>
        private XElement _customFormXml;

        /// <inheritdoc />
        public ApwnACMModelBrowserNode(IUnityContainer container)
            : base(container)
        {
        }

        /// <inheritdoc />
        protected override void RefreshChildren(NavigatorTreeNodeCollection children)
        {
            // Base children are added first, so custom form nodes always follow them in the
            // collection.
            base.RefreshChildren(children);

            var xml = ResolveCustomFormXml();
            if (xml == null)
            {
                // With no custom XML, the node shows only the base children.
                return;
            }

            var ns = xml.Name.NamespaceName;
            // The XML is walked exactly two levels down: each direct child of the root, then the
            // FormGroup elements inside it in the root's namespace. FormGroup elements placed
            // directly under the root, or nested deeper, are not picked up.
            foreach (var lsXml in xml.Elements())
            {
                foreach (var formGroupXml in lsXml.Elements(XName.Get("FormGroup", ns)))
                {
                    var node = CreateCustomFormNode(formGroupXml);
                    // Null means creation failed for this group. It is skipped, so one bad group
                    // does not stop the others.
                    if (node != null)
                    {
                        children.Add(node);
                    }
                }
            }
        }

        private ApwnBrowserNode CreateCustomFormNode(XElement formGroupXml)
        {
            // Any exception becomes a null return. This includes a FormGroup without a Form
            // element, where formXml is null and reading its Type attribute throws.
            try
            {
                var ns = formGroupXml.Name.NamespaceName;
                // The explicit string cast turns a missing attribute or element into null instead
                // of throwing, so Id, DisplayName, Type, Progid and Clsid may all be null here.
                var localId = (string)formGroupXml.Attribute("Id");
                var displayName = (string)formGroupXml.Attribute("DisplayName");
                var formXml = formGroupXml.Element(XName.Get("Form", ns));
                var formType = (string)formXml.Attribute("Type");
                var progId = (string)formXml.Element(XName.Get("Progid", ns));
                var clsId = (string)formXml.Element(XName.Get("Clsid", ns));
                // The defaults are the Input filter with ordinal 1. "Results" selects Results with
                // ordinal 40, just before the fixed Results form at 41. "All" selects Mixed but
                // keeps ordinal 1. Any other or missing Type stays Input/1, and the match is
                // case-sensitive. For example, Type="Results" gives FormFilter Results and Ordinal
                // 40, while Type="results" gives Input and 1.
                var formFilter = BrowserFormType.Input;
                var ordinal = 1;
                if (formType == "Input")
                {
                    formFilter = BrowserFormType.Input;
                }
                else if (formType == "Results")
                {
                    formFilter = BrowserFormType.Results;
                    ordinal = 40;
                }
                else if (formType == "All")
                {
                    formFilter = BrowserFormType.Mixed;
                }

                // The parent id is this node's NodeId and the local id is the FormGroup's Id
                // attribute. The whole FormGroup, serialized without formatting, is passed in as
                // the equality key. The Progid and Clsid element texts travel as extra form
                // parameters.
                var metadata = new InternalACMCustomFormNodeMetadata(NodeMetadata.NodeId, localId, displayName, formGroupXml.ToString(SaveOptions.DisableFormatting))
                {
                    DefaultFormProgId = "MMACMModel.MMACMModel_Custom",
                    FormFilter = formFilter,
                    Ordinal = ordinal,
                    ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>()
                    {
                        { "Progid", progId },
                        { "Clsid", clsId },
                    },
                };

                // If the resolved object is not an ApwnBrowserNode, the cast gives null.
                // Initialize then throws, and the catch turns that into a null return.
                var node = UnityContainer.Resolve(metadata.NodeType) as ApwnBrowserNode;
                // The new node gets this node as its parent and shares this node's resolved data
                // path.
                node.Initialize(this, metadata, DataPathResolved, null);
                return node;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private XElement ResolveCustomFormXml()
        {
            if (_customFormXml == null)
            {
                // The action receives this node's resolved data path and its result is read at
                // once through Result. A result that is not a string becomes null, which counts as
                // no custom forms.
                string XMLText = Provider.InvokeAction("Top.appModelV8.Custom Actions", "CustomFormXML", false, new object[] { this.DataPathResolved }).Result as string;
                if (!String.IsNullOrWhiteSpace(XMLText))
                {
                    // Malformed XML makes Parse throw. Nothing here catches it, so the exception
                    // leaves RefreshChildren.
                    _customFormXml = XElement.Parse(XMLText);
                }
            }

            return _customFormXml;
        }

        /// <summary>
        /// Metadata for one custom form, compared by the FormGroup markup it was built from.
        /// Metadata built again from the same cached XML on a later refresh therefore compares
        /// equal to the earlier instance.
        /// </summary>
        private class InternalACMCustomFormNodeMetadata : BrowserFormNodeMetadata
        {
            private readonly string _generatedXml;

            public InternalACMCustomFormNodeMetadata(string parentNodeId, string formLocalId, string displayName, string generatedXml)
                : base(parentNodeId, formLocalId, displayName)
            {
                _generatedXml = generatedXml;
            }

            public override bool Equals(object obj)
            {
                var metadata = obj as InternalACMCustomFormNodeMetadata;
                if (metadata != null)
                {
                    // Only the markup string is compared, so base fields such as parent id or
                    // ordinal play no part in equality.
                    return _generatedXml == metadata._generatedXml;
                }

                return false;
            }

            public override int GetHashCode()
            {
                // Serializing an element always gives non-empty text, so nodes built in this file
                // use the markup hash, which agrees with Equals. The base hash covers only null or
                // empty markup.
                if (!string.IsNullOrEmpty(_generatedXml))
                {
                    return _generatedXml.GetHashCode();
                }

                return base.GetHashCode();
            }
        }
    }

    /// <summary>
    /// Block metadata whose only change is NodeType, so every node matched by it is created as
    /// ApwnACMModelBrowserNode.
    /// </summary>
    public class BrowserACMModelkNodeMetadata : BrowserBlockNodeMetadata
    {
        public BrowserACMModelkNodeMetadata(string nodeid)
            : base (nodeid)
        {

        }

        /// <summary>
        /// Node type
        /// </summary>
        public override Type NodeType
        {
            get
            {
                return typeof(ApwnACMModelBrowserNode);
            }
        }
    }

    /// <summary>
    /// ACM model browser metadata
    /// </summary>
    public static class ACMModelBrowserMetadata
    {
        /// <summary>
        /// Register ACM model metadata to catalog
        /// </summary>
        /// <param name="catalog">Browser catalog</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // UnitOp block
            var aCMModel = new BrowserACMModelkNodeMetadata("ACMMODEL")
            {
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                IgnoreChildPaths = true,
                DefaultResultsFormProgId = "MMQTVEC.MMQTVEC_RESULT",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "EOType", 8 },
                    { "BrowseType", 0 },
                    { "MMHelpCode", 15},
                    { "MMHelpFile", "acmuser3.hlp" },
                    { "_CCNodes", new string[] { "CCSQUARE" } }
                }
            };

            // The block is registered before its children, and every child below takes "ACMMODEL"
            // (or an id built from it) as its parent id.
            catalog.RegisterMetadata(aCMModel);

            // Variables, Parameters and Equations all use the same form and CC path and differ
            // only in EOType (8, 10, 11) and MMHelpCode (15, 16, 17). Ordinals 2–4 place them
            // after custom Input or All forms at ordinal 1.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(aCMModel.NodeId, "Variables", ApwnResources.BrowserVariables)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "EOType", 8 },
                    { "BrowseType", 0 },
                    { "MMHelpCode", 15 },
                    { "MMHelpFile", "acmuser3.hlp" },
                    { "_CCNodes", new string[] { "CCSQUARE" } }
                },
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "CCSQUARE" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(aCMModel.NodeId, "Parameters", ApwnResources.BrowserParameters)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "EOType", 10 },
                    { "BrowseType", 0 },
                    { "MMHelpCode", 16 },
                    { "MMHelpFile", "acmuser3.hlp" },
                    { "_CCNodes", new string[] { "CCSQUARE" } }
                },
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "CCSQUARE" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(aCMModel.NodeId, "Equations", ApwnResources.BrowserEquations)
            {
                Ordinal = 4,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "EOType", 11 },
                    { "BrowseType", 0 },
                    { "MMHelpCode", 17 },
                    { "MMHelpFile", "acmuser3.hlp" },
                    { "_CCNodes", new string[] { "CCSQUARE" } }
                },
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "CCSQUARE" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(aCMModel.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMACMMODEL.MMACMMODEL_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "CCINITOK", 
                    "COMPLIST", 
                    "BKOP", 
                    "GENBLKOP",
                    "SMSPEC" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(aCMModel.NodeId, "Sparse Solver Options", ApwnResources.BrowserSparse)
            {
                DisplayText = ApwnResources.BrowserSparse,
                FormFilter = BrowserFormType.Input,
                Ordinal = 6,
                DefaultFormProgId = "MMACMModel.MMACMModel_SolverOptions_Sparse_Basic"
            });

            // A folder with node id "ACMMODEL.EO Modeling" that is always matched under the block.
            // It shares the block's StatusPanes object rather than a copy.
            var eOModeling = new BrowserNodeMetadata($"{aCMModel.NodeId}.EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 7,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule() { ParentNodeId = aCMModel.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { 
                    "IVSPEC", 
                    "SGSPEC",
                    "SGVAR1", 
                    "SGVAR2" },
                StatusPanes = aCMModel.StatusPanes
            };

            catalog.RegisterMetadata(eOModeling);

            // The folder's children use ordinals 1, 3, 5 and 7, with the Ports folder last.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eOModeling.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                FormFilter = BrowserFormType.Mixed,
                DefaultFormProgId = "MMFORMSVCLib.EOTab",
                IsEOForm = true
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eOModeling.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                CCPaths = new Collection<string> { "IVSPEC" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eOModeling.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> {
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2" }
            });

            // Node id "ACMMODEL.EO Modeling.Ports", with data under Subobjects.Ports relative to
            // its parent. The plot wizard ContextPath climbs two parents.
            var eOPortsNode = new BrowserNodeMetadata($"{eOModeling.NodeId}.Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule() { ParentNodeId = eOModeling.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLMixer.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent"
                },
                RelativeDataPath = "Subobjects.Ports"
            };

            catalog.RegisterMetadata(eOPortsNode);

            // A template node matched once per child (PerCxsChild) of the Ports folder. Its
            // ContextPath has one more @parent than the Ports folder's, matching its one extra
            // level of depth.
            var eOPortNode = new BrowserNodeMetadata($"{eOPortsNode.NodeId}.Child")
            {
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule() { ParentNodeId = eOPortsNode.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLMixer.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                }
            };

            catalog.RegisterMetadata(eOPortNode);

            // Results at 41 and Stream Results at 61 sort after all inputs and after custom
            // Results forms at 40.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(aCMModel.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = "MMQTVEC.MMQTVEC_RESULT",
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(aCMModel.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMHLW",
                FormFilter = BrowserFormType.Results
            });
        }
    }
}
