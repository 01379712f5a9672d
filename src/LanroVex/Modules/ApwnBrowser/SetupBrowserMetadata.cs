/*
 * Builds the browser metadata for the Setup folder and picks one of two trees from the properties
 * configuration flag read at the start of Register. When the flag is true, only a
 * PropertiesRootNode.Setup folder is built, with specification, calculation-option,
 * component-group, units-set and report-option entries, and the method then returns. Otherwise a
 * RootNode.Setup folder gets a larger set of forms and child folders, and a separate
 * PropertiesRootNode.Setup folder is registered next to it. In that second tree, the
 * Properties\Setup component-group and units-set folders come from extra matching rules on the
 * RootNode.Setup folders. Each child folder builds its NodeId by appending a suffix to its
 * parent's NodeId, and every leaf except the substream-attribute one appends ".Child" to that.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Sets up the metadata for all of the file browser nodes that make
    /// up the <c>Setup</c> folder that appears beneath the root node of
    /// the file browser.
    /// </summary>
    public static class SetupBrowserMetadata
    {
        /// <summary>
        /// Registers the <c>Setup</c>-related file browser node metadata.
        /// </summary>
        /// <param name="catalog">
        /// The file browser metadata catalog that should be updated with the
        /// <c>Setup</c>-related file browser node metadata.
        /// </param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            IApwnApplication apwnApplication = catalog.Container.Resolve<IApwnApplication>();
            // The flag is read once per call and decides the whole shape of the tree. When it is
            // true, the block below runs and ends in return, so none of the RootNode.Setup
            // registrations after that block run in that configuration.
            Boolean isPropertiesConfiguration = SystemEnvironment.IsAspenProperties;

            // Inside this block, every node's parent is PropertiesRootNode.Setup or one of its own
            // child folders. Each call registers either this tree or the one after it, never both.
            // Both trees use the NodeId PropertiesRootNode.Setup, but only one registration of
            // that id happens per call.
            if (isPropertiesConfiguration)
            {
                // The folder lists three CC paths and sets IgnoreChildPaths. The Specifications
                // form under it takes only the first two of those paths, and the Calculation
                // Options form takes a separate Sim-Options MAIN path. The folder's
                // DefaultFormProgId is the same one the Specifications form opens.
                BrowserNodeMetadata propertiesSetupMetadata = new BrowserNodeMetadata("PropertiesRootNode.Setup")
                {
                    DefaultFormProgId = "MMAPr_Setup.MMAPr_Setup_Setup",
                    DisplayText = ApwnResources.BrowserSetup,
                    FormFilter = BrowserFormType.Input,
                    CCPaths = new Collection<String>() { "Account-Info.CC Nodes.MAIN1", "Main.CC Nodes.GLMAIN", "Sim-Options.CC Nodes.GLOBL" },
                    IgnoreChildPaths = true,
                };
                // The registered folder's NodeId is both the parent id for the forms below and the
                // prefix for the Comp-Groups and Units-Sets folders. For example, the
                // component-group folder becomes PropertiesRootNode.Setup.Comp-Groups. The
                // ordinals given to this folder's children are 0, 1, 2, 5 and 6.
                catalog.RegisterMetadata(propertiesSetupMetadata);

                // Setup\Specifications
                catalog.RegisterMetadata(
                    new BrowserFormNodeMetadata(
                        propertiesSetupMetadata.NodeId,
                        "Specifications",
                        ApwnResources.BrowserSpecifications)
                    {
                        Ordinal = 0,
                        FormFilter = BrowserFormType.Input,
                        DefaultFormProgId = "MMAPr_Setup.MMAPr_Setup_Setup",
                        CCPaths = new Collection<String>() { "Account-Info.CC Nodes.MAIN1", "Main.CC Nodes.GLMAIN" },
                    });

                // Setup\Calculation Options
                catalog.RegisterMetadata(
                    new BrowserFormNodeMetadata(
                        propertiesSetupMetadata.NodeId,
                        "Calculation Options",
                        ApwnResources.BrowserCalculationOptions)
                    {
                        Ordinal = 1,
                        FormFilter = BrowserFormType.Input,
                        DefaultFormProgId = "MMAPr_Setup.MMAPr_Setup_Simopt",
                        CCPaths = new Collection<String>() { "Sim-Options.CC Nodes.MAIN" }
                    });                

                // Setup\Component groups
                BrowserNodeMetadata propertiesSetupCompGroupsMetadata = new BrowserNodeMetadata(propertiesSetupMetadata.NodeId + ".Comp-Groups")
                {
                    DisplayText = ApwnResources.BrowserCompGroups,
                    FormFilter = BrowserFormType.Input,
                    Ordinal = 2,
                    DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        // Setup > Comp-Groups
                        new BrowserChildNodeMatchingRule() { ParentNodeId = propertiesSetupMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always },
                    },
                    RelativeDataPath = "@parent.Components.Comp-Groups",
                };

                // The Comp-Groups folder matches under the Setup folder with the Always method.
                // Its RelativeDataPath starts with @parent and then names Components.Comp-Groups,
                // not a path under Setup. The leaf registered next gets the id
                // PropertiesRootNode.Setup.Comp-Groups.Child.
                catalog.RegisterMetadata(propertiesSetupCompGroupsMetadata);

                // Setup\Component groups > Data object.
                BrowserNodeMetadata propertiesSetupCompGroupsChildMetadata = new BrowserNodeMetadata(propertiesSetupCompGroupsMetadata.NodeId + ".Child")
                {
                    IsLeaf = true,
                    DefaultFormProgId = "MMCOMPGRP.MMCOMPGRP_INPUT",
                    FormFilter = BrowserFormType.Input,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        // Setup > Comp-Groups > Data objects
                        new BrowserChildNodeMatchingRule() { ParentNodeId = propertiesSetupCompGroupsMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild },
                    },
                };

                // The leaf matches the Comp-Groups folder's children with PerCxsChild rather than
                // Always. It opens MMCOMPGRP.MMCOMPGRP_INPUT, the same form id that the other tree
                // uses for its component-group leaf.
                catalog.RegisterMetadata(propertiesSetupCompGroupsChildMetadata);

                // Setup\Units sets
                BrowserNodeMetadata propertiesSetupUnitsMetadata = new BrowserNodeMetadata(propertiesSetupMetadata.NodeId + ".Units-Sets")
                {
                    DisplayText = ApwnResources.BrowserUnitsSets,
                    Ordinal = 5,
                    FormFilter = BrowserFormType.Input,
                    DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        // Setup > Units-Sets
                        new BrowserChildNodeMatchingRule() { ParentNodeId = propertiesSetupMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always },
                    },
                    CCPaths = new Collection<String>() { "MAIN" },
                    RelativeDataPath = "Units-Sets",
                };

                // Units-Sets here has Ordinal 5 and puts the MAIN CC path on the folder itself,
                // whereas the other tree puts MAIN on the units-set leaf. Its leaf,
                // PropertiesRootNode.Setup.Units-Sets.Child, opens MMAPr_Setup.MMAPr_Setup_Units,
                // not the MMSetup units form used by the other tree.
                catalog.RegisterMetadata(propertiesSetupUnitsMetadata);

                // Setup\Units sets > Data object.
                catalog.RegisterMetadata(
                    new BrowserNodeMetadata(propertiesSetupUnitsMetadata.NodeId + ".Child")
                    {
                        IsLeaf = true,
                        DefaultFormProgId = "MMAPr_Setup.MMAPr_Setup_Units",
                        FormFilter = BrowserFormType.Input,
                        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                        {
                            // Setup > Units-Sets > Data objects
                            new BrowserChildNodeMatchingRule() { ParentNodeId = propertiesSetupUnitsMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild },
                        },
                    });

                // Setup\Report options               
                catalog.RegisterMetadata(
                    new BrowserFormNodeMetadata(
                        propertiesSetupMetadata.NodeId,
                        "Report Options",
                        ApwnResources.BrowserReportOptions)
                    {
                        Ordinal = 6,
                        FormFilter = BrowserFormType.Input,
                        DefaultFormProgId = "MMAPr_Setup.MMAPr_Setup_Report",
                        CCPaths = new Collection<String>() { "ReportOptions.Block-Report.CC Nodes.BLOCK", "ReportOptions.Batch-Operation.CC Nodes.SPEC" },
                    });                

                // Finished setting up the properties-specific nodes and forms.
                return;
            }

            // From here on, the flag was false. RootNode.Setup uses the Mixed form filter, unlike
            // the Input-only folder in the properties branch. Its StatusRelativePath lists
            // @parent.Setup plus two paths that match, character for character, the
            // RelativeDataPath values of the Comp-Groups and Comp-Lists folders built below.
            BrowserNodeMetadata setupMetadata = new BrowserNodeMetadata("RootNode.Setup")
            {
                DefaultFormProgId = "MMSetup.MMSetup_Setup",
                DisplayText = ApwnResources.BrowserSetup,
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Mixed,
                StatusRelativePath = new Collection<String>()
                    {
                        "@parent.Setup",
                        "@parent.Components.Comp-Groups",
                        "@parent.Components.Comp-Lists"
                    },
            };

            // RootNode.Setup is the parent id for the forms registered below. It is also the
            // prefix for the child folders, for example RootNode.Setup.Stream-Class.Subs-Attr and
            // RootNode.Setup.Comp-Lists.
            catalog.RegisterMetadata(setupMetadata);

            // Properties\Setup
            BrowserNodeMetadata propertiesSetupNodeMetadata = new BrowserNodeMetadata("PropertiesRootNode.Setup")
            {
                Ordinal = 0,
                DefaultFormProgId = "MMAPr_Setup.MMAPr_Setup_Setup",
                DisplayText = ApwnResources.BrowserSetup,
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Input,
            };

            // This folder has the same NodeId string as the properties-branch folder, but it has
            // no CC paths of its own. Only three forms are registered on it directly:
            // Specifications, Calculation Options and Report Options. Its Comp-Groups and
            // Units-Sets children come from the second Always rules on the RootNode.Setup folders,
            // which read this object's NodeId, so it is built before them.
            catalog.RegisterMetadata(propertiesSetupNodeMetadata);

            // Setup\Specifications
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    setupMetadata.NodeId,
                    "Specifications",
                    ApwnResources.BrowserSpecifications)
                {
                    Ordinal = 0,
                    DefaultFormProgId = "MMSetup.MMSetup_Setup",
                    FormFilter = BrowserFormType.Input,
                    CCPaths = new Collection<String>() { "Account-Info.CC Nodes.MAIN1", "Main.CC Nodes.GLMAIN", "Sim-Options.CC Nodes.GLOBL" },
                });

            // Properties\Setup\Specifications
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    propertiesSetupNodeMetadata.NodeId,
                    "Specifications",
                    ApwnResources.BrowserSpecifications)
                {
                    Ordinal = 0,
                    DefaultFormProgId = "MMAPr_Setup.MMAPr_Setup_Setup",
                    FormFilter = BrowserFormType.Input,
                    CCPaths = new Collection<String>() { "Account-Info.CC Nodes.MAIN1", "Main.CC Nodes.GLMAIN", "Sim-Options.CC Nodes.GLOBL" },
                });

            // Setup\Calculation Options
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    setupMetadata.NodeId,
                    "Calculation Options",
                    ApwnResources.BrowserCalculationOptions)
                {
                    Ordinal = 1,
                    DefaultFormProgId = "MMSetup.MMSetup_Simopt",
                    FormFilter = BrowserFormType.Input,                        
                    CCPaths = new Collection<String>() { "Sim-Options.CC Nodes.MAIN" }
                });

            // Properties\Setup\Calculation Options
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    propertiesSetupNodeMetadata.NodeId,
                    "Calculation Options",
                    ApwnResources.BrowserCalculationOptions)
                {
                    Ordinal = 1,
                    DefaultFormProgId = "MMAPr_Setup.MMAPr_Setup_Simopt",
                    FormFilter = BrowserFormType.Input,
                    CCPaths = new Collection<String>() { "Sim-Options.CC Nodes.MAIN" }
                });

            // Setup\Stream Class
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    setupMetadata.NodeId,
                    "Stream Class",
                    ApwnResources.BrowserStreamClass)
                {
                    Ordinal = 3,
                    DefaultFormProgId = "MMSetup.MMSetup_Strcla",
                    FormFilter = BrowserFormType.Input,
                    CCPaths = new Collection<String>() { "Stream-Class.Stream-Class.CC Nodes.MN3", "@parent.Flowsheet.Def-Streams.CC Nodes.DEFS" },
                });

            // Setup\Substream attributes
            BrowserNodeMetadata setupSubstreamAttributesMetadata = new BrowserNodeMetadata(setupMetadata.NodeId + ".Stream-Class.Subs-Attr")
            {
                DisplayText = ApwnResources.BrowserSubstreams,
                Ordinal = 4,
                DefaultFormProgId = "MMSetup.MMSetup_Stratt",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    // Setup > Subs-Attr
                    new BrowserChildNodeMatchingRule() { ParentNodeId = setupMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always },
                },
                CCPaths = new Collection<String>() { "@parent.Substreams.CC Nodes.MN2", "MN1" },
                RelativeDataPath = "Stream-Class.Subs-Attr",
            };

            // The Substream attributes folder uses Stream-Class.Subs-Attr both in its NodeId and
            // as its RelativeDataPath. Its CC paths mix a path beginning with @parent and a bare
            // MN1. Its data-object child, registered next, is a BrowserFormNodeMetadata named
            // Child with this folder as parent, not a BrowserNodeMetadata with a .Child suffix.
            // That child sets DisplayText to the literal "{id}" instead of a resource string.
            catalog.RegisterMetadata(setupSubstreamAttributesMetadata);

            // Setup\Substream attributes > Data object.
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    setupSubstreamAttributesMetadata.NodeId,
                    "Child",
                    ApwnResources.BrowserChild)
                {
                    Ordinal = 0,
                    IsLeaf = true,
                    DefaultFormProgId = "MMSetup.MMSetup_Attr",
                    FormFilter = BrowserFormType.Input,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        // Setup > Subs-Attr > Data objects
                        new BrowserChildNodeMatchingRule() { ParentNodeId = setupSubstreamAttributesMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild },
                    },
                    DisplayText = "{id}",
                });

            // Setup\Component groups
            BrowserNodeMetadata setupCompGroupsMetadata = new BrowserNodeMetadata(setupMetadata.NodeId + ".Comp-Groups")
            {
                DisplayText = ApwnResources.BrowserCompGroups,
                FormFilter = BrowserFormType.Input,
                Ordinal = 5,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    // Setup > Comp-Groups
                    new BrowserChildNodeMatchingRule() { ParentNodeId = setupMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always },

                    // Properties > Setup > Comp-Groups
                    new BrowserChildNodeMatchingRule() { ParentNodeId = propertiesSetupNodeMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always },
                },
                RelativeDataPath = "@parent.Components.Comp-Groups",
            };

            // Comp-Groups carries two Always rules, one for RootNode.Setup and one for
            // PropertiesRootNode.Setup, so this single registration serves both parents. Editing
            // it therefore also changes the Properties\Setup entry. The properties branch builds
            // its own Comp-Groups folder with Ordinal 2 because it returns before reaching this
            // point.
            catalog.RegisterMetadata(setupCompGroupsMetadata);

            // Setup\Component groups > Data object.
            catalog.RegisterMetadata(
                new BrowserNodeMetadata(setupCompGroupsMetadata.NodeId + ".Child")
                {
                    IsLeaf = true,
                    DefaultFormProgId = "MMCOMPGRP.MMCOMPGRP_INPUT",
                    FormFilter = BrowserFormType.Input,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        // Setup > Comp-Groups > Data objects
                        new BrowserChildNodeMatchingRule() { ParentNodeId = setupCompGroupsMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild },
                    },
                });

            // Setup\Component lists.
            BrowserNodeMetadata setupCompListsMetadata = new BrowserNodeMetadata(setupMetadata.NodeId + ".Comp-Lists")
            {
                DisplayText = ApwnResources.BrowserCompLists,
                Ordinal = 6,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    // Setup > Comp-Lists
                    new BrowserChildNodeMatchingRule() { ParentNodeId = setupMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always }
                },
                RelativeDataPath = "@parent.Components.Comp-Lists",
            };

            // Comp-Lists has only the RootNode.Setup rule, so unlike Comp-Groups this registration
            // gives it no Properties\Setup parent. Its leaf opens MMCOMPLST.MMCOMPLST_INPUT.
            catalog.RegisterMetadata(setupCompListsMetadata);

            // Setup\Component list > Data object.
            catalog.RegisterMetadata(
                new BrowserNodeMetadata(setupCompListsMetadata.NodeId + ".Child")
                {
                    IsLeaf = true,
                    DefaultFormProgId = "MMCOMPLST.MMCOMPLST_INPUT",
                    FormFilter = BrowserFormType.Input,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        // Setup > Comp-Lists > Data objects
                        new BrowserChildNodeMatchingRule() { ParentNodeId = setupCompListsMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild },
                    },
                });

            // Setup\Stream Groups
            BrowserNodeMetadata setupStreamGroupMetadata = new BrowserNodeMetadata(setupMetadata.NodeId + ".Stream-Groups")
            {
                DisplayText = ApwnResources.BrowserStreamGroups,
                FormFilter = BrowserFormType.Input,
                Ordinal = 7,
                DefaultFormProgId = "MMSetup.MMSetup_StreamGroup_ObjManager",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    // Setup > Stream-Groups
                    new BrowserChildNodeMatchingRule() { ParentNodeId = setupMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always },
                },
                RelativeDataPath = "Stream-Groups",
            };

            // The stream-group leaf registered next is built as StreamGroupNodeMetadata, whose
            // NodeType override returns SetupStreamGroupNode. The variable-group leaf, built from
            // BrowserNodeMetadata, keeps whatever type the base class gives. Both leaves set
            // IgnoreChildPaths and IsLeaf.
            catalog.RegisterMetadata(setupStreamGroupMetadata);

            // Setup\Stream Group group > Data object.
            catalog.RegisterMetadata(
                new StreamGroupNodeMetadata(setupStreamGroupMetadata.NodeId + ".Child")
                {
                    DefaultFormProgId = "MMSetup.MMSetup_StreamGroup",
                    FormFilter = BrowserFormType.Input,
                    IgnoreChildPaths = true,
                    IsLeaf = true,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        // Setup > Stream-Groups > Data objects
                        new BrowserChildNodeMatchingRule() { ParentNodeId = setupStreamGroupMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild },
                    },
                });

            // Setup\Variable Groups
            BrowserNodeMetadata setupVariableGroupMetadata = new BrowserNodeMetadata(setupMetadata.NodeId + ".Variable-Groups")
            {
                DisplayText = ApwnResources.BrowserVarGroups,
                FormFilter = BrowserFormType.Input,
                Ordinal = 8,
                DefaultFormProgId = "MMSetup.MMSetup_VarGroup_ObjManager",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    // Setup > Variable-Groups
                    new BrowserChildNodeMatchingRule() { ParentNodeId = setupMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always },
                },
                CCPaths = new Collection<String>() { "SPEC" },
                RelativeDataPath = "Variable-Groups",
            };

            // Variable-Groups puts a SPEC CC path on the folder and none on its leaf. The leaf's
            // id is RootNode.Setup.Variable-Groups.Child, and it opens MMSetup.MMSetup_VarGroup.
            catalog.RegisterMetadata(setupVariableGroupMetadata);

            // Setup\Variable Groups group > Data object.
            catalog.RegisterMetadata(
                new BrowserNodeMetadata(setupVariableGroupMetadata.NodeId + ".Child")
                {
                    DefaultFormProgId = "MMSetup.MMSetup_VarGroup",
                    FormFilter = BrowserFormType.Input,
                    IgnoreChildPaths = true,
                    IsLeaf = true,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        // Setup > Variable-Groups > Data objects
                        new BrowserChildNodeMatchingRule() { ParentNodeId = setupVariableGroupMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild },
                    },
                });

            // Setup\Costing options
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    setupMetadata.NodeId,
                    "Costing Options",
                    ApwnResources.BrowserCostingOptions)
                {
                    Ordinal = 9,
                    DefaultFormProgId = "MMSetup.MMSetup_CostOp",
                    FormFilter = BrowserFormType.Input,
                    CCPaths = new Collection<String>() { "Currency.CC Nodes.SPEC", "Sim-Options.CC Nodes.COSTOP" },
                });

            // Setup\Stream Price
            BrowserNodeMetadata streamPriceMetadata = new BrowserNodeMetadata(setupMetadata.NodeId + ".Stream-Price")
            {
                Ordinal = 10,
                DisplayText = ApwnResources.BrowserStreamPrice,
                DefaultFormProgId = "MMSetup.MMSetup_SPInput",
                CCPaths = new Collection<String>() { "SPEC" },
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    // Setup > Stream-Price
                    new BrowserChildNodeMatchingRule() { ParentNodeId = setupMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always },
                },
                RelativeDataPath = "Stream-Price",
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = true,
            };

            // Stream Price is a Mixed folder with three forms. The Input form reads the folder's
            // DefaultFormProgId and CCPaths when it is built, so editing those values in the
            // folder initializer above also changes Input; Input additionally names the results
            // form id. Results uses the Results filter, and EO Variables sets IsEOForm with
            // Ordinal 50.
            catalog.RegisterMetadata(streamPriceMetadata);

            // Setup\Stream Price > Input 
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    streamPriceMetadata.NodeId,
                    "Input",                    
                    ApwnResources.BrowserInput)
                {
                    Ordinal = 0,
                    DefaultFormProgId = streamPriceMetadata.DefaultFormProgId,
                    FormFilter = BrowserFormType.Input,
                    DefaultResultsFormProgId = "MMSetup.MMSetup_SPResult",
                    CCPaths = streamPriceMetadata.CCPaths,
                });

            // Setup\Stream Price\ >Results
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    streamPriceMetadata.NodeId,
                    "Results",
                    ApwnResources.BrowserResults)                    
                {
                    Ordinal = 1,
                    DefaultFormProgId = "MMSetup.MMSetup_SPResult",
                    FormFilter = BrowserFormType.Results,
                });

            // Setup\Stream Price > EO Variables
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    streamPriceMetadata.NodeId,
                    "EO Variables",
                    ApwnResources.BrowserEOVariables)                    
                {
                    Ordinal = 50,
                    FormFilter = BrowserFormType.Mixed,
                    DefaultFormProgId = "MMFORMSVCLib.EOTab",
                    IsEOForm = true,
                });

            // Setup\Units sets
            BrowserNodeMetadata setupUnitsMetadata = new BrowserNodeMetadata(setupMetadata.NodeId + ".Units-Sets")
            {
                DisplayText = ApwnResources.BrowserUnitsSets,
                Ordinal = 11,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    // Setup > Units-Sets
                    new BrowserChildNodeMatchingRule() { ParentNodeId = setupMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always },

                    // Properties > Setup > Units-Sets
                    new BrowserChildNodeMatchingRule() { ParentNodeId = propertiesSetupNodeMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always },
                },
                RelativeDataPath = "Units-Sets",
            };

            // Units-Sets has a second Always rule for PropertiesRootNode.Setup, like Comp-Groups,
            // and here MAIN sits on the leaf rather than the folder. The Properties\Setup Report
            // Options registered last uses Ordinal 12, the same value Custom Units has under
            // RootNode.Setup. It lists two report CC paths, while the RootNode.Setup version lists
            // three and adds Stream-Names.
            catalog.RegisterMetadata(setupUnitsMetadata);

            // Setup\Units sets > Data object.
            catalog.RegisterMetadata(
                new BrowserNodeMetadata(setupUnitsMetadata.NodeId + ".Child")
                {
                    IsLeaf = true,
                    DefaultFormProgId = "MMSetup.MMSetup_Units",
                    FormFilter = BrowserFormType.Input,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        // Setup > Units-Sets > Data objects
                        new BrowserChildNodeMatchingRule() { ParentNodeId = setupUnitsMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild },
                    },
                    CCPaths = new Collection<String>() { "MAIN" },
                });

            // Setup\Custom Units
            catalog.RegisterMetadata(                
                new BrowserFormNodeMetadata(
                    setupMetadata.NodeId,
                    "Custom Units",
                    ApwnResources.BrowserCustomUnits)
                {
                    Ordinal = 12,
                    FormFilter = BrowserFormType.Input,
                    DefaultFormProgId = "MMSetup.MMSetup_CusUom",
                    CCPaths = new Collection<String>() { "Custom-Uom.CC Nodes.SPEC" },
                });

            // Setup\Report options
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    setupMetadata.NodeId,
                    "Report Options",
                    ApwnResources.BrowserReportOptions)
                {
                    Ordinal = 13,
                    FormFilter = BrowserFormType.Input,
                    DefaultFormProgId = "MMSetup.MMSetup_Report",
                    CCPaths = new Collection<String>() { "ReportOptions.Block-Report.CC Nodes.BLOCK", "ReportOptions.Batch-Operation.CC Nodes.SPEC", "ReportOptions.Stream-Names.CC Nodes.SPEC" },
                });

            // Properties\Setup\Report options
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    propertiesSetupNodeMetadata.NodeId,
                    "Report Options",
                    ApwnResources.BrowserReportOptions)
                {
                    Ordinal = 12,
                    FormFilter = BrowserFormType.Input,
                    DefaultFormProgId = "MMAPr_Setup.MMAPr_Setup_Report",
                    CCPaths = new Collection<String>() { "ReportOptions.Block-Report.CC Nodes.BLOCK", "ReportOptions.Batch-Operation.CC Nodes.SPEC" },
                });
        }
    }
}
