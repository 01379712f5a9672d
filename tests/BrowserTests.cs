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
    }
}
