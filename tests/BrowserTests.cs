using System.Collections.Generic;
using System.Linq;
using BelneLia.LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using LanroVex.Modules.ApwnBrowser;
using Microsoft.Practices.Unity;
using Xunit;

namespace Tests
{
    public class BrowserTests
    {
        /// <summary>The application the browser's metadata asks the container for, with no document open.</summary>
        private class NoDocumentApplication : BelneLia.LanroVex.Infrastructure.IApwnApplication
        {
            public BelneLia.LanroVex.Infrastructure.IApwnDocument ActiveDocument { get { return null; } }

            public event System.EventHandler ActiveDocumentChanged { add { } remove { } }
        }

        /// <summary>A container as the application module leaves it: the application registered.</summary>
        internal static IUnityContainer ContainerWithApplication()
        {
            var container = new UnityContainer();
            container.RegisterInstance<BelneLia.LanroVex.Infrastructure.IApwnApplication>(new NoDocumentApplication());
            return container;
        }

        [Fact]
        public void BrowserNodeNamesSortWithNumberRunsByValueAndShorterNamesFirst()
        {
            // The browser orders the records under a folder (blocks, streams, ...) by this comparison.
            var names = new List<string> { "B10", "B2", "B", "B2A", "A 1" };
            names.Sort(StringNaturalComparison.Compare);
            Assert.Equal(new[] { "A 1", "B", "B2", "B2A", "B10" }, names);
        }

        [Fact]
        public void NavigatorPathSplitsTryEveryKeyBoundaryAndEndWithTheWholePath()
        {
            // A node key may hold dots ("B.1"), so the path search tries each way to cut the path.
            var splits = FindSplitNodePath.SplitPath("Blocks.B.1").Select(s => string.Join("|", s)).ToList();
            Assert.Equal(new[] { "Blocks|B|1", "Blocks|B.1", "Blocks.B|1", "Blocks.B.1" }, splits);
            Assert.Empty(FindSplitNodePath.SplitPath(" "));
        }

        [Fact]
        public void MetadataCatalogAnswersForABlockTypeWithItsFormsUnderTheBlocksFolder()
        {
            // The navigator trees take their nodes from the catalog the browser module registers.
            var catalog = new ApwnBrowserMetadataCatalog(ContainerWithApplication());
            var heater = catalog.GetNodeMetadata("HEATER");
            var rule = heater.MatchingRules.Single();
            Assert.Equal("RootNode.Blocks", rule.ParentNodeId);
            Assert.Equal(BrowserChildNodeMatchMethod.PerCxsChildByType, rule.MatchMethod);
            Assert.Equal("HEATER", rule.ChildKey);
            Assert.Same(heater.CCPaths, catalog.GetNodeMetadata("HEATER.Input").CCPaths);
            Assert.Null(catalog.GetNodeMetadata("NO-SUCH-BLOCK"));
        }

        /// <summary>A case that answers the values set in it, by path and attribute.</summary>
        private class CaseProvider : BelneLia.AspenCxs.CxsViewModel.CxsDataProvider
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

            public override object BatchGet(string path, string type = "value", string units = null)
            {
                object value;
                return Values.TryGetValue(path + "|" + type, out value) ? value : base.BatchGet(path, type, units);
            }
        }

        private static List<string> Children(ApwnBrowserMetadataCatalog catalog, string parentId, string parentPath, string[] childPaths, CaseProvider provider)
        {
            return ApwnBrowserNodeData.MatchChildren(catalog, parentId, parentPath, childPaths, provider, m => true)
                .Select(c => c.Key.NodeId + "@" + c.Value).ToList();
        }

