using System.Collections.Generic;
using System.Linq;
using LanroVex.Modules.ApwnBrowser;
using Microsoft.Practices.Unity;
using ValvoTec;
using ValvoTec.Modules.ApwnBrowser;
using Xunit;

namespace Tests
{
    public class WindowTests
    {
        [Fact]
        public void FileMenuFallbackCommandStaysDisabled()
        {
            // The file menu binds its items through this fallback while the application or its
            // command is not there yet, so the items stay disabled instead of running nothing.
            var fallback = new DisableCommandFallback();
            Assert.False(fallback.CanExecute(null));
            Assert.False(fallback.CanExecute("Application.FileOpenCommand"));
            fallback.Execute(null);
        }

        [Fact]
        public void BrowserShowsOneUtilityNodePerUtilityWithItsForms()
        {
            // The shell registers the utilities folder with the browser's catalog: one node per
            // utility, and its forms in order.
            var catalog = new Catalog();
            UtilityMetadata.Register(catalog);
            var rule = catalog.GetNodeMetadata("RootNode.Utilities.Child").MatchingRules.Single();
            Assert.Equal("RootNode.Utilities", rule.ParentNodeId);
            Assert.Equal(BrowserChildNodeMatchMethod.PerCxsChild, rule.MatchMethod);
            Assert.Equal("MAIN2", catalog.GetNodeMetadata("RootNode.Utilities.Child.Input").CCPaths.Single());
            var summary = (BrowserFormNodeMetadata)catalog.GetNodeMetadata("RootNode.Utilities.Child.Model Summary");
            Assert.Equal("Block", summary.ExtraFormParameters["SGType"]);
        }

        private class Catalog : IApwnBrowserMetadataCatalog
        {
            private readonly Dictionary<string, BrowserNodeMetadata> _nodes = new Dictionary<string, BrowserNodeMetadata>();

            public void RegisterMetadata(BrowserNodeMetadata metadata) { _nodes[metadata.NodeId] = metadata; }

            public BrowserNodeMetadata GetNodeMetadata(string nodeId) { return _nodes.TryGetValue(nodeId, out var node) ? node : null; }

            public IEnumerable<BrowserNodeMetadata> EnumerateNodeMetadata() { return _nodes.Values; }

            public IUnityContainer Container { get { return null; } }
        }
    }
}
