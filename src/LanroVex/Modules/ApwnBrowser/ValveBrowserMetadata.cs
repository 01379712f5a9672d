/*
 * Registers the VALVE block tree with the catalog: a block node with its forms, an EO Modeling
 * node with three forms, a Ports node and a per-child port node, then Dynamic, Stream Results and
 * Model Summary forms back on the block. Child ids are built by appending ".EO Modeling", ".Ports"
 * and ".Child" to the parent id, so each parent object is created before its children. No node
 * registered here sets PlotwizardRules.
 */
using BelneLia.LanroVex.Localization;
using System.Collections.Generic;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Contains the registration for an Valve
    /// Browser node
    /// </summary>
    public static class ValveBrowserMetadata
    {
        /// <summary>
        /// Registers the Valve nodes
        /// with the catalog
        /// </summary>
        /// <param name="catalog">The catalog the nodes are registered with.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The four CCPaths (MN1, VPAR1, OPT1, PFIT) and both ProgIds are read back by the
            // Input and Results forms below.
            var result = new BrowserBlockNodeMetadata("VALVE")
            {
                DefaultFormProgId = "MMVALVE.MMVALVE_INPUT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "MN1", "VPAR1", "OPT1", "PFIT" },
                DefaultResultsFormProgId = "MMVALVE.MMVALVE_RESULT"
            };
            catalog.RegisterMetadata(result);
            // Input at Ordinal 0 mirrors the block's default form ProgId and CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = result.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = result.CCPaths
            });
            // Results uses the block's results ProgId. It sets neither CCPaths nor
            // ExtraFormParameters.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 34,
                DefaultFormProgId = result.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });
            // Uses the same ProgId and paths as the SSPLIT Block Options, but at Ordinal 1 rather
            // than 2.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "BKOP", "SMSPEC", "EODEF" }
            });

            // EO Modeling sits at Ordinal 30, numerically below Dynamic (31) and Results (34)
            // among the values used under VALVE. It is matched to the block with Always and
            // ignores child paths.
            var block = new BrowserNodeMetadata(result.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 30,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = result.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    },
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" },
                StatusPanes = result.StatusPanes
            };
            // The next three forms and the Ports node all take this node's id as their parent.
            catalog.RegisterMetadata(block);
            // EO Variables is flagged IsEOForm and reuses the EO Modeling ProgId, with no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });
            // EO Input and Spec Groups split the parent's four CCPaths: IVSPEC here, and SGSPEC,
            // SGVAR1 and SGVAR2 on the next form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "IVSPEC" }
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "SGSPEC", "SGVAR1", "SGVAR2" }
            });

            // Ports id is "<block id>.EO Modeling.Ports". It reads its data from the relative path
            // Subobjects.Ports.
            var ports = new BrowserNodeMetadata(block.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = block.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    },
                },
                RelativeDataPath = "Subobjects.Ports"
            };
            catalog.RegisterMetadata(ports);
            // Per-child node "<ports id>.Child", matched with PerCxsChild under the Ports node.
            // Child paths are ignored.
            var port = new BrowserNodeMetadata(ports.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = ports.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild,
                    },
                },
            };
            catalog.RegisterMetadata(port);

            // Dynamic gets an empty but non-null CCPaths collection, whereas Results and Stream
            // Results leave CCPaths unset.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                Ordinal = 31,
                DefaultFormProgId = "MMVALVE.MMVALVE_DYNAM",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { }
            });
            // Stream Results and Model Summary attach to the block again, after the EO subtree is
            // complete.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results
            });
            // A fresh parameter dictionary is built on each call. MMHelpCode holds an int and the
            // other three values are strings.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" },
                }
            });
        }
    }
}