        [Fact]
        public void SimulationTreeHasItsSectionsAndARecordAddedAfterItsFolderOpened()
        {
            // The flowsheet root's child paths; Setup and Convergence have no matching rules.
            var catalog = new ApwnBrowserMetadataCatalog(ContainerWithApplication());
            var provider = new CaseProvider();
            var sections = new[] { "Top.appModelV8.Setup", "Top.appModelV8.Properties.Prop-Sets", "Top.appModelV8.Blocks", "Top.appModelV8.Convergence",
                "Top.appModelV8.Unit Procedures", "Top.appModelV8.Results Summary" };
            var top = Children(catalog, "RootNode", "Top.appModelV8", sections, provider);
            Assert.Contains("RootNode.Setup@Top.appModelV8.Setup", top);
            Assert.Contains("RootNode.Convergence@Top.appModelV8.Convergence", top);
            Assert.Contains("RootNode.Prop-Sets@Top.appModelV8.Properties.Prop-Sets", top);
            Assert.Contains("RootNode.Blocks@Top.appModelV8.Blocks", top);

            // A node's key is its metadata's display text, spelt as the program's paths spell it:
            // the window navigates to "Unit Procedures" and closes "Results Summary.Equipment"; the
            // find-object dialog names the columns' and the setup's folders.
            var names = new[] { "RootNode", "RootNode.Results Summary", "RADFRAC.Specifications", "RADFRAC.Sizing-Rating",
                "RootNode.Setup", "PropertiesRootNode.Components" }
                .SelectMany(parent => ApwnBrowserNodeData.MatchChildren(catalog, parent, "Top.appModelV8", sections, provider, m => true))
                .Select(c => c.Key.DisplayText);
            Assert.Empty(new[] { "Unit Procedures", "Results Summary", "Equipment", "Design Specifications", "Packing Sizing",
                "Packing Rating", "Comp-Groups", "Comp-Lists", "Henry Comps" }.Except(names));

            // The engine writes block types in mixed case; a block added later changes the child
            // paths, read from the case as the provider reads it.
            var cxsCase = new BelneLia.AspenCxs.CxsCase();
            provider.Case = cxsCase;
            cxsCase.BatchSet("Top.appModelV8.Blocks.B1", "type", "RadFrac");
            var opened = ApwnBrowserNodeData.ChildIdPaths(provider, "Top.appModelV8.Blocks");
            Assert.Equal(new[] { "RADFRAC@Top.appModelV8.Blocks.B1" }, Children(catalog, "RootNode.Blocks", "Top.appModelV8.Blocks", opened, provider));

            cxsCase.BatchSet("Top.appModelV8.Blocks.B2", "type", "Heater");
            var now = ApwnBrowserNodeData.ChildIdPaths(provider, "Top.appModelV8.Blocks");
            Assert.False(now.SequenceEqual(opened));
            Assert.Equal(new[] { "HEATER@Top.appModelV8.Blocks.B2", "RADFRAC@Top.appModelV8.Blocks.B1" },
                Children(catalog, "RootNode.Blocks", "Top.appModelV8.Blocks", now, provider).OrderBy(c => c));

            // Customize > Add Properties inserts a property set by the id the case offers, with no
            // type; the browser lists it under Prop-Sets by its type MAIN, so the window can go to it.
            cxsCase.AttachToRunningCase(new object());
            var propSets = "Top.appModelV8.Properties.Prop-Sets";
            var defaultName = provider.BatchGet(propSets, "default_name") as string;
            Assert.True(provider.InvokeAction(propSets, "InsertChild", true, new object[] { defaultName }).Succeeded);
            Assert.Equal(new[] { "PropertiesRootNode.Prop-Sets.MAIN@" + propSets + ".P1" },
                Children(catalog, "RootNode.Prop-Sets", propSets, ApwnBrowserNodeData.ChildIdPaths(provider, propSets), provider));
        }

        [Fact]
        public void NodeStatusIsReadAtItsStatusPathsAndItsBitsGiveImageAndCompleteness()
        {
            var catalog = new ApwnBrowserMetadataCatalog(ContainerWithApplication());
            var provider = new CaseProvider();

            // Setup's status joins Setup's, Comp-Groups' and Comp-Lists' ("@parent.Setup" is Setup itself).
            var setup = catalog.GetNodeMetadata("RootNode.Setup");
            provider.Values["Top.appModelV8.Setup|status_code"] = 0;
            provider.Values["Top.appModelV8.Components.Comp-Groups|status_code"] = 64;
            object status = ApwnBrowserNodeData.ReadStatus(provider, "Top.appModelV8.Setup", setup);
            Assert.Equal(64, status);
            Assert.Equal(NodeStatus.InputIncomplete, ApwnBrowserNodeData.ImageState(status, setup.FormFilter));
            Assert.False(ApwnBrowserNodeData.IsComplete(provider, "Top.appModelV8.Setup", setup, status));
            Assert.Equal(NodeStatus.Neutral, ApwnBrowserNodeData.ImageState(ApwnBrowserNodeData.ReadStatus(provider, "Top.appModelV8.Blocks.B9", null), BrowserFormType.Mixed));

            // A heat stream's input is complete when its checks MN1 and LOAD are met and its status is.
            var heatInput = catalog.GetNodeMetadata("HEAT.Input");
            provider.Values["Top.appModelV8.Streams.Q1.CC Nodes.MN1|value"] = 1;
            provider.Values["Top.appModelV8.Streams.Q1.CC Nodes.LOAD|value"] = 0;
            Assert.False(ApwnBrowserNodeData.IsComplete(provider, "Top.appModelV8.Streams.Q1", heatInput, 0));
            provider.Values["Top.appModelV8.Streams.Q1.CC Nodes.LOAD|value"] = 1;
            Assert.True(ApwnBrowserNodeData.IsComplete(provider, "Top.appModelV8.Streams.Q1", heatInput, 0));
            Assert.False(ApwnBrowserNodeData.IsComplete(provider, "Top.appModelV8.Streams.Q1", heatInput, 64));

            // Results: an error over a warning, no results on a results form, complete input on a mixed node.
            Assert.Equal(NodeStatus.ResultsError, ApwnBrowserNodeData.ImageState(32 | 4, BrowserFormType.Results));
            Assert.Equal(NodeStatus.NoResults, ApwnBrowserNodeData.ImageState(2, BrowserFormType.Results));
            Assert.Equal(NodeStatus.InputComplete, ApwnBrowserNodeData.ImageState(8, BrowserFormType.Mixed));
            Assert.Equal(NodeStatus.Deactivated, ApwnBrowserNodeData.ImageState(4096 | 64, BrowserFormType.Input));
        }

        [Fact]
        public void SelectingABlockOrStreamNamesItAndItsFlowsheetForTheDrawing()
        {
            var block = ApwnBrowserNodeData.TreeSelection("Top.appModelV8.Blocks.H1.Data.Blocks.B1");
            Assert.Equal(new object[] { "B1", "H1", 1 }, new object[] { block.TreeNodeName, block.TreeNodeSubject, block.TreeNodeType });
            var stream = ApwnBrowserNodeData.TreeSelection("Top.appModelV8.Streams.S1");
            Assert.Equal(new object[] { "S1", "", 2 }, new object[] { stream.TreeNodeName, stream.TreeNodeSubject, stream.TreeNodeType });
            Assert.Null(ApwnBrowserNodeData.TreeSelection("Top.appModelV8.Blocks"));
        }

        [Fact]
        public void BatchSepPlotRecordsKeepTheirAttributesPerPlotId()
        {
            // The browser opens a batch separation plot by the record path these helpers build.
            string record = SpecChemPlotScreenHelper.BuildCompleteBatchSepPlotsNodePath(new[] { "B3", "B7", "P1" }, true);
            Assert.Equal("Top.appModelV8.Blocks.B3.Data.Blocks.B7.Subobjects.Plots.P1", record);
            Assert.True(SpecChemPlotScreenHelper.IsBatchSepPlot(record));
            Assert.Equal(record + ".Input.TITLE.P1", SpecChemPlotScreenHelper.GetPathTITLE(record, true));
            Assert.Equal("X.Plots.P2.Input.PLOTXML", SpecChemPlotScreenHelper.GetPathPLOTXML("X.Plots.P2", false));
            Assert.Equal("P1", SpecChemPlotScreenHelper.GetPlotIDFromPath(record));
        }

        [Fact]
        public void BatchSepPlotVariablesWithoutYAxisNamesKeepTheirDefaultNames()
        {
            // The find-variables dialog may hand back variable paths and no Y-axis names.
            var variables = SpecChemPlotScreenHelper.GetVariablesAndSettings("Type:$TimePlot!VarPaths:$TEMP$PRES", null, "Top.appModelV8.Blocks.B1", "Top.appModelV8.Blocks.B1").Item1;
            Assert.Equal(new[] { "TEMP", "PRES" }, variables.Select(v => v.DefinedVariableId));
        }
    }
}
